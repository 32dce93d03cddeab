/*
 * Shows a vertical strip of category tags and keeps three lists in step: listTags (the child
 * TagControls), data (their ModelTag entries, in the same order) and ModelData.modelMain.data,
 * which holds only personal tags and is indexed by a tag's position minus the number of team tags.
 * setData builds or reuses controls from a tag list, and resizeComponents stacks them from
 * m_TagsStartY with the add button below. OnPaint repaints each tag's background and also
 * re-places the tags to open a gap for a drag. setSel switches between the personal editor and the
 * team view. The context-menu handlers add, rename, delete, clear and reorder personal tags,
 * saving through TagControl or ModelData after each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.JyqControls.group;
using jallaza.project.jyq.Bussiness;
using System.Drawing;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq
{
    public class TagsControl : UserControl, IScaleWidget
    {
        /// <summary>
        /// Top offset of the first tag, leaving room for the button at the top; static, so
        /// scaleOnce rescales it for every instance.
        /// </summary>
        public static int m_TagsStartY = 63;
        /// <summary>
        /// Parallel to listTags: data[i] is the model of listTags[i], team and personal tags alike.
        /// </summary>
        public List<ModelTag> data;   
        public TagControl m_curTag;
        public List<TagControl> listTags = new List<TagControl>(); //存储窗口的控件数据
        /// <summary>
        /// Position where a dragged tag would drop; -1 means no drag. OnPaint opens a 20-pixel gap
        /// before the tag at this index, or before the add button when it equals the tag count.
        /// </summary>
        public int m_dragOnIndex = -1; 

        /// <summary>
        /// Selection bar, moved and resized by animCallBack.
        /// </summary>
        Label m_labelSel;
        Label m_labelMask;
        System.Windows.Forms.Timer m_timerAnim;
        /// <summary>
        /// Pixels moved per animation tick; initTimer gives it the sign of the move direction.
        /// </summary>
        int m_nAnimYStep = 15;
        /// <summary>
        /// Height change per tick; together with m_nStepCount it is a float, so the height is
        /// computed as count times step instead of being summed tick by tick.
        /// </summary>
        float m_nAnimHStep;
        float m_nStepCount;
        int m_nAnimYEnd;
        int m_nAnimHEnd;
        int m_nAnimHStart;

        private System.ComponentModel.IContainer components;
        private CTagButton button_orderByTimer;
        private CTagButton button_add;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem ToolStripMenuItem_Add;
        private ToolStripMenuItem ToolStripMenuItem_Edit;
        private ToolStripMenuItem ToolStripMenuItem_Del;
        private ToolStripMenuItem ToolStripMenuItem_Clear;
        private ToolStripMenuItem ToolStripMenuItem_Up;
        private ToolStripMenuItem ToolStripMenuItem_Down;

        public TagsControl()
        {
            // User paint with double buffering, so the backgrounds OnPaint draws behind the child
            // tags do not flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                    ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.OptimizedDoubleBuffer,
                    true);
            
            InitializeComponent();

            this.BackColor = Color.Transparent;
            m_labelSel = new Label();
            m_labelSel.Width = 3;
            m_labelSel.BackColor = Color.Black;
            this.Controls.Add(m_labelSel);
            m_labelSel.Hide();

            button_orderByTimer.BackColor = Color.FromArgb(220, 68, 91);
            button_add.BackColor = Color.FromArgb(115, 92, 95);

            // The chained assignment gives both buttons 50 pixels, then the add button is cut back
            // to 45, the height resizeComponents reserves below the last tag.
            button_orderByTimer.Height = button_add.Height = 50;
            button_add.Height = 45;
            button_add.BackgroundImage = Resources.Resource1.tag_add;
            button_add.BackgroundImageLayout = ImageLayout.Center;

            button_orderByTimer.BackgroundImage = Resources.Resource1.tag_logTime;
            button_orderByTimer.BackgroundImageLayout = ImageLayout.Center;

            m_labelMask = new Label();
            m_labelMask.BackColor = Color.Transparent;
            this.Controls.Add(m_labelMask);
            m_labelMask.Hide();

            // Clears the menu that InitializeComponent assigned to the strip itself; the menu is
            // then reachable only through personal tags, to which setData and the add handler
            // attach it.
            ContextMenuStrip = null;
        }

        public static void scaleOnce()
        {
            // Feeds the current value back into the scaler, so each call works on the result of
            // the previous one and repeated calls rescale again.
            m_TagsStartY = CWidgetScale.getScale(m_TagsStartY);
            TagControl.scaleOnce();
        }
        public void scaleWidget()
        {
            Width = CWidgetScale.getScale(MainForm.tagsWidth);
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x02000000 is WS_EX_COMPOSITED, which makes Windows paint this window and its
                // children bottom-up with double buffering, reducing flicker when tags move during
                // a drag.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            // Restacks the tags while painting, so setting m_dragOnIndex and invalidating is
            // enough to show the drop gap. Example: start 63, tags 40 high, drag index 1: tag 0
            // lands at 63 and tag 1 at 123 (103 + 20).
            int nCurPreHeigth = m_TagsStartY;
            for (int i = 0; i < listTags.Count(); ++i)
            {
                if (m_dragOnIndex != -1 && m_dragOnIndex == i)
                {
                    nCurPreHeigth += 20;
                }
                TagControl tag = listTags[i];
                tag.Location = new Point(tag.Location.X, nCurPreHeigth);

                Rectangle rect = new Rectangle(0, nCurPreHeigth, tag.Width, tag.Height);
                // Unselected tags share the default skin color; only the selected one shows its
                // own color.
                var colorText = FormSkin.s_colorTagDefault;
                if (tag.IsSelect)
                {
                    colorText = tag.getBackColor();
                }
                // A fully transparent color falls back to the first palette entry, which is also
                // written back to the tag, so later paints get an opaque color.
                if (colorText.A == 0)
                {
                    colorText = ModelTag.s_dicColors.First().Value;
                    tag.BackColor = colorText;
                }
                using (SolidBrush brush = new SolidBrush(colorText))
                {
                    g.FillRectangle(brush, rect);
                }

                Bitmap tag_edge = Resources.Resource1.tag_edge;
                // For the selected tag, the band under the edge image is filled with the default
                // color, so its bottom edge matches the unselected tags.
                if (tag.IsSelect)
                {
                    using (SolidBrush brush = new SolidBrush(FormSkin.s_colorTagDefault))
                    {
                        g.FillRectangle(brush, new Rectangle(rect.X, rect.Y + rect.Height - tag_edge.Height, rect.Width, tag_edge.Height));
                    }
                }
                g.DrawImage(tag_edge,
                            new Point(0, rect.Y + rect.Height - tag_edge.Height));
                nCurPreHeigth += tag.Height;
            }

            // A drop index equal to the count means dropping after the last tag, so the gap opens
            // above the add button.
            if (m_dragOnIndex == listTags.Count())
            {
                nCurPreHeigth += 20;
            }
               
            button_add.Location = new Point(button_add.Location.X, nCurPreHeigth);

        }
        /// <summary>
        /// Grows listTags to cover dataIn and passes each text on; surplus controls are not removed
        /// here, setData does that.
        /// </summary>
        public void updatePreText(List<ModelTag> dataIn)
        {
            for (int i = 0;i< dataIn.Count; ++i)
            {
                if (i >= listTags.Count())
                {
                    listTags.Add(new TagControl());
                }
                listTags[i].updatePreText(dataIn[i].text);
            }
        }
        public void setData(List<ModelTag> dataIn)
        {
            // Runs before data is replaced, so listTags is already long enough for the loop below.
            updatePreText(dataIn);
            data = dataIn;
            if (listTags == null) 
            {
                listTags = new List<TagControl>();
            }
            for (int i = 0; i < data.Count; ++i)
            {
                if (i >= listTags.Count())
                {
                    listTags.Add(new TagControl());
                }
                listTags[i].setText(data[i].text);
                listTags[i].BackColor = data[i].bgColor;
                listTags[i].ForeColor = data[i].foreColor;
                listTags[i].IsSelect = data[i].select;
                // Only personal tags get the context menu, so team tags cannot be renamed, deleted
                // or reordered. A reused control that held a personal tag loses its menu.
                if (!data[i].team)
                {
                    listTags[i].ContextMenuStrip = contextMenuStrip1;
                }
                else
                {
                    listTags[i].ContextMenuStrip = null;
                }
                // Height becomes MinimumSize.Height, the value changePos and moveToIndex stack by.
                listTags[i].Size = listTags[i].MinimumSize;
                listTags[i].TabIndex = i;
                this.Controls.Add(listTags[i]);
                listTags[i].Show();
            }
            // Removes surplus controls from the end backwards, so RemoveAt never shifts an index
            // still to be visited. Example: 5 controls and 3 tags remove index 4, then 3.
            for (int i = listTags.Count() - 1; i >= data.Count(); --i)
            {
                this.Controls.Remove(listTags[i]);
                listTags.RemoveAt(i);
            }
            // Layout comes first because assureAllShow reads the Height that resizeComponents
            // sets.
            resizeComponents();

            assureAllShow();
        }

        public void updateSelLabelHeight(int nHeigth)
        {
            m_labelSel.Height = nHeigth;
        }

        /// <summary>
        /// Moves the selection bar from its current spot to nAnimYEnd and height nAnimHEnd, scaling
        /// the height step so both finish together. Example: Y 63 to 123 in 15-pixel steps takes 4
        /// ticks, so height 40 to 60 grows by 20 * 15 / 60 = 5 per tick.
        /// </summary>
        private void initTimer(int nAnimYStart,int nAnimYEnd,int nAnimHStart,int nAnimHEnd)
        {
            // The timer and its handler are created once and reused; later calls only reset the
            // targets and restart it.
            if (m_timerAnim == null)
            {
                m_timerAnim = new Timer();
                m_timerAnim.Interval = 13;
                m_timerAnim.Tick += new EventHandler(animCallBack);
            }

            m_nAnimYEnd = nAnimYEnd;
            m_nAnimHStart = nAnimHStart;
            m_nAnimHEnd = nAnimHEnd;
            m_nAnimHStep = (float)(nAnimHEnd - nAnimHStart) * Math.Abs(m_nAnimYStep)/Math.Abs(nAnimYEnd - nAnimYStart);
            // Gives the step the sign of the direction, so animCallBack can move by plain
            // addition.
            m_nAnimYStep = Math.Abs(m_nAnimYStep) * ((nAnimYEnd - nAnimYStart > 0) ? 1 : -1);
            m_nStepCount = 0;
            m_timerAnim.Start();
        } 
        private void animCallBack(object sender, EventArgs e)
        {
            m_nStepCount++;
            {
                //计算位置
               
                int nYCur = m_labelSel.Location.Y + m_nAnimYStep;
                // Height is recomputed from the tick count rather than accumulated, so rounding
                // never builds up; Ceiling rounds each partial step up.
                int nHCur = (int)Math.Ceiling(m_nStepCount * m_nAnimHStep) + m_nAnimHStart;
                // Once the position reaches or passes the end in the step's direction, both values
                // snap to their targets and the timer stops, so an overshoot is never shown. In
                // the 63 to 123 example, the fourth tick lands on 123.
                if (((m_nAnimYStep > 0 && nYCur >= m_nAnimYEnd) || (m_nAnimYStep < 0 && nYCur <= m_nAnimYEnd)))
                {
                    nYCur = m_nAnimYEnd;
                    nHCur = m_nAnimHEnd;
                    m_timerAnim.Stop();
                }
                m_labelSel.Location = new Point(m_labelSel.Location.X, nYCur);
                m_labelSel.Height = nHCur;
            }
        }

        /// <summary>
        /// Clears any earlier selection in both the controls and data, marks the tag at index, and
        /// counts team tags on the way for the personal index offset.
        /// </summary>
        public void setSel(int index)
        {
            if (listTags.Count() == 0)
            {
                // With no tags the selection bar collapses.
                m_labelSel.Height = 0;
            }
            TagControl[] tagAnim = new TagControl[2];
            int nTeamCount = 0;
            for (int i = 0; i < listTags.Count(); ++i)
            {
                var tag = listTags[i];
                if (tag.IsSelect)
                {
                    tag.IsSelect = false;
                    data[i].select = false;

                    //更新标签
                    tag.Invalidate();
                    tagAnim[0] = tag;
                }

                if (i == index)
                {
                    tag.IsSelect = true;
                    data[i].select = true;

                    //更新标签
                    tag.Invalidate();
                    tagAnim[1] = tag;
                }

                if (data[i].team)
                {
                    nTeamCount++;
                }
            }
            // In modelMain, only the entry whose tag id matches the chosen personal tag is flagged
            // as selected; choosing a team tag clears the flag on every entry.
            for (int i = 0; i < ModelData.modelMain.data.Count(); ++i)
            {
                if (!data[index].team && data[index].id == ModelData.modelMain.data[i].tag.id)
                {
                    ModelData.modelMain.data[i].tag.select = true;
                }
                else
                {
                    ModelData.modelMain.data[i].tag.select = false;
                }
            }

            //若果无分组标签可显示
            if (!data[index].team)
            {
                // modelMain holds no team entries, so the team tags counted above are subtracted.
                // Example: 2 team tags and index 3 give modelMain.data[1].
                FormFactory.getMainForm().mainEditor.setData(ModelData.modelMain.data[index - nTeamCount].data);
                FormFactory.getMainForm().mainEditor.Show();
                if (FormFactory.s_GroupControl != null)
                {
                    FormFactory.s_GroupControl.Hide();
                }
                if (ModelData.modelGroupData != null)
                {
                    // Resets the team index to -1, the same value FindIndex gives when no team
                    // matches.
                    ModelData.modelGroupData.m_index = -1;
                }
            }
            else
            {
                int teamId;
                // Team tag ids are parsed as integers; an id that does not parse leaves the views
                // unchanged, although the selection flags above have already moved.
                if (int.TryParse(data[index].id, out teamId))
                {
                    // Stores the list position of the team whose teamId matches; getCurTeam is
                    // asked for it on the next line.
                    ModelData.modelGroupData.m_index = ModelData.modelGroupData.listData.FindIndex(
                        delegate(ModelGroupDataItem m)
                        {
                            return m.detail.teamId == teamId;
                        }
                        );
                    FormFactory.showForm<GroupControl>(ref FormFactory.s_GroupControl);
                    FormFactory.s_GroupControl.setData(ModelData.modelGroupData.getCurTeam());
                    FormFactory.getMainForm().mainEditor.Hide(); //显示组队内容后需要隐藏编辑窗口中的项
                }
            }
            // Both stores are saved after every selection change, the main data with
            // SaveMode.Index.
            if (ModelData.modelGroupData != null)
            {
                ModelData.modelGroupData.saveToFile();
            }
            ModelData.modelMain.setDataToFile(SaveMode.Index);
        }

        /// <summary>
        /// Stacks tags from m_TagsStartY by their Height, with the add button below. Example: start
        /// 63 and three 40-pixel tags put the button at 183 and make the strip 183 + 45 + 20 = 248
        /// high.
        /// </summary>
        public void resizeComponents()
        {
            int nCurPreHeigth = m_TagsStartY;
            for (int i = 0; i < listTags.Count; ++i)
            {
                listTags[i].Location = new Point(0, nCurPreHeigth);
                nCurPreHeigth += listTags[i].Height;
            }

            button_add.Location = new Point(0, nCurPreHeigth);
            // MinimumSize is set together with Size, so layout cannot shrink the strip below the
            // stacked height.
            this.MinimumSize = this.Size = new Size(MainForm.tagsWidth, nCurPreHeigth + button_add.Height + 20 );

        }

        /// <summary>
        /// Every child, tags and buttons alike, gets these handlers when it is added.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            Control ctr = e.Control;
            ctr.MouseLeave += new EventHandler(Tags_MouseLeave);
            ctr.MouseDown += new MouseEventHandler(Ctr_MouseDown);
            base.OnControlAdded(e);
        }
        public void Tags_MouseLeave(object sender, EventArgs e)
        {
            // Raises the strip's own MouseLeave whenever the pointer leaves any child.
            OnMouseLeave(e);
        }

        /// <summary>
        /// Swaps two tags in all three lists. Positions are taken from getIndex before listTags
        /// changes, and the relayout stacks by MinimumSize height.
        /// </summary>
        public void changePos(TagControl ori, TagControl tar)
        {
            //刷新标签界面
            int nCurPreHeigth = m_TagsStartY;
            int iOri = ori.getIndex();
            int iTar = tar.getIndex();
            int i;
            for (i = 0; i < listTags.Count; ++i)
            {
                if (listTags[i] == ori)
                {
                    listTags[i] = tar;
                }
                else if (listTags[i] == tar)
                {
                    listTags[i] = ori;
                }
                listTags[i].Location = new Point(0, nCurPreHeigth);
                nCurPreHeigth += listTags[i].MinimumSize.Height;
            }

            //刷新标签数据
            ModelTag temp = data[iOri];
            data[iOri] = data[iTar];
            data[iTar] = temp;

            // modelMain holds only personal tags, so both positions are shifted down by the team
            // count before swapping there.
            int nTeamCount = listTags.Where(c => c.isTeam()).Count();
            if (nTeamCount > 0)
            {
                iOri -= nTeamCount;
                iTar -= nTeamCount;
            }

            //刷新内部文字数据
            ModelTagAndData tagAndData = ModelData.modelMain.data[iOri];
            ModelData.modelMain.data[iOri] = ModelData.modelMain.data[iTar];
            ModelData.modelMain.data[iTar] = tagAndData;
        }

        public void moveToIndex(TagControl ori, int indexTar = -1)
        {
            //刷新界面
            int nCurPreHeigth = m_TagsStartY;
            int iOri = ori.getIndex();
            // -1 means use the current drop position from the drag.
            indexTar = (indexTar == -1) ? m_dragOnIndex : indexTar;
            listTags.Remove(ori);
            // Removing the tag shifts later items up, so a target below the original is reduced by
            // one. Example: tag 1 dropped at index 4 is inserted at 3, just before the tag that
            // was at 4.
            int nIndexTar = (indexTar > iOri) ? indexTar - 1 : indexTar;
            listTags.Insert(nIndexTar, ori);
            for (int i = 0; i < listTags.Count; ++i)
            {
                listTags[i].Location = new Point(0, nCurPreHeigth);
                nCurPreHeigth += listTags[i].MinimumSize.Height;
            }

            //刷新标签数据
            ModelTag temp = data[iOri];
            data.RemoveAt(iOri);
            data.Insert(nIndexTar, temp);
            //刷新内部文字数据
            int nTeamCount = getGroupTagCount();
            // Same move in modelMain, offset by the team count because its list has no team
            // entries.
            ModelTagAndData tagAndData = ModelData.modelMain.data[iOri - nTeamCount];
            ModelData.modelMain.data.RemoveAt(iOri - nTeamCount);
            ModelData.modelMain.data.Insert(nIndexTar - nTeamCount,tagAndData);
        }

        /// <summary>
        /// Counts team tags in data, which is the offset between a tag's position and its modelMain
        /// entry.
        /// </summary>
        public int getGroupTagCount()
        {
            int nTeamCount = 0;
            for (int i = 0; i < data.Count(); ++i)
            {
                if (data[i].team)
                {
                    ++nTeamCount;
                }
            }
            return nTeamCount;
        }

        private void ToolStripMenuItem_Add_Click(object sender, EventArgs e)
        {
            // Refused when a config exists and reports no login; with no config the add goes
            // ahead.
            if (ModelData.appConf != null && !ModelData.appConf.isLogin())
            {
                FormFactory.showMsg(FormFactory.getMainForm(), "免登陆模式不再支持创建分类", null, 0, false);
                return;
            }
            int nTotalCharCount = 0;
            // Sums characters over every personal tag's text; the add is refused once the total
            // reaches the shared maximum.
            foreach (var m in ModelData.modelMain.data)
            {
                nTotalCharCount += m.tag.text.Count();
            }
            if (nTotalCharCount >= TagControl.sc_nCharMax)
            {
                FormFactory.showMsg(FormFactory.getMainForm(), "标签字数不能超过25个！", null, 0, false);
                return;
            }
            //动态创建组件
            int nCharLeft = TagControl.sc_nCharMax;
            // With no tags the full maximum is left; otherwise the count comes from the first
            // tag's getCharactorleft.
            if (listTags.Count > 0)
            {
                nCharLeft = listTags[0].getCharactorleft(this);
            }
            if (nCharLeft > 0)
            {
                // The new tag goes at the end of every list, so its modelMain entry can simply be
                // appended.
                int nIndex = listTags.Count;
                listTags.Add(new TagControl());
                data.Add(new ModelTag());
                data[nIndex].text = ModelTag.getTempText(nCharLeft);

                listTags[nIndex].Text = data[nIndex].text;
                listTags[nIndex].BackColor = data[nIndex].bgColor;
                listTags[nIndex].ForeColor = data[nIndex].foreColor;
                listTags[nIndex].IsSelect = data[nIndex].select;
                if (!data[nIndex].team)
                {
                    listTags[nIndex].ContextMenuStrip = contextMenuStrip1;
                }
                listTags[nIndex].Size = listTags[nIndex].MinimumSize;
                listTags[nIndex].TabIndex = nIndex;
                this.Controls.Add(listTags[nIndex]);
                resizeComponents();

                listTags[nIndex].setEdit();
                // The modelMain entry must exist before setSel, which reads modelMain.data at
                // index minus the team count for a personal tag.
                ModelData.modelMain.data.Add(new ModelTagAndData() { tag = data[nIndex], data = new DataMainEditor() });
                setSel(nIndex);
                // Grows the window if the new tag made the strip taller.
                assureAllShow();
                TagControl.setTagChanged();
                TagControl.saveChanged();
            }
        }
        /// <summary>
        /// Only grows: when the strip is taller than the editor, the editor, center panel, group
        /// view and main window are raised to match, the window also getting the tools control's
        /// height; otherwise nothing changes.
        /// </summary>
        public void assureAllShow()
        {
            if (Height > FormFactory.getMainForm().mainEditor.Height)
            {
                FormFactory.getMainForm().mainEditor.Height = Height;
                FormFactory.getMainForm().panelCenter.Height = Height;
                FormFactory.getMainForm().Height = Height + FormFactory.getMainForm().toolsCtr.Height;
                if (FormFactory.s_GroupControl != null)
                {
                    FormFactory.s_GroupControl.Height = Height;
                }
            }
        }
        private void ToolStripMenuItem_Edit_Click(object sender, EventArgs e)
        {
            // m_curTag is the tag the menu acts on; nothing happens when it is unset.
            if (m_curTag != null)
            {
                m_curTag.setEdit();
            }
        }
        private void ToolStripMenuItem_Del_Click(object sender, EventArgs e)
        {
            // At least one personal tag must remain; team tags do not count.
            if (listTags.Where(c => !c.isTeam()).Count() == 1)
            {
                FormFactory.showMsg(FormFactory.getMainForm().panelCenter, string.Format("最后一个分类（{0}）不能被删除！",m_curTag.Text), null, 0, false);
                return;
            }
            if (m_curTag != null)
            {
                // The deletion itself runs in tsDelCallBack after the user confirms.
                FormFactory.showMsg(FormFactory.getMainForm().panelCenter, string.Format("确认删除分类（{0}）和该分类下的所有内容？", m_curTag.Text), tsDelCallBack, 1, false);
            }
        }
        public void tsDelCallBack()
        {
            int nTeamCount = getGroupTagCount();
            for (int i = 0; i < listTags.Count; ++i)
            {
                if (listTags[i] == m_curTag)
                {
                    //若已选中，那么删除选中后自动选择一个合理的
                    int nAutoSel = -1;
                    // If the deleted tag was selected, the next tag takes over, or the previous
                    // one when it is last. Example: deleting tag 2 of 4 picks 3, and deleting tag
                    // 3 of 4 picks 2. The flags are set on the objects, so they survive the index
                    // shift caused by the removal below.
                    if (ModelData.modelMain.data[i - nTeamCount].tag.select)
                    {
                        if (i < listTags.Count - 1)
                        {
                            nAutoSel = i + 1;
                        }
                        else if (i > 0)
                        {
                            nAutoSel = i - 1;
                        }
                        if (nAutoSel != -1)
                        {
                            data[nAutoSel].select = true;
                            ModelData.modelMain.data[nAutoSel - nTeamCount].tag.select = true;
                            listTags[nAutoSel].IsSelect = true;
                        }
                    }
                    //更新标签
                    listTags.RemoveAt(i);
                    // The control leaves both listTags and Controls before relayout, so
                    // resizeComponents stacks only the remaining tags.
                    this.Controls.Remove(m_curTag);
                    resizeComponents();

                    this.Invalidate();
                    //更新内部文字数据
                    string strClassifyID = data[i].id;
                    // The id was read just above, before its entry goes; data and modelMain lose
                    // the entry at the same position, modelMain offset by the team count.
                    data.RemoveAt(i);
                    ModelData.modelMain.data.RemoveAt(i - nTeamCount);

                    CUpdateWinNoMain.removeByClassId(strClassifyID);
                    // Reselecting the new tag is handed to the main thread through a message.
                    if (nAutoSel != -1)
                    {
                        //向主线程发送消息，重新选中新的节点
                        CWin32Msg.sendMsgToMainTread(MainForm.UpdateItem_mw, 0, 0);
                    }
                    ModelData.modelMain.listDelClassifyIds.Add(strClassifyID);
                    TagControl.setTagChanged();
                    TagControl.saveChanged();
                    // Only the first match is handled.
                    break;
                }
            }
        }

        private void ToolStripMenuItem_Clear_Click(object sender, EventArgs e)
        {
            if (m_curTag != null)
            {
                FormFactory.showMsg(FormFactory.getMainForm().panelCenter, string.Format("确认删除分类（{0}）下的所有内容？", m_curTag.Text), tsClearCallBack, 1, false);
            }
        }
        public void tsClearCallBack()
        {
            int nTeamCount = getGroupTagCount();
            int index = listTags.IndexOf(m_curTag);
            if (index != -1)
            {
                // Each line's id is added to listDelIds before clear() is called, while the lines
                // are still listed.
                foreach (DataLine dl in ModelData.modelMain.data[index- nTeamCount].data.listLines)
                {
                    ModelData.modelMain.listDelIds.Add(dl.id);
                }
                //内部清理数据
                ModelData.modelMain.data[index - nTeamCount].data.clear();
                // The editor is reloaded only when it shows this tag.
                if (ModelData.modelMain.data[index - nTeamCount].tag.select)
                {
                    FormFactory.getMainForm().mainEditor.setData(ModelData.modelMain.data[index - nTeamCount].data);
                }
                //刷新界面
                FormFactory.getMainForm().mainEditor.itemsAltered(null);
            }  
        }

        private void ToolStripMenuItem_Up_Click(object sender, EventArgs e)
        {
            // Team tags cannot move, and a personal tag never swaps into a team tag, which keeps
            // the order the team-count offset relies on.
            if (m_curTag.isTeam())
            {
                return;
            }
            for (int i = 0; i < listTags.Count; ++i)
            {
                if (listTags[i] == m_curTag)
                {
                    // The first tag has nothing above it, so nothing changes.
                    if (i - 1 >= 0)
                    {
                        if (listTags[i-1].isTeam())
                        {
                            return;
                        }
                        changePos(m_curTag, listTags[i - 1]);
                        TagControl.setTagChanged();
                        TagControl.saveChanged();
                    }
                    break;
                }
            }
        }
        private void ToolStripMenuItem_Down_Click(object sender, EventArgs e)
        {
            if (m_curTag.isTeam())
            {
                return;
            }
            for (int i = 0; i < listTags.Count; ++i)
            {
                if (listTags[i] == m_curTag)
                {
                    // The last tag has nothing below it, so nothing changes.
                    if (i + 1 < listTags.Count)
                    {
                        if (listTags[i + 1].isTeam())
                        {
                            return;
                        }
                        changePos(m_curTag, listTags[i + 1]);
                        TagControl.setTagChanged();
                        TagControl.saveChanged();
                    }
                    break;
                }
            }
        }
        private void Ctr_MouseDown(object sender, MouseEventArgs e)
        {
            // A left press on any child clears the editor's multiple selection.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                FormFactory.getMainForm().mainEditor.clearMulSel();
            }
        }

        private void button_Add_Click(object sender, EventArgs e)
        {
            // Only left mouse clicks count; a Click raised from the keyboard carries plain
            // EventArgs, so the cast gives null and the click is ignored.
            MouseEventArgs args = e as MouseEventArgs;
            if (args != null && args.Button == System.Windows.Forms.MouseButtons.Left)
            {
                ToolStripMenuItem_Add_Click(null, null);
            }
        }

        private void button_orderByTimer_Click(object sender, EventArgs e)
        {
            MouseEventArgs args = e as MouseEventArgs;
            if (args != null && args.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The log form opens only when the pointer is still inside the button and the form
                // is not already visible; any other left click closes the current form, so the
                // button toggles.
                if (button_orderByTimer.DisplayRectangle.Contains(
                    button_orderByTimer.PointToClient(System.Windows.Forms.Control.MousePosition)))
                {
                    if (FormFactory.s_FormLogDateLine == null || !FormFactory.s_FormLogDateLine.Visible)
                    {
                        FormFactory.showForm<FormLogDateLine>(ref FormFactory.s_FormLogDateLine);
                        return;
                    }
                }
                FormFactory.hideCurForm();
            }
        }

        /// <summary>
        /// Disables both buttons and passes the flag on to each tag.
        /// </summary>
        public void setDisble(bool bDis)
        {
            button_add.Enabled = !bDis;
            button_orderByTimer.Enabled = !bDis;
            foreach (TagControl tag in listTags)
            {
                tag.setDisble(bDis);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the constructor clears the menu this assigns to the strip and overrides
        /// the button heights and colors.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button_orderByTimer = new CTagButton();
            this.button_add = new CTagButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItem_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Del = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Up = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Down = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_orderByTimer
            // 
            this.button_orderByTimer.BackColor = System.Drawing.Color.Empty;
            this.button_orderByTimer.Location = new System.Drawing.Point(0, 0);
            this.button_orderByTimer.Margin = new System.Windows.Forms.Padding(0);
            this.button_orderByTimer.Name = "button_orderByTimer";
            this.button_orderByTimer.Size = new System.Drawing.Size(42, 42);
            this.button_orderByTimer.TabIndex = 0;
            this.button_orderByTimer.Click += new System.EventHandler(this.button_orderByTimer_Click);
            // 
            // button_add
            // 
            this.button_add.BackColor = System.Drawing.Color.Empty;
            this.button_add.Location = new System.Drawing.Point(0, 258);
            this.button_add.Margin = new System.Windows.Forms.Padding(0);
            this.button_add.Name = "button_add";
            this.button_add.Size = new System.Drawing.Size(42, 42);
            this.button_add.TabIndex = 1;
            this.button_add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Add,
            this.ToolStripMenuItem_Edit,
            this.ToolStripMenuItem_Del,
            this.ToolStripMenuItem_Clear,
            this.ToolStripMenuItem_Up,
            this.ToolStripMenuItem_Down});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 158);
            // 
            // ToolStripMenuItem_Add
            // 
            this.ToolStripMenuItem_Add.Name = "ToolStripMenuItem_Add";
            this.ToolStripMenuItem_Add.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Add.Text = "新建分类";
            this.ToolStripMenuItem_Add.Click += new System.EventHandler(this.ToolStripMenuItem_Add_Click);
            // 
            // ToolStripMenuItem_Edit
            // 
            this.ToolStripMenuItem_Edit.Name = "ToolStripMenuItem_Edit";
            this.ToolStripMenuItem_Edit.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Edit.Text = "编辑分类";
            this.ToolStripMenuItem_Edit.Click += new System.EventHandler(this.ToolStripMenuItem_Edit_Click);
            // 
            // ToolStripMenuItem_Del
            // 
            this.ToolStripMenuItem_Del.Name = "ToolStripMenuItem_Del";
            this.ToolStripMenuItem_Del.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Del.Text = "删除分类";
            this.ToolStripMenuItem_Del.Click += new System.EventHandler(this.ToolStripMenuItem_Del_Click);
            // 
            // ToolStripMenuItem_Clear
            // 
            this.ToolStripMenuItem_Clear.Name = "ToolStripMenuItem_Clear";
            this.ToolStripMenuItem_Clear.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Clear.Text = "清除内容";
            this.ToolStripMenuItem_Clear.Click += new System.EventHandler(this.ToolStripMenuItem_Clear_Click);
            // 
            // ToolStripMenuItem_Up
            // 
            this.ToolStripMenuItem_Up.Name = "ToolStripMenuItem_Up";
            this.ToolStripMenuItem_Up.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Up.Text = "分类上移";
            this.ToolStripMenuItem_Up.Click += new System.EventHandler(this.ToolStripMenuItem_Up_Click);
            // 
            // ToolStripMenuItem_Down
            // 
            this.ToolStripMenuItem_Down.Name = "ToolStripMenuItem_Down";
            this.ToolStripMenuItem_Down.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Down.Text = "分类下移";
            this.ToolStripMenuItem_Down.Click += new System.EventHandler(this.ToolStripMenuItem_Down_Click);
            // 
            // TagsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.button_add);
            this.Controls.Add(this.button_orderByTimer);
            this.Name = "TagsControl";
            this.Size = new System.Drawing.Size(42, 1000);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
