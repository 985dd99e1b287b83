namespace EtaxSignInterop
{
    /// <summary>
    /// Window messages the control's WndProc reacts to.
    /// </summary>
    internal static class Hwnd
    {
        internal const int WM_DESTROY = 0x0002;
        internal const int WM_SETFOCUS = 0x0007;
        internal const int WM_LBUTTONDOWN = 0x0201;
        internal const int WM_RBUTTONDOWN = 0x0204;
        internal const int WM_PARENTNOTIFY = 0x0210;
    }
}
