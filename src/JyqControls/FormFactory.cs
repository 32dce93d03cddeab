/*
 * Keeps the one main window and one shared instance of each panel, message box and browser in
 * static fields, creating each on first use. showForm puts a panel's container into the main
 * window's center panel and keeps one current panel in s_curShow, hiding the previous one when
 * another is shown. The login panel and the lock screen take precedence over other panels.
 * updateInterface rebuilds the whole interface: it drops cached panels, restores the selected item
 * or group, refills editor, tags and message overlay, then opens login or the lock screen. Message
 * and browser helpers reuse their single instances, either embedded in a control or shown modally.
 */
using jallaza.project.jyq.Controls.Dialog;
using jallaza.project.jyq.JyqControls.group;
using jallaza.project.jyq.Models;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// All state lives in static fields; an instance exists only through getFormFactory.
    /// </summary>
    public class FormFactory
    {
        private static FormFactory m_FormFactory;
        /// <summary>
        /// Created by the first getMainForm call and placed at the position saved in the app
        /// config.
        /// </summary>
        private static MainForm m_MainForm;

        //大窗口
        public static ulong s_nDialogStep = 0;   //dialog步骤数
        /// <summary>
        /// Each panel field starts null and is filled through ref by showForm on first show;
        /// updateInterface sets most of them back to null so the next show builds a new instance.
        /// </summary>
        public static FormLogDateLine s_FormLogDateLine = null;
        public static FormSetting s_FormSetting = null;
        public static FormRegistor s_FormRegistor = null;
        public static FormLogin s_FormLogin = null;
        public static FormUserinfo s_FormUserinfo = null;
        public static FormLock s_FormLock = null;
        public static FormSkin s_FormSkin = null;
        public static FormSearch s_FormSearch = null;

        //小窗口
        public static CMsg s_CMsg = null;
        /// <summary>
        /// One embedded message box, moved by showMsg to whichever control it is shown on.
        /// </summary>
        public static FormMsg s_FormMsg = null;
        public static CFormDialog<FormMsg> s_FormMsgDia = null;
        public static CFormDialog<FormAddTimer> s_FormAddTimer = null;
        public static WebBrowser s_WebBrowser = null;
        public static CWebBrowser s_WebBrowserDialog = null;
        public static FormSelClose s_FormSelClose = null;
        public static FormTagColors s_FormTagColors = null;
        public static WinTagsSel s_WinTagsSel = null;


        /// <summary>
        /// While true, showing anything but the login or register panel, or calling hideCurForm,
        /// hides the login panel and reloads the app.
        /// </summary>
        public static bool s_showLogin = false;
        /// <summary>
        /// Set by showMsgMask and run by msgMaskSureCick; a later mask replaces an earlier
        /// callback.
        /// </summary>
        private static System.Action m_actionSureCick;
        /// <summary>
        /// The one replaceable panel on screen; the lock screen and group control overlay it
        /// without replacing it.
        /// </summary>
        public static CWinBase s_curShow = null;
        public static GroupControl s_GroupControl = null;

        public static FormFactory getFormFactory()
        {
            if (m_FormFactory == null)
            {
                m_FormFactory = new FormFactory();
            }
            return m_FormFactory;
        }

        /// <summary>
        /// Later calls return the same window, so updateInterface can use m_MainForm directly once
        /// this has run.
        /// </summary>
        public static MainForm getMainForm()
        {
            if (m_MainForm == null)
            {
                m_MainForm = new MainForm();
                m_MainForm.Location = ModelData.appConf.getAppPos();
            }
            return m_MainForm;
        }

        /// <summary>
        /// Lets callers test for the main window without creating it.
        /// </summary>
        public static bool IsInitedMainForm()
        {
            return m_MainForm != null;
        }

        public static void showForm<T>(ref T form) where T : CWinBase, new()
        {
            // Places the panel at the top-left corner of the center panel.
            showForm<T>(ref form, new Point(0, 0));
        }

        public static void showForm<T>(ref T form, Point point) where T : CWinBase, new()
        {
             if (s_showLogin)
            {
                // The login panel is matched by instance and the register panel by type, so both
                // can be shown during login.
                if (form != s_FormLogin && typeof(T) != typeof(FormRegistor))
                {
                    s_FormLogin.Hide();
                    ToolsControl.reloadApp();
                }
            }
             // With lock type 0 and a non-local user, a visible lock screen blocks every show: the
             // lock is raised and the method returns before the requested panel is created or
             // shown.
             if (s_FormLock != null && s_FormLock.Visible && s_FormLock.m_panelContainer.Visible)
             {
                 if (ModelData.userConf.cRetUserInfo.lockScreenType ==  0)
                 {
                     if (!ModelData.appConf.isLocalUser())
                     {
                         s_FormLock.BringToFront();
                         s_FormLock.Focus();
                         return;
                     }
                 }
             }
            // Because form is passed by ref, the new instance is written back into the caller's
            // static field, so the container is added to the center panel only once and later
            // calls reuse it.
            if (form == null)
            {
                form = new T();
                getMainForm().panelCenter.Controls.Add(form.m_panelContainer);
            }
            form.m_panelContainer.Location = point;
            if (s_CMsg != null && s_CMsg.Visible && form != s_FormLock)
            {
                s_CMsg.BringToFront();
            }
            if (ModelData.userConf.cRetUserInfo.lockScreenType == 0)
            {
                if (s_FormLock != null && s_FormLock.Visible && s_FormLock.m_panelContainer.Visible)
                {
                    s_FormLock.BringToFront();
                }
            }
            form.initInterB();
            // The panel is sized to fill the center panel each time it is shown.
            form.setSize(getMainForm().panelCenter.Size);
            form.BringToFront();
            form.Focus();
            form.Show();
            // Showing the lock screen or group control leaves s_curShow and the message overlay as
            // they are.
            if (form != s_FormLock && form != s_GroupControl)
            {
                if (s_CMsg != null)
                {
                    s_CMsg.Hide();
                }
                // Hides the previous panel only when it differs, so showing the current panel
                // again leaves it visible.
                if (s_curShow != null && s_curShow != form)
                {
                    s_curShow.Hide();
                }
                s_curShow = form;
            }
        }

        /// <summary>
        /// Outside login this hides the current panel (unless it is the lock screen or group
        /// control) and clears s_curShow; during login it hides the login panel and reloads the
        /// app.
        /// </summary>
        public static void hideCurForm()
        {
            if (!s_showLogin)
            {
                if (s_curShow != null && s_curShow != s_FormLock && s_curShow != s_GroupControl)
                {
                    s_curShow.Hide();
                    s_curShow = null;
                }
                if (s_CMsg != null && s_CMsg.Visible)
                {
                    s_CMsg.Hide();
                }
            }
            else
            {
                s_FormLogin.Hide();
                ToolsControl.reloadApp();
            }
           
        }

        /// <summary>
        /// Disposes the component and nulls the caller's variable through ref.
        /// </summary>
        private void desdroyWin(ref Component comp)
        {
            comp.Dispose();
            comp = null;
        }

        /// <summary>
        /// Called to rebuild the interface; later steps depend on the cached panels being cleared
        /// first and on the main window existing.
        /// </summary>
        public static void updateInterface()
        {
            // The login and search panels are not reset here; search is only cleared.
            s_FormUserinfo = null;
            s_FormAddTimer = null;
            s_FormLogDateLine = null;
            s_FormSetting = null;
            s_FormRegistor = null;
            s_FormLock = null;
            s_FormSkin = null;
            if (s_CMsg != null)
            {
                s_CMsg.clear();
            }
            if (s_FormSearch != null)
            {
                s_FormSearch.clear();
            }
            if (s_GroupControl != null)
            {
                s_GroupControl.Hide();
            }
            s_GroupControl = null;
            System.GC.Collect();
            ModelData.setting.setBackColor(getMainForm());
            m_MainForm.setSize(ModelData.appConf.sizeApp);

            // Index of the item whose tag is selected, or -1 when none is.
            int index = ModelData.modelMain.data.FindIndex(m => m.tag.select);
            if (index == -1)
            {
                // Falls back to the first item when no group can be restored: no group data,
                // m_index outside listData (for example -1), or a team with isShowClass 0; the
                // first item is then marked selected and saved.
                if (ModelData.modelGroupData == null || ModelData.modelGroupData.m_index < 0 || ModelData.modelGroupData.m_index >= ModelData.modelGroupData.listData.Count() ||
                    ModelData.modelGroupData.getCurTeam().isShowClass == 0)
                {
                    index = 0;
                    if (ModelData.modelMain.data.Count() > 0)
                    {
                        ModelData.modelMain.data[0].tag.select = true;
                        ModelData.modelMain.setMemToFile();
                    }
                }
                else
                {
                    // Otherwise the group view is shown and index stays -1, so the editor is not
                    // loaded below.
                    showForm(ref s_GroupControl);
                    s_GroupControl.setData(ModelData.modelGroupData.getCurTeam());
                }
            }
            if (ModelData.modelMain.data.Count() > 0)
            {
                // Loading an item clears the group index to -1, so the next rebuild does not
                // reopen the group.
                if (index >=0)
                {
                    getMainForm().mainEditor.setData(ModelData.modelMain.data[index].data);
                    getMainForm().mainEditor.Show();
                    if (ModelData.modelGroupData != null)
                    {
                        ModelData.modelGroupData.m_index = -1;
                    }
                }
                getMainForm().setTopWin(ModelData.setting.windowTop);
                getMainForm().setDesktopKeep(true);
            }
            getMainForm().tagsControl.setData(ModelData.getTags());
            // The message overlay is created and added to the center panel only once, then
            // reinitialised on each rebuild.
            if (s_CMsg == null)
            {
                s_CMsg = new CMsg();
                getMainForm().panelCenter.Controls.Add(s_CMsg);
            }
            s_CMsg.init();
            if (s_showLogin)
            {
                // During login the editor stays disabled until the login panel is left.
                getMainForm().mainEditor.Enabled = false;
                showForm(ref s_FormLogin);
            }
            else
            {
                hideCurForm();
                getMainForm().mainEditor.Enabled = true;
                FormRemindBind.checkIsNeedShow(ModelData.userConf.cRetUserInfo);
                // With a default lock, type 0 opens the lock panel; any other type only sets
                // isLockTimeAxis.
                if (ModelData.userConf.cRetUserInfo.isDefaultLockScreen)
                {
                    if (ModelData.userConf.cRetUserInfo.lockScreenType == 0)
                    {
                        getMainForm().toolsCtr.setLockIcon();
                        showForm(ref s_FormLock);
                    }
                    else
                    {
                        ModelData.userConf.isLockTimeAxis = true;//上锁标签直接展开
                    }
                }
            }
            getMainForm().toolsCtr.init();
        }

        /// <summary>
        /// True when ctr is one of the cached panels listed; a null ctr also returns true whenever
        /// any of those fields is still null.
        /// </summary>
        public static bool isChangeSkin(object ctr)
        {
            bool isSkin = false;
            if (ctr == s_CMsg
                || ctr == s_FormSkin
                || ctr == s_FormLogDateLine
                || ctr == s_FormSetting
                || ctr == s_FormLock
                || ctr == s_FormSearch
                || ctr == s_FormUserinfo
                || ctr == s_FormSkin)
            {
                isSkin = true;
            }
            return isSkin;
        }

                //显示消息提示 form=控件如主窗体等 msg=消息
        public static void showMsg(Control form, string msg, Action actionSureCick = null, int type = 0, bool alignLeft = false)
        {
            if (s_FormMsg == null)
            {
                s_FormMsg = new FormMsg();
            }
            // Adding the box to a new parent control moves it there from any previous parent.
            form.Controls.Add(s_FormMsg);
            s_FormMsg.actionSureCick = actionSureCick;
            // Centred in the target; for an 800 by 600 form and a 300 by 200 box the location is
            // (250, 200).
            s_FormMsg.Location = new Point((form.Width - s_FormMsg.Width) / 2, (form.Height - s_FormMsg.Height) / 2);
            s_FormMsg.setText(msg, alignLeft);
            s_FormMsg.BringToFront();
            s_FormMsg.setType(type);
            s_FormMsg.Show();
        }

        public static void showMsgDia(Form form, string msg, Action actionSureCick = null, int type = 0)
        {
            if (s_FormMsgDia == null)
            {
                // Built once, without a shadow, and reused for every modal message.
                s_FormMsgDia = new CFormDialog<FormMsg>(CFormMenu<FormMsg>.shadowFlag.no);
            }
            s_FormMsgDia.ctrChild().actionSureCick = actionSureCick;
            // The dialog is a top-level window, so the centred point is converted to screen
            // coordinates.
            s_FormMsgDia.Location = form.PointToScreen(new Point((form.Width - s_FormMsgDia.Width) / 2, (form.Height - s_FormMsgDia.Height) / 2));
            s_FormMsgDia.ctrChild().setText(msg, false);
            s_FormMsgDia.ctrChild().setType(type);
            s_FormMsgDia.ctrChild().bDia = true;
            // Blocks until the dialog closes.
            s_FormMsgDia.ShowDialog(form);
        }

        //显示遮罩
        public static void showMsgMask(Control form, string msg, Action actionSureCick = null, int type = 0)
        {
            // The caller's callback is stored and msgMaskSureCick is passed in its place, so
            // confirming first re-enables the toolbar, editor and tags.
            m_actionSureCick = actionSureCick;
            showMsg(form, msg, msgMaskSureCick, type);
            getMainForm().toolsCtr.Enabled = false;
            getMainForm().mainEditor.Enabled = false;
            getMainForm().tagsControl.setDisble(true);
        }

        /// <summary>
        /// Re-enables the controls showMsgMask disabled, then runs the stored callback if one was
        /// given.
        /// </summary>
        private static void msgMaskSureCick()
        {
            getMainForm().toolsCtr.Enabled = true;
            getMainForm().mainEditor.Enabled = true;
            getMainForm().tagsControl.setDisble(false);
            if (m_actionSureCick != null)
			{
                m_actionSureCick();
			}
        }

        //显示浏览器
        public static void showWebBrowser(Control form, string url)
        {
            // Created once with a fixed 300 by 400 size and a load handler; later calls only move
            // it and change the URL.
            if (s_WebBrowser == null)
            {
                s_WebBrowser = new WebBrowser();
                s_WebBrowser.ScrollBarsEnabled = false;
                s_WebBrowser.Width = 300;
                s_WebBrowser.Height = 400;
                s_WebBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WebBrowser_DocumentCompleted);
            }
            form.Controls.Add(s_WebBrowser);
            // A malformed url makes the Uri constructor throw before anything is loaded.
            s_WebBrowser.Url = new Uri(url);
            s_WebBrowser.BringToFront();
        }

        //显示浏览器Dialog
        public static void showWebBrowserDialog(string url, object obj = null)
        {
            if (s_WebBrowserDialog == null)
            {
                s_WebBrowserDialog = new CWebBrowser();
            }
            // Kept above all other windows while shown; ShowDialog blocks until it closes.
            s_WebBrowserDialog.TopLevel = true;
            s_WebBrowserDialog.TopMost = true;
            s_WebBrowserDialog.init(obj);
            s_WebBrowserDialog.m_webBrowser.Url = new Uri(url);
            s_WebBrowserDialog.ShowDialog(getMainForm());
        }

        private static void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            HtmlDocument document = s_WebBrowser.Document;
            // The page body is scaled to half after each load to fit the fixed 300 by 400 area.
            document.Body.Style = "ZOOM:0.5";
            // The browser is shown only after the page has loaded and been scaled.
            s_WebBrowser.Show();
        }
    }
}
