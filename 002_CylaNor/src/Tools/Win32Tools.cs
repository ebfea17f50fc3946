using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Tools
{
    /// <summary>
    /// user32 calls used to find the running copy's window and bring it forward.
    /// </summary>
    public static class Win32Tools
    {
        public enum ShowWindowCommands : uint
        {
            Hide = 0,
            Normal = 1,
            Minimized = 2,
            Maximized = 3,
            Restore = 9
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Windowplacement
        {
            public int length;
            public int flags;
            public uint showCmd;
            public System.Drawing.Point ptMinPosition;
            public System.Drawing.Point ptMaxPosition;
            public System.Drawing.Rectangle rcNormalPosition;
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        public static extern IntPtr FindWindowByCaption(IntPtr ZeroOnly, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool GetWindowPlacement(IntPtr hWnd, ref Windowplacement lpwndpl);

        /// <summary>
        /// Text of a window's title bar, or "" when it has none.
        /// </summary>
        public static string GetWindowCaption(IntPtr hWnd)
        {
            StringBuilder sb = new StringBuilder(GetWindowTextLength(hWnd) + 1);
            GetWindowText(hWnd, sb, sb.Capacity);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Lets a borderless window be dragged: releasing capture and sending a caption hit starts
    /// Windows' own move loop.
    /// </summary>
    public static class ContorlsEvent
    {
        public const uint WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        public static IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam)
        {
            return Win32Tools.SendMessage(hWnd, Msg, (IntPtr)wParam, (IntPtr)lParam);
        }
    }
}
