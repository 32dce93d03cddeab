/*
 * Declares the user32 RegisterHotKey import for system-wide hotkeys; the modifiers are flags, so
 * Alt | Ctrl gives 3, and SetLastError lets a failure's code be read through
 * Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 全局热键
    /// </summary>
    public class HotKey
    {
        [Flags]
        public enum KeyModifiers
        {
            Alt = 1,
            Ctrl = 2
        }

        [DllImport("user32.dll", EntryPoint = "RegisterHotKey", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, Keys vk);
    }
}
