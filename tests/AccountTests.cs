/*
 * Drives the main window's account views against a TestServer seeded with one account, the way a
 * user would. Each test calls start to reset the static ModelData state and open the login view,
 * then types into the views' private controls, which it reaches through reflection, and clicks
 * their buttons. The assertions check both the live ModelData and what CAppConf.readFromFile and
 * CSetting.getSettingFromFile read back, so the in-memory state and the kept file are covered
 * together. restart drops only the cached app configuration, so the next read of ModelData.appConf
 * comes from the file, as at a new start. The server is disposed when each using block ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using Xunit;

namespace jallaza.project.jyq.Tests
{
    /// <summary>
    /// The sign-in, registration, user info and settings views on the main window, against the
    /// server replacement.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// The only account the server knows at each start; signing in with its name and "pw1"
        /// succeeds, while the refused sign-in test uses another password.
        /// </summary>
        const string s_seed = "{\"accounts\":[{\"userName\":\"13800000001\",\"pwd\":\"pw1\"}]}";

        /// <summary>
        /// A first start: nothing kept yet, the login view up as MainForm.OnLoad shows it.
        /// </summary>
        static TestServer start(string seed = s_seed)
        {
            var server = new TestServer(seed);
            // Fresh configuration, user, setting and notes models replace whatever an earlier test
            // left in these statics, and the team data is cleared to null.
            ModelData.appConf = new CAppConf();
            ModelData.userConf = new CUserConf();
            ModelData.setting = new CSetting();
            ModelData.modelMain = new ModelMain();
            ModelData.modelGroupData = null;
            FormFactory.getMainForm();
            FormFactory.updateInterface();
            // The flag tests read later: a successful sign-in leaves it false.
            FormFactory.s_showLogin = true;
            FormFactory.showForm(ref FormFactory.s_FormLogin);
            return server;
        }

        /// <summary>
        /// A start of the program again: the app's file read anew, the login view shown.
        /// </summary>
        static void restart()
        {
            // Only the app configuration is dropped; the user configuration, the settings and the
            // server stay as they were, so isLogin then reports what the file kept.
            typeof(ModelData).GetField("m_appConf", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            FormFactory.s_showLogin = true;
            FormFactory.showForm(ref FormFactory.s_FormLogin);
        }

        static T ctr<T>(object view, string name)
        {
            // Reads a private instance field of the view by name. A wrong name makes GetField
            // return null and the call throw, and a field of another type fails the cast, so a
            // renamed control shows up as an exception rather than a silent pass.
            return (T)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        static void click(object view, string name)
        {
            // PerformClick runs the button's Click handlers as a real click would, so this works
            // for any IButtonControl field.
            ctr<IButtonControl>(view, name).PerformClick();
        }

        static void signIn(string userName, string pwd, bool bRemind, bool bAuto)
        {
            // The login view must already be shown, as start and restart leave it.
            var login = FormFactory.s_FormLogin;
            ctr<CInput>(login, "cInputName").Text = userName;
            ctr<CInput>(login, "cInputPwd").Text = pwd;
            ctr<CheckBox>(login, "checkAutoLogin").Checked = bAuto;
            ctr<CheckBox>(login, "checkRemindPwd").Checked = bRemind;
            click(login, "buttonLogin");
        }

        /// <summary>
        /// The text of the message FormFactory.showMsg put on the view.
        /// </summary>
        static string shownMsg(Control view)
        {
            var msg = FormFactory.s_FormMsg;
            // Returns null when no message view exists or it sits on another view, so an expected
            // text cannot be matched by a message left on a different view.
            return msg != null && msg.Parent == view ? ctr<Label>(msg, "label1").Text : null;
        }

        [Fact]
        public void SignInKeepsTheRememberedAccount()
        {
            using (start())
            {
                // Remember password on and automatic sign-in off, the combination the kept entry
                // is checked for below.
                signIn("13800000001", "pw1", true, false);

                Assert.True(ModelData.appConf.isLogin());
                Assert.False(FormFactory.s_showLogin);
                Assert.Equal("13800000001", ModelData.userConf.cRetUserInfo.account);
                // Read from the file itself rather than from ModelData.appConf, so this checks
                // what was written.
                var kept = CAppConf.readFromFile();
                Assert.Equal("13800000001", kept.lastLoginName);
                var info = Assert.Single(kept.listInfoNoLogin);
                Assert.True(info.bRemindPwd);
                Assert.False(info.bAutoLanding);
                Assert.Equal("pw1", info.getPwd());

                // Signed out, the login view comes back with the account and its password.
                FormUserinfo.logout();
                Assert.False(ModelData.appConf.isLogin());
                Assert.Equal("pw1", ctr<CInput>(FormFactory.s_FormLogin, "cInputPwd").Text);
            }
        }

        [Fact]
        public void AReminderThatArrivesWithTheSignInComesDue()
        {
            using (var server = start())
            {
                // Set on the account's other computer, and due a minute ago.
                server.signIn("13800000001", "pw1");
                var other = new ModelMain() { bTagAlter = true };
                ModelData.modelMain = other;
                // The same time a minute in the past serves as both the reminder time and the real
                // reminder time.
                var dtDue = DateTime.Now.AddMinutes(-1).ToString();
                var line = new DataLine() { text = "交报告", remindSetting = new CRetMainContentTimer() { remindDateTime = dtDue, remindRealDateTime = dtDue } };
                other.data.Add(new ModelTagAndData() { tag = new ModelTag() { text = "工作" }, data = new DataMainEditor() });
                other.data[0].data.listLines.Add(line);
                other.listAlterIds.Add(line.id);
                other.Upload();
                // This computer has no notes file of the account yet.
                Directory.Delete(CSerialize.getPath(), true);
                ModelData.modelMain = new ModelMain();

                signIn("13800000001", "pw1", false, false);
                // Runs pending window messages, so work queued by the sign-in is done before the
                // message panel is read.
                Application.DoEvents();

                var rows = FormFactory.s_CMsg.Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<CLineSearch>();
                Assert.Contains(rows, m => ((FormSearch.CSearchResult)m.Tag).text == "交报告");
            }
        }

        [Fact]
        public void ARefusedSignInShowsTheServersMessageAndKeepsNothing()
        {
            using (start())
            {
                // Both keep choices are on, so the empty list below shows that nothing is kept
                // even when asked for.
                signIn("13800000001", "wrong", true, true);

                Assert.False(ModelData.appConf.isLogin());
                Assert.Equal("账号或密码错误", shownMsg(FormFactory.s_FormLogin));
                Assert.Empty(CAppConf.readFromFile().listInfoNoLogin);
            }
        }

        [Fact]
        public void TheAutomaticSignInChoiceSignsInAtTheNextStartUntilLogout()
        {
            using (start())
            {
                signIn("13800000001", "pw1", false, true);
                Assert.True(ModelData.appConf.isLogin());

                // After the restart the session is gone until startAutoLanding runs.
                restart();
                Assert.False(ModelData.appConf.isLogin());
                FormFactory.s_FormLogin.startAutoLanding();
                Application.DoEvents();
                Assert.True(ModelData.appConf.isLogin());
                Assert.Equal("13800000001", ModelData.userConf.cRetUserInfo.account);

                FormUserinfo.logout();
                restart();
                // Logout cleared the automatic choice in the file, so the second startAutoLanding
                // below leaves the user signed out.
                Assert.False(CAppConf.readFromFile().listInfoNoLogin[0].bAutoLanding);
                FormFactory.s_FormLogin.startAutoLanding();
                Application.DoEvents();
                Assert.False(ModelData.appConf.isLogin());
            }
        }

        [Fact]
        public void RegistrationWithTheMailedCodeSignsTheNewAccountIn()
        {
            using (start())
            {
                FormFactory.showForm(ref FormFactory.s_FormRegistor);
                var reg = FormFactory.s_FormRegistor;
                ctr<CInput>(reg, "cInputName").Text = "new@example.com";
                // The server replacement prints the code instead of mailing it.
                var console = Console.Out;
                var output = new StringWriter();
                // Console output is redirected only around the click, and finally restores it even
                // if the click throws.
                Console.SetOut(output);
                try
                {
                    click(reg, "buttonVCode");
                }
                finally
                {
                    Console.SetOut(console);
                }
                // Groups[1] holds the digits. With no match it is empty, and the registration
                // below then fails rather than the regex throwing.
                string vCode = Regex.Match(output.ToString(), @"vCode for new@example.com: (\d+)").Groups[1].Value;
                ctr<CInput>(reg, "cInputVCode").Text = vCode;
                ctr<CInput>(reg, "cInputPwd").Text = "pw2";
                // A confirmation that differs from the password comes first: it is refused with a
                // message and leaves the user signed out.
                ctr<CInput>(reg, "cInputPwdSure").Text = "pw3";
                click(reg, "buttonRegistor");
                Assert.Equal("两次输入的密码不一致", shownMsg(reg));
                Assert.False(ModelData.appConf.isLogin());

                ctr<CInput>(reg, "cInputPwdSure").Text = "pw2";
                click(reg, "buttonRegistor");

                Assert.True(ModelData.appConf.isLogin());
                Assert.Equal("new@example.com", CAppConf.readFromFile().lastLoginName);
                Assert.Equal("new@example.com", ModelData.userConf.cRetUserInfo.account);
            }
        }

        [Fact]
        public void ASettingChangeIsKeptInTheFileAndTakenByTheServer()
        {
            using (start())
            {
                signIn("13800000001", "pw1", false, false);
                FormFactory.showForm(ref FormFactory.s_FormSetting);

                // Only the Checked property is set, with no click; the assertions right after show
                // that this alone updates ModelData.setting and the file.
                ctr<CheckBox>(FormFactory.s_FormSetting, "checkShortcutOpen").Checked = true;

                Assert.True(ModelData.setting.shortcutOpen);
                var kept = CSetting.getSettingFromFile();
                Assert.True(kept.data.shortcutOpen);
                // Marked unchanged once the server has it.
                Assert.False(kept.bAlter);
            }
        }
    }
}
