using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq
{
    /// <summary>
    /// One tag of the tag strip (TagsControl): its name written downwards. The strip paints the
    /// tag's colour behind it. A left press selects the tag and a drag moves it; renaming
    /// (TagEditor) and colouring (FormTagColors) start from the strip's menu (setEdit).
    /// </summary>
    public class TagControl : UserControl
    {
        /// <summary>
        /// 每个字的高度
        /// </summary>
        static int s_nCharHeight = 14;
        /// <summary>
        /// 上下留白
        /// </summary>
        static int s_nPaddingV = 11;
        static int s_nFontSize = 13;
        /// <summary>
        /// 所有分类名称的总字数上限
        /// </summary>
        public const int sc_nCharMax = 25;
        static bool s_bTagChanged = false;

        TagEditor m_tagEditor;
        /// <summary>
        /// Name before the edit, put back when the edit leaves the name empty.
        /// </summary>
        string m_strPreText = string.Empty;
        Color m_colorPre;
        bool m_bEdit;
        bool m_bBlock;
        bool m_bMouseDown;
        bool m_bDrag;
        Point m_ptMouseDown;

        public bool IsSelect { get; set; }

        public TagControl()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Cursor = Cursors.Hand;
            this.Font = new Font("微软雅黑", s_nFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
            this.MinimumSize = new Size(MainForm.tagsWidth, getHeight(0));
        }

        /// <summary>
        /// Scales the shared sizes in place, so it must run once only (TagsControl.scaleOnce).
        /// </summary>
        public static void scaleOnce()
        {
            s_nCharHeight = CWidgetScale.getScale(s_nCharHeight);
            s_nPaddingV = CWidgetScale.getScale(s_nPaddingV);
            s_nFontSize = CWidgetScale.getScale(s_nFontSize);
        }

        /// <summary>
        /// Marks the tags as changed, for saveChanged.
        /// </summary>
        public static void setTagChanged()
        {
            s_bTagChanged = true;
        }

        /// <summary>
        /// Saves the tags when they changed; bTagAlter makes the upload send them.
        /// </summary>
        public static void saveChanged()
        {
            if (s_bTagChanged)
            {
                s_bTagChanged = false;
                ModelData.modelMain.bTagAlter = true;
                ModelData.modelMain.saveFileAndServ();
            }
        }

        /// <summary>
        /// Two characters' room at least, so that a short name is still easy to hit.
        /// </summary>
        static int getHeight(int nChars)
        {
            return s_nPaddingV * 2 + Math.Max(nChars, 2) * s_nCharHeight;
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                this.MinimumSize = new Size(MainForm.tagsWidth, getHeight(value.Length));
                Invalidate();
            }
        }

        /// <summary>
        /// The getter returns Color.Empty so the control paints no background of its own: the
        /// strip paints the tag's colour behind it. getBackColor reads the colour.
        /// </summary>
        public override Color BackColor
        {
            get { return Color.Empty; }
            set { base.BackColor = value; }
        }

        public Color getBackColor()
        {
            return base.BackColor;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            if (m_bEdit)
            {
                return;
            }
            // One character under the other, centred in the strip's width.
            Brush brush = new SolidBrush(ForeColor);
            int nTop = (Height - Text.Length * s_nCharHeight) / 2;
            for (int i = 0; i < Text.Length; i++)
            {
                string strChar = Text.Substring(i, 1);
                SizeF size = g.MeasureString(strChar, Font);
                g.DrawString(strChar, Font, brush, new PointF((Width - size.Width) / 2, nTop + i * s_nCharHeight + (s_nCharHeight - size.Height) / 2));
            }
        }

        TagsControl getTags()
        {
            return Parent as TagsControl;
        }

        /// <summary>
        /// Position of this tag in the strip.
        /// </summary>
        public int getIndex()
        {
            TagsControl tags = getTags();
            return tags != null ? tags.listTags.IndexOf(this) : -1;
        }

        /// <summary>
        /// Characters still free for tag names in the given strip; team tags do not count.
        /// </summary>
        public int getCharactorleft(TagsControl tagsControl)
        {
            int nLeft = sc_nCharMax;
            foreach (ModelTag tag in tagsControl.data)
            {
                if (!tag.team)
                {
                    nLeft -= tag.text.Length;
                }
            }
            return nLeft;
        }

        public bool isTeam()
        {
            TagsControl tags = getTags();
            int index = getIndex();
            return index >= 0 && tags.data != null && index < tags.data.Count() && tags.data[index].team;
        }

        public void setText(string text)
        {
            Text = text;
        }

        public void updatePreText(string text)
        {
            m_strPreText = text;
        }

        #region 编辑
        /// <summary>
        /// Starts renaming: a TagEditor over the tag, limited to the characters still free, and
        /// the colours (FormTagColors) beside the strip.
        /// </summary>
        public void setEdit()
        {
            TagsControl tags = getTags();
            if (tags == null || isTeam())
            {
                return;
            }
            if (m_tagEditor == null)
            {
                m_tagEditor = new TagEditor();
                m_tagEditor.Multiline = true;
                m_tagEditor.BorderStyle = BorderStyle.None;
                m_tagEditor.TextAlign = HorizontalAlignment.Center;
                m_tagEditor.eveReturnPress += endEdit;
                m_tagEditor.LostFocus += new EventHandler(tagEditor_LostFocus);
                this.Controls.Add(m_tagEditor);
            }
            m_tagEditor.setDisble(m_bBlock);
            m_tagEditor.Font = Font;
            m_tagEditor.Text = Text;
            m_tagEditor.MaxLength = Text.Length + getCharactorleft(tags);
            m_tagEditor.Location = new Point(0, s_nPaddingV);
            m_tagEditor.Size = new Size(Width, Height - s_nPaddingV * 2);
            m_colorPre = getBackColor();

            MainForm mainForm = FormFactory.getMainForm();
            if (FormFactory.s_FormTagColors == null)
            {
                FormFactory.s_FormTagColors = new FormTagColors();
                mainForm.Controls.Add(FormFactory.s_FormTagColors);
            }
            FormFactory.s_FormTagColors.m_tag = this;
            FormFactory.s_FormTagColors.Location = mainForm.PointToClient(this.PointToScreen(new Point(Width, 0)));
            FormFactory.s_FormTagColors.BringToFront();
            FormFactory.s_FormTagColors.Show();

            m_bEdit = true;
            m_tagEditor.Show();
            m_tagEditor.Focus();
            m_tagEditor.SelectAll();
            Invalidate();
        }

        /// <summary>
        /// A swatch of FormTagColors hands the focus back to the tag, which passes it on to its
        /// editor.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (m_bEdit)
            {
                m_tagEditor.Focus();
            }
        }

        /// <summary>
        /// The edit ends when the focus has gone elsewhere than the editor, checked once the focus
        /// change is over. A swatch of the colours only takes it for a moment: it goes back to the
        /// editor.
        /// </summary>
        void tagEditor_LostFocus(object sender, EventArgs e)
        {
            BeginInvoke(new Action(() =>
            {
                if (!m_bEdit || m_tagEditor.Focused)
                {
                    return;
                }
                if (FormFactory.s_FormTagColors != null && FormFactory.s_FormTagColors.ContainsFocus)
                {
                    m_tagEditor.Focus();
                }
                else
                {
                    endEdit();
                }
            }));
        }

        /// <summary>
        /// Ends renaming: an empty name puts the previous one back. A new name or colour is
        /// written to the tag's data and saved.
        /// </summary>
        void endEdit()
        {
            if (!m_bEdit)
            {
                return;
            }
            TagsControl tags = getTags();
            string text = m_tagEditor.Text.Trim();
            if (string.IsNullOrEmpty(text))
            {
                text = m_strPreText;
            }
            m_bEdit = false;
            m_tagEditor.Hide();
            if (FormFactory.s_FormTagColors != null)
            {
                FormFactory.s_FormTagColors.Hide();
                FormFactory.s_FormTagColors.m_tag = null;
            }
            if (tags != null && (text != Text || m_colorPre != getBackColor()))
            {
                setText(text);
                Size = MinimumSize;
                tags.data[getIndex()].text = text;
                updatePreText(text);
                tags.resizeComponents();
                tags.assureAllShow();
                tags.Invalidate();
                setTagChanged();
                saveChanged();
            }
            Invalidate();
        }
        #endregion

        #region 选中、拖动
        /// <summary>
        /// Any press makes this the tag of the strip's menu; a left press selects it and may start
        /// a drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            TagsControl tags = getTags();
            if (m_bBlock || tags == null)
            {
                return;
            }
            tags.m_curTag = this;
            if (e.Button == MouseButtons.Left)
            {
                FormFactory.hideCurForm();
                m_bMouseDown = true;
                m_bDrag = false;
                m_ptMouseDown = e.Location;
                if (!IsSelect)
                {
                    tags.setSel(getIndex());
                }
            }
        }

        /// <summary>
        /// Dragging a personal tag shows the slot it would drop into (TagsControl.m_dragOnIndex);
        /// the slots of the team tags above are not offered.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            TagsControl tags = getTags();
            if (!m_bMouseDown || m_bBlock || tags == null || isTeam())
            {
                return;
            }
            if (!m_bDrag && Math.Abs(e.Y - m_ptMouseDown.Y) < 5)
            {
                return;
            }
            m_bDrag = true;
            int nY = tags.PointToClient(PointToScreen(e.Location)).Y;
            int nSlot = tags.listTags.Count();
            int nCurPreHeigth = TagsControl.m_TagsStartY;
            for (int i = 0; i < tags.listTags.Count(); i++)
            {
                if (nY < nCurPreHeigth + tags.listTags[i].Height / 2)
                {
                    nSlot = i;
                    break;
                }
                nCurPreHeigth += tags.listTags[i].Height;
            }
            nSlot = Math.Max(nSlot, tags.getGroupTagCount());
            if (tags.m_dragOnIndex != nSlot)
            {
                tags.m_dragOnIndex = nSlot;
                tags.Invalidate();
            }
        }

        /// <summary>
        /// Dropping moves the tag to the slot shown, unless that is its own place.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            TagsControl tags = getTags();
            m_bMouseDown = false;
            if (m_bDrag && tags != null)
            {
                m_bDrag = false;
                int index = getIndex();
                if (tags.m_dragOnIndex != -1 && tags.m_dragOnIndex != index && tags.m_dragOnIndex != index + 1)
                {
                    tags.moveToIndex(this);
                    setTagChanged();
                    saveChanged();
                }
                tags.m_dragOnIndex = -1;
                tags.resizeComponents();
                tags.Invalidate();
            }
        }
        #endregion

        public void setDisble(bool bDis)
        {
            m_bBlock = bDis;
            if (m_tagEditor != null)
            {
                m_tagEditor.setDisble(bDis);
            }
        }
    }
}
