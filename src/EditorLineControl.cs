using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Controls.Dialog;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace jallaza.project.jyq
{
    /// <summary>
    /// One line of the main editor, bound to a DataLine: its text box, the reminder strip below
    /// it and the reminder button at its right.
    /// </summary>
    public class EditorLineControl : LineControl<DataLine>
    {
        static public int m_fontSizeTimer = 11;
        static public int m_heightTimer = 24;
        /// <summary>
        /// 整个空间的间隔距离
        /// </summary>
        static public Padding m_padding = new Padding(5, 3, 5, 2);
        /// <summary>
        /// 文本框的间隔, the right side leaves room for the reminder button
        /// </summary>
        static public Padding m_paddingTextBox = new Padding(10, 8, 28, 6);
        /// <summary>
        /// 提醒按钮的大小
        /// </summary>
        static public int m_sizeDtButton = 16;
        /// <summary>
        /// 文本背景
        /// </summary>
        static public Color mc_backColorText = Color.FromArgb(253, 252, 251);
        /// <summary>
        /// 文本颜色
        /// </summary>
        static public Color m_colorText = Color.Black;
        /// <summary>
        /// 一行文本的最大长度
        /// </summary>
        public const int sc_textMaxLen = 5000;
        /// <summary>
        /// IME mode shared by every editing line, and the one it replaced.
        /// </summary>
        static public ImeMode s_imeModeEnter;
        static public ImeMode s_imeModeEnterPre;

        public bool m_bFilling = false;
        CTextBox m_textBox;
        Color m_backColorText;
        /// <summary>
        /// Text at the last commit (initText or Ctr_LostFocus).
        /// </summary>
        string m_textLostFocus = string.Empty;
        bool m_bPreEmpty = true;
        Rectangle m_rectDtButton;

        /// <summary>
        /// Colour of the line's text as stored in the line, empty for the default black.
        /// </summary>
        public string FontColor
        {
            get
            {
                return data != null ? data.fontColor : string.Empty;
            }
        }

        public EditorLineControl()
        {
            InitializeMenu();
            this.Height = 38;

            m_textBox = new CTextBox();
            this.m_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_textBox.Location = new System.Drawing.Point(m_padding.Left + m_paddingTextBox.Left, m_padding.Top + m_paddingTextBox.Top);
            this.m_textBox.Margin = new System.Windows.Forms.Padding(0);
            this.m_textBox.Multiline = true;
            this.m_textBox.Name = "textBox1";
            this.m_textBox.Size = new System.Drawing.Size(100, 21);
            this.m_textBox.TabIndex = 0;
            this.m_textBox.ForeColor = m_colorText;
            this.m_textBox.Font = new Font("微软雅黑", 12, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Controls.Add(this.m_textBox);

            m_backColorText = mc_backColorText;
            m_textBox.BackColor = mc_backColorText;

            //添加事件监听
            this.m_textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.m_textBox.LostFocus += new System.EventHandler(this.Ctr_LostFocus);
            m_textBox.KeyPress += new KeyPressEventHandler(Ctr_KeyPress);
            m_textBox.KeyDown += new KeyEventHandler(Ctr_KeyDown);
            m_textBox.MouseDown += new MouseEventHandler(this_MouseDown);
            m_textBox.MouseClick += new MouseEventHandler(textBox_MouseClick);
            m_textBox.MouseWheel += Ctr_MouseWheel;
            m_textBox.ImeModeChanged += textBox1_ImeModeChanged;
            m_textBox.ContextMenuStrip = contextMenuStrip1;
            this.ImeModeChanged += ctr_ImeModeChanged;
            this.Enter += new EventHandler(Ctr_Enter);

            this.SizeChanged += new System.EventHandler(this.Ctr_Resize);
            this.MouseDown += new MouseEventHandler(this_MouseDown);
            this.MouseDown += new MouseEventHandler(Ctr_MouseDown_Sel);

            if (ModelData.setting != null)
            {
                setContentFontSize(ModelData.setting.contentFontSize);
            }
        }

        /// <summary>
        /// Scales the shared sizes in place, so it must run once only (MainForm.scaleOnce).
        /// </summary>
        public static void scaleOnce()
        {
            m_padding = CWidgetScale.getScale(m_padding);
            m_paddingTextBox = CWidgetScale.getScale(m_paddingTextBox);
            m_heightTimer = CWidgetScale.getScale(m_heightTimer);
            m_fontSizeTimer = CWidgetScale.getScale(m_fontSizeTimer);
            m_sizeDtButton = CWidgetScale.getScale(m_sizeDtButton);
        }

        public void setContentFontSize(int nFontSize)
        {
            if (nFontSize <= 0)
            {
                nFontSize = 14;
            }
            if (m_textBox.Font.Size != CWidgetScale.getScale(nFontSize))
            {
                this.m_textBox.Font = new Font("微软雅黑", CWidgetScale.getScale(nFontSize), FontStyle.Regular, GraphicsUnit.Pixel);
                altHeightByText();
            }
        }

        MainEditorControl getEditor()
        {
            return Parent as MainEditorControl;
        }

        public override string Text
        {
            get
            {
                return m_textBox.Text;
            }
            set
            {
                initText(value);
            }
        }

        /// <summary>
        /// m_bFilling is raised only for the length of the assignment, so textBox_TextChanged does
        /// not write the text back into the parent's data.
        /// </summary>
        public void initText(string strVal)
        {
            m_bFilling = true;
            m_textBox.Text = strVal;
            m_textLostFocus = strVal;
            m_bFilling = false;
            altHeightByText();
        }

        /// <summary>
        /// Shows one line; null makes the row an empty line past the end. An edit not yet
        /// committed is committed for the line shown so far first. The text box keeps its text
        /// (and caret) when the text is the same.
        /// </summary>
        public override void setData(DataLine val)
        {
            if (data != null && val != data && isAltered())
            {
                commit();
            }
            base.setData(val);
            string strText = val != null ? val.text : string.Empty;
            if (m_textBox.Text != strText)
            {
                initText(strText);
            }
            updateStyle();
            altHeightByText();
            Invalidate();
        }

        /// <summary>
        /// Text colour from the line's font colour, completion and selection.
        /// </summary>
        void updateStyle()
        {
            Color colorText = m_colorText;
            if (data != null && !string.IsNullOrEmpty(data.fontColor))
            {
                colorText = CSerialize.strToColor(data.fontColor);
            }
            m_textBox.ForeColor = colorText;
            m_textBox.setComplete(data != null && data.isCompleted, colorText);
            updateSelect();
        }

        /// <summary>
        /// A selected line (DataLine.bSel) is drawn white on blue.
        /// </summary>
        public void updateSelect()
        {
            bool bSel = data != null && data.bSel;
            m_backColorText = bSel ? Color.Blue : mc_backColorText;
            m_textBox.BackColor = m_backColorText;
            if (bSel)
            {
                m_textBox.ForeColor = Color.White;
            }
            else if (m_textBox.ForeColor == Color.White)
            {
                m_textBox.ForeColor = (data != null && !string.IsNullOrEmpty(data.fontColor)) ? CSerialize.strToColor(data.fontColor) : m_colorText;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Height the line needs for its current text.
        /// </summary>
        public int getHeight()
        {
            return getTextHeight() + m_paddingTextBox.Top + m_paddingTextBox.Bottom + m_padding.Top + m_padding.Bottom
                + ((data != null && !string.IsNullOrEmpty(data.strTimer)) ? m_heightTimer : 0);
        }

        /// <summary>
        /// Worked example: 3 lines with a 16px font height gives ceil(3*(16+1)+5) = 56px.
        /// </summary>
        private int getTextHeight()
        {
            int nLineCount = m_textBox.GetLineFromCharIndex(m_textBox.TextLength) + 1;
            return (int)Math.Ceiling(nLineCount * (m_textBox.Font.GetHeight() + 1) + 5);
        }

        /// <summary>
        /// Sizes the text box and the line to the text; returns true when the line's height
        /// changed. The height is kept in the line (DataLine.height) for the list's layout.
        /// </summary>
        public bool altHeightByText()
        {
            m_textBox.Height = getTextHeight();
            int nReqHeight = getHeight();
            bool bAlt = nReqHeight != this.Height;
            this.Height = nReqHeight;
            if (bAlt)
            {
                this.Invalidate();
            }
            if (data != null)
            {
                data.height = nReqHeight;
            }
            return bAlt;
        }

        private void Ctr_Resize(object sender, EventArgs e)
        {
            m_textBox.Width = this.Width - m_padding.Left - m_padding.Right - m_paddingTextBox.Left - m_paddingTextBox.Right;
            m_rectDtButton = new Rectangle(this.Width - m_padding.Right - m_sizeDtButton - (m_paddingTextBox.Right - m_sizeDtButton) / 2,
                m_padding.Top + m_paddingTextBox.Top, m_sizeDtButton, m_sizeDtButton);
            altHeightByText();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // 阴影背景
            CDraw.drawShadow(new Rectangle(m_padding.Left, m_padding.Top, this.Width - m_padding.Left - m_padding.Right, this.Height - m_padding.Top - m_padding.Bottom), g, 5);
            // 文本框背景
            Rectangle rectText = new Rectangle(m_padding.Left, m_padding.Top, this.Width - (m_padding.Left + m_padding.Right), this.Height - (m_padding.Top + m_padding.Bottom));
            g.FillRectangle(new SolidBrush(m_backColorText), rectText);

            if (data == null)
            {
                return;
            }
            // 提醒按钮: a small clock, for lines with text while reminders can be set
            if (!string.IsNullOrEmpty(data.text) && getEditor() != null && getEditor().m_bSetEnable)
            {
                Pen penClock = new Pen(Color.FromArgb(158, 157, 155), 1.5f);
                g.DrawEllipse(penClock, m_rectDtButton);
                Point ptCenter = new Point(m_rectDtButton.X + m_rectDtButton.Width / 2, m_rectDtButton.Y + m_rectDtButton.Height / 2);
                g.DrawLine(penClock, ptCenter, new Point(ptCenter.X, m_rectDtButton.Y + 3));
                g.DrawLine(penClock, ptCenter, new Point(m_rectDtButton.Right - 4, ptCenter.Y));
            }
            // 提醒时间, red once it is past due
            if (!string.IsNullOrEmpty(data.strTimer))
            {
                int nY = this.Height - m_padding.Bottom - m_heightTimer;
                Pen penLine = new Pen(Color.FromArgb(198, 197, 195), 1);
                penLine.DashStyle = DashStyle.Dash;
                penLine.DashPattern = new float[] { 5, 3 };//虚线
                g.DrawLine(penLine, new Point(m_padding.Left + m_paddingTextBox.Left, nY), new Point(this.Width - m_padding.Right - m_paddingTextBox.Left, nY));
                Font fontTime = new Font("微软雅黑", m_fontSizeTimer, FontStyle.Regular, GraphicsUnit.Pixel);
                Color colorTime = data.isOutdate() ? Color.Red : Color.FromArgb(158, 157, 155);
                string strTime = data.strTimer;
                string strDelay = data.getDelayStr();
                if (!string.IsNullOrEmpty(strDelay))
                {
                    strTime += " 稍后提醒: " + strDelay;
                }
                g.DrawString(strTime, fontTime, new SolidBrush(colorTime),
                    new RectangleF(m_padding.Left + m_paddingTextBox.Left, nY + CWidgetScale.getScale(4), this.Width - m_padding.Left - m_padding.Right - m_paddingTextBox.Left * 2, m_heightTimer));
            }
        }

        /// <summary>
        /// Normalises new lines and caps the length, then writes the text into the parent's data
        /// (a row past the end gets its line here) and fits the height.
        /// </summary>
        public void textBox_TextChanged(Object sender, EventArgs e)
        {
            string str = CCommon.convNewLine(m_textBox.Text);
            if (str.Length > m_textBox.Text.Length)
            {
                this.m_textBox.TextChanged -= new System.EventHandler(this.textBox_TextChanged);
                m_textBox.Text = str;
                this.m_textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            }
            if (m_textBox.Text.Length > sc_textMaxLen)
            {
                this.m_textBox.TextChanged -= new System.EventHandler(this.textBox_TextChanged);
                m_textBox.Text = m_textBox.Text.Substring(0, sc_textMaxLen);
                m_textBox.SelectionStart = m_textBox.Text.Length;
                this.m_textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            }

            MainEditorControl editor = getEditor();
            if (editor != null && !m_bFilling && IndexInParent >= 0 && editor.data != null)
            {
                DataLine line = editor.setLineText(IndexInParent, m_textBox.Text);
                if (line != null && data == null)
                {
                    base.setData(line);
                }
            }
            // The reminder button shows only on a line with text.
            if (string.IsNullOrEmpty(m_textBox.Text) != m_bPreEmpty)
            {
                m_bPreEmpty = string.IsNullOrEmpty(m_textBox.Text);
                this.Invalidate();
            }
            // While filling, the list that set the line lays it out itself.
            if (altHeightByText() && editor != null && !m_bFilling)
            {
                editor.resizeComponents();
            }
        }

        /// <summary>
        /// True when the text differs from what was last committed.
        /// </summary>
        public bool isAltered()
        {
            return m_textLostFocus != Text;
        }

        /// <summary>
        /// Commits the edit when focus leaves (CMEIntervalSave also calls it every 5 seconds).
        /// Nothing is recorded unless the text differs from the last commit.
        /// </summary>
        public void Ctr_LostFocus(object sender, EventArgs e)
        {
            if (isAltered())
            {
                FormFactory.getMainForm().toolsCtr.setUpload();
                commit();
                FormFactory.getMainForm().toolsCtr.updateCloudState();
            }
        }

        void commit()
        {
            m_textLostFocus = Text;
            MainEditorControl editor = getEditor();
            if (data != null && editor != null)
            {
                editor.commitLine(data);
            }
        }

        public void setFontColor(string color)
        {
            MainEditorControl editor = getEditor();
            if (data != null && editor != null)
            {
                data.fontColor = color;
                updateStyle();
                editor.addAltId(data.id);
                editor.itemsAltered(null);
            }
        }

        /// <summary>
        /// Stores the reminder set in FormAddTimer (bWifi: on its Wi-Fi panel).
        /// </summary>
        public void setDateTimer(CRetMainContentTimer cRetMainContentTimer, bool bWifi)
        {
            MainEditorControl editor = getEditor();
            if (data != null && editor != null)
            {
                editor.setRemind(data, cRetMainContentTimer);
            }
        }

        public void clearDateTimer()
        {
            MainEditorControl editor = getEditor();
            if (data != null && editor != null)
            {
                editor.setRemind(data, null);
            }
        }

        /// <summary>
        /// Draws the reminder button again once the reminder window is closed.
        /// </summary>
        public void showDtButton()
        {
            Invalidate();
        }

        /// <summary>
        /// Opens the reminder window (date, Wi-Fi, font colour) for this line, centred at the top
        /// of the main window (see MainForm.resize).
        /// </summary>
        private void showFormAddTimer()
        {
            MainForm mainForm = FormFactory.getMainForm();
            if (FormFactory.s_FormAddTimer == null)
            {
                FormFactory.s_FormAddTimer = new CFormDialog<FormAddTimer>(0);
                FormFactory.s_FormAddTimer.TopLevel = false;
                mainForm.Controls.Add(FormFactory.s_FormAddTimer);
            }
            FormAddTimer form = FormFactory.s_FormAddTimer.ctrChild();
            form.m_ctrLine = this;
            form.init(data.remindSetting);
            FormFactory.s_FormAddTimer.ClientSize = form.Size;
            FormFactory.s_FormAddTimer.Location = new Point((mainForm.Width - FormFactory.s_FormAddTimer.Width) / 2, 0);
            FormFactory.s_FormAddTimer.Show();
            FormFactory.s_FormAddTimer.BringToFront();
        }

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
        /// A left press on the reminder button opens the reminder window. Ctrl+left press
        /// elsewhere toggles this line's selection; a plain one clears the selection. Ctrl is
        /// read from the keyboard here, so it counts wherever the focus is.
        /// </summary>
        private void Ctr_MouseDown_Sel(Object sender, MouseEventArgs e)
        {
            MainEditorControl editor = getEditor();
            if (e.Button != System.Windows.Forms.MouseButtons.Left || editor == null || data == null)
            {
                return;
            }
            if (m_rectDtButton.Contains(e.Location) && !string.IsNullOrEmpty(data.text) && editor.m_bSetEnable)
            {
                showFormAddTimer();
            }
            else if (Control.ModifierKeys == Keys.Control)
            {
                data.bSel = !data.bSel;
                updateSelect();
            }
            else
            {
                editor.clearMulSel();
            }
        }

        /// <summary>
        /// With hyperlinks distinguished, Ctrl+click on a web address in the text opens it.
        /// </summary>
        private void textBox_MouseClick(Object sender, MouseEventArgs e)
        {
            MainEditorControl editor = getEditor();
            if (editor == null || !editor.m_bHyperlink || Control.ModifierKeys != Keys.Control)
            {
                return;
            }
            int nIndex = m_textBox.GetCharIndexFromPosition(e.Location);
            foreach (Match m in Regex.Matches(m_textBox.Text, @"(https?://|www\.)[^\s]+"))
            {
                if (nIndex >= m.Index && nIndex < m.Index + m.Length)
                {
                    string strUrl = m.Value.StartsWith("www.") ? "http://" + m.Value : m.Value;
                    try
                    {
                        System.Diagnostics.Process.Start(strUrl);
                    }
                    catch
                    {
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Enter splits the line at the caret unless Ctrl is held, which keeps a new line inside
        /// the text; shortcutOperation == 1 swaps the two.
        /// </summary>
        private void Ctr_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case '\n':
                case '\r':
                    {
                        bool bSplit = (Control.ModifierKeys != Keys.Control);
                        // 是否反向
                        bSplit = (ModelData.setting != null && ModelData.setting.shortcutOperation == 1) ? !bSplit : bSplit;
                        MainEditorControl editor = getEditor();
                        if (bSplit && editor != null)
                        {
                            e.Handled = true;
                            int nPos = m_textBox.SelectionStart;
                            Ctr_LostFocus(null, null);
                            editor.splitLine(IndexInParent, nPos);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Backspace and Delete first remove the selected lines. Otherwise Backspace at the start
        /// joins the line to the one above, and Delete removes an empty line.
        /// </summary>
        private void Ctr_KeyDown(object sender, KeyEventArgs e)
        {
            MainEditorControl editor = getEditor();
            if (editor == null)
            {
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.Back:
                case Keys.Delete:
                    {
                        // 检查是否要执行批量删除
                        if (editor.delMulSel())
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            break;
                        }
                        if (e.KeyCode == Keys.Back && m_textBox.SelectionStart == 0 && m_textBox.SelectionLength == 0
                            && IndexInParent > 0 && IndexInParent < editor.data.Count())
                        {
                            Ctr_LostFocus(null, null);
                            editor.joinPreLine(IndexInParent);
                            e.Handled = e.SuppressKeyPress = true;
                        }
                        else if (e.KeyCode == Keys.Delete && string.IsNullOrEmpty(m_textBox.Text) && IndexInParent < editor.data.Count())
                        {
                            editor.delLine(IndexInParent, false);
                            e.Handled = e.SuppressKeyPress = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Tab and Shift+Tab move the focus to the next or previous line. Ctrl+A selects this
        /// line's text, Ctrl+Shift+A selects every line, and Ctrl+C copies the selected lines.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = false;
            MainEditorControl editor = getEditor();
            switch (keyData)
            {
                case Keys.Tab:
                case Keys.Shift | Keys.Tab:
                    {
                        if (editor != null)
                        {
                            editor.dataForcusIndex = IndexInParent + (keyData == Keys.Tab ? 1 : -1);
                            editor.dataForcusStart = 0;
                            editor.showFocus();
                        }
                        handled = true;
                    }
                    break;
                case Keys.A | Keys.Control:
                    {
                        m_textBox.SelectAll();
                        handled = true;
                    }
                    break;
                case Keys.A | Keys.Control | Keys.Shift:
                    {
                        if (editor != null)
                        {
                            editor.mulSelAll();
                        }
                        handled = true;
                    }
                    break;
                case Keys.C | Keys.Control:
                    {
                        // Selected lines are copied; otherwise the text box copies its selection.
                        if (editor != null && editor.data != null && editor.data.Any(m => m.bSel))
                        {
                            editor.copyMulSel();
                            handled = true;
                        }
                        else
                        {
                            handled = base.ProcessCmdKey(ref msg, keyData);
                        }
                    }
                    break;
                default:
                    handled = base.ProcessCmdKey(ref msg, keyData);
                    break;
            }
            return handled;
        }

        public override void textBox1Select(int nStart, int len)
        {
            m_textBox.Focus();
            m_textBox.Select(Math.Min(nStart, m_textBox.TextLength), len);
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
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_up;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_down;
        private void InitializeMenu()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            this.ToolStripMenuItem_undo = new System.Windows.Forms.ToolStripMenuItem("取消", null, this.ToolStripMenuItem_undo_Click);
            this.ToolStripMenuItem_copy = new System.Windows.Forms.ToolStripMenuItem("复制", null, this.ToolStripMenuItem_copy_Click);
            this.ToolStripMenuItem_del = new System.Windows.Forms.ToolStripMenuItem("删除", null, this.ToolStripMenuItem_del_Click);
            this.ToolStripMenuItem_cut = new System.Windows.Forms.ToolStripMenuItem("剪切", null, this.ToolStripMenuItem_cut_Click);
            this.ToolStripMenuItem_paste = new System.Windows.Forms.ToolStripMenuItem("粘贴", null, this.ToolStripMenuItem_paste_Click);
            this.ToolStripMenuItem_selAll = new System.Windows.Forms.ToolStripMenuItem("全选", null, this.ToolStripMenuItem_selAll_Click);
            this.ToolStripMenuItem_delItem = new System.Windows.Forms.ToolStripMenuItem("删除条目", null, this.ToolStripMenuItem_delItem_Click);
            this.ToolStripMenuItem_Comp = new System.Windows.Forms.ToolStripMenuItem("已完成", null, this.ToolStripMenuItem_Comp_Click);
            this.ToolStripMenuItem_compDel = new System.Windows.Forms.ToolStripMenuItem("完成删除", null, this.ToolStripMenuItem_compDel_Click);
            this.ToolStripMenuItem_up = new System.Windows.Forms.ToolStripMenuItem("上移", null, this.ToolStripMenuItem_up_Click);
            this.ToolStripMenuItem_down = new System.Windows.Forms.ToolStripMenuItem("下移", null, this.ToolStripMenuItem_down_Click);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_undo,
            this.ToolStripMenuItem_copy,
            this.ToolStripMenuItem_del,
            this.ToolStripMenuItem_cut,
            this.ToolStripMenuItem_paste,
            this.ToolStripMenuItem_selAll,
            this.ToolStripMenuItem_delItem,
            this.ToolStripMenuItem_Comp,
            this.ToolStripMenuItem_compDel,
            this.ToolStripMenuItem_up,
            this.ToolStripMenuItem_down});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.ContextMenuStrip = contextMenuStrip1;
        }

        /// <summary>
        /// Items are enabled on each opening from the current state; the line items need a line
        /// with text.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MainEditorControl editor = getEditor();
            bool bLine = editor != null && data != null && IndexInParent < editor.data.Count() && !string.IsNullOrEmpty(data.text);
            ToolStripMenuItem_undo.Enabled = m_textBox.CanUndo;
            this.ToolStripMenuItem_del.Enabled = this.ToolStripMenuItem_copy.Enabled = this.ToolStripMenuItem_cut.Enabled = (m_textBox.SelectionLength > 0);
            this.ToolStripMenuItem_paste.Enabled = Clipboard.ContainsText();
            this.ToolStripMenuItem_selAll.Enabled = !string.IsNullOrEmpty(m_textBox.Text);
            this.ToolStripMenuItem_delItem.Enabled = this.ToolStripMenuItem_compDel.Enabled = bLine;
            this.ToolStripMenuItem_Comp.Enabled = bLine && !data.isCompleted;
            this.ToolStripMenuItem_up.Enabled = bLine && IndexInParent > 0;
            this.ToolStripMenuItem_down.Enabled = bLine && IndexInParent < editor.data.Count() - 1;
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
        private void ToolStripMenuItem_del_Click(object sender, System.EventArgs e)
        {
            // The caret is put back at the start of the removed span.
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
            Ctr_LostFocus(null, null);
            getEditor().delLine(this.IndexInParent);
        }
        private void ToolStripMenuItem_Comp_Click(object sender, System.EventArgs e)
        {
            Ctr_LostFocus(null, null);
            getEditor().completeLine(this.IndexInParent);
        }
        private void ToolStripMenuItem_compDel_Click(object sender, System.EventArgs e)
        {
            Ctr_LostFocus(null, null);
            getEditor().completeDelLine(this.IndexInParent);
        }
        private void ToolStripMenuItem_up_Click(object sender, System.EventArgs e)
        {
            Ctr_LostFocus(null, null);
            getEditor().moveLine(this.IndexInParent, this.IndexInParent - 1);
        }
        private void ToolStripMenuItem_down_Click(object sender, System.EventArgs e)
        {
            Ctr_LostFocus(null, null);
            getEditor().moveLine(this.IndexInParent, this.IndexInParent + 1);
        }

        bool m_bNeedReverse;
        /// <summary>
        /// The text box's IME change is stored as the shared mode, with the previous one kept. The
        /// next change on the row itself rolls that back, unless the row was entered in between.
        /// </summary>
        private void textBox1_ImeModeChanged(object sender, EventArgs e)
        {
            m_bNeedReverse = true;
            s_imeModeEnterPre = s_imeModeEnter;
            s_imeModeEnter = m_textBox.ImeMode;
        }
        private void ctr_ImeModeChanged(object sender, EventArgs e)
        {
            if (m_bNeedReverse)
            {
                s_imeModeEnter = s_imeModeEnterPre;
                setImeModeNoEve(s_imeModeEnter);
            }
        }
        private void setImeModeNoEve(ImeMode imeMode)
        {
            m_textBox.ImeModeChanged -= textBox1_ImeModeChanged;
            m_textBox.ImeMode = imeMode;
            m_textBox.ImeModeChanged += textBox1_ImeModeChanged;
        }
        /// <summary>
        /// Entering the row applies the shared IME mode and clears the pending roll-back.
        /// </summary>
        private void Ctr_Enter(object sender, EventArgs e)
        {
            setImeModeNoEve(s_imeModeEnter);
            m_bNeedReverse = false;
        }
    }
}
