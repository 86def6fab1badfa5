/* Stand-in for the Windows gdi32.dll entries the project declares (BitBlt, DeleteObject): Windows is a
   host these machines lack, so each does nothing and reports success. */

/* BOOL BitBlt(HDC, int, int, int, int, HDC, int, int, DWORD): copies nothing. */
int BitBlt(void *destination, int x, int y, int width, int height, void *source, int sourceX, int sourceY,
           unsigned int operation)
{
    return 1;
}

/* BOOL DeleteObject(HGDIOBJ): nothing was made, so nothing is freed. */
int DeleteObject(void *handle)
{
    return 1;
}
