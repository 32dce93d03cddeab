/*
 * Two UI helpers for the main form: one reports whether any of a fixed set of secondary windows or
 * menus is visible, the other blinks the tray icon. isSubWinShow checks ten static references held
 * by FormFactory, FormSetting and CComboBox in turn, skipping null ones. startIconAni and
 * stopIconAni share a lazily created 500 ms timer and the phase flag s_bNotifyIconShow.
 */
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Properties;
using System.Drawing;
using System.Management;
using System.Windows.Forms;

namespace jallaza.project.jyq.Bussiness
{
    class CCtrCommon
    {
        /// <summary>
        /// Which icon the next tick shows: true means the alpha resource.
        /// </summary>
        private static bool s_bNotifyIconShow = true;
        private static Timer s_timerIcon;

        public static bool isSubWinShow()
        {
            Control frm;
            frm = FormFactory.s_CMsg;
            if (frm != null)
            {
                if (frm.Visible)
                {
                    // Returns at the first visible one, so the order affects only how many checks
                    // run, not the result.
                    return true; 
                }
            }
            frm = FormFactory.s_FormMsg;
            if (frm != null)
            {
                if (frm.Visible)
                {
                    return true;
                }
            }
            frm = FormFactory.s_FormAddTimer;
            if (frm != null)
            {
                if (frm.Visible)
                {
                    return true;
                }
            }
            frm = FormFactory.s_WebBrowser;
            if (frm != null)
            {
                if (frm.Visible)
                {
                    return true;
                }
            }
            frm = FormFactory.s_WebBrowserDialog;
            if (frm != null)
            {
                if (frm.Visible)
                {
                    return true;
                }
            }
            frm = FormFactory.s_FormSelClose;
            if (frm != null)
            {
                if (frm.Visible)
                {
                    return true;
                }
            }
            frm = FormFactory.s_FormTagColors;
            if (frm != null)
            {
                if (frm.Visible)
                {
                    return true;
                }
            }
            frm = FormFactory.s_WinTagsSel;
            if (frm != null)
            {
                if(frm.Visible)
                {
                    return true;
                }
            }
            frm = FormSetting.m_CSettingMusic;
            if (frm != null)
            {
                if(frm.Visible)
                {
                    return true;
                }
            }
            frm = CComboBox.s_menuLast;
            if (frm != null)
            {
                if (frm.Visible)
                {
                    return true;
                }
            }
            return false;
        }

        public static void startIconAni()
        {
            if  (s_timerIcon == null)
            {
                // Created once; later calls only restart it, so the Tick handler is never attached
                // twice.
                s_timerIcon = new Timer();
                s_timerIcon.Tick += (sender, e) =>
                {
                    // Each tick shows one icon and flips the flag, so the icon alternates every
                    // 500 ms, one full blink taking a second.
                    FormFactory.getMainForm().notifyIcon1.Icon = s_bNotifyIconShow ? Properties.Resources.alpha : Properties.Resources.jyq;
                    s_bNotifyIconShow = !s_bNotifyIconShow;
                };
                s_timerIcon.Interval = 500;
            }
            s_timerIcon.Start();
        }

        public static void stopIconAni()
        {
            // Resetting the flag makes the next animation start on the alpha icon again.
            s_bNotifyIconShow = true;
            if (s_timerIcon != null)
            {
                s_timerIcon.Stop();
            }
            // The jyq icon is restored even if the animation never started.
            FormFactory.getMainForm().notifyIcon1.Icon = Properties.Resources.jyq;
        }
    }
}
