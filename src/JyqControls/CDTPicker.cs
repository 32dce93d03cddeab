using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Date and time field. A click opens a CCalendar under it; Type 0 shows solar days, 1 adds the
    /// lunar days. Confirming writes the chosen moment into Dt and Text, clearing empties Text.
    /// </summary>
    public class CDTPicker : TextBox
    {
        public DateTime Dt { get; set; }
        public int Type { get; set; }

        private CFormMenuDown<CCalendar> m_menu;

        public CDTPicker()
        {
            ReadOnly = true;
            BackColor = SystemColors.Window;
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Sets the moment and the calendar type only; the caller sets Text.
        /// </summary>
        public void setDt(DateTime dt, int type)
        {
            Dt = dt;
            Type = type;
        }

        /// <summary>
        /// A new calendar is opened on every click and the one before is dropped. With no moment
        /// set yet, the calendar opens on now.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (m_menu != null)
            {
                m_menu.Dispose();
            }
            m_menu = new CFormMenuDown<CCalendar>(CFormMenu<CCalendar>.shadowFlag.no);
            m_menu.setCtrParent(this);
            m_menu.ctrChild().setData(Dt == DateTime.MinValue ? DateTime.Now : Dt, Type);
            m_menu.ctrChild().eventSel += calendar_eventSel;
            m_menu.Location = PointToScreen(new Point(0, Height));
            m_menu.Show();
        }

        void calendar_eventSel(CCalendar.EN_Type type)
        {
            if (type == CCalendar.EN_Type.Sure)
            {
                Dt = m_menu.ctrChild().dtMonthStart;
                Text = Dt.ToString();
            }
            else
            {
                Text = string.Empty;
            }
            m_menu.Hide();
        }
    }
}
