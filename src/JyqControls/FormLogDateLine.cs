/*
 * Hosts three views behind a tab strip: a by-time view and a completed view, each a child control
 * created on first use, and a time-axis log list that scrolls through chunks of CTimeAxis data.
 * The log list only builds rows near the visible area. assureDataLoadInCach adds rows until they
 * reach about half a panel height past each edge, reusing LabelLogLineControl rows through
 * getLineCtr and reading further chunks from file through getNextData. The fields data and
 * listDataDes and each row's LineTag index must stay in step, so prepending a chunk shifts every
 * tag. The filter buttons and the combo box copy ModelData.timeAxis, narrow the copy with
 * filterByInterface and rebuild the list through setData.
 */
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public class FormLogDateLine : CWinBase
    {
        /// <summary>
        /// Keys 0–3 feed comboBox1. Key 0 is the entry buttonAll restores along with m_actionSel
        /// "0", which turns the action filter off.
        /// </summary>
        Dictionary<int, string> dicLogSearchType = new Dictionary<int, string>();
        /// <summary>
        /// Shadow strips that are raised after each view switch. Index 0 is a narrow strip at the
        /// form's top-left corner. Index 1 runs along the bottom of the filter bar inside panelLog,
        /// and OnResize reaches it by that position.
        /// </summary>
        List<CShadow> m_listShadow;
        CLogNeedLogin m_CLogNeedLogin;
        List<LabelLogLineControl> m_listLogLineCtr = new List<LabelLogLineControl>();//暂时没用
        public CFormByTime m_CFormByTime;
        public CFormComplete m_CFormComplete;
        /// <summary>
        /// Items loaded so far, in list order, possibly from several chunks. Each row's
        /// LineTag.index points into this list.
        /// </summary>
        List<CTimeAxisItem> data = new List<CTimeAxisItem>();
        List<Tuple<int, int>> listDataDes = new List<Tuple<int, int>>();
        /// <summary>
        /// Tag ids chosen in the tag popup. It is null until the first choice, and
        /// filterByInterface ignores it while buttonAll is selected.
        /// </summary>
        List<string> m_listSelClassify;
        /// <summary>
        /// Offset of the tag popup inside panelLog. Its x is added to the centring offset.
        /// </summary>
        Point m_posWinTagsSel = new Point(6, 50);

        private IContainer components;
        private CTab buttonByTime;
        private CTab buttonLogData;
        private CLabel buttonAll;
        private CComboBox comboBox1;
        private CLabel button_clasify;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel panelTag;
        private CTimeAxisPanel panelLog;
        private Panel panelFilter;
        private Label labelTopBack;
        private Label labelLogFilterBack;
        private CTab buttonComplete;

        public FormLogDateLine()
        {
            InitializeComponent();
            labelTopBack.Location = Point.Empty;
            Load += ctr_Load;
            // This list is created before showFormByTime, which walks it. OnResize runs during
            // InitializeComponent, while the list is still null, and skips the shadows then.
            m_listShadow = new List<CShadow>();
            CShadow labelShadow;
            labelShadow = new CShadow();
            labelShadow.Location = new Point(-1, -1);
            labelShadow.Size = new Size(7, 54);
            labelShadow.BackColor = FormSkin.s_colorFixed;
            labelShadow.BringToFront();
            Controls.Add(labelShadow);
            m_listShadow.Add(labelShadow);
            // Opens on the by-time tab. This also creates m_CFormByTime, which initInterB relies
            // on.
            showFormByTime();
            //选择和类型的控件设置
            //分类
            buttonAll.Text = "查看全部";
            buttonAll.setSelected(0, 12);
            button_clasify.Width = buttonAll.Width;
            button_clasify.Text = "分类查看";
            button_clasify.setUnSelected();
            button_clasify.Click += button_clasify_Click;
            //类型
            dicLogSearchType.Add(0, "按条件查看");
            dicLogSearchType.Add(1, "只查看新增");
            dicLogSearchType.Add(2, "只查看修改");
            dicLogSearchType.Add(3, "只查看删除");
            comboBox1.setData(dicLogSearchType);
            comboBox1.itmeChanged += SelActionChanged;
            comboBox1.Click += cbActionSel_Click;
            //数据初始化
            if (ModelData.timeAxis == null)
            {
                // The axis is read from file only on first use. Later instances reuse the shared
                // axis.
                ModelData.timeAxis = CTimeAxis.getLastDataFromFile();
            }
            // With no window handle yet, setData takes its direct branch and fills rows right
            // away.
            setData(ModelData.timeAxis);
            //------------设置位置------------;
            flowLayoutPanel1.MouseDown += FormFactory.getMainForm().panelCenter_MouseDown;
            flowLayoutPanel1.MouseUp += FormFactory.getMainForm().panelCenter_MouseUp;
            flowLayoutPanel1.MouseMove += FormFactory.getMainForm().panelCenter_MouseMove;
            this.BackColor = Color.Transparent;
            labelTopBack.BackColor = FormSkin.s_colorFixed;
            panelTag.BackColor = FormSkin.s_colorFixed;
            panelFilter.BackColor = FormSkin.s_colorFixed;
            labelLogFilterBack.BackColor = FormSkin.s_colorFixed;
            // Second shadow, a 5 px strip just under the filter bar. It must stay at index 1 of
            // m_listShadow because OnResize reads it there.
            labelShadow = new CShadow(CShadow.EN_Type.bottom);
            labelShadow.Location = new Point(-1, 51);
            labelShadow.Size = new Size(301, 5);
            labelShadow.BackColor = System.Drawing.Color.Transparent;
            panelLog.Controls.Add(labelShadow);
            m_listShadow.Add(labelShadow);
            labelShadow.BringToFront();
            panelFilter.BringToFront();
            CWidgetScale.scaleWidget(this, false, 3);
        }

        /// <summary>
        /// Delegates only to the by-time view, which the constructor has already created.
        /// </summary>
        public override void initInterB()
        {
            m_CFormByTime.initInterB();
        }

        #region form
        protected override CreateParams CreateParams
        {
            get
            {
                // Composited painting double-buffers the window together with its children. This
                // reduces flicker while rows are moved and reused.
                var handleParam = base.CreateParams;
                handleParam.ExStyle |= 0x02000000;   // WS_EX_COMPOSITED       
                return handleParam;
            }
        }

        void ctr_Load(object sender, EventArgs e)
        {
            flowLayoutPanel1.AutoScroll = true;
            // The extra 20 px lie past panelLog's right edge, since panelLog is only this.Width
            // wide. The list's vertical scrollbar is clipped from view, while rows sized to
            // this.Width stay fully visible.
            flowLayoutPanel1.Width = this.Width + 20;
            flowLayoutPanel1.BackColor = Color.Transparent;
            flowLayoutPanel1.Scroll += flowLayoutPanel1_Scroll;
            // Scroll only logs. MouseWheel is what loads more rows.
            flowLayoutPanel1.MouseWheel += flowLayoutPanel1_MouseWheel;
        }

        public void setData(CTimeAxis cTimeAxis)
        {
            // The list is copied, so the AddRange and prepend steps in assureDataLoadInCach never
            // alter cTimeAxis.datas itself.
            data = new List<CTimeAxisItem>(cTimeAxis.datas);
            listDataDes.Clear();
            // Chunk bookkeeping restarts with the one chunk passed in. For example, index 12 with
            // 30 items gives [(12, 30)].
            listDataDes.Add(Tuple.Create<int, int>(cTimeAxis.index, cTimeAxis.datas.Count()));
            //----------------;
            //做类别的转换
            Dictionary<string, ModelTag> dicTags = ModelData.modelMain.getTagsDic();
            for (int i = 0; i < data.Count(); i++)
            {
                // Items whose classId has no tag keep their existing className.
                if (dicTags.ContainsKey(data[i].classId))
                {
                    data[i].className = dicTags[data[i].classId].text;
                }
            }
            // BeginInvoke needs a handle, so before one exists the rebuild runs inline. With a
            // handle, the rebuild is queued to the UI thread and runs after the current handler
            // returns.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((Action)(() =>
                {
                    // Clearing first makes assureDataLoadInCach start from index 0, with no rows
                    // to read tags from.
                    this.flowLayoutPanel1.Controls.Clear();
                    this.assureDataLoadInCach();
                }));
            }
            else
            {
                flowLayoutPanel1.Controls.Clear();
                assureDataLoadInCach();
            }
        }

        /// <summary>
        /// Runs each time the log tab is shown. When combinServ returns true, the merged axis is
        /// saved and the list is rebuilt from the whole axis, without passing through
        /// filterByInterface.
        /// </summary>
        void initLogData()
        {
            //将cach写入文件
            if (ModelData.timeAxis != null
                && ModelData.timeAxis.combinServ())        //保存数据
            {
                ModelData.timeAxis.setDataToFile();
                this.setData(ModelData.timeAxis);
            }
        }
        #endregion
        #region 按钮点击
        void buttonLogData_Click(object sender, EventArgs e)
        {
            showlogAxis();
        }
        public void showlogAxis()
        {
            // A locked axis only adds the lock icon and FormLock on top. The method still goes on
            // to show the log.
            if (ModelData.userConf.isLockTimeAxis)
            {
                FormFactory.getMainForm().toolsCtr.setLockIcon();
                FormFactory.showForm<FormLock>(ref FormFactory.s_FormLock);
            }
            initLogData();
            buttonByTime.Selected = false;
            buttonLogData.Selected = true;
            buttonComplete.Selected = false;
            // panelLog is raised above whichever view was active, then the tab panel and the
            // shadows are raised above it.
            panelLog.BringToFront();
            panelTag.BringToFront();
            // Local users get an overlay over the list. It is created once, centred horizontally,
            // 30 px below the list's top.
            if (ModelData.appConf.isLocalUser())
            {
                if (m_CLogNeedLogin == null)
                {
                    m_CLogNeedLogin = new CLogNeedLogin();
                    m_CLogNeedLogin.Location = flowLayoutPanel1.Location + new Size((this.Width - m_CLogNeedLogin.Width) / 2, 30);
                    this.Controls.Add(m_CLogNeedLogin);
                }
                m_CLogNeedLogin.BringToFront();
                m_CLogNeedLogin.Show();
            }
            else
            {
                if (m_CLogNeedLogin != null)
                {
                    m_CLogNeedLogin.Hide();
                }
            }
            foreach (var item in m_listShadow)
            {
                item.BringToFront();
            }
            // Focus goes to the list so that wheel events reach flowLayoutPanel1_MouseWheel.
            flowLayoutPanel1.Focus();
        }
        void buttonByTime_Click(object sender, EventArgs e)
        {
            showFormByTime();
        }
        /// <summary>
        /// The view is created on first use below the 40 px tab strip. init runs on every switch,
        /// and the tab panel and shadows are raised afterwards so the view does not cover them.
        /// </summary>
        public void showFormByTime()
        {
            buttonByTime.Selected = true;
            buttonLogData.Selected = false;
            buttonComplete.Selected = false;
            if (m_CFormByTime == null)
            {
                m_CFormByTime = new CFormByTime();
                m_CFormByTime.Location = new Point(0, 40);
                m_CFormByTime.Size = new Size(this.Width, this.Height - 40);
                m_CFormByTime.BackColor = BackColor;
                this.Controls.Add(m_CFormByTime);
            }
            m_CFormByTime.init();
            m_CFormByTime.BringToFront();
            panelTag.BringToFront();
            foreach (var item in m_listShadow)
            {
                item.BringToFront();
            }
        }
        void buttonComplete_Click(object sender, EventArgs e)
        {
            showFormComplete();
        }
        /// <summary>
        /// Follows the same pattern as showFormByTime, for the completed view.
        /// </summary>
        public void showFormComplete()
        {
            buttonComplete.Selected = true;
            buttonByTime.Selected = false;
            buttonLogData.Selected = false;
            if (m_CFormComplete == null)
            {
                m_CFormComplete = new CFormComplete();
                m_CFormComplete.Location = new Point(0, 40);
                m_CFormComplete.Size = new Size(this.Width, this.Height - 40);
                m_CFormComplete.BackColor = BackColor;
                this.Controls.Add(m_CFormComplete);
            }
            m_CFormComplete.init();
            m_CFormComplete.BringToFront();
            panelTag.BringToFront();
            foreach (var item in m_listShadow)
            {
                item.BringToFront();
            }
        }
        #endregion
        #region filter
        /// <summary>
        /// Current action filter as text. "0" disables it; any other value must equal an item's
        /// actionType.ToString().
        /// </summary>
        string m_actionSel = "0";
        /// <summary>
        /// Resets both filters. It clears the tag popup, returns the combo to 0 and marks buttonAll
        /// selected. That selection alone makes filterByInterface skip the class filter, even
        /// though m_listSelClassify keeps its old ids.
        /// </summary>
        void buttonAll_Click(object sender, EventArgs e)
        {
            if (FormFactory.s_WinTagsSel != null)
            {
                FormFactory.s_WinTagsSel.clear();
            }
            comboBox1.SelectedValue = 0;
            m_actionSel = "0";
            buttonAll.setSelected(0, 12);
            button_clasify.setUnSelected();
            if (FormFactory.s_WinTagsSel != null)
            {
                FormFactory.s_WinTagsSel.Hide();
            }
            // filterByInterface assigns new lists to the copy's datas, so ModelData.timeAxis keeps
            // its own list. The same holds in SelClassifyChanged and SelActionChanged.
            CTimeAxis targetData = new CTimeAxis(ModelData.timeAxis);
            filterByInterface(ref targetData);
            this.setData(targetData);
            flowLayoutPanel1.Focus();
        }

        void button_clasify_Click(object sender, EventArgs e)
        {
            if (FormFactory.s_WinTagsSel == null || !FormFactory.s_WinTagsSel.Visible)
            {
                if (FormFactory.s_WinTagsSel == null)
                {
                    // One popup is shared through FormFactory. The handler is attached only when
                    // the popup is created, so reopening it does not subscribe twice.
                    FormFactory.s_WinTagsSel = new WinTagsSel();
                    FormFactory.s_WinTagsSel.eventSel += SelClassifyChanged;
                }
                // Centred in the form and offset by m_posWinTagsSel. For example, width 300 and
                // popup width 200 give x = 6 + 50 = 56, y = 50.
                FormFactory.s_WinTagsSel.Location = m_posWinTagsSel + new Size((this.Width - FormFactory.s_WinTagsSel.Width) / 2, 0);
                panelLog.Controls.Add(FormFactory.s_WinTagsSel);
                FormFactory.s_WinTagsSel.BringToFront();
                FormFactory.s_WinTagsSel.Show();
            }
            else
            {
                FormFactory.s_WinTagsSel.Hide();
            }
            flowLayoutPanel1.Focus();
        }

        /// <summary>
        /// Called by the popup with the chosen tag ids. Switching the selection to button_clasify
        /// is what lets filterByInterface apply them.
        /// </summary>
        void SelClassifyChanged(List<string> selClassify)
        {
            button_clasify.setSelected(0, 12);
            buttonAll.setUnSelected();
            m_listSelClassify = selClassify;
            CTimeAxis targetData = new CTimeAxis(ModelData.timeAxis);
            filterByInterface(ref targetData);
            this.setData(targetData);
        }
        /// <summary>
        /// Stores the new action and rebuilds from a fresh copy of the full axis, so the class and
        /// action filters are applied together.
        /// </summary>
        void SelActionChanged(string sel)
        {
            m_actionSel = sel;
            CTimeAxis targetData = new CTimeAxis(ModelData.timeAxis);
            filterByInterface(ref targetData);
            this.setData(targetData);
        }
        /// <summary>
        /// Clicking the combo closes the tag popup, so the two are not left open together.
        /// </summary>
        void cbActionSel_Click(object sender, EventArgs e)
        {
            if (FormFactory.s_WinTagsSel != null)
            {
                FormFactory.s_WinTagsSel.Hide();
            }
            flowLayoutPanel1.Focus();
        }
        /// <summary>
        /// Shows or hides rows that are already built instead of rebuilding them. A row is hidden
        /// when a non-empty class selection is active without buttonAll and excludes its
        /// m_classifyid, or when an action filter is set and differs from its actionType.
        /// </summary>
        void interfaceResel()
        {
            foreach (var item in flowLayoutPanel1.Controls)
            {
                LabelLogLineControl logLineCtr = (LabelLogLineControl)item;
                if (logLineCtr != null)
                {
                    if ((m_listSelClassify != null
                        && m_listSelClassify.Count() > 0
                        && !m_listSelClassify.Contains(logLineCtr.m_classifyid)
                        && !buttonAll.isSelected())
                        || m_actionSel != "0" && m_actionSel != logLineCtr.actionType.ToString())
                    {//不满足条件.
                        logLineCtr.Hide();
                    }
                    else
                    {
                        logLineCtr.Show();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Only writes the event to the console. Loading is driven from the wheel and the arrow
        /// keys.
        /// </summary>
        void flowLayoutPanel1_Scroll(object sender, ScrollEventArgs e)
        {
            Console.WriteLine(e);
        }

        /// <summary>
        /// A negative Delta (wheel turned towards the user) fills rows below the view; a positive
        /// Delta fills rows above.
        /// </summary>
        void flowLayoutPanel1_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                assureDataLoadInCach();
            }
            else if (e.Delta > 0)
            {
                assureDataLoadInCach(true);
            }
        }

        /// <summary>
        /// Fills the list around the visible area. With bStart false it appends rows until the last
        /// row's bottom reaches 1.5 panel heights, e.g. 600 px for a 400 px panel. With bStart true
        /// it prepends rows until the first row's top is above minus half a panel height, e.g. -200
        /// px. Each new index is derived from the neighbouring row's LineTag.
        /// </summary>
        void assureDataLoadInCach(bool bStart = false)
        {
            int height = 0;
            if (!bStart)
            {
                LineTag lineTag;
                while (true)
                {
                    // With no rows, the index stays 0 and the height stays 0, so filling starts at
                    // the first item.
                    lineTag = new LineTag();
                    if (flowLayoutPanel1.Controls.Count > 0)
                    {
                        var lastCtr = flowLayoutPanel1.Controls[flowLayoutPanel1.Controls.Count - 1];
                        lineTag.index = ((LineTag)lastCtr.Tag).index + 1;
                        height = lastCtr.Location.Y + lastCtr.Height;
                    }
                    if (height >= flowLayoutPanel1.Height * 3 / 2)
                    {
                        return;
                    }
                    // Past the end of the loaded data, the next non-empty chunk below is fetched
                    // and appended, and its (index, count) is recorded at the end of listDataDes.
                    if (lineTag.index >= data.Count())
                    {
                        var cTimeAxisTmp = getNextData();
                        if (cTimeAxisTmp.datas.Count() > 0)
                        {
                            data.AddRange(cTimeAxisTmp.datas);
                            listDataDes.Add(Tuple.Create<int, int>(cTimeAxisTmp.index, cTimeAxisTmp.datas.Count()));
                        }
                    }
                    // Still past the end means no chunk remains, so the bottom is complete.
                    if (lineTag.index >= data.Count())
                    {
                        break;
                    }
                    // getLineCtr may reuse the top row if it lies more than half a panel above the
                    // view. The other rows' tags stay valid because data is only appended here.
                    var ctr = getLineCtr();
                    ctr.setData(data[lineTag.index]);
                    flowLayoutPanel1.Controls.Add(ctr);
                    // The tag is set after adding the row. The next pass reads it back as the last
                    // control.
                    ctr.Tag = lineTag;
                }
            }
            else
            {
                LineTag lineTag;
                while (true)
                {
                    lineTag = new LineTag();
                    if (flowLayoutPanel1.Controls.Count > 0)
                    {
                        var firstCtr = flowLayoutPanel1.Controls[0];
                        lineTag.index = ((LineTag)firstCtr.Tag).index - 1;
                        height = firstCtr.Location.Y;
                    }
                    // Stop once the top row is already more than half a panel above the view.
                    if (height < flowLayoutPanel1.Height * -1 / 2)
                    {
                        return;
                    }
                    if (lineTag.index < 0)
                    {//加载数据。
                        // When the top row shows item 0, the next non-empty chunk above is fetched
                        // and placed in front of data.
                        var cTimeAxisTmp = getNextData(true);
                        if (cTimeAxisTmp.datas.Count() > 0)
                        {
                            // countFront is taken before AddRange, because the count afterwards
                            // includes the old items. For example, 10 new items move the row at
                            // index 0 to index 10.
                            int countFront = cTimeAxisTmp.datas.Count();
                            cTimeAxisTmp.datas.AddRange(data);
                            data = cTimeAxisTmp.datas;
                            // listDataDes keeps one (chunk index, item count) pair per loaded
                            // chunk, in display order. getNextData reads its first entry to pick
                            // the chunk above and its last entry to pick the chunk below.
                            listDataDes.Insert(0, Tuple.Create<int, int>(cTimeAxisTmp.index, countFront));
                            // Every existing row moves down by countFront in data, so each tag is
                            // shifted to keep pointing at the same item.
                            for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
                            {
                                LineTag tag = (LineTag)flowLayoutPanel1.Controls[i].Tag;
                                tag.index = tag.index + countFront;
                                flowLayoutPanel1.Controls[i].Tag = tag;
                            }
                            // The first row's tag moved too, so the row above it is worked out again.
                            continue;
                        }
                    }
                    // Still no item above, or nothing loaded at all, means the top is complete.
                    if (lineTag.index < 0 || data.Count() <= 0)
                    {
                        break;
                    }
                    // getLineCtr(false) may reuse the bottom row if it lies beyond 1.5 panel
                    // heights. It is added back and then moved to index 0 to become the new top
                    // row.
                    var ctr = getLineCtr(false);
                    ctr.setData(data[lineTag.index]);
                    flowLayoutPanel1.Controls.Add(ctr);
                    flowLayoutPanel1.Controls.SetChildIndex(ctr, 0);
                    ctr.Tag = lineTag;
                    // Inserting at the top pushes the other rows down by ctr.Height. Raising the
                    // scroll value by the same amount keeps the visible rows in place; this is
                    // only done while the value exceeds ctr.Height.
                    if (flowLayoutPanel1.VerticalScroll.Value > ctr.Height)
                    {
                        flowLayoutPanel1.VerticalScroll.Value += ctr.Height;
                    }
                }
            }
        }
        /// <summary>
        /// Returns a row to fill. With bStart true it reuses the first row when its bottom is more
        /// than half a panel above the view; with false it reuses the last row when its top is
        /// beyond 1.5 panel heights. Otherwise it builds a new row of this.Width and adds it to the
        /// panel.
        /// </summary>
        LabelLogLineControl getLineCtr(bool bStart = true)
        {
            LabelLogLineControl result = null;
            if (flowLayoutPanel1.Controls.Count > 0)
            {
                if (bStart)
                {
                    var firstCtr = flowLayoutPanel1.Controls[0];
                    if (firstCtr.Location.Y + firstCtr.Height < flowLayoutPanel1.Height * -1 / 2)
                    {
                        // The scroll value drops by the removed row's height, because the rows
                        // below move up by that much.
                        flowLayoutPanel1.VerticalScroll.Value -= firstCtr.Height;
                        result = (LabelLogLineControl)firstCtr;
                        flowLayoutPanel1.Controls.Remove(firstCtr);
                    }
                }
                else
                {
                    var lastCtr = flowLayoutPanel1.Controls[flowLayoutPanel1.Controls.Count - 1];
                    if (lastCtr.Location.Y > flowLayoutPanel1.Height * 3 / 2)
                    {
                        result = (LabelLogLineControl)lastCtr;
                        flowLayoutPanel1.Controls.Remove(lastCtr);
                    }
                }
            }
            if (result == null)
            {
                result = new LabelLogLineControl();
                flowLayoutPanel1.Controls.Add(result);
                result.Width = this.Width;
            }
            return result;
        }
        /// <summary>
        /// Finds the next chunk that still has items after filtering. Downward, it starts one below
        /// the last entry of listDataDes and steps down, so a last entry of 5 tries 4, then 3, and
        /// so on. Both directions stop at a chunk that is empty on file and return it empty, and
        /// callers treat that as no more data.
        /// </summary>
        CTimeAxis getNextData(bool bFront = false)
        {
            CTimeAxis cTimeAxis = new CTimeAxis();
            if (!bFront)
            {
                int findIndex = listDataDes.LastOrDefault().Item1 - 1;
                do
                {
                    cTimeAxis = CTimeAxis.getSubDataFromFile(findIndex);
                    if (cTimeAxis.datas.Count <= 0) break;
                    filterByInterface(ref cTimeAxis);
                    if (cTimeAxis.datas.Count > 0)
                        break;
                    findIndex--;
                } while (true);
            }
            else
            {
                // Going up, chunks after the first entry's are tried: 6, 7, … when the first is 5.
                int findIndexFront = listDataDes.FirstOrDefault().Item1;
                do
                {
                    cTimeAxis = CTimeAxis.getSubDataFromFile(++findIndexFront);
                    // A chunk that is empty on file ends the search; a chunk emptied only by the
                    // filter is skipped.
                    if (cTimeAxis.datas.Count <= 0)
                        break;
                    filterByInterface(ref cTimeAxis);
                } while (cTimeAxis.datas.Count <= 0);
            }
            return cTimeAxis;
        }
        /// <summary>
        /// Narrows an axis by class, then by action. The class step applies while a selection
        /// exists and buttonAll is not selected; the action step applies unless m_actionSel is "0".
        /// Each step assigns a new list to datas rather than removing items from the old one.
        /// </summary>
        void filterByInterface(ref CTimeAxis cTimeAxis)
        {
            if (m_listSelClassify != null && m_listSelClassify.Count() >= 0 && !buttonAll.isSelected())
            {
                cTimeAxis.datas = cTimeAxis.datas.Where(m => m_listSelClassify.Contains(m.classId)).ToList();
            }
            if (m_actionSel != "0")
            {
                cTimeAxis.datas = cTimeAxis.datas.Where(m => m.actionType.ToString() == m_actionSel).ToList();
            }
        }

        #region size
        /// <summary>
        /// Gives the base class's container and this control the same size, then tops up rows to
        /// cover the new height.
        /// </summary>
        public override void setSize(Size sizeIn)
        {
            m_panelContainer.Size = sizeIn;
            this.Size = sizeIn - new Size(0, 0);
            assureDataLoadInCach();
        }

        /// <summary>
        /// Also runs during InitializeComponent when the designer sets Size, before m_listShadow,
        /// m_CLogNeedLogin or m_CFormByTime exist, hence the null checks.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            //重新确定位置;
            //切换按钮
            panelTag.Location = new Point((this.Width - panelTag.Width) / 2, panelTag.Location.Y);
            //日志动态面板
            panelLog.Size = new Size(this.Width, this.Height - panelTag.Height);
            //筛选分类
            panelFilter.Location = new Point((this.Width - panelFilter.Width) / 2, panelFilter.Location.Y);
            //动态版面
            flowLayoutPanel1.Size = new Size(this.Width + 20, panelLog.Height - flowLayoutPanel1.Location.Y);
            labelTopBack.Width = this.Width;
            labelLogFilterBack.Width = this.Width;
            if (m_listShadow != null)
            {
                // Index 1 is the bottom shadow. The extra pixel makes up for its x of -1.
                m_listShadow[1].Width = this.Width + 1;
            }
            //按钮重新定位
            if (m_CLogNeedLogin != null)
            {
                m_CLogNeedLogin.Location = new Point((this.Width - m_CLogNeedLogin.Width) / 2, m_CLogNeedLogin.Location.Y);
            }
            //其他控件
            foreach (var item in flowLayoutPanel1.Controls)
            {
                ((Control)item).Width = this.Width;//同时视线工作日历的控件刷新(工作日历是监听的这个控件的大小变化)
                // Every child of the list is treated as a row. Text and ForeColor are assigned
                // their own values so that their setters run again before the repaint.
                LabelLogLineControl logLineCtr = ((LabelLogLineControl)item);
                var value = logLineCtr.Text;
                logLineCtr.Text = value;
                var color = logLineCtr.ForeColor;
                logLineCtr.ForeColor = color;
                logLineCtr.Invalidate();
            }
            //筛选
            if (FormFactory.s_WinTagsSel != null)
            {
                // The popup is re-centred with the same formula used when it opens.
                FormFactory.s_WinTagsSel.Location = m_posWinTagsSel + new Size((this.Width - FormFactory.s_WinTagsSel.Width) / 2, 0);
            }
            //日历动态面板
            if (m_CFormByTime != null)
            {
                m_CFormByTime.Height = this.Height - panelTag.Height;
                m_CFormByTime.Width = this.Width;
            }
        }

        /// <summary>
        /// Re-shows the tab that was last selected. A locked axis sends the log tab to the by-time
        /// view instead. With neither log nor by-time selected, the completed view is shown.
        /// </summary>
        public override void ctr_show()
        {
            //判断当前的切换情况
            if (buttonLogData.Selected)
            {
                if (ModelData.userConf.isLockTimeAxis)
                {
                    showFormByTime();
                }
                else
                {
                    showlogAxis();
                }
            }
            else if (buttonByTime.Selected)
            {
                showFormByTime();
            }
            else
            {
                showFormComplete();
            }
        }
        #endregion

        #region 键盘事件
        /// <summary>
        /// Arrow keys scroll the list by 20 px and then top up rows in that direction. Returning
        /// true keeps these keys from reaching other controls; all other keys go to the base.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            bool result = false;
            int offset = 0;
            int fixY = 20;
            switch (keyData)
            {
                case Keys.Up:
                    // For example, Value 100 gives 80. Value 10 gives -10, which is clamped to
                    // this control's VerticalScroll.Minimum.
                    offset = this.flowLayoutPanel1.VerticalScroll.Value - fixY;
                    flowLayoutPanel1.VerticalScroll.Value = offset > VerticalScroll.Minimum ? offset : VerticalScroll.Minimum;
                    flowLayoutPanel1.VerticalScroll.Value = offset > VerticalScroll.Minimum ? offset : VerticalScroll.Minimum;
                    assureDataLoadInCach(true);
                    result = true;
                    break;
                case Keys.Down:
                    // Capped at the list's Maximum, so Value 490 with Maximum 500 gives 500.
                    offset = Math.Min(flowLayoutPanel1.VerticalScroll.Value + fixY, flowLayoutPanel1.VerticalScroll.Maximum);
                    flowLayoutPanel1.VerticalScroll.Value = offset;
                    flowLayoutPanel1.VerticalScroll.Value = offset;
                    assureDataLoadInCach();
                    result = true;
                    break;
                default:
                    result = base.ProcessCmdKey(ref msg, keyData);
                    break;
            }
            return result;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Some values are changed at runtime: the constructor moves labelTopBack
        /// to the origin and recolours the panels, and OnResize resets widths.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTag = new System.Windows.Forms.Panel();
            this.buttonComplete = new CTab();
            this.buttonByTime = new CTab();
            this.buttonLogData = new CTab();
            this.panelLog = new CTimeAxisPanel();
            this.labelLogFilterBack = new System.Windows.Forms.Label();
            this.panelFilter = new System.Windows.Forms.Panel();
            this.buttonAll = new CLabel();
            this.button_clasify = new CLabel();
            this.comboBox1 = new CComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTopBack = new System.Windows.Forms.Label();
            this.m_panelContainer.SuspendLayout();
            this.panelTag.SuspendLayout();
            this.panelLog.SuspendLayout();
            this.panelFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTag
            // 
            this.panelTag.Controls.Add(this.buttonComplete);
            this.panelTag.Controls.Add(this.buttonByTime);
            this.panelTag.Controls.Add(this.buttonLogData);
            this.panelTag.Location = new System.Drawing.Point(0, 3);
            this.panelTag.Name = "panelTag";
            this.panelTag.Size = new System.Drawing.Size(300, 36);
            this.panelTag.TabIndex = 4;
            // 
            // buttonComplete
            // 
            this.buttonComplete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonComplete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonComplete.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.buttonComplete.ForeColor = System.Drawing.Color.Black;
            this.buttonComplete.Image = null;
            this.buttonComplete.ImageSel = null;
            this.buttonComplete.Location = new System.Drawing.Point(109, 0);
            this.buttonComplete.Name = "buttonComplete";
            this.buttonComplete.Selected = false;
            this.buttonComplete.Size = new System.Drawing.Size(86, 36);
            this.buttonComplete.TabIndex = 0;
            this.buttonComplete.Text = "已完成";
            this.buttonComplete.Click += new System.EventHandler(this.buttonComplete_Click);
            // 
            // buttonByTime
            // 
            this.buttonByTime.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonByTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonByTime.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.buttonByTime.ForeColor = System.Drawing.Color.Black;
            this.buttonByTime.Image = null;
            this.buttonByTime.ImageSel = null;
            this.buttonByTime.Location = new System.Drawing.Point(3, 0);
            this.buttonByTime.Name = "buttonByTime";
            this.buttonByTime.Selected = false;
            this.buttonByTime.Size = new System.Drawing.Size(99, 36);
            this.buttonByTime.TabIndex = 0;
            this.buttonByTime.Text = "时间管理";
            this.buttonByTime.Click += new System.EventHandler(this.buttonByTime_Click);
            // 
            // buttonLogData
            // 
            this.buttonLogData.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonLogData.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLogData.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.buttonLogData.ForeColor = System.Drawing.Color.Black;
            this.buttonLogData.Image = null;
            this.buttonLogData.ImageSel = null;
            this.buttonLogData.Location = new System.Drawing.Point(206, -2);
            this.buttonLogData.Name = "buttonLogData";
            this.buttonLogData.Selected = false;
            this.buttonLogData.Size = new System.Drawing.Size(88, 38);
            this.buttonLogData.TabIndex = 0;
            this.buttonLogData.Text = "时间轴";
            this.buttonLogData.Click += new System.EventHandler(this.buttonLogData_Click);
            // 
            // panelLog
            // 
            this.panelLog.Controls.Add(this.labelLogFilterBack);
            this.panelLog.Controls.Add(this.panelFilter);
            this.panelLog.Controls.Add(this.flowLayoutPanel1);
            this.panelLog.Location = new System.Drawing.Point(0, 35);
            this.panelLog.Name = "panelLog";
            this.panelLog.Size = new System.Drawing.Size(297, 565);
            this.panelLog.TabIndex = 5;
            // 
            // labelLogFilterBack
            // 
            this.labelLogFilterBack.Location = new System.Drawing.Point(0, 0);
            this.labelLogFilterBack.Name = "labelLogFilterBack";
            this.labelLogFilterBack.Size = new System.Drawing.Size(300, 56);
            this.labelLogFilterBack.TabIndex = 4;
            // 
            // panelFilter
            // 
            this.panelFilter.Controls.Add(this.buttonAll);
            this.panelFilter.Controls.Add(this.button_clasify);
            this.panelFilter.Controls.Add(this.comboBox1);
            this.panelFilter.Location = new System.Drawing.Point(0, 0);
            this.panelFilter.Name = "panelFilter";
            this.panelFilter.Size = new System.Drawing.Size(294, 55);
            this.panelFilter.TabIndex = 4;
            // 
            // buttonAll
            // 
            this.buttonAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonAll.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonAll.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.buttonAll.Location = new System.Drawing.Point(2, 14);
            this.buttonAll.Name = "buttonAll";
            this.buttonAll.Size = new System.Drawing.Size(79, 25);
            this.buttonAll.TabIndex = 1;
            this.buttonAll.Click += new System.EventHandler(this.buttonAll_Click);
            // 
            // button_clasify
            // 
            this.button_clasify.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_clasify.DialogResult = System.Windows.Forms.DialogResult.None;
            this.button_clasify.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.button_clasify.Location = new System.Drawing.Point(87, 14);
            this.button_clasify.Name = "button_clasify";
            this.button_clasify.Size = new System.Drawing.Size(62, 25);
            this.button_clasify.TabIndex = 1;
            // 
            // comboBox1
            // 
            this.comboBox1.ForeColor = System.Drawing.Color.Black;
            this.comboBox1.Location = new System.Drawing.Point(169, 14);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectedText = "";
            this.comboBox1.SelectedValue = "";
            this.comboBox1.Size = new System.Drawing.Size(121, 25);
            this.comboBox1.TabIndex = 2;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 58);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(294, 507);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // labelTopBack
            // 
            this.labelTopBack.Location = new System.Drawing.Point(0, 300);
            this.labelTopBack.Name = "labelTopBack";
            this.labelTopBack.Size = new System.Drawing.Size(300, 58);
            this.labelTopBack.TabIndex = 3;
            // 
            // FormLogDateLine
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labelTopBack);
            this.Controls.Add(this.panelLog);
            this.Controls.Add(this.panelTag);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FormLogDateLine";
            this.Size = new System.Drawing.Size(300, 600);
            this.m_panelContainer.ResumeLayout(false);
            this.panelTag.ResumeLayout(false);
            this.panelLog.ResumeLayout(false);
            this.panelFilter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region 
        /// <summary>
        /// A reference type, so tags can be updated in place when a chunk is prepended. index
        /// points into data.
        /// </summary>
        class LineTag
        {
            public int index;
        }
        #endregion
    }
}
