/*
 * Builds a toolbar with a logo at the left and a right-aligned panel of icon buttons: login, sync
 * status, team, side toggle, lock and close. Five more buttons (skin, search, settings, forced
 * sync, help) leave the bar as the width shrinks, and a More button opens the drop-down
 * m_toolsSubControl for whatever no longer fits. m_listButtons holds the current horizontal order
 * followed by the drop-down items, and Ctr_Resize rebuilds it when the hidden count changes. Mouse
 * events on the children and buttons go to the main form's top-panel handlers. init enables or
 * disables lock and forced sync for local users, and the forced-sync handler rebuilds editor and
 * group data from the server.
 */
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.JyqControls.group;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Resources;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public class ToolsControl : UserControl
    {
        /// <summary>
        /// Placed directly on this control at (4, 5), outside panel1, so it stays at the left while
        /// panel1 is re-anchored to the right edge.
        /// </summary>
        public LogoControl logoControl;

        /// <summary>
        /// Starts with the horizontal bar order, with More at index 0 when anything is hidden, then
        /// the hideable buttons, then the drop-down's own items. Ctr_Resize edits this list in
        /// place, and altItemColor and resetItemBgImg walk it.
        /// </summary>
        List<CToolBarItem> m_listButtons;
        /// <summary>
        /// One ToolTip per entry of the paired lists in the constructor, filled in the same index
        /// order.
        /// </summary>
        List<ToolTip> m_listToolTip = new List<ToolTip>();
        /// <summary>
        /// Separate tooltip used only for buttonLock; init clears and resets it when the lock
        /// button is switched on or off.
        /// </summary>
        ToolTip m_toolTip;

        public CFormMenuDown<ToolsSubControl> m_toolsSubControl;
        private CToolBarItem m_toolItemMore;
        private CToolBarItem buttonLogin;
        private CToolBarItem buttonCloud;
        private CToolBarItem buttonSkin;
        private CToolBarItem buttonSearch;
        public CToolBarItem buttonSyncForce;
        public CToolBarItem buttonHelp;
        private CToolBarItem buttonToggle;
        private CToolBarItem buttonLock;
        public CToolBarItem m_toolItemClose;
        private CToolBarItem buttonSetting;
        public CToolBarItem m_toolItemTeam;
        public Panel panel1;

        /// <summary>
        /// Order matters: Ctr_Resize re-inserts these from the front, so the last entries are the
        /// first to leave the bar.
        /// </summary>
        public List<CToolBarItem> m_listToolItemCanHide = new List<CToolBarItem>();
        /// <summary>
        /// Hidden-slot count from the last layout, including the slot the More button takes. -1
        /// means no layout has run yet, so the next Ctr_Resize always rebuilds. toolItemMore_Click
        /// also uses it as the drop-down's row count.
        /// </summary>
        private int m_nHideIcon = -1;

        /// <summary>
        /// Holds the team menu from the last toolItemTeam_Click so it can be hidden and disposed
        /// when the next one is opened.
        /// </summary>
        public CFormMenu<GroupMenuControl> m_GroupMenuControl;

        public ToolsControl()
        {
            // Subscribed before InitializeComponent so panel1, added by the designer code, and
            // later logoControl get the mouse forwarders. This event only fires for direct
            // children of this control, not for buttons inside panel1.
            ControlAdded += new ControlEventHandler(Ctr_OnControlAdded);

            InitializeComponent();

            // 皮肤按钮 
            buttonSkin.Click += new EventHandler(buttonSkin_Click);
            // 搜索按钮 
            buttonSearch.Click += new EventHandler(buttonSearch_Click);
            // 系统设置 
            buttonSetting.Click += new EventHandler(buttonSetting_Click);
            // 强制同步
            buttonSyncForce = new CToolBarItem();
            // Created in code rather than the designer; its forwarders come from AddCtrDelgate
            // below, because it is not in the layout loop's list.
            buttonSyncForce.Size = new Size(32, MainForm.toolsHeight);
            buttonSyncForce.BackgroundImage = Resource1.tools_more;
            buttonSyncForce.Click += buttonSyncForce_Click;
            panel1.Controls.Add(buttonSyncForce);
            // Together with the four calls below and the layout loop, each toolbar button gets one
            // set of mouse forwarders.
            AddCtrDelgate(buttonSyncForce);
            // 视频教程  
            buttonHelp = new CToolBarItem();
            buttonHelp.Size = new Size(32, MainForm.toolsHeight);
            buttonHelp.BackgroundImage = Resource1.tools_more;
            buttonHelp.Click += new EventHandler(buttonHelp_Click);
            panel1.Controls.Add(buttonHelp);


            AddCtrDelgate(buttonSkin);
            AddCtrDelgate(buttonSearch);
            AddCtrDelgate(buttonSetting);
            AddCtrDelgate(buttonHelp);

            // logo  
            logoControl = new LogoControl();
            logoControl.Location = new Point(4, 5);
            logoControl.BackColor = Color.White;
            logoControl.Click += new EventHandler(logo_Click);
            Controls.Add(logoControl);


            // 更多工具项  
            m_toolsSubControl = new CFormMenuDown<ToolsSubControl>(CFormMenu<ToolsSubControl>.shadowFlag.no);
            // The drop-down's child must be initialised here, because its listCtr is appended to
            // m_listButtons at the end of the constructor and is indexed by init.
            m_toolsSubControl.ctrChild().initComponent();
            m_toolsSubControl.VisibleChanged += toolsSubControl_VisibleChanged;

            m_toolItemMore = new CToolBarItem();
            m_toolItemMore.Size = new Size(32, MainForm.toolsHeight);
            m_toolItemMore.BackgroundImage = Resource1.tools_more;
            m_toolItemMore.Click += new EventHandler(toolItemMore_Click);
            panel1.Controls.Add(m_toolItemMore);


            // 关闭按钮  
            m_toolItemClose = new CToolBarItem();
            m_toolItemClose.Size = new Size(32, MainForm.toolsHeight);
            m_toolItemClose.BackgroundImage = Resource1.tools_close;
            m_toolItemClose.Click += new EventHandler(toolItemClose_Click);
            panel1.Controls.Add(m_toolItemClose);

            // 团签 
            m_toolItemTeam = new CToolBarItem();
            m_toolItemTeam.Size = new Size(32, MainForm.toolsHeight);
            m_toolItemTeam.BackgroundImage = Resource1.Tools_group;
            m_toolItemTeam.Click += new EventHandler(toolItemTeam_Click);
            panel1.Controls.Add(m_toolItemTeam);

            // 设置 
            setConn();
            buttonLock.BackgroundImage = Resource1.tools_unlock;
            buttonLogin.BackgroundImage = Resource1.tools_login;
            buttonSearch.BackgroundImage = Resource1.tools_search;
            buttonSetting.BackgroundImage = Resource1.tools_setting;
            buttonSyncForce.BackgroundImage = Resource1.tools_synicForce;
            buttonHelp.BackgroundImage = Resource1.tools_help;

            buttonSkin.BackgroundImage = Resource1.tools_skin;
            // The toggle icon mirrors the saved bLockSide flag; updateToggle applies the same
            // choice after each click.
            buttonToggle.BackgroundImage = ModelData.appConf.bLockSide ? Resource1.tools_toggle_close : Resource1.tools_toggle;

            // 显示的
            m_listButtons = new List<CToolBarItem>()
            {
                m_toolItemMore,
                buttonLogin,
                buttonCloud,
                m_toolItemTeam,
                buttonToggle,
                buttonLock,
                m_toolItemClose
            };

            // First layout uses unscaled 32-pixel slots from x = 0. Ctr_Resize later replaces
            // these positions with scaled widths and adds the hideable buttons.
            int x = 0;
            foreach (var tiBut in m_listButtons)
            {
                tiBut.BackgroundImageLayout = ImageLayout.Center;
                tiBut.Height = MainForm.toolsHeight;
                tiBut.Width = 32;
                tiBut.Location = new Point(x, 0);

                x += 32;
                tiBut.BringToFront();

                tiBut.MouseDown += new MouseEventHandler(Ctr_MouseDown);
                tiBut.MouseLeave += new EventHandler(Ctr_MouseLeave);
                tiBut.MouseMove += new MouseEventHandler(Ctr_MouseMove);
                tiBut.MouseUp += new MouseEventHandler(Ctr_MouseUp);
            }

            Load += new EventHandler(Ctr_Load);
            Resize += new EventHandler(Ctr_Resize);

            // 清除中间的透明
            panel1.BackColor = Color.Transparent;
            this.BackColor = Color.Transparent;


            // 鼠标提示
            {
                // listCtr and listText are paired by index and must keep the same length and order.
                // buttonLock is not in this list; it gets its tip from m_toolTip in init().
                List<Control> listCtr = new List<Control>()
                {
                    logoControl,
                    m_toolItemMore,
                    buttonLogin,
                    buttonCloud,
                    m_toolItemTeam,
                    buttonToggle,
                    m_toolItemClose,

                    buttonSkin,
                    buttonSearch,
                    buttonSetting,
                    buttonHelp,
                    buttonSyncForce
                };
                List<string> listText = new List<string>()
                {
                    "提醒事项管理",
                    "更多功能",
                    "会员管理",
                    "同步状态",
                    "团签",
                    "边栏隐藏",
                    "最小化&退出",

                    "皮肤",
                    "搜索",
                    "软件设置",
                    "软件教程",
                    "强制同步"
                };
                m_toolTip = new ToolTip();
                // The loop is driven by listText's count, so both lists must stay the same length.
                for (int i = 0; i < listText.Count(); i++)
                {
                    m_listToolTip.Add(new ToolTip());
                    m_listToolTip[i].SetToolTip(listCtr[i], listText[i]);
                }
            }

            // Skin, search, settings, forced sync and help are the five buttons that can be moved
            // off the bar when it is too narrow.
            m_listToolItemCanHide.Add(buttonSkin);
            m_listToolItemCanHide.Add(buttonSearch);
            m_listToolItemCanHide.Add(buttonSetting);
            m_listToolItemCanHide.Add(buttonSyncForce);
            m_listToolItemCanHide.Add(buttonHelp);

            // After these two calls the list is: the seven fixed items with More first, the five
            // hideable ones, then the drop-down items. Ctr_Resize's index arithmetic treats the
            // last nBehindItem entries as that drop-down block and keeps them out of the
            // horizontal layout.
            m_listButtons.AddRange(m_listToolItemCanHide);
            m_listButtons.AddRange(m_toolsSubControl.ctrChild().listCtr);
        }

        /// <summary>
        /// Recolors only the items in m_listButtons at the time of the call. Ctr_Resize removes and
        /// re-inserts hideable buttons there, so the set can change with the width.
        /// </summary>
        public void altItemColor(Color color)
        {
            foreach (var tiBut in m_listButtons)
            {
                tiBut.altIconColor(color);
            }
        }

        public void resetItemBgImg()
        {
            foreach (var tiBut in m_listButtons)
            {
                tiBut.resetIcon();
            }
        }

        /// <summary>
        /// Adds the Win32 WS_EX_COMPOSITED extended style, which makes Windows paint this control
        /// and its children double-buffered, reducing flicker while the buttons are moved.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams myCp = base.CreateParams;
                myCp.ExStyle |= 0x02000000;
                return myCp;
            }
        }

        void Ctr_Load(Object sender, EventArgs e)
        { }

        /// <summary>
        /// Resetting the cached count makes nNewHide differ from m_nHideIcon, so the full relayout
        /// runs even if the width is unchanged.
        /// </summary>
        public void forceResize()
        {
            m_nHideIcon = -1;
            Ctr_Resize(null, null);
        }

        void Ctr_Resize(Object sender, EventArgs e)
        {
            // Eleven counts the six fixed buttons other than More plus the five hideable ones.
            int nAll = 11;
            // Slots that fit after reserving 76 scaled pixels. At scale 1 a width of 300 gives
            // (300 - 76) / 32 = 7 slots, so nNewHide = 11 - 7 = 4, then 5 with More's slot. A
            // width of 460 gives 12 slots, nNewHide = -1, clamped to 0 with all 11 shown. A width
            // of 396 gives 10 slots and nNewHide = 2.
            int nShow = (this.Width - CWidgetScale.getScale(76)) / CWidgetScale.getScale(32);
            int nNewHide = nAll - nShow;
            if (nNewHide < 0)
            {
                nShow = nAll;
                nNewHide = 0;
            }
            else
            {
                // 展开更多
                ++nNewHide;
            }
            // The list is only rebuilt when the hidden count changes; the panel is re-anchored to
            // the right edge either way.
            if (nNewHide != m_nHideIcon)
            {
                // More is only ever inserted at index 0, so taking it off first restores the
                // fixed-then-hideable order the offsets below expect.
                if (m_listButtons[0] == m_toolItemMore)
                {
                    m_listButtons.RemoveAt(0);
                }

                int nBehindItem = ToolsSubControl.listData.Count * 2;

                // 移除控件
                while (m_listToolItemCanHide.Contains(m_listButtons[m_listButtons.Count() - nBehindItem - 2]))
                {
                    m_listButtons.RemoveAt(m_listButtons.Count() - nBehindItem - 2);
                }

                // The panel gets exactly nShow slots, for example 7 × 32 = 224 at scale 1. Buttons
                // laid out beyond that width are clipped by the panel.
                panel1.Width = CWidgetScale.getScale(32) * nShow;

                if (nNewHide > 0)
                {
                    m_listButtons.Insert(0, m_toolItemMore);
                }

                // Inserts the first (5 - nNewHide) hideable buttons, so with nNewHide = 2 skin,
                // search and setting go back on the bar. When nNewHide is 5 or more, none are
                // inserted.
                for (int j = 0; j < m_listToolItemCanHide.Count() - nNewHide; j++)
                {
                    m_listButtons.Insert(m_listButtons.Count() - nBehindItem - 1, m_listToolItemCanHide[j]);
                }
                
                // Shifts the drop-down items so the last nNewHide of them start at y = 0 and
                // earlier ones sit above the visible area. With n items and nNewHide = 2, items
                // n-2 and n-1 land at 0 and one row down.
                for (int i = 0; i < m_toolsSubControl.ctrChild().listCtr.Count; i++)
                {
                    CToolBarItem iBut = m_toolsSubControl.ctrChild().listCtr[i];
                    iBut.Location = new Point(iBut.Location.X,
                        m_toolsSubControl.ctrChild().listCtr[0].Height * (i + (nNewHide - m_toolsSubControl.ctrChild().listCtr.Count)));
                }

                int x = 0;
                // Lays out only the bar part of the list, skipping the trailing drop-down block,
                // left to right in scaled 32-pixel slots. BringToFront keeps each button above
                // older siblings in panel1.
                for (int i = 0; i < m_listButtons.Count() - nBehindItem; i++)
                {
                    CToolBarItem iBut = m_listButtons[i];
                    iBut.Height = MainForm.toolsHeight;
                    int iWidth = CWidgetScale.getScale(32);
                    iBut.Width = iWidth;
                    iBut.Location = new Point(x, 0);

                    x += iWidth;
                    iBut.BringToFront();
                }
            }
            m_nHideIcon = nNewHide;
            // The panel is kept flush with the right edge, so the hidden area grows from the left
            // toward the logo.
            panel1.Location = new Point(Width - panel1.Width, panel1.Location.Y);
        }

        void Ctr_OnControlAdded(object sender, ControlEventArgs e)
        {
            AddCtrDelgate(e.Control);
        }

        void AddCtrDelgate(Control control)
        {
            control.MouseDown += new MouseEventHandler(Ctr_MouseDown);
            control.MouseLeave += new EventHandler(Ctr_MouseLeave);
            control.MouseMove += new MouseEventHandler(Ctr_MouseMove);
            control.MouseUp += new MouseEventHandler(Ctr_MouseUp);
        }

        void removeCtrDelgate(Control control)
        {
            control.MouseDown -= new MouseEventHandler(Ctr_MouseDown);
            control.MouseLeave -= new EventHandler(Ctr_MouseLeave);
            control.MouseMove -= new MouseEventHandler(Ctr_MouseMove);
            control.MouseUp -= new MouseEventHandler(Ctr_MouseUp);
        }

        /// <summary>
        /// Every forwarded left press also clears the editor's multi-selection, so clicking
        /// anywhere on the toolbar drops it.
        /// </summary>
        void Ctr_MouseDown(object sender, MouseEventArgs e)
        {
            FormFactory.getMainForm().panelTop_MouseDown(sender, e);
            //  多选列表移除
            if (e.Button == MouseButtons.Left)
                FormFactory.getMainForm().mainEditor.clearMulSel();
        }
        void Ctr_MouseLeave(object sender, EventArgs e)
        {
            // Raises this control's own MouseLeave when the pointer leaves any child, so
            // subscribers to the toolbar see leaves from its buttons too.
            OnMouseLeave(e);
        }

        void Ctr_MouseMove(object sender, MouseEventArgs e)
        {
            FormFactory.getMainForm().panelTop_MouseMove(sender, e);
        }

        void Ctr_MouseUp(object sender, MouseEventArgs e)
        {
            FormFactory.getMainForm().panelTop_MouseUp(sender, e);
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void buttonLogin_Click(Object sender, EventArgs e)
        {
            // Like the other handlers, a refused canClick makes the click a no-op.
            if (!FormFactory.getMainForm().canClick()) return;
            if (!ModelData.appConf.isLogin())
            {
                // For a user who is not logged in the button toggles: it opens the login form, or
                // on a second click hides it and calls reloadApp to drop to local data.
                if (FormFactory.s_FormLogin == null || !FormFactory.s_FormLogin.Visible)
                {
                    FormFactory.showForm<FormLogin>(ref FormFactory.s_FormLogin);
                }
                else
                {
                    FormFactory.s_FormLogin.Hide();
                    reloadApp();
                }
            }
            else
            {
                // For a logged-in user it toggles the user-info form the same way.
                if (FormFactory.s_FormUserinfo == null || !FormFactory.s_FormUserinfo.Visible)
                {
                    FormFactory.showForm<FormUserinfo>(ref FormFactory.s_FormUserinfo);
                }
                else
                    FormFactory.hideCurForm();
            }
        }

        /// <summary>
        /// Static so other code can call it without a toolbar instance. Nothing happens when the
        /// user is local or logged in and s_showLogin is false.
        /// </summary>
        public static void reloadApp()
        {
            // 未登录且不是本地用户，更换为本地用户
            if (!ModelData.appConf.isLocalUser() && !ModelData.appConf.isLogin())
            {
                // Clears the saved login and saves before initData, so the reload sees no
                // credentials.
                ModelData.appConf.lastLoginName = "";
                ModelData.appConf.userId = string.Empty;
                ModelData.appConf.userKey = "";
                ModelData.appConf.save();
                FormFactory.s_showLogin = false;
                ModelData.initData();
                FormFactory.updateInterface();
            }
            else if (FormFactory.s_showLogin)
            {
                FormFactory.s_showLogin = false;
                ModelData.initData();
                FormFactory.updateInterface();
            }
        }
        /// <summary>
        /// 切换置顶、置底状态和上下状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void buttonToggle_Click(Object sender, EventArgs e)
        {
            // If canClick refuses, the flag is not flipped, but the save below still runs with the
            // unchanged config.
            if (FormFactory.getMainForm().canClick())
            {
                // 上下切换
                ModelData.appConf.bLockSide = !ModelData.appConf.bLockSide;
                updateToggle();
                // Re-showing the current form lets it take the new side setting.
                if (FormFactory.s_curShow != null)
                    FormFactory.s_curShow.Show();
            }

            ModelData.appConf.save();
        }
        public void updateToggle()
        {
            buttonToggle.BackgroundImage = ModelData.appConf.bLockSide ? Resource1.tools_toggle_close : Resource1.tools_toggle;
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void buttonSearch_Click(Object sender, EventArgs e)
        {
            // Opens or refocuses the search form through FormFactory; unlike the skin button it
            // does not toggle it closed.
            if (!FormFactory.getMainForm().canClick()) return;
            FormFactory.showForm<FormSearch>(ref FormFactory.s_FormSearch);
        }

        /// <summary>
        /// 通过皮肤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void buttonSkin_Click(Object sender, EventArgs e)
        {
            // Toggles the skin form: opens it when missing or hidden, otherwise hides whichever
            // form FormFactory holds as current.
            if (!FormFactory.getMainForm().canClick()) return;
            if (FormFactory.s_FormSkin == null || !FormFactory.s_FormSkin.Visible)
            {
                FormFactory.showForm<FormSkin>(ref FormFactory.s_FormSkin);
            }
            else
            {
                FormFactory.hideCurForm();
            }
        }
        /// <summary>
        /// 视频教程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void buttonHelp_Click(Object sender, EventArgs e)
        {
            // Help is a single call to CUtils.showHelp, guarded by canClick only.
            if (!FormFactory.getMainForm().canClick()) return;
            CUtils.showHelp();
        }

        /// <summary>
        /// 强制同步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void buttonSyncForce_Click(Object sender, EventArgs e)
        {
            // Static, so it reaches the toolbar through the main form's toolsCtr; it is wired to
            // both the bar button and the drop-down copy.
            if (!FormFactory.getMainForm().canClick()) return;
            FormFactory.getMainForm().toolsCtr.m_toolsSubControl.Hide();
            // 清除本地数据
            CTreadUpdate.stop();
            CGroupTreadUpLoad.stop();

            ModelData.timeAxis = null;
            if (FormFactory.s_CMsg != null)
            {
                FormFactory.s_CMsg.clear();
            }

            // A placeholder model with a single selected "默认" tag and empty editor data is shown
            // while the server calls below run on this thread.
            ModelMain modelMain = new ModelMain();
            modelMain.data.Add(new ModelTagAndData()
            {
                tag = new ModelTag()
                {
                    text = "默认",
                    select = true
                },
                data = new DataMainEditor()
            });
            ModelData.modelMain = modelMain;
            FormFactory.getMainForm().tagsControl.setData(modelMain.getTags());
            FormFactory.getMainForm().mainEditor.setData(modelMain.data[0].data);
            FormFactory.getMainForm().mainEditor.Invalidate();
            FormFactory.getMainForm().tagsControl.Invalidate();

            // 删除回收 
            if (FormFactory.s_GroupControl != null)
            {
                if (FormFactory.s_GroupControl.m_FormGroupLog != null)
                {
                    FormFactory.s_GroupControl.m_FormGroupLog.Hide();
                    // The field is nulled before Dispose, so nothing reaches the form through
                    // s_GroupControl while it is being torn down.
                    FormGroupLog tempLog = FormFactory.s_GroupControl.m_FormGroupLog;
                    FormFactory.s_GroupControl.m_FormGroupLog = null;
                    tempLog.Dispose();
                }

                if (FormFactory.s_GroupControl.m_GroupCompControl != null)
                {
                    FormFactory.s_GroupControl.m_GroupCompControl.Hide();
                    GroupCompControl tempComp = FormFactory.s_GroupControl.m_GroupCompControl;
                    FormFactory.s_GroupControl.m_GroupCompControl = null;
                    tempComp.Dispose();
                }
            }
            CSerialize.delGroupLog();
            // 清除内存数据
            ModelData.modelLogSave = null;
            //   清除 ModelData.modelGroupData;
            {
                // 更新数据
                ModelGroupData localGroupDatas = new ModelGroupData();
                // 获取服务器数据
                var retData = jallaza.project.jyq.Models.Group.CRetTeams.getServData();
                // 结果转为本地模型
                var listVTeamsItem = retData.data.datas.ConvertAll(m =>
                {
                    return new CRetVerTeamItem(m);
                });
                // 更新列表
                localGroupDatas.update(listVTeamsItem);
                // 设置到本地模型
                ModelData.modelGroupData = localGroupDatas;
                // 直接保存本地模型，可影响更新列表
                ModelData.modelGroupData.saveToFile();
            }
            modelMain = new ModelMain();
            // The model is published to ModelData.modelMain before combinServ, so code reading
            // ModelData during the merge sees this instance.
            var netData = modelMain.getDataFromServ(1);
            ModelData.modelMain = modelMain;
            modelMain.combinServ(netData);
            modelMain.setDataToFile(ModelMain.eCacheLevelMem.mem);

            // Picks the selected tag. If none is selected, index 0 is used and the first tag is
            // marked selected and saved, provided any tags exist.
            int nIndex = modelMain.data.FindIndex(m => m.tag.select);
            if (nIndex == -1)
            {
                nIndex = 0;
                // 如果不存在选中的，默认选中第一个
                if (ModelData.modelMain.data.Count() > 0)
                {
                    modelMain.data[0].tag.select = true;
                    modelMain.setMemToFile();
                }
            }
            // With no tags the editor keeps the empty placeholder data from above.
            if (ModelData.modelMain.data.Count() > 0)
            {
                FormFactory.getMainForm().mainEditor.setData(ModelData.modelMain.data[nIndex].data);
            }
            FormFactory.getMainForm().tagsControl.setData(ModelData.getTags());

            CTreadUpdate.start();
            CGroupTreadUpLoad.start();

            FormFactory.getMainForm().mainEditor.Enabled = true;
            FormFactory.getMainForm().mainEditor.Show();
            FormFactory.getMainForm().mainEditor.Invalidate();
            FormFactory.getMainForm().tagsControl.Invalidate();

            // The group control is dropped last and recreated elsewhere on demand; the two forms
            // it owned were disposed earlier.
            if (FormFactory.s_GroupControl != null)
            {
                FormFactory.s_GroupControl.Hide();
                FormFactory.s_GroupControl.Dispose();
                FormFactory.s_GroupControl = null;
                GC.Collect();
            }
        }

        void buttonCloud_Click(Object sender, EventArgs e)
        {
            if (!FormFactory.getMainForm().canClick()) return;
            // A manual click on the cloud button forces one update, animating the icon first.
            setUpDownloadOnce();
        }

        /// <summary>
        /// 锁屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void buttonLock_Click(Object sender, EventArgs e)
        {
            if (!FormFactory.getMainForm().canClick()) return;
            // Type 0 uses the lock password: without one, the user is sent to the user-info form;
            // with one, the lock icon is set and the lock form shown.
            if (ModelData.userConf.cRetUserInfo.lockScreenType == 0)
            {
                if (string.IsNullOrEmpty(ModelData.userConf.cRetUserInfo.lockScreenPassword))
                {
                    // 同步后不判断是否是暂不设置
                    {
                        // buttonLogin_Click toggles, so it is called only when the user-info form
                        // is not showing; for a logged-in user it then opens that form rather than
                        // closing it.
                        if (FormFactory.s_FormUserinfo == null || !FormFactory.s_FormUserinfo.Visible)
                        {
                            buttonLogin_Click(sender, e);
                        }
                    } 
                }
                else
                {
                    setLockIcon();
                    FormFactory.showForm<FormLock>(ref FormFactory.s_FormLock);
                }
            }
            else
            {
                ModelData.userConf.isLockTimeAxis = true;
                // Tag holds the int 0 or 1 set in InitializeComponent, setLockIcon and
                // setUnlockIcon, so ToString gives "0" or "1". "1" means already locked: the lock
                // form is shown again and brought above the current form, which is hidden.
                if (buttonLock.Tag.ToString() == "1")
                {
                    FormFactory.showForm<FormLock>(ref FormFactory.s_FormLock);
                    if (FormFactory.s_curShow != null)
                    {
                        FormFactory.s_curShow.Hide();
                        FormFactory.s_FormLock.BringToFront();
                    }
                }
                else
                {
                    setLockIcon();
                    FormFactory.showForm<FormLock>(ref FormFactory.s_FormLock);
                }
            }
        }

        /// <summary>
        /// 系统设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void buttonSetting_Click(Object sender, EventArgs e)
        {
            if (!FormFactory.getMainForm().canClick()) return;
            FormFactory.showForm<FormSetting>(ref FormFactory.s_FormSetting);
        }

        public void setLockIcon()
        {
            // Tag set to 1 marks the locked state that buttonLock_Click checks.
            buttonLock.Tag = 1;
            buttonLock.BackgroundImage = Resource1.Tools_lock;
        }

        public void setUnlockIcon()
        {
            // Tag set back to 0 means the next click goes through setLockIcon again.
            buttonLock.Tag = 0;
            buttonLock.BackgroundImage = Resource1.tools_unlock;
        }

        /// <summary>
        /// 消息面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void logo_Click(Object sender, EventArgs e)
        {
            if (!FormFactory.getMainForm().canClick()) return;
            // Does nothing until FormFactory has created the message panel; otherwise toggles its
            // visibility.
            if (FormFactory.s_CMsg == null) return;
            if (FormFactory.s_CMsg.Visible)
            {
                FormFactory.s_CMsg.Hide();
            }
            else
            {
                FormFactory.s_CMsg.Show();
            }
        }

        /// <summary>
        /// 更新同步
        /// </summary>
        public void updateCloudState()
        {
            // The image is only assigned when the reference differs; when connected, setConn
            // handles the icon and returns early for local users.
            if (!ModelData.appConf.isConnServ())
            {
                if (buttonCloud.BackgroundImage != Resource1.tools_cloud_notConn)
                {
                    buttonCloud.BackgroundImage = Resource1.tools_cloud_notConn;
                }
            }
            else
            {
                setConn();
            }
        }

        /// <summary>
        /// Can run more than once. Each branch first removes the handler it manages; -= on a new
        /// delegate removes a matching subscription, because delegates compare by target and
        /// method, and does nothing if none exists. Re-adding afterwards therefore never subscribes
        /// twice.
        /// </summary>
        public void init()
        {
            updateCloudState();

            // Local users get the lock and forced-sync actions disabled on both the bar button and
            // its drop-down copy at s_indexSynicForce.
            if (ModelData.appConf.isLocalUser())
            {
                // 移除锁屏事件
                buttonLock.Click -= new EventHandler(buttonLock_Click);
                m_toolTip.SetToolTip(buttonLock, "锁屏：登录后开放");
                buttonLock.setDisableStyle(true);


                // 强制同步
                buttonSyncForce.Click -= buttonSyncForce_Click;
                buttonSyncForce.setDisableStyle(true);
                m_toolsSubControl.ctrChild().listCtr[ToolsSubControl.s_indexSynicForce].setDisableStyle(true);
                var button = m_toolsSubControl.ctrChild().listCtr[ToolsSubControl.s_indexSynicForce];
                button.Click -= buttonSyncForce_Click;
                button.setDisableStyle(true);
            }
            else
            {
                // 添加锁屏事件
                buttonLock.Click -= new EventHandler(buttonLock_Click);
                buttonLock.Click += new EventHandler(buttonLock_Click);
                // RemoveAll clears the tooltip for the local-user case before the normal text is
                // set.
                m_toolTip.RemoveAll();
                m_toolTip.SetToolTip(buttonLock, "锁屏");
                buttonLock.setDisableStyle(false);


                // 强制同步
                buttonSyncForce.Click -= buttonSyncForce_Click;
                buttonSyncForce.Click += buttonSyncForce_Click;
                buttonSyncForce.setDisableStyle(false);
                var button = m_toolsSubControl.ctrChild().listCtr[ToolsSubControl.s_indexSynicForce];
                button.Click -= buttonSyncForce_Click;
                button.Click += buttonSyncForce_Click;
                button.setDisableStyle(false);
            }
        }

        /// <summary>
        /// 更多
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolItemMore_Click(object sender, EventArgs e)
        {
            // The drop-down is sized to m_nHideIcon rows of the first item's height, matching the
            // items Ctr_Resize moved to y >= 0. It opens just below the More button in screen
            // coordinates.
            m_toolsSubControl.ctrChild().Height = m_nHideIcon * m_toolsSubControl.ctrChild().listCtr[0].Height;
            m_toolsSubControl.Invalidate();
            m_toolsSubControl.Location = m_toolItemMore.PointToScreen(new Point(0, m_toolItemMore.Height));
            m_toolsSubControl.Show();
        }

        private void toolsSubControl_VisibleChanged(object sender, EventArgs e)
        {
            // When the drop-down closes, focus goes back to the main form.
            if (!m_toolsSubControl.Visible)
                FormFactory.getMainForm().Focus();
        }
        /// <summary>
        /// 团签
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolItemTeam_Click(object sender, EventArgs e)
        {
            // Only for logged-in users. A new menu is built on each click from the current teams
            // and replaces the previous one, which is hidden and disposed.
            if (FormFactory.getMainForm().canClick() && ModelData.appConf.isLogin())
            {
                var listModels = ModelData.modelGroupData.getTeams();
                CFormMenu<GroupMenuControl> menu = new CFormMenu<GroupMenuControl>(CFormMenu<GroupMenuControl>.shadowFlag.no);
                menu.ctrChild().setData(listModels);
                menu.setCtrParent(m_toolItemTeam);
                // The negative offset centers the menu under the team button: a 200-pixel menu
                // under a 32-pixel button gives -(200 - 32) / 2 = -84.
                menu.Show( - (menu.Width - m_toolItemTeam.Width) / 2);

                if (m_GroupMenuControl != null)
                {
                    m_GroupMenuControl.Hide();
                    m_GroupMenuControl.Dispose();
                    GC.Collect();
                }
                m_GroupMenuControl = menu;
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void toolItemClose_Click(object sender, EventArgs e)
        {
            if (!FormFactory.getMainForm().canClick()) return;
            // With bCloseButtonMin set, close only hides the main window and its taskbar entry.
            if (ModelData.appConf.bCloseButtonMin)
            {
                FormFactory.getMainForm().ShowInTaskbar = false;
                FormFactory.getMainForm().Hide();
            }
            else
            {
                FormSelClose selClose = new FormSelClose();
                // Places the dialog centered over panelCenter, 8 pixels right and 15 down from the
                // editor's screen origin. For example, panelCenter 400 wide and the dialog 300
                // wide gives an x offset of 50 + 8 = 58.
                selClose.Location = FormFactory.getMainForm().mainEditor.PointToScreen(Point.Empty) +
                    new Size((FormFactory.getMainForm().panelCenter.Width - selClose.Width) / 2 + 8, 15);
                selClose.StartPosition = FormStartPosition.Manual;
                selClose.FormBorderStyle = FormBorderStyle.None;
                // ShowDialog blocks until the user chooses; Close runs after it returns.
                selClose.ShowDialog(FormFactory.getMainForm());
                selClose.Close();
            }
        }

        /// <summary>
        /// The cloud-icon animation setters return without effect for local users, so the cloud
        /// button never animates for them.
        /// </summary>
        public void setUpload()
        {
            if (ModelData.appConf.isLocalUser()) return;
            buttonCloud.setAnimation(Resource1.tools_cloud_upload1, -5, 8, true);
        }

        public void setDownload()
        {
            if (ModelData.appConf.isLocalUser()) return;
            buttonCloud.setAnimation(Resource1.tools_cloud_download1, -5, 12, false);
        }

        public void setUpDownload()
        {
            if (ModelData.appConf.isLocalUser()) return;
            buttonCloud.setUpDownLoad();
        }

        public void setUpDownloadOnce()
        {
            if (ModelData.appConf.isLocalUser()) return;
            setUpDownload();
            // Runs the main model's update right after starting the animation, then restores the
            // icon to match the connection state.
            ModelData.modelMain.update();
            updateCloudState();
        }

        public void setConn()
        {
            // Local users keep whatever cloud image is set; the image is only replaced when it is
            // not already tools_cloud.
            if (ModelData.appConf.isLocalUser()) return;
            if (buttonCloud.BackgroundImage != Resource1.tools_cloud)
                buttonCloud.BackgroundImage = Resource1.tools_cloud;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        #region 组件代码
        /// <summary>
        /// Creates the seven designer buttons inside panel1. Their designer positions and sizes are
        /// replaced by the constructor loop and Ctr_Resize, which give each button a 32-pixel slot.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonLogin = new jallaza.project.jyq.JyqControls.CToolBarItem();
            this.buttonCloud = new jallaza.project.jyq.JyqControls.CToolBarItem();
            this.buttonSkin = new jallaza.project.jyq.JyqControls.CToolBarItem();
            this.buttonSearch = new jallaza.project.jyq.JyqControls.CToolBarItem();
            this.buttonToggle = new jallaza.project.jyq.JyqControls.CToolBarItem();
            this.buttonLock = new jallaza.project.jyq.JyqControls.CToolBarItem();
            this.buttonSetting = new jallaza.project.jyq.JyqControls.CToolBarItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonLogin
            // 
            this.buttonLogin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonLogin.Location = new System.Drawing.Point(7, 7);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new System.Drawing.Size(20, 22);
            this.buttonLogin.TabIndex = 0;
            this.buttonLogin.Click += new System.EventHandler(this.buttonLogin_Click);
            // 
            // buttonCloud
            // 
            this.buttonCloud.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonCloud.Location = new System.Drawing.Point(35, 7);
            this.buttonCloud.Name = "buttonCloud";
            this.buttonCloud.Size = new System.Drawing.Size(20, 22);
            this.buttonCloud.TabIndex = 0;
            this.buttonCloud.Click += new System.EventHandler(this.buttonCloud_Click);
            // 
            // buttonSkin
            // 
            this.buttonSkin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSkin.Location = new System.Drawing.Point(63, 7);
            this.buttonSkin.Name = "buttonSkin";
            this.buttonSkin.Size = new System.Drawing.Size(20, 22);
            this.buttonSkin.TabIndex = 0;
            // 
            // buttonSearch
            // 
            this.buttonSearch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSearch.Location = new System.Drawing.Point(91, 7);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(20, 22);
            this.buttonSearch.TabIndex = 0;
            // 
            // buttonToggle
            // 
            this.buttonToggle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonToggle.Location = new System.Drawing.Point(119, 7);
            this.buttonToggle.Name = "buttonToggle";
            this.buttonToggle.Size = new System.Drawing.Size(30, 22);
            this.buttonToggle.TabIndex = 0;
            this.buttonToggle.Click += new System.EventHandler(this.buttonToggle_Click);
            // 
            // buttonLock
            // 
            this.buttonLock.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonLock.Location = new System.Drawing.Point(157, 7);
            this.buttonLock.Name = "buttonLock";
            this.buttonLock.Tag = 0;
            this.buttonLock.Size = new System.Drawing.Size(20, 22);
            this.buttonLock.TabIndex = 0;
            // 
            // buttonSetting
            // 
            this.buttonSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSetting.Location = new System.Drawing.Point(185, 7);
            this.buttonSetting.Name = "buttonSetting";
            this.buttonSetting.Size = new System.Drawing.Size(20, 22);
            this.buttonSetting.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonLock);
            this.panel1.Controls.Add(this.buttonLogin);
            this.panel1.Controls.Add(this.buttonToggle);
            this.panel1.Controls.Add(this.buttonSetting);
            this.panel1.Controls.Add(this.buttonSearch);
            this.panel1.Controls.Add(this.buttonCloud);
            this.panel1.Controls.Add(this.buttonSkin);
            this.panel1.Location = new System.Drawing.Point(88, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(212, 42);
            this.panel1.TabIndex = 1;
            // 
            // ToolsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ToolsControl";
            this.Size = new System.Drawing.Size(300, 42);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
