/*
 * Draws one team item as a card: an avatar, the completer's name, a colored action tag, the
 * content wrapped into lines, and a footer with a dashed rule, the creator's name and the creation
 * date. setData stores the item, loads the avatar from a local cache (downloading it first if it
 * is missing), then assigns Text. The Text setter splits the content into m_listText to fit the
 * current width and sets Height, and OnPaint draws from m_listText and the stored item. Fonts, tag
 * colors and scaled layout metrics are static and shared by all instances. A context menu copies
 * the content or jumps to the matching editor line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Resources;
using jallaza.project.jyq.Tools;
using System.Runtime.InteropServices;
using System.Linq;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.JyqControls.group;
using static jallaza.project.jyq.Tools.CCommon;

namespace jallaza.project.jyq.JyqControls
{
    public class GroupCompLineControl : UserControl
    {
        string m_date = "2017年4月12日12:52:21";
        string m_classifyName = "";
        string m_plateformName = "PC软件";
        Color m_colorTag = Color.Green;
        int m_actionType = 4;
        int m_terminalId;
        /// <summary>
        /// Identifier of the shown item, taken from cId in setData. The context menu uses it to
        /// look up the editor line and to jump to it.
        /// </summary>
        public string m_id;

        public string m_classifyid;

        /// <summary>
        /// Content split by the Text setter into lines that each fit the current width; OnPaint
        /// draws them top to bottom, one entry per row.
        /// </summary>
        List<string> m_listText = new List<string>();

        CTimeAxisLogDiff m_diff;
        public int actionType { get { return m_actionType; } }

        /// <summary>
        /// Inset for the background rectangle and the avatar's left edge; scaleOnce replaces it
        /// with its scaled value.
        /// </summary>
        static Padding m_padding = new Padding(5, 3, 5, 2);
        static int m_nLineSpace = 3;

        private ContextMenuStrip contextMenuStrip1;
        private IContainer components;
        private ToolStripMenuItem ToolStripMenuItem_copy;
        private ToolStripMenuItem ToolStripMenuItem_goItem;
        /// <summary>
        /// Lower bound for the height computed in the Text setter, so short content still gets a
        /// card of at least this height.
        /// </summary>
        static int c_miniHeight = 60;
        /// <summary>
        /// Height of the footer strip, measured up from the bottom, that holds the dashed rule,
        /// creator and date.
        /// </summary>
        public static int m_heightTimer = 28;

        private CRetTeamCompItem m_cTimeAxisItem;
        private PictureBox m_pictureBox;


        /// <summary>
        /// Because every wrapped line is a contiguous piece of the content, joining them returns
        /// the full content. For example, "abcdef" wrapped as "abcd" and "ef" reads back as
        /// "abcdef". Null or empty content gives an empty list, so the getter returns "".
        /// </summary>
        public override string Text
        {
            get
            {
                return (string.Concat(m_listText));
            }
            set
            {
                // A Graphics is created only to measure text; it is disposed after the last
                // measurement below.
                Graphics g = CreateGraphics();

                int nStart = 0;
                int nCount;
                int nLinesFitted;

                m_listText.Clear();
                string filterText = (string.IsNullOrEmpty(value) ? "" : value);
                while (nStart < filterText.Length)
                {
                    string text = filterText.Substring(nStart, filterText.Length - nStart);
                    // The box is as wide as the text area (control width minus paddings and the
                    // avatar column) and only one line tall: the font height rounded up plus one.
                    // MeasureString therefore reports just the characters that fit on the first
                    // line.
                    Size size = new Size(Width - EditorLineControl.m_padding.Left - EditorLineControl.m_padding.Right - m_leftEdgeWidth - CLineSearch.m_paddingText.Left - CLineSearch.m_paddingText.Right, (int)Math.Ceiling(m_fontText.GetHeight()) + 1);

                    // nCount receives how many leading characters of the remaining text fit in
                    // that one-line box.
                    g.MeasureString(text, m_fontText, size, StringFormat.GenericTypographic, out nCount, out nLinesFitted);
                    // A line too narrow for one character still takes one, so the wrap always ends.
                    if (nCount < 1) nCount = 1;

                    string stext = filterText.Substring(nStart, nCount);
                    m_listText.Add(stext);


                    // The next line starts at the first unconsumed character, so every character
                    // lands in exactly one line and the loop ends when the content is used up.
                    nStart += nCount;
                }

                // The classify name is measured at a width of 15, and its height serves as a lower
                // bound for the text block height.
                SizeF sizeType = g.MeasureString(m_classifyName, Font, 15);
                g.Dispose();


                // Example: 3 lines with a font height of 16 and line spacing of 3 give 3 * (16 +
                // 3) = 57 pixels for the text block.
                float nHeight = m_listText.Count * (m_fontText.Height + m_nLineSpace);
                nHeight = sizeType.Height > nHeight ? (int)sizeType.Height : nHeight;
                // Total height is the top paddings, a scaled gap of 10, the text block, the bottom
                // paddings and the footer height m_altTimeHeight, minus 6.
                float nNewHeight = EditorLineControl.m_padding.Top + CLineSearch.m_paddingText.Top + CWidgetScale.getScale(10)//头像-内容
                                   + nHeight
                                   + EditorLineControl.m_padding.Bottom
                                   + m_altTimeHeight
                                   + CLineSearch.m_paddingText.Bottom
                                   - 6
                    ;

                // Short content is raised to c_miniHeight; otherwise the computed height is
                // truncated to an integer.
                Height = nNewHeight < c_miniHeight ? c_miniHeight : (int)nNewHeight;
            }
        }

        /// <summary>
        /// Must run before the control is first painted, because OnPaint reads names and the
        /// creation time from the stored item. The control's width should already be final, since
        /// the Text assignment at the end wraps the content against it.
        /// </summary>
        public void setData(CRetTeamCompItem cTimeAxisItem)
        {
            m_id = cTimeAxisItem.cId;
            m_cTimeAxisItem = cTimeAxisItem;


            string sAvatarUrl = cTimeAxisItem.userAvatar;
            // A user found in the group model overrides the avatar URL carried on the item itself.
            CRetTeamUsersItem user = ModelData.modelGroupData.getUserById(cTimeAxisItem.userId);
            if (user != null) sAvatarUrl = user.detail.userAvatar;


            if (string.IsNullOrEmpty(sAvatarUrl))
            {
                m_pictureBox.BackgroundImage = Resource1.userInfo_default;
            }
            else
            {
                try
                {
                    // Avatars are cached under the serialization path in group/logo, keyed by the
                    // last segment of the URL.
                    string sUserLogoPath = CSerialize.getPath() + "/group/logo/";
                    int nIndex = sAvatarUrl.LastIndexOf("/");
                    if (nIndex < 0)
                    {
                        nIndex = sAvatarUrl.LastIndexOf("\\");

                    }

                    // The file name is the part after the last '/' (or '\' if there is none), e.g.
                    // "a/b/c.png" gives "c.png". With no separator, or one only at position 0,
                    // nothing is loaded and the picture box keeps its current image.
                    if (nIndex > 0)
                    {
                        string sImgName = sAvatarUrl.Substring(nIndex + 1);
                        //如果缓存图片不存在，则从服务端下载
                        sUserLogoPath = sUserLogoPath + sImgName;

                        // A missing cache file is downloaded, with the name passed without its
                        // extension. Names with no dot after position 0 are not downloaded, so the
                        // open below throws and the catch keeps the current image.
                        if (!System.IO.File.Exists(sUserLogoPath))
                        {
                            int nNewIndex = sImgName.LastIndexOf(".");
                            if (nNewIndex > 0)
                            {
                                string fileName = sImgName.Substring(0, nNewIndex);
                                CHttp.SaveImageFromWeb(sAvatarUrl, CSerialize.getPath() + "/group/logo/", fileName);
                            }
                        }
                        // Any failure in download, open or decode is swallowed by the empty catch,
                        // and the picture box keeps the image it had.
                        var stream = System.IO.File.Open(sUserLogoPath, System.IO.FileMode.Open);
                        Image img = Image.FromStream(stream);

                        // The avatar is cut to an ellipse spanning the whole image before display.
                        Image image = CDraw.CutEllipse(img, new Rectangle(Point.Empty, img.Size), img.Size);
                        m_pictureBox.BackgroundImage = image;
                        stream.Close();

                    }

                }
                catch { }
            }


            // Assigning Text rewraps the content into m_listText and recomputes Height.
            Text = cTimeAxisItem.content;
        }

        static int m_leftEdgeWidth = 30;
        static int m_altTimeHeight = 42;  //50 -》  12 + 18+2+10

        /// <summary>
        /// Replaces the static metrics with their scaled values. It runs from the static
        /// constructor, before any instance computes layout with these fields.
        /// </summary>
        public static void scaleOnce()
        {
            m_padding = CWidgetScale.getScale(m_padding);
            m_nLineSpace = CWidgetScale.getScale(m_nLineSpace);
            c_miniHeight = CWidgetScale.getScale(c_miniHeight);
            m_leftEdgeWidth = CWidgetScale.getScale(m_leftEdgeWidth);
            m_altTimeHeight = CWidgetScale.getScale(m_altTimeHeight);
        }
        /// <summary>
        /// The index into this table is the action type: the text is drawn inside the tag and the
        /// color fills it. m_actionType defaults to 4, which selects the fifth entry.
        /// </summary>
        public static List<Tuple<string, Color>> ms_listType = new List<Tuple<string, Color>>();

        static GroupCompLineControl()
        {
            ms_listType.Add(new Tuple<string, Color>("全部", Color.Green));
            ms_listType.Add(new Tuple<string, Color>("新增", Color.FromArgb(-13664811)));
            ms_listType.Add(new Tuple<string, Color>("修改", Color.FromArgb(-1871604)));
            ms_listType.Add(new Tuple<string, Color>("删除", Color.FromArgb(-3790333)));
            ms_listType.Add(new Tuple<string, Color>("已完成", Color.FromArgb(-11751116)));
            ms_listType.Add(new Tuple<string, Color>("非内容", Color.FromArgb(-9539986)));
            scaleOnce();
        }

        /// <summary>
        /// Builds the context menu, applies transparent styling, forwards mouse events and adds the
        /// avatar box.
        /// </summary>
        public GroupCompLineControl()
        {
            this.InitializeComponent();

            // The fonts and colors are static, so only the first instance creates them and every
            // later instance shares them.
            if (m_fontDate == null)
            {
                m_fontDate = new Font("Arilal", CWidgetScale.getScale(11), FontStyle.Regular, GraphicsUnit.Pixel);
                m_fontText = new Font("Arilal", CWidgetScale.getScale(12), FontStyle.Regular, GraphicsUnit.Pixel);
                m_fontTextInvalid = new Font("Arilal", CWidgetScale.getScale(12), FontStyle.Strikeout, GraphicsUnit.Pixel);
                m_fontType = new Font("Arilal", CWidgetScale.getScale(11), FontStyle.Regular, GraphicsUnit.Pixel);
                m_ColorDate = Color.FromArgb(-13421773);
                m_ColorHLine = Color.FromArgb(-6184543);
            }


            Padding = new Padding(0);
            Margin = new Padding(0);
            BackColor = Color.Transparent;
            ContextMenuStrip = contextMenuStrip1;

            // Mouse down, up and move on the card go to the main form's center panel handlers.
            MouseDown += FormFactory.getMainForm().panelCenter_MouseDown;
            MouseUp += FormFactory.getMainForm().panelCenter_MouseUp;
            MouseMove += FormFactory.getMainForm().panelCenter_MouseMove;
            m_pictureBox = new PictureBox();

            m_pictureBox.BackgroundImage = Resource1.userInfo_default;
            m_pictureBox.BackgroundImageLayout = ImageLayout.Stretch;
            m_pictureBox.Location = new Point(m_padding.Left + 10, EditorLineControl.m_padding.Top + 5);
            m_pictureBox.Name = "pictureBox1";
            // The avatar is a square 7 pixels narrower than the avatar column, e.g. 23x23 when
            // scaling leaves the column at 30.
            m_pictureBox.Size = new Size(m_leftEdgeWidth - 7, m_leftEdgeWidth - 7);
            m_pictureBox.TabStop = false;

            this.Controls.Add(m_pictureBox);
        }
        static Font m_fontDate = null;
        public static Font m_fontText;
        static Font m_fontTextInvalid;
        static Font m_fontType;
        static Color m_ColorDate;
        static Color m_ColorHLine;

        private void ctr_Load(object sender, EventArgs e)
        {
            Text = "这里显示单条内容，全部的内容，如果显示不完，就无限往下即可，只显示内容不显示提醒时间";
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting order: the shadow and background, the completer row, the action tag, the
            // content lines, then the dashed footer rule with creator and date.
            Graphics g = e.Graphics;

            g.SmoothingMode = SmoothingMode.HighQuality;

            CDraw.drawShadow(new Rectangle(EditorLineControl.m_padding.Left, EditorLineControl.m_padding.Top, Width - EditorLineControl.m_padding.Left - EditorLineControl.m_padding.Right, Height - EditorLineControl.m_padding.Top - EditorLineControl.m_padding.Bottom), g, 5);
            Color fore = Color.FromArgb(158, 157, 155);
            // The width of this label is measured once and used as the offset after both the
            // completer label and the creator label.
            SizeF dtype = g.MeasureString("建立人:", m_fontDate, 1000, StringFormat.GenericTypographic);
            int date_with = (int)Math.Ceiling(dtype.Width);

            g.FillRectangle(new SolidBrush(GroupEditorLineControl.mc_backColorText), new Rectangle(m_padding.Left, m_padding.Top , this.Width - (m_padding.Left + m_padding.Right), Height - (m_padding.Top + m_padding.Bottom)));
            //组->完成人
            int nY = EditorLineControl.m_padding.Top + CLineSearch.m_paddingText.Top;
            SolidBrush brush = new SolidBrush(fore);
            // Header text starts right after the avatar column.
            int nX = EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left;
            g.DrawString("完成人:", m_fontDate, brush, nX, nY + CWidgetScale.getScale(2));
            nX += date_with;//-》不靠右靠左

            g.DrawString(m_cTimeAxisItem.userRealName, m_fontDate, brush, nX, nY + CWidgetScale.getScale(2));

            //完成
            SizeF size = g.MeasureString(ms_listType[m_actionType].Item1, m_fontDate);
            float wn = size.Width;
            int wi = CWidgetScale.getScale(50);
            // The tag box sits at a fixed scaled x of 235, 50 wide and 18 high, starting 3 above
            // the header row. Its text is centered horizontally: a label 30 wide in a 50-wide box
            // starts at 235 + 10.
            g.FillRectangle(new SolidBrush(ms_listType[m_actionType].Item2), CWidgetScale.getScale(235), nY - CWidgetScale.getScale(3), wi, CWidgetScale.getScale(18));
            SolidBrush brushWhite = new SolidBrush(Color.White);
            g.DrawString(ms_listType[m_actionType].Item1, m_fontDate, brushWhite, CWidgetScale.getScale(235) + (wi - wn) / 2, nY + 2);
            //内容区域
            Font wFontI = (m_actionType == 3) ? m_fontTextInvalid : m_fontText;


            int nToalCharCount = 0;
            int nLineStartY = EditorLineControl.m_padding.Top + CLineSearch.m_paddingText.Top + CWidgetScale.getScale(20);
            for (int i = 0; i < m_listText.Count(); i++)
            {
                int nCharCount = m_listText[i].Count();

                float xOffset = 0f;
                if (m_diff != null)
                {


                    CTimeAxisLogDrawText cTimeAxisLogDrawTextLast = null;
                    foreach (CTimeAxisLogDrawText cTimeAxisLogDrawText in m_diff.listItems[i])
                    {
                        if (cTimeAxisLogDrawTextLast != null)
                        {
                            int nLastEnd = cTimeAxisLogDrawTextLast.nStart + cTimeAxisLogDrawTextLast.nLen;
                            int nDrawCount = cTimeAxisLogDrawText.nStart - nLastEnd;
                            if (nDrawCount > 0)
                            {
                                string sDrawText = m_listText[i].Substring(nLastEnd, nDrawCount);
                                SizeF sz = g.MeasureString(sDrawText, m_fontText, new Size(this.Width, this.Height), StringFormat.GenericTypographic);
                                g.DrawString(sDrawText, m_fontText, new SolidBrush(cTimeAxisLogDrawText.color), new RectangleF(EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left + xOffset, nLineStartY + (m_fontText.Height + m_nLineSpace) * i, this.Width, this.Height), StringFormat.GenericTypographic);
                                xOffset += sz.Width;
                            }
                        }
                        else
                        {
                            string s = m_listText[i].Substring(0, cTimeAxisLogDrawText.nStart);
                            SizeF sz = g.MeasureString(s, m_fontText, new Size(this.Width, this.Height), StringFormat.GenericTypographic);
                            g.DrawString(s, wFontI, new SolidBrush(this.ForeColor), new RectangleF(EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left + xOffset, nLineStartY + (m_fontText.Height + m_nLineSpace) * i, this.Width, this.Height), StringFormat.GenericTypographic);
                            xOffset += sz.Width;
                        }
                        string sDraw = m_listText[i].Substring(cTimeAxisLogDrawText.nStart, cTimeAxisLogDrawText.nLen);

                        SizeF sizeL = g.MeasureString(sDraw, m_fontText, new Size(this.Width, this.Height), StringFormat.GenericTypographic);
                        g.DrawString(sDraw, cTimeAxisLogDrawText.font, new SolidBrush(cTimeAxisLogDrawText.color), new RectangleF(EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left + xOffset, nLineStartY + (m_fontText.Height + m_nLineSpace) * i, this.Width, this.Height), StringFormat.GenericTypographic);
                        xOffset += sizeL.Width;
                        cTimeAxisLogDrawTextLast = cTimeAxisLogDrawText;
                    }
                    if (cTimeAxisLogDrawTextLast != null)
                    {
                        int nLastEnd = cTimeAxisLogDrawTextLast.nStart + cTimeAxisLogDrawTextLast.nLen;
                        int nDrawCount = m_listText[i].Length - nLastEnd;
                        if (nDrawCount > 0)
                        {
                            string sDrawText = m_listText[i].Substring(nLastEnd, nDrawCount);
                            SizeF sz = g.MeasureString(sDrawText, m_fontText, new Size(this.Width, this.Height), StringFormat.GenericTypographic);
                            g.DrawString(sDrawText, m_fontText, new SolidBrush(this.ForeColor), new RectangleF(EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left + xOffset, nLineStartY + (m_fontText.Height + m_nLineSpace) * i, this.Width, this.Height), StringFormat.GenericTypographic);
                            xOffset += sz.Width;
                        }
                    }

                    nToalCharCount += nCharCount;
                }
                // Without diff segments for this line, the whole line is drawn in one call with
                // the chosen font and the editor text color.
                if (m_diff == null || m_diff.listItems[i] == null || m_diff.listItems[i].Count() == 0)
                {
                    g.DrawString(m_listText[i], wFontI, new SolidBrush(EditorLineControl.m_colorText), new RectangleF(EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left, nLineStartY + (m_fontText.Height + m_nLineSpace) * i, this.Width, this.Height), StringFormat.GenericTypographic);
                }

            }

            {
                // The dashed rule sits m_heightTimer above the bottom padding, at the top of the
                // footer strip.
                Point pointLine = new Point(m_padding.Left, Height - m_padding.Bottom- m_heightTimer);
                {
                    Pen pen = new Pen(fore, 1);
                    pen.DashStyle = DashStyle.Dash;
                    pen.DashPattern = new float[] { 5, 3 };
                    {
                        int n = CWidgetScale.getScale(10);
                        // The rule is inset by a scaled 10 from the padding at each end.
                        g.DrawLine(pen, pointLine + new Size(n, 0), new Point(Width - m_padding.Right - n, pointLine.Y));

                        //组创建人
                        nY = Height - m_heightTimer;
                        // Footer text starts 5 scaled pixels below the top of the footer strip.
                        nY += CWidgetScale.getScale(5);
                        nX = EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left;

                        g.DrawString("建立人:", m_fontDate, brush,  nX, nY + CWidgetScale.getScale(2));
                        nX += date_with;//-》不靠右靠左

                        g.DrawString(m_cTimeAxisItem.createUserRealName, m_fontDate, brush, nX, nY + CWidgetScale.getScale(2));
                        // The creator name gets a fixed scaled slot of 54 before the date label,
                        // whatever its measured width.
                        nX += CWidgetScale.getScale(54);
                        //建立时间
                        nY += CWidgetScale.getScale(2);
                        g.DrawString("建立时间:", m_fontDate, brush, nX, nY);
                        // date_with is reused to hold this label's width, so the date starts right
                        // after it plus 3 pixels.
                        date_with = (int)Math.Ceiling(g.MeasureString("建立时间:", m_fontDate, 1000, StringFormat.GenericTypographic).Width);
                        nX += date_with;//-》不靠右靠左
                        g.DrawString(CCommon.altDtFormate(m_cTimeAxisItem.createTime,  CCommon.EN_DateType.yMd), m_fontDate, brush, nX + 3, nY);
                    }
                }
            }
        }
        [DllImport("gdi32.dll")]
        public static extern int SetTextCharacterExtra(IntPtr hdc, int nCharExtra);


       void DrawStringExtra(Graphics g, int nCharExtra, Action<Graphics> action)
        {
            IntPtr hdc = g.GetHdc();
            SetTextCharacterExtra(hdc, nCharExtra);
            try
            {
                using (Graphics g1 = Graphics.FromHdc(hdc))
                {
                    action(g1);
                }
            }
            finally
            {
                SetTextCharacterExtra(hdc, 0);
                g.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Builds the context menu with copy and locate items wired to the click handlers below;
        /// the constructor then attaches it as this control's ContextMenuStrip.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItem_copy = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_goItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_copy,
            this.ToolStripMenuItem_goItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 70);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // ToolStripMenuItem_copy
            // 
            this.ToolStripMenuItem_copy.Name = "ToolStripMenuItem_copy";
            this.ToolStripMenuItem_copy.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_copy.Text = "复制";
            this.ToolStripMenuItem_copy.Click += new System.EventHandler(this.ToolStripMenuItem_copy_Click);
            // 
            // ToolStripMenuItem_goItem
            // 
            this.ToolStripMenuItem_goItem.Name = "ToolStripMenuItem_goItem";
            this.ToolStripMenuItem_goItem.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItem_goItem.Text = "定位";
            this.ToolStripMenuItem_goItem.Click += new System.EventHandler(this.ToolStripMenuItem_goItem_Click);
            // 
            // LabelLogLineControl
            // 
            this.Name = "LabelLogLineControl";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void ToolStripMenuItem_copy_Click(object sender, EventArgs e)
        {
            // Copies the full content joined from the wrapped lines, not only the part visible on
            // screen.
            Clipboard.SetText(Text);
        }

        private void ToolStripMenuItem_goItem_Click(object sender, EventArgs e)
        {
            // Asks the group control to scroll to the editor line that has this item's id.
            FormFactory.s_GroupControl.goEditorLine(m_id);
        }
        private class CTimeAxisLogDiff
        {
            public string oldContent;
            public Dictionary<int, CTimeAxisDiffItem> dicItems;
            public List<List<CTimeAxisLogDrawText>> listItems;
            public static CTimeAxisLogDiff toLogDiff(CTimeAxisDiff cTimeAxisDiff, GroupLogLineControl labelLogLine)
            {
                CTimeAxisLogDiff cTimeAxisLogDiff = null;
                if (cTimeAxisDiff != null && cTimeAxisDiff.diffItems != null)
                {
                    cTimeAxisLogDiff = new CTimeAxisLogDiff();
                    cTimeAxisLogDiff.oldContent = cTimeAxisDiff.oldContent;
                    cTimeAxisLogDiff.dicItems = new Dictionary<int, CTimeAxisDiffItem>();
                    foreach (CTimeAxisDiffItem cTimeAxisDiffItem in cTimeAxisDiff.diffItems)
                    {
                        if (!cTimeAxisLogDiff.dicItems.ContainsKey(cTimeAxisDiffItem.diffStartIndex))
                        {
                            cTimeAxisLogDiff.dicItems.Add(cTimeAxisDiffItem.diffStartIndex, cTimeAxisDiffItem);
                        }
                    }

                    cTimeAxisLogDiff.listItems = new List<List<CTimeAxisLogDrawText>>();
                }

                return cTimeAxisLogDiff;
            }

        }
        private class CTimeAxisLogDrawText
        {
            public int nStart;
            public int nLen;
            public Color color;
            public Font font;
        }


        /// <summary>
        /// Runs each time the menu opens, so the locate item is enabled only while the group model
        /// still returns an editor line for a non-empty m_id.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            bool bFind = false;
            if (!string.IsNullOrEmpty(m_id))
            {
                CRetTeamAltContentItemDetail editorLine = ModelData.modelGroupData.getEditorLine(m_id);
                if (editorLine != null)
                {
                    bFind = true;
                }

            }
            if (bFind)
            {
                ToolStripMenuItem_goItem.Enabled = true;
            }
            else
            {
                ToolStripMenuItem_goItem.Enabled = false;
            }
        }
    }
}
