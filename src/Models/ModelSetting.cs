/*
 * Keeps one shared ModelSetting holding the background color, created and initialized on the first
 * getSettings call. It also nests the request shape for changing system settings.
 */
using System.Windows.Forms;
using System.Drawing;

namespace jallaza.project.jyq.Models
{
    public class ModelSetting
    {
        public System.Drawing.Color colorBack;
        public void init()
        {
            colorBack = Color.FromArgb(-131648);
        }
        /// <summary>
        /// Request fields for a settings change; the nullable ints can carry no value at all,
        /// unlike the plain ints elsewhere in these models.
        /// </summary>
        public class SysSetModifyPost
        {
            public string version { get; set; }
            public string timerPushCTypes { get; set; }
            public string timerPushEmail { get; set; }
            public int? timerPushCycle { get; set; }
            public string timerPushCycleTime { get; set; }
            public int? validateType { get; set; }
            public string vCode { get; set; }

        }
        private static ModelSetting m_ModelSetting;
        /// <summary>
        /// init runs only once, together with creation; later calls return the same instance.
        /// </summary>
        public static ModelSetting getSettings()
        {
            if (m_ModelSetting == null)
            {
                m_ModelSetting = new ModelSetting();
                m_ModelSetting.init();
            }
            return m_ModelSetting;
        }
    }
}
