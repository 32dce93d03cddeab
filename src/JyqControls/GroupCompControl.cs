/*
 * Shows a team's records as a scrolling column of line controls, filtered by creator and
 * completer, and reads more file-backed pages as the view nears either end.
 * ModelData.modelCompSave holds the team's loaded page; each rebuild copies it, filters it with
 * filterByInterface and hands it to setData. data is the flat list of loaded records, listDataDes
 * keeps one (page index, item count) pair per loaded page in the same order, and each line's
 * LineTag holds its position in data. assureDataLoadInCach fills either end, getNextData reads
 * neighbouring pages, and getLineCtr reuses lines far out of view.
 */
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    public partial class GroupCompControl : CWinBase
    {
        /// <summary>
        /// Classification ids chosen in the shared tag popup; null until the first choice, and only
        /// read by interfaceResel.
        /// </summary>
        private List<string> m_listSelClassify;
        /// <summary>
        /// Completer choices for comboBox1, keyed by user id, with key 0 meaning every completer.
        /// </summary>
        private Dictionary<int, string> dicMemberComp = new Dictionary<int,string>();
        private Dictionary<int, string> dicMember = new Dictionary<int, string>();
        /// <summary>
        /// Team whose records are loaded; -1 means none yet, so the first time the control becomes
        /// visible with a real team id a load is triggered.
        /// </summary>
        private int m_teamId = -1;
        private List<GroupCompLineControl> m_listLogLineCtr = new List<GroupCompLineControl>();
        /// <summary>
        /// Every record loaded so far, in display order, across all pages listed in listDataDes.
        /// </summary>
        private List<CRetTeamCompItem> data = new List<CRetTeamCompItem>();
        /// <summary>
        /// One (page index, item count) pair per loaded page; the first and last entries tell
        /// getNextData which page to read next in each direction.
        /// </summary>
        private List<Tuple<int, int>> listDataDes = new List<Tuple<int, int>>();
        private class LineTag
        {
            /// <summary>
            /// Position in data of the record a line shows; rewritten when records are put in front
            /// of data.
            /// </summary>
            public int index = 0;
        }
        /// <summary>
        /// Top-left base for the tag popup; its x is offset so the popup is centred on this
        /// control.
        /// </summary>
        private Point m_posWinTagsSel = new Point(6, 50);
        /// <summary>
        /// Selected completer id as a string; "0" means no completer filter in filterByInterface.
        /// </summary>
        private string m_MemberCompSel = "0";
        /// <summary>
        /// Selected creator id as a string; "0" means no creator filter.
        /// </summary>
        private string m_MemberSel = "0";
        public GroupCompControl()
        {
            InitializeComponent();

            flowLayoutPanel1.Margin = new Padding(0);
            flowLayoutPanel1.Padding = new Padding(0);
            flowLayoutPanel1.HorizontalScroll.Visible = false;
            this.Load += ctr_Load;

            buttonAll.Text = "查看全部";
            buttonAll.setSelected();

            updataMemListCreate();
            // The selection handlers are attached only after each list has been filled.
            cbMember.itmeChanged += cbMemberCreateChanged;
            updataMemListComp();
            comboBox1.itmeChanged += cbMemberCompChanged;

            // Mouse events on the list are forwarded to the main form's centre panel handlers.
            flowLayoutPanel1.MouseDown += FormFactory.getMainForm().panelCenter_MouseDown;
            flowLayoutPanel1.MouseUp += FormFactory.getMainForm().panelCenter_MouseUp;
            flowLayoutPanel1.MouseMove += FormFactory.getMainForm().panelCenter_MouseMove;
            this.BackColor = Color.Transparent;
            // Keeps the filter row above the list in the z-order.
            panelFilter.BringToFront();
            this.VisibleChanged += ctr_VisibleChanged;

            //设置响应式dpi缩放
            CWidgetScale.scaleWidget(this, false, 3);
        }

        public override void initInterB()
        {

        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                // Adds WS_EX_COMPOSITED, which makes Windows paint this window and all its
                // children double-buffered, bottom to top, cutting flicker while lines are added
                // and removed during scrolling.
                param.ExStyle = param.ExStyle | 0x02000000;
                return param;
            }

        }

        private void ctr_VisibleChanged(object sender, EventArgs args)
        {
            // Nothing is reloaded on hide; on show the data is rebuilt only when the group view
            // now points at a different team.
            if (this.Visible)
            {
                {
                    int teamid     = FormFactory.s_GroupControl.m_data.teamId;
                    if(teamid        != m_teamId)
                    {
                        // Member lists and filters are reset before the new team's records are
                        // loaded, so the load is filtered by "all".
                        reload();
                        initLogData(teamid);
                    }
                }
            }
        }
        /// <summary>
        /// Refills both member lists and resets both filters to "all"; records are not reloaded
        /// here.
        /// </summary>
        public void reload()
        {
            updataMemListCreate();
            updataMemListComp();
            clearCondition();
        }
        
        /// <summary>
        /// 创建者
        /// </summary>
        public void updataMemListCreate()
        {
            dicMember.Clear();
            // Key 0 is the "all creators" entry that m_MemberSel "0" matches; Dictionary.Add
            // throws if a user id is 0 or appears twice.
            dicMember.Add(0, "全部建立者");
            // With no group data only the "all" entry is offered.
            if (ModelData.modelGroupData != null)
            {
                var users = ModelData.modelGroupData.getUsers();
                foreach (var user in users)
                {
                    dicMember.Add(user.userId, user.detail.userRealName);
                }
            }
            cbMember.setData(dicMember);
        }
        /// <summary>
        /// 完成者
        /// </summary>
        public void updataMemListComp()
        {
            dicMemberComp.Clear();
            // Same as the creator list: key 0 stands for every completer, and a repeated or zero
            // user id makes Add throw.
            dicMemberComp.Add(0, "全部完成者");
            if (ModelData.modelGroupData != null)
            {
                var users = ModelData.modelGroupData.getUsers();
                foreach (var user in users)
                {
                    dicMemberComp.Add(user.userId, user.detail.userRealName);
                }
            }
            comboBox1.setData(dicMemberComp);
        }
        

        void ctr_Load(object sender, EventArgs e)
        {
            //初始化列表
            flowLayoutPanel1.AutoScroll = true;
            // The list is 20 px wider than this control, so its right edge, where a vertical
            // scroll bar sits, lies past the control's own edge.
            flowLayoutPanel1.Width      = this.Width +20;
            flowLayoutPanel1.BackColor  = Color.Transparent;
            flowLayoutPanel1.Scroll += flowLayoutPanel1_Scroll;
            // Wheel events drive loading; the Scroll handler only writes the event to the console.
            flowLayoutPanel1.MouseWheel += flowLayoutPanel1_MouseWheel;
            
        }
             
        
        /// <summary>
        /// Replaces everything shown with one filtered page: data is copied so later appends do not
        /// touch the caller's list, listDataDes restarts with just this page so getNextData has a
        /// starting point, and the list is cleared before filling forward from record 0.
        /// </summary>
        public void setData(ModelCompSave cTimeAxis)
        {
            data = new List<CRetTeamCompItem>(cTimeAxis.datas);
            listDataDes.Clear();
            listDataDes.Add(Tuple.Create(cTimeAxis.index, cTimeAxis.datas.Count()));
            
            var tags = ModelData.modelMain.getTagsDic();
            // After clearing, assureDataLoadInCach sees no lines and starts again at index 0.
            flowLayoutPanel1.Controls.Clear();
            assureDataLoadInCach();
        }
        /// <summary>
        /// 切换分类，重新加载缓存信息
        /// </summary>
        /// <param name="teamId"></param>
        public void initLogData(int teamId)
        {
            // Only a team change reloads from file; otherwise the model already in ModelData is
            // kept.
            if(teamId != m_teamId)
            {
                m_teamId = teamId;
                ModelData.modelCompSave = ModelCompSave.getLastDataFromFile(teamId);
            }
            // When combinServ reports true the model is written back to the team's file before
            // display.
            if (ModelData.modelCompSave.combinServ(teamId))
            {
                ModelData.modelCompSave.setDataToFile(teamId);
            }
            // The shared model is copied so filtering never trims the cached records.
            ModelCompSave modelTime = new ModelCompSave(ModelData.modelCompSave);
            filterByInterface(ref modelTime);
            setData(modelTime);
        }
        /// <summary>
        /// 清空筛选条件
        /// </summary>
        public void clearCondition()
        {
            // Both selections go back to "0", which filterByInterface reads as no filter.
            comboBox1.SelectedValue = 0;
            m_MemberCompSel = "0";

            cbMember.SelectedValue = 0;
            m_MemberSel = "0";
        }

        /// <summary>
        /// Drops both member filters and marks "view all" as selected before rebuilding from the
        /// full cached model.
        /// </summary>
        private void buttonAll_Click(object sender, EventArgs e)
        {
            clearCondition();
            buttonAll.setSelected();
            //重新组合数据并显示
            ModelCompSave modelTime = new ModelCompSave(ModelData.modelCompSave);
            filterByInterface(ref modelTime);
            setData(modelTime);
            flowLayoutPanel1.Focus();
        }
        /// <summary>
        /// 选择分类按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_clasify_Click(object sender, EventArgs e)
        {
            // Toggles the single shared tag popup: shows it when it is missing or hidden, hides it
            // otherwise.
            if (FormFactory.s_WinTagsSel == null || !FormFactory.s_WinTagsSel.Visible)
            {
                if (FormFactory.s_WinTagsSel == null)
                {
                    // The popup is created once and kept in FormFactory, and its selection event
                    // is wired to this control only then.
                    FormFactory.s_WinTagsSel = new WinTagsSel();
                    FormFactory.s_WinTagsSel.eventSel += SelClassifyChanged;
                }
                // Centres the popup horizontally; with this control 300 px wide and the popup 200
                // px, it lands at (6 + 50, 50) = (56, 50).
                FormFactory.s_WinTagsSel.Location = m_posWinTagsSel + new Size((this.Width - FormFactory.s_WinTagsSel.Width) / 2, 0);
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
        /// A new tag choice turns off "view all", stores the chosen ids and rebuilds the list from
        /// the cached model.
        /// </summary>
        private void SelClassifyChanged(List<string> selClassify)
        {
            buttonAll.setUnSelected();
            m_listSelClassify = selClassify;
            ModelCompSave modelTime = new ModelCompSave(ModelData.modelCompSave);
            filterByInterface(ref modelTime);
            setData(modelTime);
        }
        /// <summary>
        /// The new completer id becomes the filter and the list is rebuilt from the cached model;
        /// the creator handler below does the same for the creator id.
        /// </summary>
        private void cbMemberCompChanged(string sel)
        {
            m_MemberCompSel = sel;
            ModelCompSave modelTime = new ModelCompSave(ModelData.modelCompSave);
            filterByInterface(ref modelTime);
            setData(modelTime);
        }
        private void cbMemberCreateChanged(string sel)
        {
            m_MemberSel = sel;
            ModelCompSave modelTime = new ModelCompSave(ModelData.modelCompSave);
            filterByInterface(ref modelTime);
            setData(modelTime);
        }

        /// <summary>
        /// Shows or hides the lines already in the list without reloading: a line is hidden when a
        /// non-empty tag choice is active, "view all" is off and its classify id is not chosen, or
        /// when a completer is chosen and the line's actionType differs from it.
        /// </summary>
        private void interfaceResel()
        {
            foreach (var ctr in flowLayoutPanel1.Controls)
            {
                GroupCompLineControl lineCtr = (GroupCompLineControl)ctr;
                if (lineCtr == null)
                {
                    continue;
                }
                if ((m_listSelClassify != null && m_listSelClassify.Count() > 0 &&!m_listSelClassify.Contains(lineCtr.m_classifyid) && !buttonAll.isSelected()) ||
                    (m_MemberCompSel != "0" && m_MemberCompSel != lineCtr.actionType.ToString()))
                {
                    lineCtr.Hide();
                    continue;
                }
                lineCtr.Show();
            }
        }
        void flowLayoutPanel1_Scroll(object sender, ScrollEventArgs e)
        {
            
            Console.WriteLine(e);
        }
        void flowLayoutPanel1_MouseWheel(object sender, MouseEventArgs e)
        {
            // A negative delta (wheel down) extends the end of the list, a positive one extends
            // the front; zero does nothing.
            if (e.Delta < 0)
            {
                //滚轮下滑
                assureDataLoadInCach(false);
            }
            else if (e.Delta > 0)
            {
                assureDataLoadInCach(true);
            }
        }

        /// <summary>
        /// Adds lines until at least half a viewport of content lies beyond the visible area on one
        /// side: bStart false works at the bottom, true at the top. Reaching the edge of data pulls
        /// the neighbouring page through getNextData, and each line is taken from getLineCtr, which
        /// may recycle a line from the other end.
        /// </summary>
        private void assureDataLoadInCach(bool bStart = false)
        {
            int y = 0;
            if (!bStart)
            {
                while (true)
                {
                    LineTag tag = new LineTag();
                    // With no lines yet, index 0 and y 0 are used, so filling starts at the first
                    // record.
                    if (flowLayoutPanel1.Controls.Count > 0)
                    {
                        var ctrEnd = flowLayoutPanel1.Controls[flowLayoutPanel1.Controls.Count - 1];
                        // The next record is the one after the last line's index, and y is that
                        // line's bottom edge.
                        tag.index = ((LineTag)ctrEnd.Tag).index + 1;
                        y = ctrEnd.Location.Y + ctrEnd.Height;
                    }
                    //填充看不到一半的时候，开始填充
                    if (y >= flowLayoutPanel1.Height*3 / 2)
                    {
                        // Example: with a 400 px list, filling stops once the last line's bottom
                        // is at 600 px or lower.
                        return;
                    }
                    //数据从文件中读取，当快读完最后一个的时候，开始从后面读取得新数据
                    if (tag.index >= data.Count())
                    {
                        // Past the end of data: the following page is read and appended, and its
                        // index and count go to the end of listDataDes.
                        ModelCompSave model = getNextData();
                        if(        model.datas.Count()  > 0)
                        {
                            data.AddRange(model.datas);
                            listDataDes.Add(Tuple.Create(model.index, model.datas.Count()));
                        }
                    }
                    //新数据还是没取到则退出
                    if (tag.index >= data.Count())
                    {
                        // The file has nothing further that passes the filters, so the end of the
                        // list has been reached.
                        break;
                    }
                    
                    // Passing true lets getLineCtr reuse the top line once it is well above the
                    // view.
                    GroupCompLineControl ctr = getLineCtr(true);
                    ctr.setData(data[tag.index]);
                    flowLayoutPanel1.Controls.Add(ctr);
                    ctr.Tag = tag;
                }
            }

            else
            {
                while (true)
                {
                    LineTag tag = new LineTag();
                    if (flowLayoutPanel1.Controls.Count > 0)
                    {
                        var ctrFirst = flowLayoutPanel1.Controls[0];
                        // The record needed is the one before the first line's index, and y is
                        // that line's top.
                        tag.index = ((LineTag)ctrFirst.Tag).index - 1;
                        y = ctrFirst.Location.Y;
                    }
                    //填充看不到一半的时候，开始填充
                    if (y < flowLayoutPanel1.Height * -1 / 2)
                    {
                        // Stops once the first line's top is more than half a viewport above the
                        // visible area, e.g. above -200 px for a 400 px list.
                        return;
                    }
                    if (tag.index < 0)
                    {
                        // Before record 0: the previous page is read and put in front of data, and
                        // its pair goes to the front of listDataDes.
                        ModelCompSave model = getNextData(true);
                        if (model.datas.Count() > 0)
                        {
                            int countFront = model.datas.Count();
                            model.datas.AddRange(data);
                            data = model.datas;
                            // Every existing index moves by the new page's count; e.g. if the
                            // first line showed record 0 and 5 records were added, it now shows
                            // index 5, and the next pass fills record 4 above it.
                            listDataDes.Insert(0, Tuple.Create(model.index, countFront));
                            //调整重新计算索引
                            for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++ )
                            {
                                var item = flowLayoutPanel1.Controls[i];
                                LineTag temp = (LineTag)item.Tag;
                                temp.index += countFront;
                                flowLayoutPanel1.Controls[i].Tag = temp;
                            }
                            // The first line's tag moved too, so the line above it is worked out again.
                            continue;
                        }
                    }

                    //新数据还是没取到则退出
                    if (tag.index < 0 || data.Count <= 0)
                    {
                        // Nothing is left to add above, either because no earlier page passed the
                        // filters or because data is empty.
                        break;
                    }
                    GroupCompLineControl ctr = getLineCtr(false);
                    ctr.setData(data[tag.index]);
                    flowLayoutPanel1.Controls.Add(ctr);
                    // Moving the new line to child index 0 puts it at the top of the flow layout.
                    flowLayoutPanel1.Controls.SetChildIndex(ctr, 0);
                    ctr.Tag = tag;
                    //调整滚轮位置
                    if (flowLayoutPanel1.VerticalScroll.Value > ctr.Height)
                    {
                        // Scrolling down by the new line's height keeps the visible content in
                        // place instead of letting it slide down.
                        flowLayoutPanel1.VerticalScroll.Value += ctr.Height;
                    }
                }
            }
        }

        /// <summary>
        /// 取得要设置的控件，控件重用
        /// </summary>
        /// <param name="bStart"></param>
        private GroupCompLineControl getLineCtr(bool bStart)
        {
            // Reuses a line that has scrolled far out of view, else creates one. bStart true takes
            // the top line when its bottom is more than half a viewport above the view; false
            // takes the bottom line when its top is more than one and a half viewports down.
            GroupCompLineControl ret = null;
            
            if (flowLayoutPanel1.Controls.Count > 0)
            {
                if (bStart)
                {
                    var ctr = flowLayoutPanel1.Controls[0];
                    if (ctr.Location.Y + ctr.Height < -1 * flowLayoutPanel1.Height / 2)
                    {
                        // Removing the top line shifts everything up by its height, so the scroll
                        // value is lowered by the same amount to hold the view.
                        flowLayoutPanel1.VerticalScroll.Value -= ctr.Height;
                        ret = (GroupCompLineControl)ctr;
                        flowLayoutPanel1.Controls.Remove(ctr);
                    }
                }
                else
                {
                    var ctr = flowLayoutPanel1.Controls[flowLayoutPanel1.Controls.Count - 1];
                    if (ctr.Location.Y > flowLayoutPanel1.Height * 3 / 2)
                    {
                        ret = (GroupCompLineControl)ctr;
                        flowLayoutPanel1.Controls.Remove(ctr);
                    }
                }
            }
            //没获取到，就创建
            if (ret == null)
            {
                // A new line is given this control's width; the caller then sets its record and
                // tag.
                ret = new GroupCompLineControl();
                flowLayoutPanel1.Controls.Add(ret);
                ret.Width = this.Width;
            }
            return ret;
        }
        

        /// <summary>
        /// 取以后的新数据
        /// </summary>
        /// <param name="bFront">是否读取之前的数据 True:前部数据，false:后部数据</param>
        /// <returns></returns>
        private ModelCompSave getNextData(bool bFront = false)
        {
            // Returns the next page in one direction, with filters applied, skipping pages that
            // filter to nothing; a page read as empty from file ends the search and is returned
            // empty.
            ModelCompSave ret = new ModelCompSave();
            if (!bFront)
            {
                // Later records come from lower page indices: the search starts one below the last
                // loaded page and counts down.
                int last = listDataDes.LastOrDefault().Item1 - 1;
                while (true)
                {
                    ret = ModelCompSave.getSubDataFromFile(m_teamId, last);
                    if (ret.datas.Count <= 0)
                    {
                        break;
                    }
                    filterByInterface(ref ret);
                    if (ret.datas.Count > 0)
                    {
                        break;
                    }
                    last--;
                }
            }
            else
            {
                // Earlier records come from higher page indices: the search starts one above the
                // first loaded page and counts up.
                int first = listDataDes.FirstOrDefault().Item1 + 1;
                do
                {
                    ret = ModelCompSave.getSubDataFromFile(m_teamId, first);
                    if (ret.datas.Count <= 0)
                    {
                        break;
                    }
                    filterByInterface(ref ret);
                    first++;
                } while (ret.datas.Count <= 0);
            }
            return ret;
        }

        /// <summary>
        /// Narrows the page in place: m_MemberSel is matched against createUserId and
        /// m_MemberCompSel against userId, both as strings, and "0" skips that filter. With
        /// m_MemberSel "12", only records whose createUserId is 12 stay.
        /// </summary>
        private void filterByInterface(ref ModelCompSave cTimeAxis)
        {
            if (m_MemberSel != "0")
            {
                cTimeAxis.datas = cTimeAxis.datas.Where(m => m.createUserId.ToString() == m_MemberSel).ToList();
            }
            if (m_MemberCompSel != "0")
            {
                cTimeAxis.datas = cTimeAxis.datas.Where(m => m.userId.ToString() == m_MemberCompSel).ToList();
            }
        }

        /// <summary>
        /// Sizes the base container and this control to the given size, then fills the list for the
        /// new height.
        /// </summary>
        public override void setSize(Size sizeIn)
        {
            base.m_panelContainer.Size = sizeIn;
            this.Size = sizeIn - new Size(0, 0);
            assureDataLoadInCach();
        }
        /// <summary>
        /// Keeps the list 20 px wider than the control and filling the height below the filter row,
        /// re-centres the filter row and the tag popup, and makes every line as wide as the
        /// control.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            
            flowLayoutPanel1.Size = new Size(this.Width+20, this.Height - flowLayoutPanel1.Location.Y);
            panelFilter.Location = new Point((this.Width - panelFilter.Width) / 2, panelFilter.Location.Y);
            foreach (var ctr in flowLayoutPanel1.Controls)
            {
                ((Control)ctr).Width = this.Width;
                var lineCtr = (GroupCompLineControl)ctr;
                // Setting Text to its own value, then Invalidate, makes each line repaint at its
                // new width.
                var temp = lineCtr.Text;
                lineCtr.Text = temp;
                lineCtr.Invalidate();
            }
            if (FormFactory.s_WinTagsSel != null)
            {
                FormFactory.s_WinTagsSel.Location = m_posWinTagsSel + new Size((this.Width - FormFactory.s_WinTagsSel.Width) / 2, 0);
            }
        }

        /// <summary>
        /// Up and Down scroll the list by 20 px and fill toward that side; the keys are then
        /// consumed by returning true, and all other keys go to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            
            bool bRet = false;
            int y = 0;
            int perScroll = 20;
            switch (keyData)
            {
                case Keys.Up:
                    y = flowLayoutPanel1.VerticalScroll.Value - perScroll;
                    flowLayoutPanel1.VerticalScroll.Value = y > this.VerticalScroll.Minimum ? y : this.VerticalScroll.Minimum;
                    flowLayoutPanel1.VerticalScroll.Value = y > this.VerticalScroll.Minimum ? y : this.VerticalScroll.Minimum;
                    assureDataLoadInCach(true);
                    bRet = true;
                    break;
                case Keys.Down:
                    // Down is capped at the scroll maximum; Up is kept from going below the
                    // minimum in the case above.
                    y = Math.Min(flowLayoutPanel1.VerticalScroll.Value + perScroll, flowLayoutPanel1.VerticalScroll.Maximum);
                    flowLayoutPanel1.VerticalScroll.Value = y;
                    flowLayoutPanel1.VerticalScroll.Value = y;
                    assureDataLoadInCach();
                    bRet = true;
                    break;
                default:
                    bRet = base.ProcessCmdKey(ref msg, keyData);
                    break;
            }

            return bRet;
        }
    }
}
