/*
 * Helpers for WinForms controls. One shows a tip control on a parent for two seconds and then
 * removes it. Another shows a child window, creating it on first use. A third pulls a control back
 * inside the screen's working area. The last lists where other running copies of this program have
 * their main windows, which it reads through user32 GetWindowRect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 控件公用方法
    /// </summary>
    public class ctlCommFun
    {
        /// <summary>
        /// 提示显示的时间（毫秒）
        /// </summary>
        const int c_nTipsTime = 2000;

        [StructLayout(LayoutKind.Sequential)]
        struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// 在parent上显示提示控件，一段时间后移除。nType为0时用tips已设的位置，为1时居中
        /// </summary>
        public static void showTips(Control parent, Control tips, int nType)
        {
            if (nType == 1)
            {
                // Centres the tip in the parent's client area; for example, a 400x300 parent and a
                // 100x50 tip give (150, 125).
                tips.Location = new Point((parent.Width - tips.Width) / 2, (parent.Height - tips.Height) / 2);
            }
            parent.Controls.Add(tips);
            tips.BringToFront();
            tips.Show();

            // A System.Windows.Forms.Timer raises Tick on the UI thread, so the handler can remove
            // the control from the parent.
            Timer timer = new Timer();
            timer.Interval = c_nTipsTime;
            timer.Tick += (sender, e) =>
            {
                // The timer is stopped first so the handler runs only once. The tip is disposed
                // afterwards, so the same instance cannot be passed to a later call.
                timer.Stop();
                timer.Dispose();
                parent.Controls.Remove(tips);
                tips.Dispose();
            };
            timer.Start();
        }

        /// <summary>
        /// 在parent的point处显示子窗口，win为null时先创建
        /// </summary>
        public static void showWin<T>(Control parent, ref T win, Point point) where T : Control, new()
        {
            if (win == null)
            {
                // Because win is passed by ref, the caller's field keeps the new window, and later
                // calls move and show it instead of adding another.
                win = new T();
                parent.Controls.Add(win);
            }
            win.Location = point;
            win.Show();
            win.BringToFront();
        }

        /// <summary>
        /// 控件随高度变化超出屏幕下沿时上移，使其不超出屏幕
        /// </summary>
        public static void altHeightNotOutScreen(Control ctr)
        {
            Rectangle rectScreen = Screen.GetWorkingArea(ctr);
            if (ctr.Bottom > rectScreen.Bottom)
            {
                // For example, a working-area bottom of 1040 and a 300-high control whose top is
                // 800 (bottom 1100) move it to 740. Math.Max keeps the top edge on screen when the
                // control is taller than the area.
                ctr.Top = Math.Max(rectScreen.Top, rectScreen.Bottom - ctr.Height);
            }
        }

        /// <summary>
        /// 已运行的本程序（其他进程）主窗口所在的位置
        /// </summary>
        public static List<Point> getProgramPos()
        {
            List<Point> listR = new List<Point>();
            Process processCur = Process.GetCurrentProcess();
            foreach (Process process in Process.GetProcessesByName(processCur.ProcessName))
            {
                RECT rect;
                // Matching by process name finds other copies of the same executable; the current
                // process and processes with no main window are skipped.
                if (process.Id != processCur.Id && process.MainWindowHandle != IntPtr.Zero
                    && GetWindowRect(process.MainWindowHandle, out rect))
                {
                    // Only the top-left corner is kept, in screen coordinates.
                    listR.Add(new Point(rect.Left, rect.Top));
                }
            }
            return listR;
        }
    }
}
