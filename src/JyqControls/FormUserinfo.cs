using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Resources;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// User info view, shown in the main window's center panel by FormFactory.
    /// </summary>
    public class FormUserinfo : CWinBase
    {
        private PictureBox pictureAvatar;
        private Label labelNick;
        private CLabel buttonAltNick;
        private Label labelAccount;
        private Label labelMobile;
        private Label labelEmail;
        private Label labelQQ;
        private CLabel buttonQQ;
        private Label labelWx;
        private CLabel buttonWx;
        private Label labelLockTitle;
        private CInput cInputLockPwd;
        private RadioButton radioLockPwd;
        private RadioButton radioLockAsk;
        private CheckBox checkDefaultLock;
        private CLabel buttonLockSave;
        private CLabel buttonLogout;

        public FormUserinfo()
        {
            InitializeComponent();

            cInputLockPwd.setTip("请输入锁屏密码");
            cInputLockPwd.setPwd(true);
            buttonAltNick.setUrl(0);
            buttonQQ.setUrl(0);
            buttonWx.setUrl(0);
            buttonLockSave.setSelected(0, 12);
            buttonLogout.setSelected(0, 12);

            ModelData.setting.setBackColor(this);

            //窗体缩放处理
            CWidgetScale.scaleWidget(this, false, 3);
        }

        public override void ctr_show()
        {
            update(true);
        }

        #region 退出登录
        /// <summary>
        /// Signs out: the next start no longer signs in by itself, and the login view comes back.
        /// </summary>
        public static void logout()
        {
            // Stopped first, so they don't run on with the account state being cleared below.
            CTreadUpdate.stop();
            CGroupTreadUpLoad.stop();

            ModelData.userConf.bAutoLanding = false;
            ModelData.userConf.save();
            // Only the remembered entry of the last login name is changed. With none, this step is
            // skipped.
            CAppConf.CInfoNoLogin info = ModelData.appConf.listInfoNoLogin.Find(m => m.userName == ModelData.appConf.lastLoginName);
            if (info != null)
            {
                info.bAutoLanding = false;
                // The token is dropped with the auto sign-in flag, so the entry can't sign in by
                // itself.
                info.accessTokenS = string.Empty;
            }
            ModelData.appConf.bLogin = false;
            ModelData.appConf.userKey = string.Empty;
            ModelData.appConf.accessToken = string.Empty;
            ModelData.appConf.save();

            FormFactory.getMainForm().toolsCtr.setUnlockIcon();
            // Set before the refresh, so updateInterface brings back the login view.
            FormFactory.s_showLogin = true;
            ModelData.initData();
            FormFactory.updateInterface();
            FormFactory.getMainForm().setNotifyIconText();
        }
        #endregion

        /// <summary>
        /// Shows the user's info, first fetched from the server when bFromServ is set.
        /// </summary>
        public void update(bool bFromServ)
        {
            // When signed out, the local copy is shown even if a fetch was asked for.
            if (bFromServ && ModelData.appConf.isLogin())
            {
                ModelData.userConf.update();
            }
            CRetUserInfo info = ModelData.userConf.cRetUserInfo;

            pictureAvatar.BackgroundImage = getAvatar();
            // An empty nickname falls back to the account.
            labelNick.Text = string.IsNullOrEmpty(info.nick) ? ModelData.userConf.getAccount() : info.nick;
            labelAccount.Text = "账号：" + ModelData.userConf.getAccount();
            labelMobile.Text = "手机：" + (string.IsNullOrEmpty(info.mobile) ? "未绑定" : info.mobile);
            labelEmail.Text = "邮箱：" + (string.IsNullOrEmpty(info.email) ? "未绑定" : info.email);
            labelQQ.Text = "QQ：" + (info.isOAuthQQ ? "已绑定" : "未绑定");
            buttonQQ.Text = info.isOAuthQQ ? "解绑" : "绑定";
            labelWx.Text = "微信：" + (info.isOAuthWeChat ? "已绑定" : "未绑定");
            buttonWx.Text = info.isOAuthWeChat ? "解绑" : "绑定";

            cInputLockPwd.Text = info.lockScreenPassword;
            // Type 0 is the password; any other value is "ask". Exactly one radio is checked.
            radioLockPwd.Checked = info.lockScreenType == 0;
            radioLockAsk.Checked = info.lockScreenType != 0;
            checkDefaultLock.Checked = info.isDefaultLockScreen;
        }

        /// <summary>
        /// The avatar CServFun.getUserInfo saved in the user's folder, cut round; the default one
        /// when there is none.
        /// </summary>
        private Image getAvatar()
        {
            Image imgR = Resource1.userInfo_default;
            try
            {
                // With several matches, whichever GetFiles returns first is used.
                string strFile = Directory.GetFiles(CSerialize.getPath(), "avatar*").FirstOrDefault();
                if (strFile != null)
                {
                    Image iSrc = Image.FromFile(strFile);
                    imgR = CDraw.CutEllipse(iSrc, new Rectangle(Point.Empty, iSrc.Size), iSrc.Size);
                    // Image.FromFile keeps its file locked until disposed. The cut copy is what is
                    // kept.
                    iSrc.Dispose();
                }
            }
            catch
            {
            }
            return imgR;
        }

        private void buttonAltNick_Click(object sender, EventArgs e)
        {
            FormAltAvatar form = new FormAltAvatar();
            form.StartPosition = FormStartPosition.Manual;
            form.FormBorderStyle = FormBorderStyle.None;
            // Centered across the center panel, 60 px below its top.
            form.Location = FormFactory.getMainForm().panelCenter.PointToScreen(Point.Empty)
                + new Size((FormFactory.getMainForm().panelCenter.Width - form.Width) / 2, 60);
            form.ShowDialog(FormFactory.getMainForm());
            // A form shown with ShowDialog is not disposed when it closes.
            form.Dispose();
            // No fetch: the dialog's changes are shown from the local copy.
            update(false);
            FormFactory.getMainForm().setNotifyIconText();
        }

        #region 三方绑定
        private void buttonQQ_Click(object sender, EventArgs e)
        {
            // Type 1 is QQ, 2 is WeChat.
            altThirdBind(1, ModelData.userConf.cRetUserInfo.isOAuthQQ);
        }

        private void buttonWx_Click(object sender, EventArgs e)
        {
            altThirdBind(2, ModelData.userConf.cRetUserInfo.isOAuthWeChat);
        }

        /// <summary>
        /// Unbinds a bound account; binds an unbound one once the user has signed in on the third
        /// party's page.
        /// </summary>
        private void altThirdBind(int nOauthType, bool bBound)
        {
            CRetData<CRetResult> cRetData;
            if (bBound)
            {
                cRetData = CServFun.unBindThird(nOauthType);
            }
            else
            {
                CRetData<string> cRetTmpId = CServFun.getServTmpId(nOauthType);
                if (!cRetTmpId.isSucc())
                {
                    FormFactory.showMsg(this, cRetTmpId.msg);
                    return;
                }
                FormFactory.showWebBrowserDialog("https://web.notes-service.example/oauth/login?source=" + CServFun.getOauthName(nOauthType)
                    + "&client_id=" + Uri.EscapeDataString(cRetTmpId.data));
                // Asked once, after the browser dialog returns. If the user has not finished
                // there, nothing is bound.
                CRetData<CRetThdLoginStatus> cRetStatus = CServFun.getThirdLoginStatus(nOauthType, cRetTmpId.data, false);
                // The request, its data and the sign-in itself must all have succeeded.
                if (!cRetStatus.isSucc() || cRetStatus.data == null || !cRetStatus.data.isSucc())
                {
                    FormFactory.showMsg(this, cRetStatus.isSucc() ? "第三方授权未完成" : cRetStatus.msg);
                    return;
                }
                cRetData = CServFun.bindThird(nOauthType, cRetStatus.data.openId);
            }
            // Refreshed from the server whether or not binding or unbinding succeeded, so the
            // labels show the real state.
            update(true);
            FormFactory.showMsg(this, cRetData.isSucc() ? (bBound ? "解绑成功" : "绑定成功") : cRetData.msg);
        }
        #endregion

        #region 锁屏设置
        private void buttonLockSave_Click(object sender, EventArgs e)
        {
            CRetUserInfo info = ModelData.userConf.cRetUserInfo;
            // Only the lock fields come from this view. The reminder and sync values are sent back
            // unchanged.
            CRetData<CRetRetVer> cRetData = ModelData.userConf.saveToFileAndServ(cInputLockPwd.Text, checkDefaultLock.Checked,
                info.isOpenWeChatReminder, info.syncSettings, radioLockAsk.Checked ? 1 : 0);
            // Nothing to send also leaves the envelope's default code: the local copy is saved
            // either way.
            FormFactory.showMsg(this, cRetData.isSucc() || cRetData.isSerializeErr() ? "保存成功" : cRetData.msg);
        }
        #endregion

        private void buttonLogout_Click(object sender, EventArgs e)
        {
            logout();
        }

        private Label newLabel(int y, int width)
        {
            Label label = new Label();
            label.BackColor = Color.Transparent;
            label.Location = new Point(30, y);
            label.Size = new Size(width, 22);
            label.TextAlign = ContentAlignment.MiddleLeft;
            return label;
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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // pictureAvatar
            // 
            this.pictureAvatar = new PictureBox();
            this.pictureAvatar.BackColor = Color.Transparent;
            this.pictureAvatar.BackgroundImageLayout = ImageLayout.Zoom;
            this.pictureAvatar.Location = new Point(118, 20);
            this.pictureAvatar.Size = new Size(64, 64);
            // 
            // labelNick
            // 
            this.labelNick = newLabel(90, 240);
            this.labelNick.Font = new Font("微软雅黑", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.labelNick.Size = new Size(240, 26);
            this.labelNick.TextAlign = ContentAlignment.MiddleCenter;
            this.buttonAltNick = newButton("修改昵称", new Point(112, 118), new Size(75, 23), new EventHandler(this.buttonAltNick_Click));
            // 
            // 账号信息
            // 
            this.labelAccount = newLabel(150, 240);
            this.labelMobile = newLabel(174, 240);
            this.labelEmail = newLabel(198, 240);
            this.labelQQ = newLabel(226, 150);
            this.buttonQQ = newButton("绑定", new Point(195, 226), new Size(60, 22), new EventHandler(this.buttonQQ_Click));
            this.labelWx = newLabel(250, 150);
            this.buttonWx = newButton("绑定", new Point(195, 250), new Size(60, 22), new EventHandler(this.buttonWx_Click));
            // 
            // 锁屏设置
            // 
            this.labelLockTitle = newLabel(284, 240);
            this.labelLockTitle.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.labelLockTitle.Text = "锁屏设置";
            this.cInputLockPwd = new CInput();
            this.cInputLockPwd.Location = new Point(30, 310);
            this.cInputLockPwd.Multiline = false;
            this.cInputLockPwd.Name = "cInputLockPwd";
            this.cInputLockPwd.Size = new Size(240, 28);
            this.radioLockPwd = new RadioButton();
            this.radioLockPwd.BackColor = Color.Transparent;
            this.radioLockPwd.Location = new Point(30, 344);
            this.radioLockPwd.Size = new Size(110, 20);
            this.radioLockPwd.Text = "使用锁屏密码";
            this.radioLockAsk = new RadioButton();
            this.radioLockAsk.BackColor = Color.Transparent;
            this.radioLockAsk.Location = new Point(150, 344);
            this.radioLockAsk.Size = new Size(110, 20);
            this.radioLockAsk.Text = "每次询问";
            this.checkDefaultLock = new CheckBox();
            this.checkDefaultLock.BackColor = Color.Transparent;
            this.checkDefaultLock.Cursor = Cursors.Hand;
            this.checkDefaultLock.Location = new Point(30, 368);
            this.checkDefaultLock.Size = new Size(160, 20);
            this.checkDefaultLock.Text = "启动时锁屏";
            this.buttonLockSave = newButton("保存", new Point(195, 366), new Size(75, 26), new EventHandler(this.buttonLockSave_Click));
            // 
            // buttonLogout
            // 
            this.buttonLogout = newButton("退出登录", new Point(75, 410), new Size(150, 30), new EventHandler(this.buttonLogout_Click));
            // 
            // FormUserinfo
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.pictureAvatar);
            this.Controls.Add(this.labelNick);
            this.Controls.Add(this.buttonAltNick);
            this.Controls.Add(this.labelAccount);
            this.Controls.Add(this.labelMobile);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.labelQQ);
            this.Controls.Add(this.buttonQQ);
            this.Controls.Add(this.labelWx);
            this.Controls.Add(this.buttonWx);
            this.Controls.Add(this.labelLockTitle);
            this.Controls.Add(this.cInputLockPwd);
            this.Controls.Add(this.radioLockPwd);
            this.Controls.Add(this.radioLockAsk);
            this.Controls.Add(this.checkDefaultLock);
            this.Controls.Add(this.buttonLockSave);
            this.Controls.Add(this.buttonLogout);
            this.Name = "FormUserinfo";
            this.Size = new Size(300, 460);
            this.ResumeLayout(false);
        }
    }
}
