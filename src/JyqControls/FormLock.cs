/*
 * Blocks the screen until the lock-screen password held in ModelData.userConf is entered. The
 * constructor wires the controls, and ctr_show clears the input and tints the unlock button each
 * time the form is shown. Pressing the button or Enter runs the same check. A match, or an empty
 * stored password, hides the lock and shows the form recorded in FormFactory.s_curShow again.
 * Three misses in a row disable input until a one-shot ten-minute timer fires, and the miss count
 * is kept in the shared user config rather than on this form.
 */
using System;
using System.Windows.Forms;
using jallaza.project.jyq;
using System.Diagnostics;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    public partial class FormLock : CWinBase
    {
        public FormLock()
        {
            // Must run first, because every control used below is created inside it.
            InitializeComponent();

            cInput1.setTip("请输入解锁密码");
            buttonUnLock.setSelected(0, 12);
            buttonForgetPwd.setUrl(2);

            buttonForgetPwd.Click += new EventHandler(buttonForgetPwd_Click);

            cInput1.KeyDown += new KeyEventHandler(Ctr_KeyDown);

            ModelData.setting.setBackColor(this);

            //界面默认密码形式
            cInput1.setPwd(true);

            //窗体缩放处理
            CWidgetScale.scaleWidget(this, false, 3);
        }

        //界面显示重载
        public override void ctr_show()
        {
            cInput1.Text = string.Empty;
            cInput1.Focus();

            // Priority for the button colour is an explicit newSkinColor first, then a
            // solid-colour skin when skinType is 0, then an image skin; if none matches, the
            // colour is left unchanged.
            if (ModelData.setting != null)
            {
                if (!string.IsNullOrEmpty(ModelData.setting.newSkinColor))
                    buttonUnLock.BackColor = FormSkin.listColorSolid[ModelData.setting.newSkinColor].colorTitle;
                else if (ModelData.setting.skinType == 0 && FormSkin.listColorSolid.ContainsKey(ModelData.setting.skinProperty))
                    buttonUnLock.BackColor = FormSkin.listColorSolid[ModelData.setting.skinProperty].colorTitle;
                else if (FormSkin.dicSkinImag.ContainsKey(ModelData.setting.skinProperty))
                    buttonUnLock.BackColor = FormSkin.dicSkinImag[ModelData.setting.skinProperty].colorTitle;
            }
        }

        #region 解锁判断

        /// <summary>
        /// 解锁判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonUnLock_Click(object sender, EventArgs e)
        {
            string strMsg = string.Empty;
            // An empty stored password means the lock accepts any input, including an empty box.
            if (string.IsNullOrEmpty(ModelData.userConf.cRetUserInfo.lockScreenPassword) || cInput1.Text == ModelData.userConf.cRetUserInfo.lockScreenPassword)
            {
                //隐藏锁定窗口
                Hide();
                //修改头像处理
                FormFactory.getMainForm().toolsCtr.setUnlockIcon();
                //错误计数清零
                ModelData.userConf.nLockPwdErrCount = 0;
                // Cleared together with the error count so that shared state shows the screen as
                // unlocked.
                ModelData.userConf.isLockTimeAxis = false;
                //显示解锁前界面
                if (FormFactory.s_curShow != null)
                {
                    FormFactory.s_curShow.Show();
                }
            }
            else
            {
                //解锁错误计数+1；密码错误大于三次，锁定10分钟
                ModelData.userConf.nLockPwdErrCount += 1;
                // Example: misses one and two only show the error message, and the third disables
                // the controls, records dtLockPwdLock and starts the countdown.
                if (ModelData.userConf.nLockPwdErrCount >= 3)
                {
                    strMsg = "密码输入错误超过3次，将锁定10分钟。";
                    // Reset at lockout, so after the countdown ends the user again gets three
                    // tries.
                    ModelData.userConf.nLockPwdErrCount = 0;
                    ModelData.userConf.dtLockPwdLock = DateTime.Now;
                    cInput1.Enabled = false;
                    cInput1.setText("密码锁定中");
                    buttonUnLock.Enabled = false;

                    //重置计时器
                    initTimer();
                }
                else
                {
                    strMsg = "密码错误。";
                }

                // Always true at this point, since each branch above assigns a message.
                if (!string.IsNullOrEmpty(strMsg))
                {
                    FormFactory.showMsg(this, strMsg, null, 0, false);
                }
            }
        }
        #endregion

        #region 忘记密码跳转
        /// <summary>
        /// 忘记密码跳转
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonForgetPwd_Click(object sender, EventArgs e)
        {
            // Opens the password-recovery page in the default browser, then returns focus to the
            // password box.
            Process.Start("https://web.notes-service.example/searchPwd/step1");
            cInput1.Focus();
        }
        #endregion

        #region 回车
        /// <summary>
        /// ENTER事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ctr_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Marks Enter as consumed so the input box does no further processing of the key.
                e.Handled = true;
                // Reuses the button handler, which ignores both arguments.
                buttonUnLock_Click(sender, e);
            }
        }
        #endregion

        #region 计时器--锁定时间倒计时

        /// <summary>
        /// 初始化计时器
        /// </summary>
        private void initTimer()
        {
            // The timer is created lazily on the first lockout and reused afterwards; later calls
            // only restart it.
            if (m_timer == null)
            {
                m_timer = new System.Windows.Forms.Timer();
                m_timer.Tick += new EventHandler(timerCallBack);//注册上触发器
                // 600000 ms is 10 minutes, matching the message shown on lockout.
                m_timer.Interval = 600000;//设置触发间隔毫秒数 10分钟
            }
            m_timer.Start();    //启用计时器
        }

        /// <summary>
        /// 解锁控件启用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerCallBack(object sender, EventArgs e)
        {
            // Stopping on the first tick makes the timer fire only once per lockout.
            m_timer.Stop();
            cInput1.Enabled = true;
            cInput1.Text = "";
            // Restores masking, since setText put plain status text into the box during the
            // lockout.
            cInput1.setPwd(true);
            buttonUnLock.Enabled = true;
        }

        #endregion
        #region 退出登录
        /// <summary>
        /// 退出登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cLabelLogout_Click(object sender, EventArgs e)
        {
            //隐藏锁定窗口
            Hide();
            //退出登录
            FormUserinfo.logout();
        }
        #endregion
    }
}
