/*
 * Settings view that shows ModelData.setting in check boxes and lists, writes each change back at
 * once to the settings file and the server, and applies some changes to the main window or the
 * editors. update fills the controls with m_bUpdate raised, and every change handler returns early
 * while it is set, so filling the view never saves. The timed-push section is sent separately by
 * its own button and is enabled only when signed in. The sound and feedback popups are static
 * fields created on first use by ctlCommFun.showWin.
 */
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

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
        /// Feedback popup, created on the first click and cleared each time it is shown.
        /// </summary>
        private static CSettingSuggest m_CSettingSuggest = null;

        /// <summary>
        /// In these lists the key is the value stored in the setting and the text is what the list
        /// shows; all are filled in the constructor.
        /// </summary>
        private Dictionary<int, string> m_dicFontSize = new Dictionary<int, string>();
        private Dictionary<int, string> m_dicShortcutOperation = new Dictionary<int, string>();
        private Dictionary<int, string> m_dicWifiInterval = new Dictionary<int, string>();
        private Dictionary<int, string> m_dicPushCycle = new Dictionary<int, string>();
        private Dictionary<int, string> m_dicPushTime = new Dictionary<int, string>();

        //update填写控件时不保存
        private bool m_bUpdate = false;
        /// <summary>
        /// Full path of the chosen sound, handed to the sound popup; it stays empty when no custom
        /// sound file exists.
        /// </summary>
        private string m_strMusicFile = string.Empty;

        private CLabel labelBase;
        private CheckBox checkWindowTop;
        private CheckBox checkDesktopKeep;
        private CheckBox checkAutoStart;
        private CheckBox checkHyperlink;
        private CheckBox checkShortcutOpen;
        private Label labelFontSize;
        private CComboBox cbFontSize;
        private Label labelShortcutOperation;
        private CComboBox cbShortcutOperation;
        private CLabel labelRemind;
        private Label labelUgentInterval;
        private CComboBox cbUgentInterval;
        private Label labelWifiInterval;
        private CComboBox cbWifiInterval;
        private Label labelMusicTitle;
        private Label labelMusic;
        private CLabel buttonMusic;
        private CLabel labelPush;
        private CInput cInputPushEmail;
        private CComboBox cbPushCycle;
        private CComboBox cbPushTime;
        private CLabel buttonPushSave;
        private CLabel buttonSuggest;

        static FormSetting()
        {
            // The first entry is the fallback of FormAddTimer and matches the 5 minutes a missing
            // setting means.
            m_dicUgentInterval.Add(5, "每5分钟");
            m_dicUgentInterval.Add(10, "每10分钟");
            m_dicUgentInterval.Add(15, "每15分钟");
            m_dicUgentInterval.Add(30, "每30分钟");
            m_dicUgentInterval.Add(60, "每1小时");
        }

        public FormSetting()
        {
            InitializeComponent();

            Color colorTitle = Color.FromArgb(255, 173, 59);
            // The three section titles share one orange background with white text.
            foreach (CLabel label in new CLabel[] { labelBase, labelRemind, labelPush })
            {
                label.BackColor = colorTitle;
                label.ForeColor = Color.White;
            }
            buttonMusic.setSelected(1, 12);
            buttonPushSave.setSelected(0, 12);
            buttonSuggest.setSelected(0, 12);
            cInputPushEmail.setTip("推送到的邮箱");

            // Sizes 12, 14, 16, 18 and 20, shown as for example "14px".
            for (int i = 12; i <= 20; i += 2)
            {
                m_dicFontSize.Add(i, i + "px");
            }
            m_dicShortcutOperation.Add(0, "Enter新建条目");
            m_dicShortcutOperation.Add(1, "Ctrl+Enter新建条目");
            // Wi-Fi reminder intervals in hours.
            foreach (int i in new int[] { 1, 2, 4, 8, 12, 24 })
            {
                m_dicWifiInterval.Add(i, i + "小时内不重复");
            }
            m_dicPushCycle.Add(0, "不推送");
            m_dicPushCycle.Add(1, "每天");
            m_dicPushCycle.Add(2, "每周");
            m_dicPushCycle.Add(3, "每月");
            // Hours 0 to 23, shown as "00:00" to "23:00"; the text is what buttonPushSave_Click
            // sends.
            for (int i = 0; i < 24; i++)
            {
                m_dicPushTime.Add(i, i.ToString("00") + ":00");
            }
            cbFontSize.setData(m_dicFontSize);
            cbShortcutOperation.setData(m_dicShortcutOperation);
            cbUgentInterval.setData(m_dicUgentInterval);
            cbWifiInterval.setData(m_dicWifiInterval);
            cbPushCycle.setData(m_dicPushCycle);
            cbPushTime.setData(m_dicPushTime);
            // The push lists start at no push and 8:00, and update never touches them.
            cbPushCycle.SelectedValue = 0;
            cbPushTime.SelectedValue = 8;

            // The handlers are attached only after the lists get their data and defaults, so that
            // setup reaches none of them.
            checkWindowTop.CheckedChanged += checkWindowTop_CheckedChanged;
            checkDesktopKeep.CheckedChanged += checkDesktopKeep_CheckedChanged;
            checkAutoStart.CheckedChanged += checkAutoStart_CheckedChanged;
            checkHyperlink.CheckedChanged += checkHyperlink_CheckedChanged;
            checkShortcutOpen.CheckedChanged += checkShortcutOpen_CheckedChanged;
            cbFontSize.itmeChanged += cbFontSize_itmeChanged;
            cbShortcutOperation.itmeChanged += cbShortcutOperation_itmeChanged;
            cbUgentInterval.itmeChanged += cbUgentInterval_itmeChanged;
            cbWifiInterval.itmeChanged += cbWifiInterval_itmeChanged;

            // The sound last copied into the custom folder is the one in use.
            string strFolder = CSerialize.PathFiles + @"data/sound/custom";
            if (Directory.Exists(strFolder))
            {
                // Files are ordered by last write time and the newest is taken; an empty folder
                // leaves the label at its default text.
                string strFile = new DirectoryInfo(strFolder).GetFiles().OrderBy(m => m.LastWriteTime).Select(m => m.FullName).LastOrDefault();
                if (strFile != null)
                {
                    setMusicFileSel(strFile);
                }
            }

            update(ModelData.setting);
            ModelData.setting.setBackColor(this);

            //窗体缩放处理
            CWidgetScale.scaleWidget(this, false, 3);
        }

        public override void ctr_show()
        {
            // The values are read again each time, so the view shows ModelData.setting as it is
            // now.
            update(ModelData.setting);
            // Timed pushes are the server's: only a signed-in user has them.
            cInputPushEmail.Enabled = cbPushCycle.Enabled = cbPushTime.Enabled = buttonPushSave.Enabled = ModelData.appConf.isLogin();
        }

        /// <summary>
        /// Shows the values of the given setting.
        /// </summary>
        public void update(CSetting setting)
        {
            // m_bUpdate stays true for the whole fill, so the handlers fired by each assignment
            // return without saving.
            m_bUpdate = true;
            checkWindowTop.Checked = setting.windowTop;
            checkDesktopKeep.Checked = setting.desktopKeep;
            checkAutoStart.Checked = setting.autoStart;
            checkHyperlink.Checked = setting.hyperlinkDistinguish;
            checkShortcutOpen.Checked = setting.shortcutOpen;
            // 0 or less is the editor's default of 14.
            cbFontSize.SelectedValue = m_dicFontSize.ContainsKey(setting.contentFontSize) ? setting.contentFontSize : 14;
            // Any value other than 1 shows as the Enter choice.
            cbShortcutOperation.SelectedValue = setting.shortcutOperation == 1 ? 1 : 0;
            // An interval not in the list falls back to the first entry, 5 minutes.
            cbUgentInterval.SelectedValue = m_dicUgentInterval.ContainsKey(setting.importantRemindInterval) ? setting.importantRemindInterval : m_dicUgentInterval.First().Key;
            // An unknown Wi-Fi interval leaves the list as it was, unlike the fields above.
            if (m_dicWifiInterval.ContainsKey(setting.wifiSilenceRemindInterval))
            {
                cbWifiInterval.SelectedValue = setting.wifiSilenceRemindInterval;
            }
            m_bUpdate = false;
        }

        /// <summary>
        /// Only the file name is shown; the full path is kept for the sound popup.
        /// </summary>
        public void setMusicFileSel(string fileName)
        {
            m_strMusicFile = fileName;
            labelMusic.Text = Path.GetFileName(fileName);
        }

        /// <summary>
        /// Keeps a changed setting in its file and sends it to the server.
        /// </summary>
        private void saveSetting()
        {
            CSetting.setSettingToFile(ModelData.setting, true);
            CSetting.setSettingToServ(ModelData.setting);
        }

        #region 基本设置
        /// <summary>
        /// Each handler below skips while update fills, copies the control into ModelData.setting,
        /// applies it where needed, then calls saveSetting.
        /// </summary>
        private void checkWindowTop_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUpdate) return;
            ModelData.setting.windowTop = checkWindowTop.Checked;
            FormFactory.getMainForm().setTopWin(ModelData.setting.windowTop);
            saveSetting();
        }

        private void checkDesktopKeep_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUpdate) return;
            ModelData.setting.desktopKeep = checkDesktopKeep.Checked;
            FormFactory.getMainForm().setDesktopKeep();
            saveSetting();
        }

        private void checkAutoStart_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUpdate) return;
            // Saving comes before the message is posted, so the stored value is already the new
            // one when the main thread handles it.
            ModelData.setting.autoStart = checkAutoStart.Checked;
            saveSetting();
            // The main window changes the start-up entry and takes the value back if it fails.
            CWin32Msg.sendMsgToMainTread(MainForm.AutoStart_mw, 0, 0);
        }

        private void checkHyperlink_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUpdate) return;
            ModelData.setting.hyperlinkDistinguish = checkHyperlink.Checked;
            FormFactory.getMainForm().mainEditor.hyperlinkDistinguish(ModelData.setting.hyperlinkDistinguish);
            saveSetting();
        }

        private void checkShortcutOpen_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUpdate) return;
            ModelData.setting.shortcutOpen = checkShortcutOpen.Checked;
            saveSetting();
        }

        /// <summary>
        /// strKey is the key as text, for example "16", so int.Parse gives the size in pixels.
        /// </summary>
        private void cbFontSize_itmeChanged(string strKey)
        {
            if (m_bUpdate) return;
            ModelData.setting.contentFontSize = int.Parse(strKey);
            saveSetting();
            // The lines are measured again in the new size.
            foreach (var tagAndData in ModelData.modelMain.data)
            {
                foreach (var line in tagAndData.data.listLines)
                {
                    // A height of 0 is set on every line of every tag, with no exceptions.
                    line.height = 0;
                }
            }
            // The main editor is always refreshed; the group editor only when the group view and
            // its editor exist.
            MainEditorControl mainEditor = FormFactory.getMainForm().mainEditor;
            mainEditor.setContentFontSize();
            mainEditor.invalidAllLine();
            if (FormFactory.s_GroupControl != null && FormFactory.s_GroupControl.m_GroupEditorControl != null)
            {
                FormFactory.s_GroupControl.m_GroupEditorControl.setContentFontSize();
            }
        }

        private void cbShortcutOperation_itmeChanged(string strKey)
        {
            if (m_bUpdate) return;
            ModelData.setting.shortcutOperation = int.Parse(strKey);
            saveSetting();
        }
        #endregion

        #region 提醒设置
        private void cbUgentInterval_itmeChanged(string strKey)
        {
            if (m_bUpdate) return;
            ModelData.setting.importantRemindInterval = int.Parse(strKey);
            saveSetting();
        }

        private void cbWifiInterval_itmeChanged(string strKey)
        {
            if (m_bUpdate) return;
            ModelData.setting.wifiSilenceRemindInterval = int.Parse(strKey);
            saveSetting();
        }

        private void buttonMusic_Click(object sender, EventArgs e)
        {
            // The popup is centered on an assumed width of 269. Example: a view 300 wide puts it
            // at x 15, y 200.
            ctlCommFun.showWin(this, ref m_CSettingMusic, new Point((Width - 269) / 2, 200));
            m_CSettingMusic.setFileName(m_strMusicFile);
            m_CSettingMusic.BringToFront();
        }
        #endregion

        #region 定时推送
        private void buttonPushSave_Click(object sender, EventArgs e)
        {
            string strEmail = cInputPushEmail.Text.Trim();
            int nCycle = Convert.ToInt32(cbPushCycle.SelectedValue);
            // A cycle of 0 (no push) may be saved with an empty email; any other cycle needs one.
            if (nCycle != 0 && string.IsNullOrEmpty(strEmail))
            {
                FormFactory.showMsg(this, "邮箱不能为空！");
                return;
            }
            ModelSetting.SysSetModifyPost post = new ModelSetting.SysSetModifyPost
            {
                version = ModelData.modelMain.version,
                // Every class of the user is pushed.
                timerPushCTypes = string.Join(",", ModelData.modelMain.data.Select(m => m.tag.id)),
                timerPushEmail = strEmail,
                timerPushCycle = nCycle,
                timerPushCycleTime = m_dicPushTime[Convert.ToInt32(cbPushTime.SelectedValue)]
            };
            CRetData<CRetRetVer> cRetData = CServFun.SysSetTimePushModify(post);
            if (cRetData.isSucc())
            {
                // A version that does not parse lands in the empty catch and leaves the local
                // version unchanged.
                try
                {
                    // As with the other changes, the local version follows only a step of one.
                    if (int.Parse(cRetData.data.version) - int.Parse(ModelData.modelMain.version) == 1)
                    {
                        // Example: local "41" and server "42" take "42"; server "43" keeps "41".
                        ModelData.modelMain.version = cRetData.data.version;
                    }
                }
                catch { }
            }
            FormFactory.showMsg(this, cRetData.isSucc() ? "推送设置已保存" : cRetData.msg);
        }
        #endregion

        private void buttonSuggest_Click(object sender, EventArgs e)
        {
            // Centered the same way on an assumed width of 271, at y 150; clear empties it before
            // each showing.
            ctlCommFun.showWin(this, ref m_CSettingSuggest, new Point((Width - 271) / 2, 150));
            m_CSettingSuggest.clear();
            m_CSettingSuggest.BringToFront();
        }

        /// <summary>
        /// Section title at x 17; its colors are set in the constructor.
        /// </summary>
        private CLabel newTitle(string text, int y)
        {
            CLabel label = new CLabel();
            label.Location = new Point(17, y);
            label.Size = new Size(75, 23);
            label.Text = text;
            return label;
        }

        private CheckBox newCheck(string text, int x, int y)
        {
            CheckBox check = new CheckBox();
            check.BackColor = Color.Transparent;
            check.Cursor = Cursors.Hand;
            check.Location = new Point(x, y);
            check.Size = new Size(120, 20);
            check.Text = text;
            return check;
        }

        /// <summary>
        /// Row labels sit at x 30, with their lists placed at x 120 by newCombo.
        /// </summary>
        private Label newLabel(string text, int y)
        {
            Label label = new Label();
            label.BackColor = Color.Transparent;
            label.Location = new Point(30, y);
            label.Size = new Size(90, 24);
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleLeft;
            return label;
        }

        private CComboBox newCombo(int x, int y, int width)
        {
            CComboBox cb = new CComboBox();
            cb.Location = new Point(x, y);
            cb.Size = new Size(width, 24);
            return cb;
        }

        private CLabel newButton(string text, Point location, Size size, EventHandler click)
        {
            CLabel button = new CLabel();
            button.Cursor = Cursors.Hand;
            button.DialogResult = DialogResult.None;
            button.Location = location;
            button.Size = size;
            button.Text = text;
            button.Click += click;
            return button;
        }

        /// <summary>
        /// The sections are built with the helpers, stacked from y 20 to 490 in a 300 by 540 view,
        /// and scaled afterwards by scaleWidget.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // 基本设置
            // 
            this.labelBase = newTitle("基本设置", 20);
            this.checkWindowTop = newCheck("窗口置顶", 30, 54);
            this.checkDesktopKeep = newCheck("固定在桌面", 155, 54);
            this.checkAutoStart = newCheck("开机启动", 30, 80);
            this.checkHyperlink = newCheck("识别超链接", 155, 80);
            this.checkShortcutOpen = newCheck("开启快捷键", 30, 106);
            this.labelFontSize = newLabel("字体大小", 134);
            this.cbFontSize = newCombo(120, 134, 150);
            this.labelShortcutOperation = newLabel("快捷操作", 164);
            this.cbShortcutOperation = newCombo(120, 164, 150);
            // 
            // 提醒设置
            // 
            this.labelRemind = newTitle("提醒设置", 204);
            this.labelUgentInterval = newLabel("重要提醒", 238);
            this.cbUgentInterval = newCombo(120, 238, 150);
            this.labelWifiInterval = newLabel("Wi-Fi提醒", 268);
            this.cbWifiInterval = newCombo(120, 268, 150);
            this.labelMusicTitle = newLabel("提醒铃声", 298);
            this.labelMusic = newLabel("默认", 298);
            this.labelMusic.Location = new Point(120, 298);
            this.labelMusic.Size = new Size(100, 24);
            this.labelMusic.AutoEllipsis = true;
            this.buttonMusic = newButton("选择", new Point(222, 298), new Size(48, 24), new EventHandler(this.buttonMusic_Click));
            // 
            // 定时推送
            // 
            this.labelPush = newTitle("定时推送", 338);
            this.cInputPushEmail = new CInput();
            this.cInputPushEmail.Location = new Point(30, 372);
            this.cInputPushEmail.Multiline = false;
            this.cInputPushEmail.Name = "cInputPushEmail";
            this.cInputPushEmail.Size = new Size(240, 28);
            this.cbPushCycle = newCombo(30, 408, 115);
            this.cbPushTime = newCombo(155, 408, 115);
            this.buttonPushSave = newButton("保存推送", new Point(30, 442), new Size(240, 28), new EventHandler(this.buttonPushSave_Click));
            // 
            // 意见反馈
            // 
            this.buttonSuggest = newButton("意见反馈", new Point(30, 490), new Size(240, 28), new EventHandler(this.buttonSuggest_Click));
            // 
            // FormSetting
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.AddRange(new Control[] {
                labelBase, checkWindowTop, checkDesktopKeep, checkAutoStart, checkHyperlink, checkShortcutOpen,
                labelFontSize, cbFontSize, labelShortcutOperation, cbShortcutOperation,
                labelRemind, labelUgentInterval, cbUgentInterval, labelWifiInterval, cbWifiInterval,
                labelMusicTitle, labelMusic, buttonMusic,
                labelPush, cInputPushEmail, cbPushCycle, cbPushTime, buttonPushSave,
                buttonSuggest });
            this.Name = "FormSetting";
            this.Size = new Size(300, 540);
            this.ResumeLayout(false);
        }
    }
}
