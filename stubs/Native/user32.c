/* Stand-in for the Windows user32.dll entries the project declares (cursors, window focus, flashing,
   window device contexts): Windows is a host these machines lack, so each returns a harmless value. */
#include <stdio.h>

/* HCURSOR LoadCursorFromFileW(LPCWSTR): a non-zero handle when the cursor file exists, else 0. */
int LoadCursorFromFileW(const unsigned short *fileName)
{
    static int nextHandle = 0x100;
    char path[4096];
    size_t n = 0;
    FILE *file;

    /* The name arrives as UTF-16; it is turned into UTF-8 to open the file. */
    for (; fileName && *fileName && n + 4 < sizeof(path); fileName++)
    {
        unsigned int c = *fileName;
        if (c >= 0xD800 && c < 0xDC00 && fileName[1] >= 0xDC00 && fileName[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++fileName - 0xDC00);
        if (c < 0x80)
            path[n++] = (char)c;
        else if (c < 0x800)
        {
            path[n++] = (char)(0xC0 | c >> 6);
            path[n++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            path[n++] = (char)(0xE0 | c >> 12);
            path[n++] = (char)(0x80 | (c >> 6 & 0x3F));
            path[n++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            path[n++] = (char)(0xF0 | c >> 18);
            path[n++] = (char)(0x80 | (c >> 12 & 0x3F));
            path[n++] = (char)(0x80 | (c >> 6 & 0x3F));
            path[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    path[n] = 0;
    file = fopen(path, "rb");
    if (!file)
        return 0;
    fclose(file);
    return nextHandle++;
}

/* BOOL SetForegroundWindow(HWND): there is no window manager to ask, so it reports success. */
void *SetForegroundWindow(void *window)
{
    return window ? (void *)1 : NULL;
}

/* HWND GetForegroundWindow(void): no window of the host is known to have the focus. */
void *GetForegroundWindow(void)
{
    return NULL;
}

/* BOOL FlashWindow(HWND, BOOL): returns the window's state before the call, never active. */
int FlashWindow(void *window, int invert)
{
    return 0;
}

/* HDC GetWindowDC(HWND): no device context exists on this host. */
void *GetWindowDC(void *window)
{
    return NULL;
}

/* int ReleaseDC(HWND, HDC): there is nothing to release; 1 says it was released. */
int ReleaseDC(void *window, void *dc)
{
    return 1;
}
