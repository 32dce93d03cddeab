/*
 * Shows one group log entry as a card with an avatar, the entry text wrapped to the control width,
 * a dashed separator, the author's name, a timestamp and a coloured action-type badge. setData
 * stores the log item, loads and caches the avatar, and formats the date, then assigns Text. The
 * Text setter splits the text into width-fitted lines in m_listText, sets Height, and rebuilds
 * m_diff, which maps the item's changed ranges onto those wrapped lines. OnPaint draws from
 * m_listText and m_diff, colouring or striking out the changed runs. Fonts, colours and sizes are
 * static and shared; the fonts are created by the first constructor call, so one instance must
 * exist before any text is wrapped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using jallaza.project.jyq.Models;
using System.IO;
using jallaza.project.jyq.Tools;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.JyqControls.group;

namespace jallaza.project.jyq.JyqControls
{
    public class GroupLogLineControl : UserControl
    {
        /// <summary>
        /// Holds a log item's changed ranges, both keyed by absolute start offset and cut into
        /// drawing runs for each wrapped line.
        /// </summary>
        class CTimeAxisLogDiff
        {
            public string oldContent;
            /// <summary>
            /// Keyed by diffStartIndex, and the first item seen for a start offset wins. The break
            /// in toLogDiff assumes entries come in ascending start order.
            /// </summary>
            public Dictionary<int, CTimeAxisDiffItem> dicItems;
            /// <summary>
            /// One list per wrapped line, at the same index as m_listText. Each run's start is
            /// relative to its own line.
            /// </summary>
            public List<List<CTimeAxisLogDrawText>> listItems;
            public static CTimeAxisLogDiff toLogDiff(CTimeAxisDiff cTimeAxisDiff, GroupLogLineControl labelLogLine)
            {
                CTimeAxisLogDiff rlt = null;

                if (cTimeAxisDiff != null && cTimeAxisDiff.diffItems != null)
                {
                    rlt = new CTimeAxisLogDiff();
                    rlt.oldContent = cTimeAxisDiff.oldContent;
                    rlt.dicItems = new Dictionary<int, CTimeAxisDiffItem>();
                    foreach (var v in cTimeAxisDiff.diffItems)
                    {
                        if (!rlt.dicItems.ContainsKey(v.diffStartIndex)) rlt.dicItems.Add(v.diffStartIndex, v);
                    }

                    // drawFont carries over between items. Type 1 resets it to the normal font,
                    // type 2 switches it to strikeout, and any other type reuses whatever the
                    // previous item left.
                    Font drawFont = m_fontText;
                    rlt.listItems = new List<List<CTimeAxisLogDrawText>>();
                    int nOffHang = 0, nOffText, nOffText2, nLenText, nOffLast;
                    // Reads the wrapped lines of the passed control, so it must run after the Text
                    // setter has filled m_listText.
                    for (int i = 0; i < labelLogLine.m_listText.Count(); ++i)
                    {
                        rlt.listItems.Add(new List<CTimeAxisLogDrawText>());
                        nOffText = labelLogLine.m_listText[i].Count();
                        nOffLast = 0;
                        foreach (var v in rlt.dicItems)
                        {
                            // A range starting at or after this line's end means no later range
                            // can touch this line either.
                            if (nOffHang + nOffText <= v.Key) break;
                            // Ranges that end at or before this line's start are skipped.
                            if (nOffHang < v.Key + v.Value.diffLength)
                            {
                                // Gives the start relative to the line, or 0 when the range began
                                // on an earlier line.
                                nOffText2 = nOffHang > v.Key ? 0 : v.Key - nOffHang;
                                // nOffLast keeps runs on one line from overlapping: a run that
                                // starts inside the previous run is pushed to that run's end.
                                if (nOffText2 < nOffLast) nOffText2 = nOffLast;
                                // The end is clipped to the line length, so a range crossing into
                                // the next line contributes only its part on this line here.
                                nLenText = Math.Min(nOffText, v.Key + v.Value.diffLength - nOffHang) - nOffText2;
                                if (nLenText > 0)
                                {
                                    // Type 1 draws yellow-green in the normal font. Type 2 keeps
                                    // the default colour with a struck-out font.
                                    Color drawColor = EditorLineControl.m_colorText;
                                    switch (v.Value.diffType)
                                    {
                                        case 1:
                                            drawColor = Color.YellowGreen;
                                            drawFont = m_fontText;
                                            break;
                                        case 2:
                                            drawFont = m_fontTextInvalid;
                                            break;
                                    }
                                    rlt.listItems[i].Add(new CTimeAxisLogDrawText { nStart = nOffText2, nLen = nLenText, color = drawColor, font = drawFont });
                                    nOffLast = nOffText2 + nLenText;
                                }
                            }
                        }
                        // Advances the absolute offset by this line's length, because wrapped
                        // lines cover the text without gaps.
                        nOffHang += nOffText;
                    }
                }
                return rlt;
            }
        }

        /// <summary>
        /// One coloured or struck-out segment inside a single wrapped line.
        /// </summary>
        class CTimeAxisLogDrawText
        {
            public int nStart;
            public int nLen;
            public Color color;
            public Font font;
        }

        private int m_terminalId;
        /// <summary>
        /// Comes from the item's cId and is the key used to find the matching editor line for the
        /// locate menu.
        /// </summary>
        public string m_id;
        public string m_classifyid;
        /// <summary>
        /// Null when there is no log object. Rebuilt on every Text assignment because its runs
        /// depend on the wrapping.
        /// </summary>
        CTimeAxisLogDiff m_diff;

        /// <summary>
        /// These static sizes are passed through CWidgetScale in scaleOnce before any instance uses
        /// them.
        /// </summary>
        private static Padding m_padding = new Padding(5, 3, 5, 2);
        private static int m_nLineSpace = 3;
        private ContextMenuStrip contextMenuStrip1;
        private IContainer components;
        private ToolStripMenuItem ToolStripMenuItem_copy;
        private string m_date = "2017年4月12日12:52:21";
        private string m_classifyName = "";
        private string m_plateformName = "PC软件";
        private Color m_colorTag = Color.Green;
        private static int c_miniHeight = 40;
        /// <summary>
        /// Used as an index into ms_listType in OnPaint, so it must be between 0 and 5. The value 3
        /// draws the whole text struck out.
        /// </summary>
        private int m_actionType = 3;
        /// <summary>
        /// Wrapped lines in order. Joining them returns the full text, since wrapping only splits
        /// it.
        /// </summary>
        private List<string> m_listText = new List<string>();
        public int actionType
        {
            get { return m_actionType; }
        }
        private ToolStripMenuItem ToolStripMenuItem_goItem;
        private CRetTeamLogItem m_cTimeAxisItem;        
        PictureBox m_pictureBox;

        private static Font m_fontDate = null;
        public static Font m_fontText;
        private static Font m_fontTextInvalid;
        private static Font m_fontType;

        private static Color m_ColorDate;
        private static Color m_ColorHLine;
        /// <summary>
        /// Indexed by action type; each entry gives the badge label and the badge fill colour.
        /// </summary>
        public static List<Tuple<string, Color>> ms_listType;
        private static int m_leftEdgeWidth = 30;
        private static int m_altTimeHeight = 38;
        /// <summary>
        /// Fills the badge table and scales the static layout sizes once per process.
        /// </summary>
        static GroupLogLineControl()
        {
            ms_listType = new List<Tuple<string, Color>>();
            ms_listType.Add(new Tuple<string, Color>("全部", Color.Green));
            ms_listType.Add(new Tuple<string, Color>("新增", Color.FromArgb(-13664811)));
            ms_listType.Add(new Tuple<string, Color>("修改", Color.FromArgb(-1871604)));
            ms_listType.Add(new Tuple<string, Color>("删除", Color.FromArgb(-3790333)));
            ms_listType.Add(new Tuple<string, Color>("已完成", Color.FromArgb(-11751116)));
            ms_listType.Add(new Tuple<string, Color>("非内容", Color.FromArgb(-9539986)));

            scaleOnce();
        }
        /// <summary>
        /// Each call passes the current values through CWidgetScale.getScale again, so calls beyond
        /// the static constructor act on values that are already scaled.
        /// </summary>
        public static void scaleOnce()
        {
            m_padding = CWidgetScale.getScale(m_padding);
            m_nLineSpace = CWidgetScale.getScale(m_nLineSpace);
            c_miniHeight = CWidgetScale.getScale(c_miniHeight);
            m_leftEdgeWidth = CWidgetScale.getScale(m_leftEdgeWidth);
            m_altTimeHeight = CWidgetScale.getScale(m_altTimeHeight);
        }

        public override string Text
        {
            get
            {
                // Joining the wrapped lines gives back the text that was assigned, with null
                // turned into empty.
                return String.Join("", this.m_listText);
            }
            set
            {

                // Wraps the text greedily, sets Height from the line count, then rebuilds m_diff.
                // Wrapping uses Width at the moment of assignment; resizing the control later does
                // not rewrap.
                Graphics g = CreateGraphics();
                int nBegin = 0;
                m_listText.Clear();
                // Null or empty text produces no lines, so Height then comes from the tag height
                // or the minimum.
                string text = string.IsNullOrEmpty(value) ? string.Empty : value;
                while (nBegin < text.Length)
                {

                    int characterCountOnThisLine;
                    int linesFilled;
                    // The layout box is one text line tall and as wide as the text column, so
                    // characterCountOnThisLine is how much fits on the next line.
                    g.MeasureString(text.Substring(nBegin, text.Length - nBegin), m_fontText, new Size(Width - EditorLineControl.m_padding.Left - EditorLineControl.m_padding.Right - m_leftEdgeWidth - CLineSearch.m_paddingText.Left - CLineSearch.m_paddingText.Right, (int)Math.Ceiling(m_fontText.GetHeight()) + 1), StringFormat.GenericTypographic, out characterCountOnThisLine, out linesFilled);
                    // A line too narrow for one character still takes one, so the wrap always ends.
                    if (characterCountOnThisLine < 1) characterCountOnThisLine = 1;

                    m_listText.Add(text.Substring(nBegin, characterCountOnThisLine));

                    nBegin += characterCountOnThisLine;
                }
                // 计算 Height
                SizeF sizeTag = g.MeasureString(m_classifyName, this.Font, 15);
                g.Dispose();
                // Height is lines × (font height + spacing). For example, 3 lines at font height
                // 16 with spacing 3 give 57.
                float dHeight = m_listText.Count * (m_fontText.Height + m_nLineSpace);
                // The text block is never shorter than the measured height of m_classifyName
                // wrapped at width 15.
                dHeight = (sizeTag.Height > dHeight) ? (int)sizeTag.Height : dHeight;
                // Adds the card and text paddings and the footer area that OnPaint reserves for
                // the name, date and badge.
                float dAltHeight = EditorLineControl.m_padding.Top + CLineSearch.m_paddingText.Top + dHeight + EditorLineControl.m_padding.Bottom + m_altTimeHeight + CLineSearch.m_paddingText.Bottom - 6;
                // Height is floored at c_miniHeight, so very short entries keep a fixed minimum
                // card size.
                this.Height = dAltHeight < c_miniHeight ? c_miniHeight : (int)dAltHeight;

                // The diff is built here, after wrapping, because its runs are relative to the new
                // lines. setData stores m_cTimeAxisItem first for this reason.
                if (m_cTimeAxisItem != null && m_cTimeAxisItem.logObj != null)
                {
                    m_diff = CTimeAxisLogDiff.toLogDiff(m_cTimeAxisItem.logObj.toCTimeAxisDiff(), this);
                }
            }
        }

        /// <summary>
        /// Stores the item, sets up the avatar, action type and date, and assigns Text last,
        /// because the Text setter reads m_cTimeAxisItem to build the diff.
        /// </summary>
        public void setData(CRetTeamLogItem cTimeAxisItem)
        {
            m_id = cTimeAxisItem.cId;
            m_cTimeAxisItem = cTimeAxisItem;
            /*头像*/
            string sAvatarUrl = cTimeAxisItem.userAvatar;
            var userItem = ModelData.modelGroupData.getUserById(cTimeAxisItem.userId);
            // When the user is found in the group data, that user's avatar address replaces the
            // one on the log item.
            if (userItem != null) sAvatarUrl = userItem.detail.userAvatar;
            if (!string.IsNullOrEmpty(sAvatarUrl))
            {
                try
                {
                    // Avatars are cached in a local folder under the last path segment of the
                    // address, taken after the last "/" or, failing that, the last "\".
                    var picurl = CSerialize.getPath() + "/group/logo/";
                    int nOff = sAvatarUrl.LastIndexOf("/");
                    if (nOff < 0)
                        nOff = sAvatarUrl.LastIndexOf("\\");
                    var fileName = String.Empty;
                    // With no separator, or one only at position 0, nothing is loaded and the
                    // current avatar stays.
                    if (nOff > 0)
                    {
                        fileName = sAvatarUrl.Substring(nOff + 1);
                        picurl += fileName;
                        // Downloads only when the cached file is missing. The name passed for
                        // saving is the file name without its extension.
                        if (!File.Exists(picurl))
                        {
                            int nOff2 = fileName.LastIndexOf(".");
                            if (nOff2 > 0)
                            {
                                var fileName2 = fileName.Substring(0, nOff2);
                                CHttp.SaveImageFromWeb(sAvatarUrl, CSerialize.getPath() + "/group/logo/", fileName2);
                            }
                        }
                        // The loaded image is cut to an ellipse and then disposed. Only the
                        // cropped copy is kept as the background.
                        var img = Image.FromFile(picurl);
                        var img2 = CDraw.CutEllipse(img, new Rectangle(Point.Empty, img.Size), img.Size);
                        m_pictureBox.BackgroundImage = img2;
                        img.Dispose();
                    }
                }
                catch { }
            }
            else
            {
                // With no avatar address, the built-in default picture is used.
                m_pictureBox.BackgroundImage = Resources.Resource1.userInfo_default;
            }


            m_actionType = cTimeAxisItem.actionType;
            DateTime dt;
            // A parseable time is reformatted with the pattern below; otherwise the raw string is
            // kept for display.
            if (DateTime.TryParse(cTimeAxisItem.logTime, out dt))
            {
                m_date = dt.ToString("yyyy年MM月dd日 HH:mm:ss");
            }
            else
            {
                m_date = cTimeAxisItem.logTime;
            }
            // Cleared so a previous item's runs cannot survive when the new item has no log
            // object.
            m_diff = null;
            // Type 5 shows its log items one per line. Other types show the log object's new
            // content. If neither applies, Text is not reassigned and the previous lines remain.
            if (5 == cTimeAxisItem.actionType)
            {
                Text = string.Join("\n", cTimeAxisItem.logItems);
            }
            else if (cTimeAxisItem.logObj != null)
            {
                Text = cTimeAxisItem.logObj.newContent;
            }
        }
        /// <summary>
        /// The first instance creates the shared fonts and colours. Each instance forwards its
        /// mouse down, up and move events to the main form's centre-panel handlers and adds its own
        /// avatar box.
        /// </summary>
        public GroupLogLineControl()
        {
            InitializeComponent();
            if (m_fontDate == null)
            {
                // Sizes are scaled pixel units, so text size follows CWidgetScale rather than the
                // system DPI setting.
                m_fontDate = new Font("Arilal", CWidgetScale.getScale(11), FontStyle.Regular, GraphicsUnit.Pixel);
                m_fontText = new Font("Arilal", CWidgetScale.getScale(12), FontStyle.Regular, GraphicsUnit.Pixel);
                m_fontTextInvalid = new Font("Arilal", CWidgetScale.getScale(12), FontStyle.Strikeout, GraphicsUnit.Pixel);
                m_fontType = new Font("Arilal", CWidgetScale.getScale(11), FontStyle.Regular, GraphicsUnit.Pixel);
                m_ColorDate = Color.FromArgb(-13421773);
                m_ColorHLine = Color.FromArgb(-6184543);
            }
            base.Padding = new Padding(0);
            base.Margin = new Padding(0);
            
            this.BackColor = Color.Transparent;
            this.ContextMenuStrip = contextMenuStrip1;
            this.MouseDown += FormFactory.getMainForm().panelCenter_MouseDown;
            this.MouseUp += FormFactory.getMainForm().panelCenter_MouseUp;
            this.MouseMove += FormFactory.getMainForm().panelCenter_MouseMove;

            m_pictureBox = new PictureBox();
            m_pictureBox.BackgroundImage = Resources.Resource1.userInfo_default;
            m_pictureBox.BackgroundImageLayout = ImageLayout.Stretch;
            m_pictureBox.Location = new Point(m_padding.Left + 10, EditorLineControl.m_padding.Top + 5);
            m_pictureBox.Name = "pictureBox1";
            // The avatar is square and fits inside the left column, 7 pixels narrower than
            // m_leftEdgeWidth.
            m_pictureBox.Size = new Size(m_leftEdgeWidth - 7, m_leftEdgeWidth - 7);
            m_pictureBox.TabStop = false;
            this.Controls.Add(m_pictureBox);
        }

        private void ctr_Load(object sender, EventArgs e)
        {
            Text = @"这里显示单条内容，全部的内容，如果显示不完，就无限往下即可，只显示内容不显示提醒时间";
        }

        /// <summary>
        /// Paints the card shadow and background, then each wrapped line, then the dashed
        /// separator, author name, date and action badge.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            var img_plateform = Resources.Resource1.plateform_pc;
            CDraw.drawShadow(new Rectangle(EditorLineControl.m_padding.Left, EditorLineControl.m_padding.Top, this.Width - EditorLineControl.m_padding.Left - EditorLineControl.m_padding.Right, this.Height - EditorLineControl.m_padding.Top - EditorLineControl.m_padding.Bottom), g, 5);
            g.FillRectangle(new SolidBrush(GroupEditorLineControl.mc_backColorText), new Rectangle(m_padding.Left, m_padding.Top,
                this.Width - (m_padding.Left + m_padding.Right), this.Height - (m_padding.Top + m_padding.Bottom)));

            int nBeginH = EditorLineControl.m_padding.Top + CLineSearch.m_paddingText.Top;

            // Action type 3 draws plain segments struck out.
            Font fontText = m_actionType == 3 ? m_fontTextInvalid : m_fontText;
            int nOffLineLog = 0;
            for (int i = 0; i < m_listText.Count(); ++i)
            {
                int nOffText = m_listText[i].Count(), nOffText2, nLenText;
                float xAdvanceRun = 0;
                // With a diff, the line is drawn left to right as alternating plain text and runs.
                // xAdvanceRun moves by each segment's measured width so the segments join up.
                if (m_diff != null)
                {
                    CTimeAxisLogDrawText diffText = null;
                    foreach (var v in m_diff.listItems[i])
                    {
                        // Draws the plain gap between the end of the previous run and the start of
                        // this one.
                        if (diffText != null)
                        {
                            nOffText2 = diffText.nStart + diffText.nLen;
                            nLenText = v.nStart - nOffText2;
                            if (nLenText > 0)
                            {
                                var txtOut = m_listText[i].Substring(nOffText2, nLenText);
                                var txtSize = g.MeasureString(txtOut, m_fontText, new Size(this.Width, this.Height), StringFormat.GenericTypographic);
                                g.DrawString(txtOut,
                                     m_fontText,
                                     new SolidBrush(this.ForeColor),
                                     new RectangleF(EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left + xAdvanceRun,
                                     EditorLineControl.m_padding.Top + CLineSearch.m_paddingText.Top + (m_fontText.Height + m_nLineSpace) * i,
                                     this.Width, this.Height), StringFormat.GenericTypographic);
                                xAdvanceRun += txtSize.Width;
                            }
                        }
                        else
                        {
                            // Before the first run, draws the plain text from the line start up to
                            // that run.
                            var txtOut = m_listText[i].Substring(0, v.nStart);
                            var txtSize = g.MeasureString(txtOut, m_fontText, new Size(this.Width, this.Height), StringFormat.GenericTypographic);
                            g.DrawString(txtOut,
                                     fontText,
                                     new SolidBrush(this.ForeColor),
                                     new RectangleF(EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left + xAdvanceRun,
                                     EditorLineControl.m_padding.Top + CLineSearch.m_paddingText.Top + (m_fontText.Height + m_nLineSpace) * i,
                                     this.Width, this.Height), StringFormat.GenericTypographic);
                            xAdvanceRun += txtSize.Width;
                        }
                        // Draws the run in its own font and colour.
                        var txtOut2 = m_listText[i].Substring(v.nStart, v.nLen);
                        var txtSize2 = g.MeasureString(txtOut2, m_fontText, new Size(this.Width, this.Height), StringFormat.GenericTypographic);
                        g.DrawString(txtOut2,
                                     v.font,
                                     new SolidBrush(v.color),
                                     new RectangleF(EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left + xAdvanceRun,
                                     EditorLineControl.m_padding.Top + CLineSearch.m_paddingText.Top + (m_fontText.Height + m_nLineSpace) * i,
                                     this.Width, this.Height), StringFormat.GenericTypographic);
                        xAdvanceRun += txtSize2.Width;
                        diffText = v;
                    }
                    // Draws any plain text after the last run.
                    if (diffText != null)
                    {
                        nOffText2 = diffText.nStart + diffText.nLen;
                        nLenText = m_listText[i].Length - nOffText2;
                        if (nLenText > 0)
                        {
                            var txtOut = m_listText[i].Substring(nOffText2, nLenText);
                            var txtSize = g.MeasureString(txtOut, m_fontText, new Size(this.Width, this.Height), StringFormat.GenericTypographic);
                            g.DrawString(txtOut,
                                 m_fontText,
                                 new SolidBrush(this.ForeColor),
                                 new RectangleF(EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left + xAdvanceRun,
                                 EditorLineControl.m_padding.Top + CLineSearch.m_paddingText.Top + (m_fontText.Height + m_nLineSpace) * i,
                                 this.Width, this.Height), StringFormat.GenericTypographic);
                            xAdvanceRun += txtSize.Width;
                        }
                    }
                    nOffLineLog += nOffText;
                    
                }
                // Lines without runs are drawn whole in one call.
                if (m_diff == null || m_diff.listItems[i] == null || m_diff.listItems[i].Count() == 0)
                {
                    g.DrawString(m_listText[i],
                                 fontText,
                                 new SolidBrush(EditorLineControl.m_colorText),
                                 new RectangleF(EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left,
                                 EditorLineControl.m_padding.Top + CLineSearch.m_paddingText.Top + (m_fontText.Height + m_nLineSpace) * i,
                                 this.Width, this.Height), StringFormat.GenericTypographic);
                }
                
            }

            //绘制虚分割线和时间
            Pen hLinePen = new Pen(Color.FromArgb(198, 197, 195), 1);
            hLinePen.DashStyle = DashStyle.Dash;
            hLinePen.DashPattern = new float[] { 5, 3 };
            // The separator sits m_altTimeHeight above the bottom padding, in the footer area that
            // the Text setter added to Height.
            nBeginH = this.Height - EditorLineControl.m_padding.Bottom - m_altTimeHeight;
            g.DrawLine(hLinePen, new Point(EditorLineControl.m_padding.Left, nBeginH), new Point(this.Width - EditorLineControl.m_padding.Right, nBeginH));

            nBeginH += CWidgetScale.getScale(5);

            Brush brushDate = new SolidBrush(Color.FromArgb(158, 157, 155));
            // The author name goes under the separator, and the date is placed 11 scaled pixels
            // lower.
            g.DrawString(m_cTimeAxisItem.userRealName,
                         m_fontDate,
                         brushDate,
                         EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left,
                         nBeginH + CWidgetScale.getScale(2)
                        );

            nBeginH += CWidgetScale.getScale(11);

            g.DrawString(CCommon.altDtFormate(m_date, CCommon.EN_DateType.yMdHms),
                         m_fontDate,
                         brushDate,
                         EditorLineControl.m_padding.Left + m_leftEdgeWidth + CLineSearch.m_paddingText.Left,
                         nBeginH + CWidgetScale.getScale(4)
                        );


            // The badge is a box 50 scaled pixels wide at x = 235 scaled. Its label is centred by
            // offsetting it (nWidth − fwidth) / 2.
            float fwidth = g.MeasureString(ms_listType[m_actionType].Item1, m_fontDate).Width;
            int nWidth = CWidgetScale.getScale(50);
            g.FillRectangle(new SolidBrush(ms_listType[m_actionType].Item2), CWidgetScale.getScale(235), nBeginH - CWidgetScale.getScale(3), nWidth, CWidgetScale.getScale(18));
            Brush brush = new SolidBrush(Color.White);
            g.DrawString(ms_listType[m_actionType].Item1, m_fontDate, brush, CWidgetScale.getScale(235) + (nWidth - fwidth) / 2, nBeginH + 2);
            
        }


        private void DrawStringExtra(Graphics g, int nCharExtra, Action<Graphics> action)
        {
            IntPtr ptr = g.GetHdc();
            SetTextCharacterExtra(ptr, nCharExtra);
            try
            {
                using (Graphics gOut = Graphics.FromHdc(ptr))
                {
                    action(gOut);
                }
            }
            finally
            {
                SetTextCharacterExtra(ptr, 0);
                g.ReleaseHdc(ptr);
            }
        }

        [DllImport("gdi32.dll")]
        public static extern int SetTextCharacterExtra(IntPtr hdc, int nCharExtra);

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
            // Copies the joined entry text, the same value the Text getter returns.
            Clipboard.SetText(Text);
        }

        private void ToolStripMenuItem_goItem_Click(object sender, EventArgs e)
        {
            // Asks the group view to jump to the editor line whose id matches this entry.
            FormFactory.s_GroupControl.goEditorLine(m_id);
        }

        /// <summary>
        /// Locate is enabled only when the entry has an id and the group data still holds an editor
        /// line with that id.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            bool locate = false;
            if (!string.IsNullOrEmpty(m_id))
            {
                var editorLine = ModelData.modelGroupData.getEditorLine(m_id);
                if (editorLine != null)
                {
                    locate = true;
                }
            }
            if (locate)
                ToolStripMenuItem_goItem.Enabled = true;
            else
                ToolStripMenuItem_goItem.Enabled = false;
        }
    }
}
