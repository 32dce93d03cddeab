using jallaza.project.jyq.Bussiness;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Message panel of the main window listing the reminders that came due. It runs the
    /// reminder alarms (CAlarm, with its urgent and Wi-Fi parts): each reminder that comes due goes
    /// to the top of the list and the panel is shown, the logo counts the entries and the tray
    /// icon blinks until the panel is seen. A click on an entry takes it off the list.
    /// </summary>
    public class CMsg : UserControl
    {
        private CAlarm m_alarm;
        private Panel m_panelTitle;
        private Label m_labelTitle;
        private CLabel m_buttonClear;
        private FlowLayoutPanel m_panel;

        public CMsg()
        {
            BackColor = FormSkin.s_colorFixed;

            m_panelTitle = new Panel();
            m_panelTitle.Location = Point.Empty;
            m_panelTitle.Height = 40;
            m_labelTitle = new Label();
            m_labelTitle.Text = "提醒消息";
            m_labelTitle.Font = new Font("微软雅黑", 14, FontStyle.Regular, GraphicsUnit.Pixel);
            m_labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            m_labelTitle.Bounds = new Rectangle(10, 0, 150, 40);
            m_panelTitle.Controls.Add(m_labelTitle);
            m_buttonClear = new CLabel();
            m_buttonClear.Text = "清空";
            m_buttonClear.Size = new Size(60, 26);
            m_buttonClear.setSelected(0, 12);
            m_buttonClear.Click += (sender, e) => clear();
            m_panelTitle.Controls.Add(m_buttonClear);
            Controls.Add(m_panelTitle);

            m_panel = new FlowLayoutPanel();
            m_panel.Location = new Point(0, m_panelTitle.Height);
            m_panel.Margin = new Padding(0);
            m_panel.AutoScroll = true;
            m_panel.FlowDirection = FlowDirection.TopDown;
            m_panel.WrapContents = false;
            Controls.Add(m_panel);
            Hide();
        }

        /// <summary>
        /// Starts the alarms on the current notes, or starts them again after a reload; the
        /// reminders already due come in at once.
        /// </summary>
        public void init()
        {
            if (m_alarm == null)
            {
                m_alarm = new CAlarm();
                m_alarm.eventAlarm += alarm_eventAlarm;
                m_alarm.m_cAlarmUrgent.eventUgentAlarm += alarm_eventUgentAlarm;
                CAlarmWifi.eventAlarm += alarm_eventAlarm;
            }
            else
            {
                m_alarm.clear();
            }
            m_alarm.init();
            altLocation();
        }

        /// <summary>
        /// Empties the list; the alarms go on.
        /// </summary>
        public void clear()
        {
            foreach (Control ctr in m_panel.Controls.Cast<Control>().ToList())
            {
                ctr.Dispose();
            }
            updateCount();
        }

        /// <summary>
        /// Places the panel again after the main window changed size: it covers the centre panel.
        /// </summary>
        public void altLocation()
        {
            if (Parent != null)
            {
                Location = Point.Empty;
                Size = Parent.ClientSize;
            }
        }

        /// <summary>
        /// Takes the line off the list; bUpdate takes it out of the alarms too, for a line that
        /// was deleted.
        /// </summary>
        public void removeById(string id, bool bUpdate)
        {
            remove(m => m.id == id);
            if (bUpdate && m_alarm != null)
            {
                m_alarm.delById(id);
            }
        }

        public void removeByClassId(string idClass)
        {
            remove(m => m.idClass == idClass);
            if (m_alarm != null)
            {
                m_alarm.removeByClassId(idClass);
            }
        }

        public void contentChanged(string id, string content)
        {
            foreach (CLineSearch lineCtr in m_panel.Controls)
            {
                FormSearch.CSearchResult result = (FormSearch.CSearchResult)lineCtr.Tag;
                if (result.id == id)
                {
                    result.text = content;
                    lineCtr.setData(result, null);
                }
            }
        }

        /// <summary>
        /// A changed reminder replaces the old one in the alarms, and a message listed for it is
        /// taken off, since it told of the old time.
        /// </summary>
        public void reminderChanged(List<CUpdateWinNoMain.CRemider> listRemiders)
        {
            foreach (CUpdateWinNoMain.CRemider remider in listRemiders)
            {
                remove(m => m.id == remider.item.id);
                if (m_alarm != null)
                {
                    m_alarm.delById(remider.item.id);
                    m_alarm.Add(remider.item, remider.idClass, remider.textClass);
                }
            }
        }

        private void remove(Func<FormSearch.CSearchResult, bool> match)
        {
            foreach (Control ctr in m_panel.Controls.Cast<Control>().ToList())
            {
                if (match((FormSearch.CSearchResult)ctr.Tag))
                {
                    ctr.Dispose();
                }
            }
            updateCount();
        }

        /// <summary>
        /// The Wi-Fi alarms are raised on the Wi-Fi notification thread's behalf too, so the list
        /// is changed on the panel's thread.
        /// </summary>
        void alarm_eventAlarm(List<CRemindEvent> listEvents)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action<List<CRemindEvent>>)alarm_eventAlarm, listEvents);
                return;
            }
            foreach (CRemindEvent remindEvent in listEvents)
            {
                remove(m => m.id == remindEvent.id);
                CLineSearch lineCtr = new CLineSearch();
                lineCtr.Width = Width;
                FormSearch.CSearchResult result = new FormSearch.CSearchResult(remindEvent.id, remindEvent.idClass, remindEvent.text, remindEvent.dtClock.ToString());
                lineCtr.Tag = result;
                lineCtr.setData(result, null);
                lineCtr.setTime(result.createTime + "  " + remindEvent.textClass);
                lineCtr.Click += (sender, e) => removeById(remindEvent.id, false);
                m_panel.Controls.Add(lineCtr);
                m_panel.Controls.SetChildIndex(lineCtr, 0);
            }
            updateCount();
            showMsg();
        }

        void alarm_eventUgentAlarm()
        {
            showMsg();
        }

        /// <summary>
        /// While the main window is hidden the tray icon blinks instead.
        /// </summary>
        private void showMsg()
        {
            BringToFront();
            Show();
            MainForm mainForm = FindForm() as MainForm;
            if (mainForm != null && !mainForm.Visible)
            {
                CCtrCommon.startIconAni();
            }
        }

        /// <summary>
        /// The logo of the main window this panel sits in shows the number of entries.
        /// </summary>
        private void updateCount()
        {
            MainForm mainForm = FindForm() as MainForm;
            if (mainForm != null)
            {
                mainForm.toolsCtr.logoControl.msgCount = m_panel.Controls.Count;
            }
        }

        /// <summary>
        /// A panel that is shown comes in front of the editor, whoever shows it.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (value)
            {
                BringToFront();
            }
            base.SetVisibleCore(value);
        }

        /// <summary>
        /// Once the panel is seen, the tray icon stops blinking.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && FindForm() is MainForm)
            {
                CCtrCommon.stopIconAni();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            m_panelTitle.Width = Width;
            m_buttonClear.Location = new Point(Width - m_buttonClear.Width - 10, (m_panelTitle.Height - m_buttonClear.Height) / 2);
            // The list is 20 px wider than the panel, so its vertical scroll bar falls outside.
            m_panel.Size = new Size(Width + 20, Height - m_panelTitle.Height);
            foreach (CLineSearch lineCtr in m_panel.Controls)
            {
                lineCtr.Width = Width;
                lineCtr.updateText();
            }
        }
    }
}
