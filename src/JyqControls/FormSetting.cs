using jallaza.project.jyq.Models;
using System;
using System.Collections.Generic;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Settings view, shown in the main window's center panel by FormFactory.
    /// </summary>
    public class FormSetting : CWinBase
    {
        /// <summary>
        /// Labels of the repeat intervals of important reminders, keyed by minutes.
        /// </summary>
        public static Dictionary<int, string> m_dicUgentInterval = new Dictionary<int, string>();
        /// <summary>
        /// Popup for picking the reminder sound.
        /// </summary>
        public static CSettingMusic m_CSettingMusic = null;

        /// <summary>
        /// Shows the values of the given setting.
        /// </summary>
        public void update(CSetting setting)
        {
            throw new NotImplementedException();
        }

        public void setMusicFileSel(string fileName)
        {
            throw new NotImplementedException();
        }
    }
}
