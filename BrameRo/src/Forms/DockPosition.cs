namespace BrameRo.Forms
{
    /// <summary>
    /// Edges of the main window's client area a DialogForm is docked to. Saved in the window
    /// layout file as its int value, so the values must not change.
    /// </summary>
    [System.Flags]
    public enum DockPosition
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8
    }

    /// <summary>
    /// The edge or corner of a DialogForm being dragged: None moves the form, the others name
    /// the side that moves (SizeWE the right edge, SizeEW the left one, SizeNS the top, SizeSN
    /// the bottom, SizeNWSE the lower right corner, SizeSWNE the upper right, SizeNESW the lower
    /// left, SizeSENW the upper left).
    /// </summary>
    public enum SizeDirection
    {
        None,
        SizeWE,
        SizeEW,
        SizeNS,
        SizeSN,
        SizeNWSE,
        SizeSWNE,
        SizeNESW,
        SizeSENW
    }
}
