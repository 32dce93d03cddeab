/*
 * Renders and edits one item of a group's content list as a card row, made of a multiline text box
 * that grows with its text, an avatar, a timestamp footer and a button that opens the item's
 * change log. setData loads an item by filling the box through initText with m_bFilling set, so
 * the fill is not treated as an edit. Typing and focus loss then copy the text into the parent
 * GroupEditorControl's data list. They also queue item ids in ModelData.modelGroupData as altered
 * or deleted for upload. The row also handles drag-moving selected text between rows and tabs,
 * Ctrl-click multi-selection, Tab navigation, a context menu and an input-method mode shared by
 * all rows.
 */
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Resources;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls.group
{
    /// <summary>
    /// Each instance is one row inside a GroupEditorControl. The code casts Parent to that type and
    /// uses IndexInParent as the row's index into the parent's data list, so the row must sit
    /// directly inside that editor.
    /// </summary>
    public class GroupEditorLineControl : LineControl<CRetTeamAltContentItemDetail>
    {
        /// <summary>
        /// Pixel size of the timestamp font drawn in OnPaint.
        /// </summary>
        static public int m_fontSizeTimer = 11;
        /// <summary>
        /// Height in pixels reserved at the bottom of the card for the dashed divider and
        /// timestamp. getHeight adds it only when the item has an updateTime, the same test OnPaint
        /// uses, so the footer and its extra height appear together.
        /// </summary>
        static public int m_heightTimer = 28;
        /// <summary>
        /// 整个空间的间隔距离
        /// </summary>
        static public Padding m_padding = new Padding(5, 3, 5, 2);
        /// <summary>
        /// 头像的宽度
        /// </summary>
        static public int m_leftEdgeWidth = 30;
        /// <summary>
        /// 文本框的间隔
        /// </summary>
        static public Padding m_paddingTextBox = new Padding(10, 10, 10, 7);
        /// <summary>
        /// 文本背景
        /// </summary>
        static public Color mc_backColorText = Color.FromArgb(253, 252, 251);
        /// <summary>
        /// 边缘背景
        /// </summary>
        static public Color m_backColorEdge = Color.FromArgb(232, 231, 230);

        /// <summary>
        /// Font of the small row-number box that a double click on the card's bottom-left strip
        /// shows.
        /// </summary>
        static private Font m_fontLineNum = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Pixel);
        /// <summary>
        /// Set by initText while text is loaded from data. While it is set, textBox_TextChanged
        /// skips the 500-row cap, the parent resize check and the write-back into the parent's data
        /// list.
        /// </summary>
        public bool m_bFilling = false;
        CTextBox m_textBox;
        PictureBox m_pictureBox;
        PictureBox m_pictureBoxButton;
        /// <summary>
        /// Normal text color shared by all rows. setSynSevStyle and the completed style use it,
        /// while items waiting for upload are drawn in red instead.
        /// </summary>
        static public Color m_colorText;
        /// <summary>
        /// Current card and text box background. It is mc_backColorText normally and blue while the
        /// row is multi-selected, and OnPaint fills the card with it.
        /// </summary>
        Color m_backColorText;
        /// <summary>
        /// True while the row is part of the parent's Ctrl-click multi-selection. Ctr_MouseDown_Sel
        /// reads it to choose between setSelect and clearSelect.
        /// </summary>
        public bool m_sel;
        Rectangle m_rectLineNum;
        /// <summary>
        /// Footer label built in setData from a status prefix and the formatted updateTime. OnPaint
        /// shortens it with an ellipsis when it does not fit.
        /// </summary>
        string m_strTimer;
        /// <summary>
        /// Whether the text was empty after the previous change. textBox_TextChanged uses it to
        /// spot an empty row gaining content, which is the only case that checks the 500-row cap
        /// and queues the line above.
        /// </summary>
        bool m_bPreEmpty = true;
        /// <summary>
        /// Completed state is stored as status 1 on the item. The getter is false without data. The
        /// setter writes the status and restyles the text box, and does nothing when there is no
        /// data.
        /// </summary>
        public bool bComplete
        {
            get
            {
                return data != null && data.status == 1;
            }
            set
            {
                if (data != null)
                {
                    data.status = value ? 1 : 0;
                    m_textBox.setComplete(value, m_colorText);
                }
            }
        }
        /// <summary>
        /// Set in Ctr_MouseDown when a left press lands inside the remembered selection, which
        /// starts a drag of that text.
        /// </summary>
        bool m_bDrag;
        /// <summary>
        /// Together with m_strSelect, holds the selection remembered at the last left mouse
        /// release. The next press clears the text box's own selection, so Ctr_MouseDown uses these
        /// values to test the press and restore the range before dragging.
        /// </summary>
        public int m_nPosSelStart;
        int m_nlineCount = -1;
        public string m_strSelect = string.Empty;
        /// <summary>
        /// Snapshot of the text at the last fill, Text assignment or focus loss. Ctr_LostFocus
        /// compares against it to tell whether the row was edited and whether it was empty before
        /// the edit.
        /// </summary>
        string m_textLostFocus = string.Empty;
        TextBox m_tbNum;
        /// <summary>
        /// One Graphics shared by every row. It is created from the text box of the first row that
        /// asks for it and is used to measure single characters.
        /// </summary>
        static Graphics m_g = null;

        /// <summary>
        /// 鼠标拖拽的数据类
        /// </summary>
        public class DragData
        {
            /// <summary>
            /// Tab index (ModelData.modelGroupData.m_index) the text was dragged from. The drop
            /// compares it with the current tab to choose between editing the source row control
            /// and editing the stored model.
            /// </summary>
            public int indexMain;
            /// <summary>
            /// Row index of the source inside that tab's content list.
            /// </summary>
            public int indexSub;
            /// <summary>
            /// Start and text of the dragged selection. The drop removes exactly this range from
            /// the source.
            /// </summary>
            public int nPosSelStart;
            public string strSel;
            public GroupEditorLineControl source;
        }

        /// <summary>
        /// Builds the row in a fixed order. The menu comes first because the text box is given
        /// contextMenuStrip1 further down. The text box sits at x = 5 + 30 + 10 = 45 and y = 3 + 10
        /// = 13, to the right of the avatar column and inside both paddings.
        /// </summary>
        public GroupEditorLineControl()
        {
            InitializeMenu();
            this.Height = 38;

            m_textBox = new CTextBox();
            this.m_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;

            this.m_textBox.Location = new System.Drawing.Point(m_padding.Left + m_leftEdgeWidth + m_paddingTextBox.Left, m_padding.Top + m_paddingTextBox.Top);
            this.m_textBox.Margin = new System.Windows.Forms.Padding(0);
            this.m_textBox.Multiline = true;
            this.m_textBox.Name = "textBox1";
            this.m_textBox.Size = new System.Drawing.Size(100, 21);
            this.m_textBox.TabIndex = 0;
            this.m_textBox.ForeColor = Color.Black;
            this.m_textBox.Font = new Font("微软雅黑", 12, FontStyle.Regular, GraphicsUnit.Pixel);
            // AutoSize is on, but the height is still set explicitly from the line count by
            // altHeightByText.
            this.m_textBox.AutoSize = true;

            this.Controls.Add(this.m_textBox);

            //添加事件监听

            m_textBox.BackColor = mc_backColorText;
            // Most handlers are attached to the text box, which covers most of the card. The row's
            // own MouseDown and KeyDown handlers below catch presses and keys on the card border.
            this.m_textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.m_textBox.LostFocus += new System.EventHandler(this.Ctr_LostFocus);
            m_textBox.KeyPress += new KeyPressEventHandler(Ctr_KeyPress);
            m_textBox.AllowDrop = true;
            m_textBox.MouseDown += new MouseEventHandler(this.Ctr_MouseDown);
            m_textBox.MouseUp += new MouseEventHandler(Ctr_MouseUp);
            m_textBox.DragEnter += new DragEventHandler(Ctr_DragEnter);
            m_textBox.DragDrop += new DragEventHandler(Ctr_DragDrop);
            m_textBox.MouseWheel += Ctr_MouseWheel;
            m_textBox.Enter += new EventHandler(m_textBox_Enter);
            // Two IME handlers work as a pair. The text box's handler records a mode change, and
            // the row's own change event then rolls it back, as described at ctr_ImeModeChanged.
            m_textBox.ImeModeChanged += textBox1_ImeModeChanged;
            this.ImeModeChanged += ctr_ImeModeChanged;
            this.Enter += new EventHandler(Ctr_Enter);
            this.Load += new System.EventHandler(this.Control_Load);

            //头像区域

            m_pictureBox = new PictureBox();
            m_pictureBox.BackgroundImageLayout = ImageLayout.Stretch;
            // The avatar is a 30 x 30 box at (10, 8), inside the card padding plus 5.
            m_pictureBox.Location = new System.Drawing.Point(m_padding.Left + 5, m_padding.Top + 5);
            m_pictureBox.Name = "pictureBox1";
            m_pictureBox.Size = new Size(m_leftEdgeWidth, m_leftEdgeWidth);
            m_pictureBox.TabStop = false;

            this.Controls.Add(this.m_pictureBox);

            m_pictureBoxButton = new PictureBox();
            m_pictureBoxButton.BackgroundImage = Resource1.group_Editor_log;
            m_pictureBoxButton.BackgroundImageLayout = ImageLayout.Stretch;
            // The log button starts at y = 38 - 27 = 11 and Ctr_Resize moves it to Height - 26, so
            // it stays at the card's bottom as the row grows. Its x stays 270.
            m_pictureBoxButton.Location = new System.Drawing.Point(270, this.Height - 27);
            m_pictureBoxButton.Name = "m_pictureBoxButton";
            // The log button is 18 x 18, the avatar width minus 12.
            m_pictureBoxButton.Size = new Size(m_leftEdgeWidth - 12, m_leftEdgeWidth - 12);
            m_pictureBoxButton.TabStop = false;

            this.Controls.Add(this.m_pictureBoxButton);
            m_pictureBoxButton.Click += new EventHandler(pictureBoxButton_Click);

            m_backColorText = mc_backColorText;

            this.SizeChanged += new System.EventHandler(this.Ctr_Resize);

            this.MouseDown += new MouseEventHandler(this_MouseDown);
            // The row has two MouseDown handlers: one hides the current popup form and the other
            // handles multi-selection.
            this.MouseDown += new MouseEventHandler(Ctr_MouseDown_Sel);
            this.KeyDown += new KeyEventHandler(Ctr_KeyDown);
            // KeyDown is attached to both the row and the text box, so Backspace and Delete work
            // with focus in either.
            m_textBox.KeyDown += new KeyEventHandler(Ctr_KeyDown);
            m_textBox.ContextMenuStrip = contextMenuStrip1;

            this.MouseEnter += new EventHandler(ctr_MouseEnter);

            // When ModelData.setting is null at creation, the default text box font stays until
            // setContentFontSize is called.
            if (ModelData.setting != null)
            {
                setContentFontSize(ModelData.setting.contentFontSize);
            }
        }

        private void Control_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A size of zero or less falls back to 14. When the size differs from the current font
        /// size, the font is rebuilt at the scaled size and the heights are recomputed, because the
        /// line height feeds getTextHeight.
        /// </summary>
        public void setContentFontSize(int nFontSize)
        {
            if (nFontSize <= 0)
            {
                nFontSize = 14;
            }
            if (m_textBox.Font.Size != nFontSize)
            {
                this.m_textBox.Font = new Font("微软雅黑", CWidgetScale.getScale(nFontSize), FontStyle.Regular, GraphicsUnit.Pixel);
                m_nlineCount = -1;
                altHeightByText();
            }
        }

        /// <summary>
        /// Paints the card: a shadow, then the background in m_backColorText inset by m_padding.
        /// When the item has an updateTime it also paints the footer with a dashed divider and the
        /// timestamp label.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // 阴影背景
            CDraw.drawShadow(new Rectangle(m_padding.Left, m_padding.Top, this.Width - m_padding.Left - m_padding.Right, this.Height - m_padding.Top - m_padding.Bottom), g, 5);

            // 文本框背景
            Rectangle rectText = new Rectangle(m_padding.Left, m_padding.Top, this.Width - (m_padding.Left + m_padding.Right), this.Height - (m_padding.Top + m_padding.Bottom));
            g.FillRectangle(new SolidBrush(m_backColorText), rectText);

            // 时间戳
            int nDistanceTime = CWidgetScale.getScale(10);
            if (data != null && !string.IsNullOrEmpty(data.updateTime))
            {
                // The divider sits m_heightTimer (28) pixels above the bottom padding. It runs
                // from x = 5 + d to Width - 5 - 2d, where d is a scaled 10, so a 400-pixel row at
                // scale 1 gets x 15 to 375.
                Point ptLineBegin = new Point(m_padding.Left, (this.Height - m_padding.Bottom) - m_heightTimer);
                Pen penLine = new Pen(Color.FromArgb(198, 197, 195), 1);
                penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                penLine.DashPattern = new float[] { 5, 3 };//虚线
                int nDistanceLine = CWidgetScale.getScale(10);
                g.DrawLine(penLine, ptLineBegin + new Size(nDistanceLine, 0), new Point(this.Width - m_padding.Right - nDistanceLine * 2, ptLineBegin.Y));
                Font fontTime = new Font("Arial", m_fontSizeTimer, FontStyle.Regular, GraphicsUnit.Pixel);
                Brush bruTime = new SolidBrush(Color.FromArgb(158, 157, 155));
                int charactersFitted, linesFilled;
                float distanceLeft = 0;
                // Measures how many label characters fit on one line in the width to the right of
                // the avatar column. That width is Width - (5 + 30 + 5) minus the scaled gap, for
                // example 400 - 40 - 10 = 350 at scale 1.
                g.MeasureString(m_strTimer, fontTime, new SizeF(this.Width - (m_padding.Left + m_leftEdgeWidth + m_padding.Right + nDistanceTime) - distanceLeft, fontTime.GetHeight()), StringFormat.GenericDefault, out charactersFitted, out linesFilled);
                string strTime = m_strTimer;
                if (charactersFitted < m_strTimer.Length)
                {
                    // The cut keeps charactersFitted - 2 characters (none when fewer fit) of the
                    // drawn label and appends "...".
                    strTime = m_strTimer.Substring(0,Math.Max(charactersFitted - 2, 0)) + "...";
                }
                // The label starts at the same left inset as the measured width, a scaled 5 pixels
                // below Height - 28.
                g.DrawString(strTime, fontTime, bruTime, new PointF(m_padding.Left + m_leftEdgeWidth + nDistanceTime, (this.Height - m_heightTimer) + CWidgetScale.getScale(5)));
            }
        }

        /// <summary>
        /// Text reads and writes the inner text box, not the control's own text. Setting it fires
        /// textBox_TextChanged before the rest of the setter runs. The setter then refits the
        /// height and resets the focus snapshot and the empty flag, so Ctr_LostFocus does not later
        /// report this assignment as a user edit.
        /// </summary>
        public override string Text
        {
            get
            {
                return m_textBox.Text;
            }
            set
            {
                m_textBox.Text = value;
                altHeightByText();
                m_textLostFocus = value;

                m_bPreEmpty = string.IsNullOrEmpty(value);

                GroupEditorControl main = (GroupEditorControl)Parent;
                // 设置id之前加个判断，当前的内容大于1行的时候才有数据，不能设置id
                bool bHasData = main != null && main.data != null && IndexInParent > 0 && IndexInParent < main.data.Count() && string.IsNullOrEmpty(value);
                // The test requires IndexInParent > 0, so the first row keeps its id when emptied
                // here. Only rows inside the data list that receive an empty value are reassigned.
                if (bHasData)
                {
                    // A saved item emptied here is deleted on the server before it takes a new id.
                    if (!CCommon.isTempId(main.data[IndexInParent].cId))
                    {
                        ModelData.modelGroupData.addDelId(main.data[IndexInParent].cId);
                    }
                    // The row gets a fresh temporary id, so later edits are queued under that id
                    // rather than under the one queued for deletion.
                    main.data[IndexInParent].cId = CCommon.CreateId();
                }
            }
        }
        public void invalidLineNum()
        {
            this.Invalidate(m_rectLineNum);
        }
        /// <summary>
        /// Loads an item into the row. A completed item (status 1) gets the completed prefix.
        /// Otherwise the item gets the updated prefix when createTime differs from updateTime, and
        /// the created prefix when the two match. The text goes in through initText, so it is
        /// neither written back nor counted against the row cap.
        /// </summary>
        public override void setData(CRetTeamAltContentItemDetail val)
        {
            base.setData(val);
            if (val != null)
            {
                // 检查时间戳
                m_strTimer = data.status == 1 ? "完成于" : ((data.createTime != data.updateTime) ? "更新于" : "创建于");
                m_strTimer += ": ";
                m_strTimer += CCommon.altDtFormate(data.updateTime, CCommon.EN_DateType.yMdHms);

                initText(val.content);
                altHeightByText();
                bComplete = val.status == 1;

                // The last editor's avatar comes from the team's user list when that user is
                // found, and otherwise from the avatar stored on the item.
                string strAvatar = val.updateUserAvatar;
                CRetTeamUsersItem user = ModelData.modelGroupData.getUserById(val.updateUserId);
                if (user != null)
                {
                    strAvatar = user.detail.userAvatar;
                }
                if (!string.IsNullOrEmpty(strAvatar))
                {
                    try
                    {
                        // The image is cached in the group logo folder under the name after the
                        // last '/', or the last '\' if there is no '/'. For "a/b/face.png" the
                        // cache file is "face.png", and a missing file is downloaded into that
                        // folder under the name "face". A separator at index 0, or none at all,
                        // skips loading.
                        string strAvatarPath = CSerialize.getPath() + "/group" + "/logo/";
                        int nLastLineIndex = strAvatar.LastIndexOf("/");

                        if (nLastLineIndex < 0)
                        {
                            nLastLineIndex = strAvatar.LastIndexOf("\\");
                        }
                        if (nLastLineIndex > 0)
                        {
                            string strFilename = strAvatar.Substring(nLastLineIndex + 1);
                            strAvatarPath += strFilename;
                            if (!File.Exists(strAvatarPath))
                            {
                                //不存再在就去下载                        
                                int dotIndex = strFilename.LastIndexOf(".");
                                if (dotIndex > 0)
                                {
                                    string name = strFilename.Substring(0, dotIndex);
                                    CHttp.SaveImageFromWeb(strAvatar, CSerialize.getPath() + "/group/logo/", name);
                                }
                            }
                            // The file is cut to an ellipse and the loaded original is disposed,
                            // which releases the file that Image.FromFile holds open. A failure
                            // while downloading or loading is swallowed, and the avatar keeps its
                            // previous image.
                            Image image = Image.FromFile(strAvatarPath);
                            Image img = CDraw.CutEllipse(image, new Rectangle(Point.Empty, image.Size), image.Size);
                            m_pictureBox.BackgroundImage = img;
                            image.Dispose();
                        }
                    }
                    catch
                    {
                    }
                }
                else if (!CCommon.isTempId(val.cId))
                {
                    m_pictureBox.BackgroundImage = Resource1.userInfo_default;
                }
                else
                {
                    m_pictureBox.BackgroundImage = null;
                }
                // The log button appears only for items with an updateTime, the same test that
                // adds the footer.
                m_pictureBoxButton.Visible = !string.IsNullOrEmpty(val.updateTime);

                //设置同步服务器
                int teamId = ModelData.modelGroupData.getCurTeam().teamId;
                List<string> listAltSave = CGroupTreadUpLoad.getListAlt(teamId);
                bool bSyn = listAltSave.Contains(val.cId);
                setSynSevStyle(!bSyn);
            }
            else
            {
                // A null item resets the row to empty text, no avatar, no log button and the
                // normal text color.
                initText(string.Empty);
                altHeightByText();
                m_pictureBox.BackgroundImage = null;
                m_pictureBoxButton.Visible = false;
                setSynSevStyle(true);
            }
            // If the row already has focus when it is refilled, the enter logic runs again so an
            // empty avatar is replaced by the current user's.
            if (m_textBox.Focused)
            {
                m_textBox_Enter(null, null);
            }
        }

        /// <summary>
        /// Sets the text box height from its line count and then the row height from that, and
        /// repaints. The work runs on every call and the method returns true, so callers that
        /// resize the parent on a true result do so each time.
        /// </summary>
        public bool altHeightByText()
        {
            bool bAlt = false;

            // 获取日志所占行数
            int nLineCount = m_textBox.GetLineFromCharIndex(m_textBox.TextLength) + 1;

            {
                m_nlineCount = nLineCount;
                int textReqHeight = getTextHeight();
                m_textBox.Height = textReqHeight;

                altHeight();
                bAlt = true;
                this.Invalidate();
            }

            return bAlt;
        }

        private void altHeight()
        {
            int nReqHeight = getHeight(m_textBox.Height);
            this.Height = nReqHeight;
        }

        /// <summary>
        /// Text box height is the line count times (font height + 1), plus 5, rounded up. With a
        /// 16-pixel line and 3 lines that is 3 × 17 + 5 = 56.
        /// </summary>
        private Int32 getTextHeight()
        {
            Int32 nLineCount = m_textBox.GetLineFromCharIndex(m_textBox.TextLength) + 1;
            int reqHeight = (int)Math.Ceiling(nLineCount * (m_textBox.Font.GetHeight() + 1) + 5);
            return reqHeight;
        }

        /// <summary>
        /// Adds the fixed frame to the text height: text padding 10 + 7, card padding 3 + 2, and
        /// the 28-pixel footer when the item has an updateTime. A 56-pixel text box gives 56 + 22 +
        /// 28 = 106, or 78 without the footer.
        /// </summary>
        private int getHeight(int nHeightText)
        {
            int nHeightBack = m_paddingTextBox.Top + m_paddingTextBox.Bottom + m_padding.Top + m_padding.Bottom + ((data != null && !string.IsNullOrEmpty(data.updateTime)) ? m_heightTimer : 0);
            int reqHeight = nHeightText + nHeightBack;
            return reqHeight;
        }

        /// <summary>
        /// The text box fills the width left after both card paddings, the avatar column and both
        /// text paddings: Width - 5 - 5 - 30 - 10 - 10. A 400-pixel row therefore gets a 340-pixel
        /// box.
        /// </summary>
        private void Ctr_Resize(object sender, EventArgs e)
        {
            m_textBox.Width = this.Width - m_padding.Left - m_padding.Right - m_leftEdgeWidth - m_paddingTextBox.Left - m_paddingTextBox.Right;
            m_pictureBoxButton.Location = new Point(m_pictureBoxButton.Location.X, this.Height - 26);
        }

        private void ctr_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Runs on every change of the text box, including fills. It first normalises line breaks
        /// and applies the length cap, detaching itself around each reassignment so the change does
        /// not re-enter this handler. Then, unless the row is filling, it applies the 500-row cap,
        /// resizes the parent and writes the text into the parent's data list and the pending
        /// upload ids.
        /// </summary>
        public void textBox_TextChanged(Object sender, EventArgs e)
        {
            string str = CCommon.convNewLine(m_textBox.Text);
            // The box is rewritten only when convNewLine lengthens the text. A result of the same
            // length leaves the box and the caret untouched.
            if (str.Length > m_textBox.Text.Length)
            {
                this.m_textBox.TextChanged -= new System.EventHandler(this.textBox_TextChanged);
                m_textBox.Text = str;
                this.m_textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            }
            // Text longer than EditorLineControl.sc_textMaxLen is cut to that length and the caret
            // moves to the end. The limit is shared with EditorLineControl.
            if (m_textBox.Text.Length > EditorLineControl.sc_textMaxLen)
            {
                this.m_textBox.TextChanged -= new System.EventHandler(this.textBox_TextChanged);
                m_textBox.Text = m_textBox.Text.Substring(0, EditorLineControl.sc_textMaxLen);
                m_textBox.SelectionStart = m_textBox.Text.Length;
                this.m_textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            }

            // A row with no parent, such as the spare row the list measures with, has no data to
            // count and skips the cap.
            GroupEditorControl editor = (GroupEditorControl)Parent;

            // The cap is checked only when a line goes from empty to non-empty. Editing a line
            // that already has content, or filling a row from data, is never blocked by it.
            if (m_bPreEmpty && !m_bFilling && editor != null)
            {
                // 总共多少有效数据
                int nCountValid = 0;
                // Counts the other rows with content, leaving this row out. With 500 such rows,
                // typing into an empty row shows the limit message and empties the box again. The
                // return then skips the write-back below, so the data list is unchanged.
                for (int i = 0; i < editor.data.Count(); i++)
                {
                    CRetTeamAltContentItemDetail detail = editor.data[i];
                    if (!string.IsNullOrEmpty(detail.content) && i != IndexInParent)
                    {
                        nCountValid++;
                    }
                }
                // 超过500行的限制
                if (nCountValid >= 500)
                {
                    FormFactory.showMsg(this, "总行数不能超过500行！", null);
                    this.m_textBox.TextChanged -= new System.EventHandler(this.textBox_TextChanged);
                    m_textBox.Text = string.Empty;
                    this.m_textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
                    return;
                }
            }

            if (editor != null)
            {
                // 检查是否需要调整容器大小
                if (!m_bFilling && IndexInParent >= 0 && IndexInParent < editor.data.Count())
                {
                    // 获取日志所占行数
                    int nLineCount = m_textBox.GetLineFromCharIndex(m_textBox.TextLength) + 1;

                    //进行一个算法优化：updateDetails的意义其实就是根据这个日志到底占了几行来判断自己的宽度是否合适，这个函数调用一次其实很费时的，尤其当我们落在最后几行里面，所以先进行如此判断：
                    int nReqHeight = (int)Math.Ceiling(nLineCount * (m_textBox.Font.GetHeight() + 1) + 10);
                    //获取该item的y值
                    int nItemY = nReqHeight;
                    // The estimate uses the same per-line height as getTextHeight, with 10 in
                    // place of 5. It adds the text box's offset in the row and the row's offset in
                    // the editor to get the y of the text's bottom. For example, 3 lines of 16
                    // pixels in a row at y 200 give 61 + 13 + 200 = 274, and resizeComponents runs
                    // only when assureYShow returns true.
                    nItemY += m_textBox.Location.Y;
                    nItemY += this.Location.Y;
                    //判断当前条目是否在滚动条范围内，如果不在，则就不执行Update，避免卡顿
                    if (editor.assureYShow(nItemY))
                    {
                        editor.resizeComponents();
                    }
                }

                //  检查是否单行，换行，超过1行以上
                if (altHeightByText())
                {
                    editor.resizeComponents();
                }
                // 赋值到容器的content
                if (!m_bFilling && IndexInParent >= 0)
                {
                    // A row inside the data list just takes the new text. A row past the end adds
                    // data only once it has text. Blank items are appended until the list reaches
                    // the row's index, then the new item is added with the text and the current
                    // user's avatar. For example, IndexInParent 5 on a 3-item list adds 2 blanks
                    // and puts the new item at index 5.
                    if (IndexInParent < editor.data.Count())
                    {
                        editor.data[IndexInParent].content = Text;
                    }
                    else
                    {
                        bool bNeedSave = false;
                        if (!string.IsNullOrEmpty(m_textBox.Text))
                        {
                            // 不能跳过行
                            while (IndexInParent - editor.data.Count() > 0)
                            {
                                editor.data.Add(new CRetTeamAltContentItemDetail());
                            }

                            editor.data.Add(new CRetTeamAltContentItemDetail()
                            {
                                content = m_textBox.Text,
                                updateUserAvatar = ModelData.userConf.cRetUserInfo.avatar
                            });
                            bNeedSave = true;
                        }
                        if (bNeedSave)
                        {
                            editor.setEndEmptyLineData();
                        }
                    }
                    // The edited item's id is queued as altered on each non-filling change.
                    ModelData.modelGroupData.addAltId(editor.data[IndexInParent].cId);
                    // 空行有了内容，拉取上一行
                    if (m_bPreEmpty && !string.IsNullOrEmpty(m_textBox.Text))
                    {
                        addAltIdLineUp(editor);
                    }
                }
            }

            // 记录最后一次状态
            m_bPreEmpty = string.IsNullOrEmpty(m_textBox.Text);
        }

        /// <summary>
        /// Gives an avatar-less row the default picture, then tries the current user's avatar. That
        /// image is cached in the storage folder as "avatar" plus the URL's extension, so an avatar
        /// ending in ".jpg" uses "avatar.jpg". A missing file is downloaded under the name
        /// "avatar", and any failure is swallowed, which leaves the default picture.
        /// </summary>
        public void m_textBox_Enter(Object sender, EventArgs e)
        {
            if (m_pictureBox.BackgroundImage == null)
            {
                m_pictureBox.BackgroundImage = Resource1.userInfo_default;

                // 默认头像
                if (ModelData.userConf != null && ModelData.userConf.cRetUserInfo != null
                    && !string.IsNullOrWhiteSpace(ModelData.userConf.cRetUserInfo.avatar))
                {
                    string strAvatar = ModelData.userConf.cRetUserInfo.avatar;
                    if (!string.IsNullOrEmpty(strAvatar))
                    {
                        try
                        {
                            string strAvatarPath = CSerialize.getPath() + "/avatar";
                            int dotIndex = ModelData.userConf.cRetUserInfo.avatar.LastIndexOf(".");
                            string strFilefield = string.Empty;
                            if (dotIndex > 0)
                            {
                                strFilefield = ModelData.userConf.cRetUserInfo.avatar.Substring(dotIndex);
                                strAvatarPath += strFilefield;
                                if (!File.Exists(strAvatarPath))
                                {
                                    //不存再在就去下载
                                    CHttp.SaveImageFromWeb(ModelData.userConf.cRetUserInfo.avatar, CSerialize.getPath(), "avatar");
                                }
                                Image image = Image.FromFile(strAvatarPath);

                                Image img = CDraw.CutEllipse(image, new Rectangle(Point.Empty, image.Size), image.Size);
                                m_pictureBox.BackgroundImage = img;
                                image.Dispose();
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the text differs from the snapshot taken at the last fill or focus loss,
        /// and the row lies inside the parent's data list. Otherwise it just clears the remembered
        /// selection and, for an empty row, the avatar.
        /// </summary>
        public void Ctr_LostFocus(object sender, EventArgs e)
        {
            // 没输入内容的置空图片
            if (string.IsNullOrEmpty(this.Text))
            {
                m_pictureBox.BackgroundImage = null;
            }

            m_strSelect = string.Empty;
            GroupEditorControl main = (GroupEditorControl)Parent;
            if (IndexInParent >= 0 && IndexInParent < main.data.Count())
            {
                if (m_textLostFocus != Text)
                {
                    // 检查草稿
                    FormFactory.getMainForm().toolsCtr.setUpload();

                    // 检查是否要拉取被编辑的上一行
                    if (string.IsNullOrEmpty(m_textLostFocus))
                    {
                        addAltIdLineUp(main);
                    }
                    // 检查是否用删除行的功能
                    if (string.IsNullOrEmpty(this.Text))
                    {
                        // With a temporary id, the id is only removed from the current delete
                        // list. Otherwise the row is deleted through delLine and the method
                        // returns before the snapshot is updated.
                        string strId = main.data[IndexInParent].cId;

                        if (CCommon.isTempId(strId))
                        {
                            // 如果是已经删除的数据
                            if (ModelData.modelGroupData.getListDelCur().Contains(strId))
                            {
                                ModelData.modelGroupData.getListDelCur().Remove(strId);
                            }
                        }
                        else
                        {
                            main.delLine(IndexInParent);
                            FormFactory.getMainForm().toolsCtr.updateCloudState();
                            return;
                        }
                    }
                    // Any other change queues the item as altered and tells the parent and the
                    // cloud state indicator about it.
                    ModelData.modelGroupData.addAltId(main.data[IndexInParent].cId);                    
                    main.itemsAltered();
                    FormFactory.getMainForm().toolsCtr.updateCloudState();
                }
            }
            m_textLostFocus = Text;
        }
        /// <summary>
        /// Queues the nearest line above with text, so it goes up with this row as its next line.
        /// </summary>
        private void addAltIdLineUp(GroupEditorControl main)
        {
            // Scans upward from the row above and stops at the first item with content. For the
            // first row, or when every row above is empty, nothing is queued.
            for (int i = IndexInParent - 1; i >= 0; i--)
            {
                if (!string.IsNullOrEmpty(main.data[i].content))
                {
                    ModelData.modelGroupData.addAltId(main.data[i].cId);
                    break;
                }
            }
        }
        /// <summary>
        /// Fills the text box with m_bFilling set, so textBox_TextChanged treats the change as a
        /// load. It also resets the focus snapshot, so Ctr_LostFocus does not report the loaded
        /// text as an edit.
        /// </summary>
        public void initText(string strVal)
        {
            m_bFilling = true;
            m_textBox.Text = strVal;
            m_textLostFocus = strVal;
            m_bFilling = false;
        }

        /// <summary>
        /// Any press on the row hides the current popup form, and errors from that are ignored.
        /// </summary>
        private void this_MouseDown(Object sender, MouseEventArgs e)
        {
            try
            {
                FormFactory.hideCurForm();
            }
            catch
            {

            }
        }
        /// <summary>
        /// With Ctrl held (CCtrData.s_KeyCtrDown), a left press toggles this row in or out of the
        /// multi-selection. A plain left press clears the parent's whole multi-selection.
        /// </summary>
        private void Ctr_MouseDown_Sel(Object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (CCtrData.s_KeyCtrDown)
                {
                    // 切换状态
                    Console.Write("Ctr_MouseDown 切换选中状态        " + m_sel.ToString());
                    if (!m_sel)
                    {
                        Console.WriteLine("选中状态");
                        setSelect();
                    }
                    else
                    {
                        Console.WriteLine("未选中");
                        clearSelect();
                    }
                }
                else
                {
                    GroupEditorControl groupCtr = (GroupEditorControl)Parent;
                    groupCtr.clearMulSel();
                }
            }
        }
        /// <summary>
        /// Handles presses in the text box. base.OnMouseDown raises the row's own MouseDown event,
        /// so this_MouseDown and Ctr_MouseDown_Sel also run for text box presses. A plain left
        /// press inside the selection remembered at the last release starts a move drag of that
        /// text, and a press anywhere else forgets it.
        /// </summary>
        private void Ctr_MouseDown(Object sender, MouseEventArgs e)
        {
            FormFactory.hideCurForm();
            // 去掉默认的右键效果
            base.OnMouseDown(e);
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (!CCtrData.s_KeyCtrDown)
                {
                    // 检查鼠标位置是否点击到选择区域
                    m_bDrag = false;
                    if (m_strSelect.Count() > 0)
                    {
                        // Finds the character under the mouse. If the mouse is beyond that
                        // character's width minus 3 pixels, the next index is used instead, so a
                        // press on a character's right edge counts as after it. For a 12-pixel
                        // character starting at x 40, a press at x 50 gives 10 > 9, so the next
                        // index is used.
                        Point pt = this.m_textBox.PointToClient(Control.MousePosition);
                        int selIndexAtTextByMouPos = this.m_textBox.GetCharIndexFromPosition(pt);
                        // 实际字符的位置
                        Point ptChar = this.m_textBox.GetPositionFromCharIndex(selIndexAtTextByMouPos);
                        if (m_textBox.Text.Length > 0)
                        {
                            // 判断字符中心点是否比实际鼠标点要远
                            if (pt.X - ptChar.X > this.getGraphics().MeasureString(m_textBox.Text.Substring(selIndexAtTextByMouPos, 1), m_textBox.Font, this.m_textBox.Width).Width - 3)
                            {
                                selIndexAtTextByMouPos = selIndexAtTextByMouPos + 1;
                            }
                        }
                        // The press is inside the selection when start <= index < start + length.
                        // With 4 characters selected from index 6, indexes 6 to 9 start a drag and
                        // index 10 does not.
                        if (selIndexAtTextByMouPos >= m_nPosSelStart && selIndexAtTextByMouPos < m_nPosSelStart + m_strSelect.Length)
                        {
                            // 位置在选中的区域里面
                            m_bDrag = true;
                        }
                    }
                    if (m_bDrag)
                    {
                        // The range is selected again before the drag. DoDragDrop blocks until the
                        // drop ends, and the DragData carries the tab, row, range and source
                        // control so the drop can remove the text at its origin.
                        m_textBox.Select(m_nPosSelStart, m_strSelect.Length);
                        // 按住了要拖动
                        DragData dData = new DragData()
                        {
                            indexMain = ModelData.modelGroupData.m_index,
                            indexSub = IndexInParent,
                            nPosSelStart = m_nPosSelStart,
                            strSel = m_strSelect,
                            source = this,
                        };
                        m_textBox.DoDragDrop(dData, DragDropEffects.Move);
                    }
                    else
                    {
                        m_strSelect = string.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Remembers a non-empty selection after a left release so the next press can drag it; an
        /// empty selection keeps the previous values. base.OnMouseUp raises the row's own MouseUp
        /// event.
        /// </summary>
        private void Ctr_MouseUp(Object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                {
                    if (m_textBox.SelectedText.Count() > 0)
                    {
                        m_strSelect = m_textBox.SelectedText;
                        m_nPosSelStart = m_textBox.SelectionStart;
                    }
                }
                // 会自动清掉选择模式
                base.OnMouseUp(e);
            }
        }
        /// <summary>
        /// Only DragData from these rows is accepted. Any other dragged data, plain text included,
        /// is refused.
        /// </summary>
        private void Ctr_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DragData)))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        /// <summary>
        /// Moves dragged text into this row. A drop back onto its own row in the same tab only
        /// refocuses. The insert point is found as in Ctr_MouseDown and the text is inserted
        /// through the Text setter before the range is removed from the source.
        /// </summary>
        private void Ctr_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DragData)))
            {
                DragData dData = (DragData)e.Data.GetData(typeof(DragData));
                if (dData != null)
                {
                    int selMain = ModelData.modelGroupData.m_index;
                    if (dData.indexMain != selMain || dData.indexSub != IndexInParent)
                    {
                        // 位置确认
                        Point pt = this.m_textBox.PointToClient(Control.MousePosition);
                        int selIndexAtTextByMouPos = this.m_textBox.GetCharIndexFromPosition(pt);
                        Point ptChar = this.m_textBox.GetPositionFromCharIndex(selIndexAtTextByMouPos);
                        if (m_textBox.Text.Length > 0)
                        {
                            // 判断字符中心点是否比实际鼠标点要远
                            if (pt.X - ptChar.X > this.getGraphics().MeasureString(m_textBox.Text.Substring(selIndexAtTextByMouPos, 1), m_textBox.Font, this.m_textBox.Width).Width - 3)
                            {
                                selIndexAtTextByMouPos += 1;
                            }
                        }
                        // 目标条目增加
                        this.Text = m_textBox.Text.Insert(selIndexAtTextByMouPos, dData.strSel);
                        // In the same tab the source row control is edited through its Text
                        // setter. From another tab only the stored content string in
                        // ModelData.modelGroupData.listData is changed.
                        if (dData.indexMain == selMain)
                        {
                            GroupEditorLineControl lineMain = dData.source;
                            lineMain.Text = lineMain.m_textBox.Text.Remove(dData.nPosSelStart, dData.strSel.Length);
                            lineMain.m_strSelect = string.Empty;
                        }
                        else
                        {
                            // 去掉原位置选中的数据
                            ModelData.modelGroupData.listData[dData.indexMain].content[dData.indexSub].content = ModelData.modelGroupData.listData[dData.indexMain].content[dData.indexSub].content.Remove(dData.nPosSelStart, dData.strSel.Length);
                        }
                        // The moved text is selected in its new place and remembered as the
                        // selection, so it can be dragged again straight away.
                        this.m_textBox.Select(selIndexAtTextByMouPos, dData.strSel.Length);
                        m_nPosSelStart = selIndexAtTextByMouPos;
                        m_strSelect = dData.strSel;

                        //记录id
                        GroupEditorControl itemMainEditor = (GroupEditorControl)Parent;
                        // Both the source item and the target item are queued as altered.
                        ModelData.modelGroupData.addAltId(ModelData.modelGroupData.listData[dData.indexMain].content[dData.indexSub].cId);
                        ModelData.modelGroupData.addAltId(itemMainEditor.data[IndexInParent].cId);
                        // 如果全部都取走了，那么就要判断是删除还是空数据
                        if (string.IsNullOrEmpty(ModelData.modelGroupData.listData[dData.indexMain].content[dData.indexSub].content))
                        {
                            string strId = ModelData.modelGroupData.listData[dData.indexMain].content[dData.indexSub].cId;
                            if (CCommon.isTempId(strId))
                            {
                                // 是临时id则保留操作然后取消临时id
                                ModelData.modelGroupData.removeAltId(strId);
                            }
                            else
                            {
                                // 是有效id则加入删除，然后生成临时id
                                ModelData.modelGroupData.addDelId(strId);
                                ModelData.modelGroupData.listData[dData.indexMain].content[dData.indexSub].cId = CCommon.CreateId();
                            }
                        }
                        // When the dropped text is now the whole row, the row was empty before the
                        // drop. The nearest non-empty row above is then queued as well, in the
                        // same way as addAltIdLineUp.
                        if (dData.strSel == this.Text)
                        {
                            // 会自动转移到上一行
                            for (int i = IndexInParent - 1; i >= 0; i--)
                            {
                                if (!string.IsNullOrEmpty(itemMainEditor.data[i].content))
                                {
                                    ModelData.modelGroupData.addAltId(itemMainEditor.data[i].cId);
                                    break;
                                }
                            }
                        }

                        itemMainEditor.itemsAltered();
                    }
                    m_textBox.Focus();
                }
            }
        }
        /// <summary>
        /// Opens the change-log popup for this item. The team's saved log data is loaded from file
        /// the first time it is needed and log recording is started. The item's id is put in
        /// GroupEditorLineLogControl.s_cId before the popup is built, and the popup is shown at x
        /// 35, to the right of the avatar column.
        /// </summary>
        private void showGroupEditorLineLogControl()
        {
            if (data != null)
            {
                int nId = FormFactory.s_GroupControl.m_data.teamId;
                if (ModelData.modelLogSave == null)
                {
                    ModelData.modelLogSave = ModelLogSave.getLastDataFromFile(nId);
                }
                // 开启日志记录
                CGroupTreadLog.start();
                // 设置弹出控件的id
                GroupEditorLineLogControl.s_cId = data.cId;

                CFormMenu<GroupEditorLineLogControl> form = GroupEditorLineLogControl.updateGroupEditorLineLogControl();
                form.setCtrParent(this);
                form.Show(m_padding.Left + m_leftEdgeWidth);
            }
        }

        /// <summary>
        /// Decides what Enter does. By default a plain Enter moves on through goNextLine and
        /// Ctrl+Enter stays in the row, and shortcutOperation 1 swaps the two. When the key stays
        /// in the row with the caret at position 0, preAddEmptyLine is called and the key is
        /// swallowed; anywhere else the multiline box inserts a line break.
        /// </summary>
        private void Ctr_KeyPress(object sender, KeyPressEventArgs e)
        {
            bool bNewLineNext = false;
            switch (e.KeyChar)
            {
                case '\n':
                case '\r':
                    {
                        bNewLineNext = (Control.ModifierKeys != Keys.Control);
                        // 是否反向
                        bNewLineNext = ModelData.setting.shortcutOperation == 1 ? !bNewLineNext : bNewLineNext;
                        if (bNewLineNext)
                        {
                            // 通知下一行设置焦点，让下一行自动添加
                            e.Handled = true;
                            GroupEditorControl editCtr = (GroupEditorControl)Parent;
                            if (editCtr != null)
                            {
                                editCtr.goNextLine(this);
                            }
                        }
                        else
                        {
                            GroupEditorControl editCtr = (GroupEditorControl)Parent;
                            if (editCtr != null && m_textBox.SelectionStart == 0)
                            {
                                editCtr.preAddEmptyLine(this);
                                e.Handled = true;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// True means the item is not waiting for upload and uses m_colorText, while false draws
        /// the text in red. Callers pass the negation of whether the id is in the pending upload
        /// list.
        /// </summary>
        public void setSynSevStyle(bool syn)
        {
            if (syn)
            {
                m_textBox.ForeColor = m_colorText;
            }
            else
            {
                m_textBox.ForeColor = Color.Red;
            }
        }
        /// <summary>
        /// Undoes the selected look: the background returns to normal and the text color is
        /// recomputed from the pending upload list, because setSelectInterface replaced it with
        /// white.
        /// </summary>
        public void clearSelectInterface()
        {
            m_sel = false;
            m_backColorText = mc_backColorText;

            //设置同步服务器
            if (data != null)
            {
                int teamId = ModelData.modelGroupData.getCurTeam().teamId;
                List<string> listAltSave = CGroupTreadUpLoad.getListAlt(teamId);
                bool bSyn = listAltSave.Contains(data.cId);
                setSynSevStyle(!bSyn);
            }

            m_textBox.BackColor = m_backColorText;

            m_textBox.Invalidate();
            this.Invalidate();
        }
        /// <summary>
        /// clearSelect and setSelect also record the state in the parent's per-row interface data
        /// when the row lies inside the data list. The Interface variants change only the look.
        /// </summary>
        public void clearSelect()
        {
            clearSelectInterface();
            GroupEditorControl groupCtr = (GroupEditorControl)Parent;
            if (groupCtr != null && IndexInParent >= 0 && IndexInParent < groupCtr.data.Count())
            {
                groupCtr.getInterfaceData(IndexInParent).bSel = false;
            }
        }
        /// <summary>
        /// A selected row shows white text on a blue card and text box.
        /// </summary>
        public void setSelectInterface()
        {
            m_sel = true;
            m_backColorText = Color.Blue;
            m_textBox.ForeColor = Color.White;
            m_textBox.BackColor = m_backColorText;
            this.Invalidate();
        }
        public void setSelect()
        {
            setSelectInterface();
            GroupEditorControl groupCtr = (GroupEditorControl)Parent;
            if (groupCtr != null && IndexInParent >= 0 && IndexInParent < groupCtr.data.Count())
            {
                groupCtr.getInterfaceData(IndexInParent).bSel = true;
            }
        }

        private void pictureBoxButton_Click(object sender, EventArgs e)
        {
            showGroupEditorLineLogControl();
        }
        /// <summary>
        /// Backspace and Delete first let the parent delete a multi-selection, which consumes the
        /// key. Otherwise an already empty row asks the parent to delete it, passing whether the
        /// key was Backspace. KeyDown arrives before the text box removes a character, so a
        /// one-character row is emptied by one press and removed by the next.
        /// </summary>
        private void Ctr_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Back:
                case Keys.Delete:
                    {
                        // 检查是否要执行批量删除
                        if (((GroupEditorControl)Parent).delMulSel())
                        {
                            e.Handled = true;
                            break;
                        }

                        // 检查文字是否已经空了
                        if (string.IsNullOrEmpty(m_textBox.Text))
                        {
                            GroupEditorControl groupCtr = (GroupEditorControl)Parent;
                            groupCtr.delEmptyLine(IndexInParent, e.KeyCode == Keys.Back);
                        }
                    }
                    break;
                case Keys.Tab:
                    {
                        e.Handled = true;

                        GroupEditorControl groupCtr = (GroupEditorControl)Parent;
                        // 通知焦点跳动
                        groupCtr.assureFocusShow();
                        groupCtr.resizeComponents();
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs before the key reaches the text box. Tab and Shift+Tab set the parent's focus index
        /// to the next or previous row and mark the key as handled. Ctrl+A, Ctrl+Shift+A and Ctrl+C
        /// run their actions but leave handled false, so the key still goes on to normal
        /// processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = false;
            switch (keyData)
            {
                case Keys.Tab:
                    {
                        // 通知焦点跳动
                        GroupEditorControl groupCtr = (GroupEditorControl)Parent;
                        groupCtr.dataForcusIndex = IndexInParent + 1;
                        groupCtr.assureFocusShow();
                        groupCtr.resizeComponents();
                        handled = true;
                    }
                    break;
                case Keys.Shift | Keys.Tab:
                    {
                        // 通知焦点跳动
                        GroupEditorControl groupCtr = (GroupEditorControl)Parent;
                        groupCtr.dataForcusIndex = IndexInParent - 1;
                        groupCtr.assureFocusShow();
                        groupCtr.resizeComponents();
                        handled = true;
                    }
                    break;
                case Keys.A | Keys.Control:
                    {
                        m_textBox.SelectAll();
                    }
                    break;
                case Keys.A | Keys.Control | Keys.Shift:
                    {
                        // 全选数据
                        GroupEditorControl groupCtr = (GroupEditorControl)Parent;
                        groupCtr.mulSelAll();
                    }
                    break;
                case Keys.C | Keys.Control:
                    {
                        // 复制选中数据
                        GroupEditorControl groupCtr = (GroupEditorControl)Parent;
                        groupCtr.copyMulSel();
                    }
                    break;
                default:
                    handled = base.ProcessCmdKey(ref msg, keyData);
                    break;
            }
            return handled;
        }
        /// <summary>
        /// Lazily creates the shared static Graphics from this row's text box, and later calls from
        /// any row reuse it.
        /// </summary>
        public Graphics getGraphics()
        {
            if (m_g == null)
            {
                m_g = m_textBox.CreateGraphics();
            }

            return m_g;
        }

        /// <summary>
        /// A double click in the 33 x 15 strip at the card's bottom-left (x 5, y Height - 17) on a
        /// row with text shows a small number box there. The box is created once and reused, and it
        /// holds the 1-based row number, selected for editing.
        /// </summary>
        private void Ctr_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int nHearderHeight = 15;
            Point pt = this.PointToClient(Control.MousePosition);
            Rectangle rectHearder = new Rectangle(m_padding.Left, this.Height - m_padding.Bottom - nHearderHeight, m_leftEdgeWidth + 3, nHearderHeight);
            // 检查是否在行数那块
            if (rectHearder.Contains(pt) && !string.IsNullOrEmpty(m_textBox.Text))
            {
                if (m_tbNum == null)
                {
                    m_tbNum = new TextBox();
                    this.m_tbNum.KeyDown += new KeyEventHandler(tbNum_KeyDown);
                    m_tbNum.LostFocus += tbNum_LostFocus;
                    this.Controls.Add(m_tbNum);
                }
                m_tbNum.Font = m_fontLineNum;
                m_tbNum.Size = rectHearder.Size;
                m_tbNum.Location = rectHearder.Location;
                m_tbNum.Text = (IndexInParent + 1).ToString();
                m_tbNum.Show();
                m_tbNum.Focus();
                m_tbNum.SelectAll();
            }
        }
        private void tbNum_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // 要跳转的行数
                m_tbNum.Hide();
                int nId;
                bool bVal = int.TryParse(m_tbNum.Text, out nId);
            }
        }
        private void tbNum_LostFocus(object sender, EventArgs e)
        {
            m_tbNum.Hide();
        }

        /// <summary>
        /// 菜单部分
        /// </summary>
        IContainer components;
        System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_undo;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_copy;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_del;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_cut;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_paste;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_selAll;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_delItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Comp;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_compDel;
        /// <summary>
        /// Builds the context menu shared by the row and its text box, with items shown in the
        /// order added. It runs first in the constructor, so contextMenuStrip1 already exists when
        /// the text box is given it.
        /// </summary>
        private void InitializeMenu()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            this.ToolStripMenuItem_copy = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_undo = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_del = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_cut = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_paste = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_selAll = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_delItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Comp = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_compDel = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();

            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_undo,
            this.ToolStripMenuItem_copy,
            this.ToolStripMenuItem_del,
            this.ToolStripMenuItem_cut,
            this.ToolStripMenuItem_paste,
            this.ToolStripMenuItem_selAll,
            this.ToolStripMenuItem_delItem,
            this.ToolStripMenuItem_Comp,
            this.ToolStripMenuItem_compDel});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 70);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            //
            // ToolStripMenuItem_undo
            // 
            this.ToolStripMenuItem_undo.Name = "ToolStripMenuItem_undo";
            this.ToolStripMenuItem_undo.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_undo.Text = "取消";
            this.ToolStripMenuItem_undo.Click += new System.EventHandler(this.ToolStripMenuItem_undo_Click);
            //
            // ToolStripMenuItem_copy
            // 
            this.ToolStripMenuItem_copy.Name = "ToolStripMenuItem_copy";
            this.ToolStripMenuItem_copy.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_copy.Text = "复制";
            this.ToolStripMenuItem_copy.Click += new System.EventHandler(this.ToolStripMenuItem_Copy_Click);
            // 
            // ToolStripMenuItem_del
            // 
            this.ToolStripMenuItem_del.Name = "ToolStripMenuItem_del";
            this.ToolStripMenuItem_del.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_del.Text = "删除";
            this.ToolStripMenuItem_del.Click += new System.EventHandler(this.ToolStripMenuItem_del_Click);
            // 
            // ToolStripMenuItem_cut
            // 
            this.ToolStripMenuItem_cut.Name = "ToolStripMenuItem_cut";
            this.ToolStripMenuItem_cut.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_cut.Text = "剪切";
            this.ToolStripMenuItem_cut.Click += new System.EventHandler(this.ToolStripMenuItem_cut_Click);
            // 
            // ToolStripMenuItem_paste
            // 
            this.ToolStripMenuItem_paste.Name = "ToolStripMenuItem_paste";
            this.ToolStripMenuItem_paste.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_paste.Text = "粘贴";
            this.ToolStripMenuItem_paste.Click += new System.EventHandler(this.ToolStripMenuItem_paste_Click);
            // 
            // ToolStripMenuItem_selAll
            // 
            this.ToolStripMenuItem_selAll.Name = "ToolStripMenuItem_selAll";
            this.ToolStripMenuItem_selAll.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_selAll.Text = "全选";
            this.ToolStripMenuItem_selAll.Click += new System.EventHandler(this.ToolStripMenuItem_selAll_Click);
            //
            // ToolStripMenuItem_delItem
            // 
            this.ToolStripMenuItem_delItem.Name = "ToolStripMenuItem_delItem";
            this.ToolStripMenuItem_delItem.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_delItem.Text = "删除条目";
            this.ToolStripMenuItem_delItem.Click += new System.EventHandler(this.ToolStripMenuItem_delItem_Click);
            //
            // ToolStripMenuItem_Comp
            // 
            this.ToolStripMenuItem_Comp.Name = "ToolStripMenuItem_Comp";
            this.ToolStripMenuItem_Comp.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_Comp.Text = "已完成";
            this.ToolStripMenuItem_Comp.Click += new System.EventHandler(this.ToolStripMenuItem_Comp_Click);
            //
            // ToolStripMenuItem_compDel
            // 
            this.ToolStripMenuItem_compDel.Name = "ToolStripMenuItem_compDel";
            this.ToolStripMenuItem_compDel.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_compDel.Text = "完成删除";
            this.ToolStripMenuItem_compDel.Click += new System.EventHandler(this.ToolStripMenuItem_compDel_Click);
            this.Name = "LabelLogLineControl";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

            this.ContextMenuStrip = contextMenuStrip1;
        }

        /// <summary>
        /// Enables items from the current state each time the menu opens. Undo needs something to
        /// undo, copy, cut and delete need a selection, paste needs clipboard text, and select-all
        /// and complete need any text. For a completed item every item this method sets is disabled
        /// except copy.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ToolStripMenuItem_undo.Enabled = m_textBox.CanUndo;
            this.ToolStripMenuItem_del.Enabled = this.ToolStripMenuItem_copy.Enabled = this.ToolStripMenuItem_cut.Enabled = (m_textBox.SelectionLength > 0);
            this.ToolStripMenuItem_paste.Enabled = Clipboard.ContainsText();
            this.ToolStripMenuItem_selAll.Enabled = ToolStripMenuItem_Comp.Enabled = !string.IsNullOrEmpty(m_textBox.Text);
            if (bComplete)
            {
                // 设置无法选中文本
                this.ToolStripMenuItem_undo.Enabled = this.ToolStripMenuItem_del.Enabled = this.ToolStripMenuItem_paste.Enabled = this.ToolStripMenuItem_cut.Enabled = this.ToolStripMenuItem_selAll.Enabled = ToolStripMenuItem_Comp.Enabled = false;
                this.ToolStripMenuItem_copy.Enabled = true;
            }
        }
        /// <summary>
        /// A completed item copies the whole row text, because its menu allows copy with no
        /// selection. Otherwise the text box copies its selection.
        /// </summary>
        private void ToolStripMenuItem_Copy_Click(object sender, System.EventArgs e)
        {
            if (bComplete)
            {
                Clipboard.SetText(Text);
            }
            else
            {
                m_textBox.Copy();
            }
        }

        /// <summary>
        /// Marks the item completed, adds its id to the current tab's altered list, saves the model
        /// to file and tells the parent to refresh. The row's own style is not changed here;
        /// setData applies it when the row is filled with the item.
        /// </summary>
        private void ToolStripMenuItem_Comp_Click(object sender, System.EventArgs e)
        {
            if (data != null)
            {
                data.status = 1;
                GroupEditorControl ctr = (GroupEditorControl)Parent;
                ModelData.modelGroupData.getListAltCur().Add(data.cId);
                ModelData.modelGroupData.saveToFile();
                ctr.itemsAltered();
            }
        }
        private void ToolStripMenuItem_undo_Click(object sender, System.EventArgs e)
        {
            m_textBox.Undo();
        }
        private void ToolStripMenuItem_cut_Click(object sender, System.EventArgs e)
        {
            m_textBox.Cut();
        }
        private void ToolStripMenuItem_copy_Click(object sender, System.EventArgs e)
        {
            m_textBox.Copy();
        }
        private void ToolStripMenuItem_paste_Click(object sender, System.EventArgs e)
        {
            m_textBox.Paste();
        }
        /// <summary>
        /// Removes the selected range and puts the caret back where the selection started. The
        /// assignment fires textBox_TextChanged as typing does.
        /// </summary>
        private void ToolStripMenuItem_del_Click(object sender, System.EventArgs e)
        {
            int pos = this.m_textBox.SelectionStart;
            m_textBox.Text = m_textBox.Text.Remove(this.m_textBox.SelectionStart, this.m_textBox.SelectionLength);
            m_textBox.SelectionStart = pos;
        }
        private void ToolStripMenuItem_selAll_Click(object sender, System.EventArgs e)
        {
            m_textBox.SelectAll();
        }
        private void ToolStripMenuItem_delItem_Click(object sender, System.EventArgs e)
        {
            GroupEditorControl ctr = (GroupEditorControl)Parent;
            ctr.delLine(this.IndexInParent);
        }
        /// <summary>
        /// Marks the item completed and hands its id to addAltToUpBeforDel, then deletes the row
        /// through the same path as the delete-item entry.
        /// </summary>
        private void ToolStripMenuItem_compDel_Click(object sender, System.EventArgs e)
        {
            if (data != null)
            {
                data.status = 1;
                ModelData.modelGroupData.addAltToUpBeforDel(data.cId);
                ToolStripMenuItem_delItem_Click(null, null);
            }
        }

        /// <summary>
        /// Focuses the text box before selecting, so the selection is visible.
        /// </summary>
        public override void textBox1Select(int nStart, int len)
        {
            m_textBox.Focus();
            m_textBox.Select(nStart, len);
        }

        /// <summary>
        /// Set when the text box's IME mode changes and cleared when the row is entered.
        /// </summary>
        bool m_bNeedReverse;
        /// <summary>
        /// Records the new mode in EditorLineControl.s_imeModeEnter and keeps the mode before it in
        /// s_imeModeEnterPre. These statics are shared by every row.
        /// </summary>
        private void textBox1_ImeModeChanged(object sender, EventArgs e)
        {
            m_bNeedReverse = true;
            EditorLineControl.s_imeModeEnterPre = EditorLineControl.s_imeModeEnter;
            EditorLineControl.s_imeModeEnter = m_textBox.ImeMode;
        }
        /// <summary>
        /// When the row's own IME mode changes after a text box change, the shared mode is rolled
        /// back to the previous one and applied to the text box again.
        /// </summary>
        private void ctr_ImeModeChanged(object sender, EventArgs e)
        {
            if (m_bNeedReverse)
            {
                EditorLineControl.s_imeModeEnter = EditorLineControl.s_imeModeEnterPre;
                setImeModeNoEve(EditorLineControl.s_imeModeEnter);
            }
        }
        /// <summary>
        /// Assigns the mode with the text box handler detached, so the assignment is not recorded
        /// as a new change.
        /// </summary>
        private void setImeModeNoEve(ImeMode imeMode)
        {
            m_textBox.ImeModeChanged -= textBox1_ImeModeChanged;
            m_textBox.ImeMode = imeMode;
            m_textBox.ImeModeChanged += textBox1_ImeModeChanged;
        }
        /// <summary>
        /// Entering a row applies the shared mode to its text box, so each row starts in the mode
        /// last recorded, and clears any pending rollback.
        /// </summary>
        private void Ctr_Enter(object sender, EventArgs e)
        {
            setImeModeNoEve(EditorLineControl.s_imeModeEnter);
            m_bNeedReverse = false;
        }
    }
}
