/*
 * Declares the user32 window calls and constants used to handle windows: SetWindowLong with
 * GWL_HWNDPARENT changes a window's owner, SetWindowPos changes its z-order or place, and
 * FindWindow looks up the desktop's Progman window by its class name.
 */
using System;
using System.Runtime.InteropServices;

namespace jallaza.project.jyq.Tools
{
    public class CWin32
    {
        public enum GWLParameter
        {
            GWL_HWNDPARENT = -8
        }

        public static class CStatus
        {
            /// <summary>
            /// These two go into SetWindowPos's hWndInsertAfter, which this import takes as an int
            /// rather than a handle; the SWP flags are ORed into uFlags, so SWP_NOSIZE | SWP_NOMOVE
            /// (0x0003) changes only the z-order.
            /// </summary>
            public const int HWND_BOTTOM = 1;
            public const int HWND_NOTOPMOST = -2;
            public const int SWP_NOSIZE = 0x0001;
            public const int SWP_NOMOVE = 0x0002;
            public const int SWP_NOACTIVATE = 0x0010;
            public const int SWP_NOSENDCHANGING = 0x0400;
        }

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hWnd, GWLParameter nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        public static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

        /// <summary>
        /// 桌面窗口（Progman）的句柄，没有时为0
        /// </summary>
        public static IntPtr GetDesktopPtr()
        {
            // A null window name matches any title, so the first window of class Progman is
            // returned, or IntPtr.Zero when none exists.
            return FindWindow("Progman", null);
        }
    }
}
