/*
 * Sign-in view that takes an account and password, a third-party sign-in, or an automatic sign-in
 * from the remembered account, and sends every granted sign-in through the static loginSucc.
 * ctr_show fills the fields from the last account in ModelData.appConf and its entry in
 * listInfoNoLogin. startAutoLanding disables the inputs and posts MainForm.AutoLanding_mw to the
 * main thread, and autoLanding looks the entry up again and signs in with its password or its kept
 * token. loginSucc stores the session, reads the user's settings file, updates or adds the
 * remembered account, saves both configs and reloads the app; FormRegistor also calls it after a
 * registration.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using jallaza.project.jyq.JyqControls.window;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Sign-in view, shown in the main window's center panel by FormFactory.
    /// </summary>
    public class FormLogin : CWinBase
    {
        private Label labelTitle;
        private CInput cInputName;
        private CInput cInputPwd;
        private CheckBox checkRemindPwd;
        private CheckBox checkAutoLogin;
        private CLabel buttonLogin;
        private CLabel buttonRegistor;
        private CLabel buttonNotLogin;
        private Label labelThird;
        private CLabel buttonQQ;
        private CLabel buttonWx;
        private Label labelState;

        /// <summary>
        /// Provider popup, created on the first third-party button click, added to this view and
        /// then reused and repositioned on each later click.
        /// </summary>
        private CThirdLoginSel m_CThirdLoginSel;
        //三方登录类型 1 qq 2 微信
        private int m_nOauthType = 1;

        public FormLogin()
        {
            InitializeComponent();

            cInputName.setTip("请输入手机号/邮箱/账号");
            cInputPwd.setTip("请输入密码");
            //界面默认密码形式
            cInputPwd.setPwd(true);
            buttonLogin.setSelected(0, 12);
            buttonRegistor.setUrl(0);
            buttonNotLogin.setUrl(2);
            buttonQQ.setUrl(0);
            buttonWx.setUrl(0);

            // Enter in either field signs in through Ctr_KeyDown, the same path as the sign-in
            // button.
            cInputName.KeyDown += new KeyEventHandler(Ctr_KeyDown);
            cInputPwd.KeyDown += new KeyEventHandler(Ctr_KeyDown);

            ModelData.setting.setBackColor(this);

            //窗体缩放处理
            CWidgetScale.scaleWidget(this, false, 3);
        }

        //界面显示重载
        public override void ctr_show()
        {
            // Clearing the state and re-enabling the inputs means a view left disabled by
            // startAutoLanding comes back usable.
            labelState.Text = string.Empty;
            setEnable(true);
            // The account of the last sign-in is filled in, with its password when it was kept.
            cInputName.Text = ModelData.appConf.lastLoginName;
            // info is null when the name is empty or no valid entry matches it, so the password
            // stays empty and the remember box unchecked.
            CAppConf.CInfoNoLogin info = getInfoNoLogin(ModelData.appConf.lastLoginName);
            cInputPwd.Text = info != null && info.bRemindPwd ? info.getPwd() : string.Empty;
            checkRemindPwd.Checked = info != null && info.bRemindPwd;
            checkAutoLogin.Checked = ModelData.appConf.bAutoLoginSel;
            // The saved password no longer signs in: the user is asked again.
            if (ModelData.m_bLoginAutoFill)
            {
                labelState.Text = "登录已失效，请重新输入密码";
            }
            cInputPwd.Focus();
        }

        /// <summary>
        /// Starts signing in with the saved account when the user chose automatic sign-in.
        /// </summary>
        public void startAutoLanding()
        {
            CAppConf.CInfoNoLogin info = getInfoNoLogin(ModelData.appConf.lastLoginName);
            // Nothing happens when the last account has no entry or automatic sign-in is off, and
            // the view stays as ctr_show left it.
            if (info != null && info.bAutoLanding)
            {
                labelState.Text = "正在自动登录...";
                setEnable(false);
                // Signed in from the main thread's message, once the window is up.
                CWin32Msg.sendMsgToMainTread(MainForm.AutoLanding_mw, 0, 0);
            }
        }

        /// <summary>
        /// The entry is looked up afresh. If it is gone or automatic sign-in is off, the inputs are
        /// just re-enabled. A stored password goes through CServFun.login, and an empty one means a
        /// token sign-in.
        /// </summary>
        public void autoLanding()
        {
            CAppConf.CInfoNoLogin info = getInfoNoLogin(ModelData.appConf.lastLoginName);
            if (info == null || !info.bAutoLanding)
            {
                setEnable(true);
                return;
            }
            CRetData<CRetLogin> cRetData;
            if (!string.IsNullOrEmpty(info.pwd))
            {
                cRetData = CServFun.login(info.userName, info.getPwd());
            }
            else
            {
                // A third-party account has no password: its kept token is refreshed instead.
                ModelData.appConf.accessToken = info.accessTokenS;
                cRetData = CServFun.refreshAccessToken();
                if (!cRetData.isSucc())
                {
                    // A failed refresh marks the token outdated and saves the config here, because
                    // loginSucc is not reached on failure.
                    info.bTokenOutdate = true;
                    ModelData.appConf.save();
                }
            }
            // The inputs come back and the state text is cleared whatever the result.
            setEnable(true);
            labelState.Text = string.Empty;
            if (cRetData.isSucc())
            {
                // The entry's own flags are passed back, so loginSucc rewrites it with the same
                // choices and, with automatic sign-in on, the token of this sign-in.
                loginSucc(cRetData.data, info.userName, info.getPwd(), info.bRemindPwd, true);
            }
            else
            {
                FormFactory.showMsg(this, cRetData.msg);
            }
        }

        /// <summary>
        /// Only the box changes; nothing is saved until a sign-in goes through loginSucc.
        /// </summary>
        public void setAutoLogin(bool bAuto)
        {
            checkAutoLogin.Checked = bAuto;
        }

        /// <summary>
        /// Signs in through a third-party account.
        /// </summary>
        public void thirdLogin()
        {
            // The temporary id ties the browser sign-in to the status query that follows;
            // m_nOauthType was set by the provider button.
            CRetData<string> cRetTmpId = CServFun.getServTmpId(m_nOauthType);
            if (!cRetTmpId.isSucc())
            {
                FormFactory.showMsg(this, cRetTmpId.msg);
                return;
            }
            // The user signs in on the third party's page; its state is asked for once the page is
            // closed.
            FormFactory.showWebBrowserDialog("https://web.notes-service.example/oauth/login?source=" + CServFun.getOauthName(m_nOauthType)
                + "&client_id=" + Uri.EscapeDataString(cRetTmpId.data));
            CRetData<CRetThdLoginStatus> cRetStatus = CServFun.getThirdLoginStatus(m_nOauthType, cRetTmpId.data);
            // Three failures share one exit: a failed query shows the server's message, while an
            // answer with no data or an unfinished status shows a fixed notice.
            if (!cRetStatus.isSucc() || cRetStatus.data == null || !cRetStatus.data.isSucc())
            {
                FormFactory.showMsg(this, cRetStatus.isSucc() ? "第三方登录未完成" : cRetStatus.msg);
                return;
            }
            CRetData<CRetLogin> cRetData = CServFun.loginThird(m_nOauthType, cRetStatus.data.openId);
            if (cRetData.isSucc())
            {
                // No name or password is passed: loginSucc takes the name from the user info, and
                // nothing is remembered as a password.
                loginSucc(cRetData.data, string.Empty, string.Empty, false, checkAutoLogin.Checked);
            }
            else
            {
                FormFactory.showMsg(this, cRetData.msg);
            }
        }

        /// <summary>
        /// Keeps the session of a granted sign-in, the user's info and the remembered account, then
        /// loads the user's data. Registration signs in through here too. Returns false when the
        /// user info can't be had, and the sign-in is dropped.
        /// </summary>
        public static bool loginSucc(CRetLogin cRetLogin, string userName, string pwd, bool bRemindPwd, bool bAutoLogin)
        {
            // The session is stored before getUserInfo, which takes no arguments of its own.
            ModelData.appConf.userKey = cRetLogin.userKey;
            ModelData.appConf.accessToken = cRetLogin.accessToken;
            ModelData.appConf.bLogin = true;
            ModelData.appConf.setConn(true);
            // Sets appConf.userId, which names the user's data folder.
            CRetData<CRetUserInfo> cRetUserInfo = CServFun.getUserInfo();
            if (!cRetUserInfo.isSucc())
            {
                // Only bLogin is undone; userKey and accessToken stay as set above. The message
                // goes to whichever view is showing, if any.
                ModelData.appConf.bLogin = false;
                if (FormFactory.s_curShow != null)
                {
                    FormFactory.showMsg(FormFactory.s_curShow, cRetUserInfo.msg);
                }
                return false;
            }
            // Third-party sign-ins pass an empty name, so the account from the user info names the
            // remembered entry.
            if (string.IsNullOrEmpty(userName))
            {
                userName = cRetUserInfo.data.account;
            }
            ModelData.appConf.lastLoginName = userName;

            // The user's own settings file, read from the user's folder.
            ModelData.userConf = CUserConf.readFromFile();
            ModelData.userConf.cRetUserInfo = cRetUserInfo.data;
            ModelData.userConf.bAutoLanding = bAutoLogin;
            // An empty password, as with token or third-party sign-ins, is stored as an empty
            // string rather than encrypted.
            ModelData.userConf.strPwd = string.IsNullOrEmpty(pwd) ? string.Empty : CSecret.pwdEncrypt(pwd);
            ModelData.userConf.dtLastLanding = DateTime.Now;
            // The count is reset to 0 on every granted sign-in.
            ModelData.userConf.nLockPwdErrCount = 0;
            ModelData.userConf.save();

            //记住的账号
            CAppConf.CInfoNoLogin info = getInfoNoLogin(userName);
            // A name seen for the first time gets a new entry; an existing valid one is updated in
            // place.
            if (info == null)
            {
                info = new CAppConf.CInfoNoLogin();
                info.userName = userName;
                ModelData.appConf.listInfoNoLogin.Add(info);
            }
            info.userId = ModelData.appConf.userId;
            info.bRemindPwd = bRemindPwd;
            info.bAutoLanding = bAutoLogin;
            // The password is kept when either remember or automatic sign-in is chosen, since
            // autoLanding signs in with it; the token is kept only for automatic sign-in. Example:
            // remember on and automatic off keeps the password and clears the token.
            info.setPwd(bRemindPwd || bAutoLogin ? pwd : string.Empty);
            info.accessTokenS = bAutoLogin ? cRetLogin.accessToken : string.Empty;
            info.bTokenOutdate = false;
            ModelData.appConf.bAutoLoginSel = bAutoLogin;
            // A real sign-in cancels an earlier choice to go on without an account.
            ModelData.appConf.bNotLoginClick = false;
            ModelData.appConf.save();

            //加载用户数据
            FormFactory.s_showLogin = true;
            // The app is reloaded only after both configs are saved, and the background update
            // threads start after that.
            ToolsControl.reloadApp();
            FormIsUpDefault.checkIfUpdefault();
            CTreadUpdate.start();
            CGroupTreadUpLoad.start();
            setDialogStepProgress();
            FormFactory.getMainForm().setNotifyIconText();
            return true;
        }

        /// <summary>
        /// Sign-in is over: the dialogs waiting for it (FormSysNotice) may show.
        /// </summary>
        private static void setDialogStepProgress()
        {
            // The step only moves forward: a value already past EDialog_progress is left as it is.
            if (FormFactory.s_nDialogStep < (ulong)EDialog.EDialog_progress)
            {
                FormFactory.s_nDialogStep = (ulong)EDialog.EDialog_progress;
            }
        }

        /// <summary>
        /// The remembered account of that name, or null.
        /// </summary>
        private static CAppConf.CInfoNoLogin getInfoNoLogin(string userName)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return null;
            }
            // Entries that fail isValid are skipped, and the first valid match wins.
            return ModelData.appConf.listInfoNoLogin.Find(m => m.isValid() && m.userName == userName);
        }

        /// <summary>
        /// Only the two inputs and the sign-in button are toggled; the check boxes and the other
        /// buttons stay active.
        /// </summary>
        private void setEnable(bool bEnable)
        {
            cInputName.Enabled = bEnable;
            cInputPwd.Enabled = bEnable;
            buttonLogin.Enabled = bEnable;
        }

        #region 登录
        private void buttonLogin_Click(object sender, EventArgs e)
        {
            // The name is trimmed but the password is taken as typed, so spaces in it count.
            string userName = cInputName.Text.Trim();
            string pwd = cInputPwd.Text;
            if (string.IsNullOrEmpty(userName))
            {
                FormFactory.showMsg(this, "请输入账号");
                return;
            }
            if (string.IsNullOrEmpty(pwd))
            {
                FormFactory.showMsg(this, "请输入密码");
                return;
            }
            CRetData<CRetLogin> cRetData = CServFun.login(userName, pwd);
            if (cRetData.isSucc())
            {
                loginSucc(cRetData.data, userName, pwd, checkRemindPwd.Checked, checkAutoLogin.Checked);
            }
            else
            {
                FormFactory.showMsg(this, cRetData.msg);
            }
        }

        private void Ctr_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Handled is set so the input does not act on the key itself as well.
                e.Handled = true;
                buttonLogin_Click(sender, e);
            }
        }
        #endregion

        private void buttonRegistor_Click(object sender, EventArgs e)
        {
            FormFactory.showForm<FormRegistor>(ref FormFactory.s_FormRegistor);
        }

        /// <summary>
        /// Goes on without an account; CInit.autoLoadLocal skips the sign-in for the next seven
        /// days.
        /// </summary>
        private void buttonNotLogin_Click(object sender, EventArgs e)
        {
            ModelData.appConf.bNotLoginClick = true;
            ModelData.appConf.dtNotLoginClick = DateTime.Now;
            ModelData.appConf.save();
            // The app is reloaded without a user: none of loginSucc's session steps or update
            // threads run here.
            Hide();
            FormFactory.s_showLogin = true;
            ToolsControl.reloadApp();
            setDialogStepProgress();
        }

        #region 三方登录
        private void buttonQQ_Click(object sender, EventArgs e)
        {
            showThirdLoginSel(1, buttonQQ);
        }

        private void buttonWx_Click(object sender, EventArgs e)
        {
            showThirdLoginSel(2, buttonWx);
        }

        /// <summary>
        /// Records the provider that thirdLogin will use and places the popup centered across the
        /// view with its bottom edge on the clicked button's bottom. Example: view width 300, popup
        /// 200 by 120, button bottom 339 gives location (50, 219).
        /// </summary>
        private void showThirdLoginSel(int nOauthType, Control button)
        {
            m_nOauthType = nOauthType;
            if (m_CThirdLoginSel == null)
            {
                m_CThirdLoginSel = new CThirdLoginSel();
                Controls.Add(m_CThirdLoginSel);
            }
            m_CThirdLoginSel.Location = new Point((Width - m_CThirdLoginSel.Width) / 2, button.Bottom - m_CThirdLoginSel.Height);
            m_CThirdLoginSel.BringToFront();
            m_CThirdLoginSel.Show();
        }
        #endregion

        /// <summary>
        /// Controls are laid out for a 300 by 400 view; the constructor's scaleWidget call then
        /// scales them.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTitle = new Label();
            this.cInputName = new CInput();
            this.cInputPwd = new CInput();
            this.checkRemindPwd = new CheckBox();
            this.checkAutoLogin = new CheckBox();
            this.buttonLogin = new CLabel();
            this.buttonRegistor = new CLabel();
            this.buttonNotLogin = new CLabel();
            this.labelThird = new Label();
            this.buttonQQ = new CLabel();
            this.buttonWx = new CLabel();
            this.labelState = new Label();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new Font("微软雅黑", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.labelTitle.Location = new Point(0, 40);
            this.labelTitle.Size = new Size(300, 34);
            this.labelTitle.Text = "用户登录";
            this.labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.labelTitle.BackColor = Color.Transparent;
            // 
            // cInputName
            // 
            this.cInputName.Location = new Point(47, 96);
            this.cInputName.Multiline = false;
            this.cInputName.Name = "cInputName";
            this.cInputName.Size = new Size(206, 28);
            this.cInputName.TabIndex = 0;
            // 
            // cInputPwd
            // 
            this.cInputPwd.Location = new Point(47, 136);
            this.cInputPwd.Multiline = false;
            this.cInputPwd.Name = "cInputPwd";
            this.cInputPwd.Size = new Size(206, 28);
            this.cInputPwd.TabIndex = 1;
            // 
            // checkRemindPwd
            // 
            this.checkRemindPwd.BackColor = Color.Transparent;
            this.checkRemindPwd.Cursor = Cursors.Hand;
            this.checkRemindPwd.Location = new Point(47, 174);
            this.checkRemindPwd.Name = "checkRemindPwd";
            this.checkRemindPwd.Size = new Size(90, 20);
            this.checkRemindPwd.TabIndex = 2;
            this.checkRemindPwd.Text = "记住密码";
            // 
            // checkAutoLogin
            // 
            this.checkAutoLogin.BackColor = Color.Transparent;
            this.checkAutoLogin.Cursor = Cursors.Hand;
            this.checkAutoLogin.Location = new Point(163, 174);
            this.checkAutoLogin.Name = "checkAutoLogin";
            this.checkAutoLogin.Size = new Size(90, 20);
            this.checkAutoLogin.TabIndex = 3;
            this.checkAutoLogin.Text = "自动登录";
            // 
            // buttonLogin
            // 
            this.buttonLogin.Cursor = Cursors.Hand;
            this.buttonLogin.DialogResult = DialogResult.None;
            this.buttonLogin.Location = new Point(47, 206);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new Size(206, 30);
            this.buttonLogin.TabIndex = 4;
            this.buttonLogin.Text = "登录";
            this.buttonLogin.Click += new EventHandler(this.buttonLogin_Click);
            // 
            // buttonRegistor
            // 
            this.buttonRegistor.Cursor = Cursors.Hand;
            this.buttonRegistor.DialogResult = DialogResult.None;
            this.buttonRegistor.Location = new Point(47, 246);
            this.buttonRegistor.Name = "buttonRegistor";
            this.buttonRegistor.Size = new Size(75, 23);
            this.buttonRegistor.TabIndex = 5;
            this.buttonRegistor.Text = "注册账号";
            this.buttonRegistor.Click += new EventHandler(this.buttonRegistor_Click);
            // 
            // buttonNotLogin
            // 
            this.buttonNotLogin.Cursor = Cursors.Hand;
            this.buttonNotLogin.DialogResult = DialogResult.None;
            this.buttonNotLogin.Location = new Point(178, 246);
            this.buttonNotLogin.Name = "buttonNotLogin";
            this.buttonNotLogin.Size = new Size(75, 23);
            this.buttonNotLogin.TabIndex = 6;
            this.buttonNotLogin.Text = "暂不登录";
            this.buttonNotLogin.Click += new EventHandler(this.buttonNotLogin_Click);
            // 
            // labelThird
            // 
            this.labelThird.BackColor = Color.Transparent;
            this.labelThird.Location = new Point(47, 290);
            this.labelThird.Size = new Size(206, 20);
            this.labelThird.Text = "其他方式登录";
            this.labelThird.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // buttonQQ
            // 
            this.buttonQQ.Cursor = Cursors.Hand;
            this.buttonQQ.DialogResult = DialogResult.None;
            this.buttonQQ.Location = new Point(75, 316);
            this.buttonQQ.Name = "buttonQQ";
            this.buttonQQ.Size = new Size(60, 23);
            this.buttonQQ.TabIndex = 7;
            this.buttonQQ.Text = "QQ";
            this.buttonQQ.Click += new EventHandler(this.buttonQQ_Click);
            // 
            // buttonWx
            // 
            this.buttonWx.Cursor = Cursors.Hand;
            this.buttonWx.DialogResult = DialogResult.None;
            this.buttonWx.Location = new Point(165, 316);
            this.buttonWx.Name = "buttonWx";
            this.buttonWx.Size = new Size(60, 23);
            this.buttonWx.TabIndex = 8;
            this.buttonWx.Text = "微信";
            this.buttonWx.Click += new EventHandler(this.buttonWx_Click);
            // 
            // labelState
            // 
            this.labelState.BackColor = Color.Transparent;
            this.labelState.ForeColor = Color.Red;
            this.labelState.Location = new Point(0, 74);
            this.labelState.Size = new Size(300, 18);
            this.labelState.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FormLogin
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.cInputName);
            this.Controls.Add(this.cInputPwd);
            this.Controls.Add(this.checkRemindPwd);
            this.Controls.Add(this.checkAutoLogin);
            this.Controls.Add(this.buttonLogin);
            this.Controls.Add(this.buttonRegistor);
            this.Controls.Add(this.buttonNotLogin);
            this.Controls.Add(this.labelThird);
            this.Controls.Add(this.buttonQQ);
            this.Controls.Add(this.buttonWx);
            this.Name = "FormLogin";
            this.Size = new Size(300, 400);
            this.ResumeLayout(false);
        }
    }
}
