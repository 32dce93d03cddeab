/*
 * Registration view: the account field gets a code through CServFun.sendVCode, and the register
 * button checks the fields, calls CServFun.register and signs the new account in through
 * FormLogin.loginSucc. The code and password fields are cleared only when that sign-in succeeds,
 * and a link leads back to the sign-in view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Registration view, shown in the main window's center panel by FormFactory.
    /// </summary>
    public class FormRegistor : CWinBase
    {
        private Label labelTitle;
        private CInput cInputName;
        private CInput cInputVCode;
        private CLabel buttonVCode;
        private CInput cInputPwd;
        private CInput cInputPwdSure;
        private CLabel buttonRegistor;
        private CLabel buttonLogin;

        public FormRegistor()
        {
            InitializeComponent();

            cInputName.setTip("请输入手机号或邮箱");
            cInputVCode.setTip("请输入验证码");
            cInputPwd.setTip("请输入密码");
            cInputPwdSure.setTip("请再次输入密码");
            cInputPwd.setPwd(true);
            cInputPwdSure.setPwd(true);
            buttonVCode.setSelected(1, 12);
            buttonRegistor.setSelected(0, 12);
            buttonLogin.setUrl(0);

            ModelData.setting.setBackColor(this);

            //窗体缩放处理
            CWidgetScale.scaleWidget(this, false, 3);
        }

        public override void ctr_show()
        {
            cInputName.Focus();
        }

        #region 验证码
        /// <summary>
        /// Sends a registration code to the trimmed account; an empty account stops before any
        /// server call.
        /// </summary>
        private void buttonVCode_Click(object sender, EventArgs e)
        {
            string account = cInputName.Text.Trim();
            if (string.IsNullOrEmpty(account))
            {
                FormFactory.showMsg(this, "请输入手机号或邮箱");
                return;
            }
            // Type 1: a code for registration.
            CRetData<CRetResult> cRetData = CServFun.sendVCode(new ModelTool.SendVCodePost { account = account, type = 1 });
            // Both outcomes are shown through showMsg, and the button is not disabled, so it can
            // be pressed again at once.
            FormFactory.showMsg(this, cRetData.isSucc() ? "验证码已发送" : cRetData.msg);
        }
        #endregion

        #region 注册
        /// <summary>
        /// The checks run in order and only the first failing one is shown; the name and code are
        /// trimmed, while the two passwords are compared as typed.
        /// </summary>
        private void buttonRegistor_Click(object sender, EventArgs e)
        {
            string userName = cInputName.Text.Trim();
            string vCode = cInputVCode.Text.Trim();
            string pwd = cInputPwd.Text;
            string strMsg = string.Empty;
            if (string.IsNullOrEmpty(userName))
            {
                strMsg = "请输入手机号或邮箱";
            }
            else if (string.IsNullOrEmpty(vCode))
            {
                strMsg = "请输入验证码";
            }
            else if (string.IsNullOrEmpty(pwd))
            {
                strMsg = "请输入密码";
            }
            else if (pwd != cInputPwdSure.Text)
            {
                strMsg = "两次输入的密码不一致";
            }
            if (!string.IsNullOrEmpty(strMsg))
            {
                FormFactory.showMsg(this, strMsg);
                return;
            }

            CRetData<CRetLogin> cRetData = CServFun.register(userName, pwd, vCode);
            if (!cRetData.isSucc())
            {
                FormFactory.showMsg(this, cRetData.msg);
                return;
            }
            // The new account is signed in, with the sign-in choice the login view keeps.
            if (FormLogin.loginSucc(cRetData.data, userName, pwd, ModelData.appConf.bAutoLoginSel, ModelData.appConf.bAutoLoginSel))
            {
                // When loginSucc fails, the fields stay filled so the user can try again.
                cInputVCode.Text = string.Empty;
                cInputPwd.Text = string.Empty;
                cInputPwdSure.Text = string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Swaps back to the shared sign-in view.
        /// </summary>
        private void buttonLogin_Click(object sender, EventArgs e)
        {
            FormFactory.showForm<FormLogin>(ref FormFactory.s_FormLogin);
        }

        private void InitializeComponent()
        {
            this.labelTitle = new Label();
            this.cInputName = new CInput();
            this.cInputVCode = new CInput();
            this.buttonVCode = new CLabel();
            this.cInputPwd = new CInput();
            this.cInputPwdSure = new CInput();
            this.buttonRegistor = new CLabel();
            this.buttonLogin = new CLabel();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = Color.Transparent;
            this.labelTitle.Font = new Font("微软雅黑", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.labelTitle.Location = new Point(0, 40);
            this.labelTitle.Size = new Size(300, 34);
            this.labelTitle.Text = "注册账号";
            this.labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // cInputName
            // 
            this.cInputName.Location = new Point(47, 96);
            this.cInputName.Multiline = false;
            this.cInputName.Name = "cInputName";
            this.cInputName.Size = new Size(206, 28);
            this.cInputName.TabIndex = 0;
            // 
            // cInputVCode
            // 
            this.cInputVCode.Location = new Point(47, 136);
            this.cInputVCode.Multiline = false;
            this.cInputVCode.Name = "cInputVCode";
            this.cInputVCode.Size = new Size(120, 28);
            this.cInputVCode.TabIndex = 1;
            // 
            // buttonVCode
            // 
            this.buttonVCode.Cursor = Cursors.Hand;
            this.buttonVCode.DialogResult = DialogResult.None;
            this.buttonVCode.Location = new Point(175, 136);
            this.buttonVCode.Name = "buttonVCode";
            this.buttonVCode.Size = new Size(78, 28);
            this.buttonVCode.TabIndex = 2;
            this.buttonVCode.Text = "获取验证码";
            this.buttonVCode.Click += new EventHandler(this.buttonVCode_Click);
            // 
            // cInputPwd
            // 
            this.cInputPwd.Location = new Point(47, 176);
            this.cInputPwd.Multiline = false;
            this.cInputPwd.Name = "cInputPwd";
            this.cInputPwd.Size = new Size(206, 28);
            this.cInputPwd.TabIndex = 3;
            // 
            // cInputPwdSure
            // 
            this.cInputPwdSure.Location = new Point(47, 216);
            this.cInputPwdSure.Multiline = false;
            this.cInputPwdSure.Name = "cInputPwdSure";
            this.cInputPwdSure.Size = new Size(206, 28);
            this.cInputPwdSure.TabIndex = 4;
            // 
            // buttonRegistor
            // 
            this.buttonRegistor.Cursor = Cursors.Hand;
            this.buttonRegistor.DialogResult = DialogResult.None;
            this.buttonRegistor.Location = new Point(47, 258);
            this.buttonRegistor.Name = "buttonRegistor";
            this.buttonRegistor.Size = new Size(206, 30);
            this.buttonRegistor.TabIndex = 5;
            this.buttonRegistor.Text = "注册";
            this.buttonRegistor.Click += new EventHandler(this.buttonRegistor_Click);
            // 
            // buttonLogin
            // 
            this.buttonLogin.Cursor = Cursors.Hand;
            this.buttonLogin.DialogResult = DialogResult.None;
            this.buttonLogin.Location = new Point(103, 298);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new Size(94, 23);
            this.buttonLogin.TabIndex = 6;
            this.buttonLogin.Text = "已有账号，登录";
            this.buttonLogin.Click += new EventHandler(this.buttonLogin_Click);
            // 
            // FormRegistor
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.cInputName);
            this.Controls.Add(this.cInputVCode);
            this.Controls.Add(this.buttonVCode);
            this.Controls.Add(this.cInputPwd);
            this.Controls.Add(this.cInputPwdSure);
            this.Controls.Add(this.buttonRegistor);
            this.Controls.Add(this.buttonLogin);
            this.Name = "FormRegistor";
            this.Size = new Size(300, 400);
            this.ResumeLayout(false);
        }
    }
}
