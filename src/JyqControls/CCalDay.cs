/*
 * Draws a Monday-first month grid of day numbers inside the CCalendar host and handles its clicks,
 * wheel steps and the time-entry strip along the bottom. The constructor builds that strip (three
 * hour/minute/second text boxes and three buttons) hidden on the host, and init later sizes the
 * host and shows the strip. paint and mouseDown use the same layout arithmetic: padding, the
 * host's title height, the weekday header height and a column width measured from "周一". That
 * shared arithmetic is what lets clicks land on the drawn cells. setData loads the displayed month
 * and selected day, while text-box edits and button clicks write to cal.dtMonthStart or raise
 * events on the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    internal class CCalDay : ICalenderDraw
    {
        /// <summary>
        /// First day of the displayed month, keeping the time of day passed to setData. paint and
        /// mouseDown compute the grid offset from it.
        /// </summary>
        public DateTime m_dtMonthStart;
        /// <summary>
        /// First day of the month current at construction, at midnight. mouseWheel never moves the
        /// view before it.
        /// </summary>
        DateTime dtMonthMin;
        public int c_nLineHeight;
        /// <summary>
        /// Height of the bottom strip itself. init reserves c_heightPanelBottomWithSpace, so 5
        /// extra pixels separate the strip from the grid.
        /// </summary>
        public static int c_heightPanelBottom = 30;
        public static int c_heightPanelBottomWithSpace = 35;
        public static Color c_colorButtonBorder = Color.FromArgb(234, 234, 234);//边框颜色
        /// <summary>
        /// When 1, paint draws a second text line under each day number.
        /// </summary>
        public int m_type;
        int c_nWeekHeight;
        int c_nWeekDisX;
        Padding m_padding;
        /// <summary>
        /// Selected day of the month, 1-based; paint highlights it only when it is above 0.
        /// </summary>
        public int sel;
        /// <summary>
        /// Extra width added to the measured "周一" text to form one column.
        /// </summary>
        int m_nDayPaddingWid;
        public Panel m_panelBottom;
        CCalendar cal;
        List<TextBox> listTextBox;
        List<Button> listButton;
        public CCalDay(CCalendar calIn)
        {
            dtMonthMin = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01"));
            c_nLineHeight = 15;
            c_nWeekHeight = 20;
            c_nWeekDisX = 1;
            m_padding = new Padding(10, 5, 10, 0);
            m_nDayPaddingWid = 10;

            listTextBox = new List<TextBox>();
            listButton = new List<Button>();

            cal = calIn;
            Font font = new Font("Arial", cal.Font.SizeInPoints + 2, FontStyle.Bold, GraphicsUnit.Pixel);
            // Sizes for the text boxes [0], colon labels [1] and buttons [2]. Traced layout: the
            // boxes sit at x 3, 41 and 79, the colons at 28 and 66, and the buttons at 107, 155
            // and 203.
            var TXTWid = new Size[] { new Size(25, 30), new Size(15, 25), new Size(45, 25) };
            int xStart = 3;
            m_panelBottom = new Panel();
            m_panelBottom.Height = c_heightPanelBottom;
            TextBox tB;
            Label lab;
            tB = new TextBox();
            tB.Location = new Point(xStart, 3);
            tB.Size = TXTWid[0];
            tB.TextAlign = HorizontalAlignment.Center;
            listTextBox.Add(tB);
            m_panelBottom.Controls.Add(tB);
            xStart += TXTWid[0].Width;

            lab = new Label();
            lab.Text = ":";
            lab.Font = font;
            lab.TextAlign = ContentAlignment.MiddleCenter;
            lab.Location = new Point(xStart, 0);
            lab.Size = TXTWid[1];
            m_panelBottom.Controls.Add(lab);
            // The -2 makes the colon label overlap the next box slightly.
            xStart += TXTWid[1].Width - 2;
            tB = new TextBox();
            tB.Location = new Point(xStart, 3);
            tB.Size = TXTWid[0];
            tB.TextAlign = HorizontalAlignment.Center;
            listTextBox.Add(tB);
            m_panelBottom.Controls.Add(tB);
            xStart += TXTWid[0].Width;

            lab = new Label();
            lab.Text = ":";
            lab.Font = font;
            lab.TextAlign = ContentAlignment.MiddleCenter;
            lab.Location = new Point(xStart, 0);
            lab.Size = TXTWid[1];
            m_panelBottom.Controls.Add(lab);
            xStart += TXTWid[1].Width - 2;
            tB = new TextBox();
            tB.Location = new Point(xStart, 3);
            tB.Size = TXTWid[0];
            tB.TextAlign = HorizontalAlignment.Center;
            listTextBox.Add(tB);
            m_panelBottom.Controls.Add(tB);
            xStart += TXTWid[0].Width + 3;

            foreach (var item in listTextBox)
            {
                item.BringToFront();
                item.TextChanged += item_TextChanged;
                item.MouseDown += new MouseEventHandler(item_MouseDown);
            }

            Button butt;
            for (int i = 0; i < 3; i++)
            {
                butt = new Button();
                butt.Text = "清空";
                butt.Cursor = Cursors.Hand;
                butt.TextAlign = ContentAlignment.MiddleCenter;
                butt.Location = new Point(xStart, 0);
                butt.Size = TXTWid[2];

                butt.FlatStyle = FlatStyle.Flat;
                butt.FlatAppearance.BorderSize = 1;
                butt.FlatAppearance.BorderColor = c_colorButtonBorder;

                listButton.Add(butt);
                m_panelBottom.Controls.Add(butt);
                xStart += TXTWid[2].Width + 3;

                butt.Click += buttons_Click;
            }
            // buttons_Click dispatches on the index in listButton, so the order clear, today,
            // confirm must match its switch.
            listButton[1].Text = "今天";
            listButton[2].Text = "确认";

            // Stays hidden until init positions and shows it.
            m_panelBottom.Hide();
            cal.Controls.Add(m_panelBottom);
        }

        public void setData(DateTime dt)
        {
            // Formatting with day 01 and parsing back moves to the month's first day but keeps the
            // time. For example, day 17 at 14:05:09 gives day 1 at 14:05:09 and sel 17.
            m_dtMonthStart = DateTime.Parse(dt.ToString("yyyy-MM-01 HH:mm:ss"));
            sel = dt.Day;

            string[] str = new string[3];
            str[0] = m_dtMonthStart.Hour.ToString();
            str[1] = m_dtMonthStart.Minute.ToString();
            str[2] = m_dtMonthStart.Second.ToString();
            for (int i = 0; i < str.Count(); i++)
            {
                // The handler is detached so this programmatic fill does not run item_TextChanged
                // and write back to cal.dtMonthStart.
                listTextBox[i].TextChanged -= item_TextChanged;
                listTextBox[i].Text = str[i];
                listTextBox[i].TextChanged += item_TextChanged;
            }
        }

        //点击时的操作
        public void mouseDown()
        {
            Point p = cal.PointToClient(Control.MousePosition);

            // y is measured from the top of the day grid. Negative values fall in the weekday
            // header or above it, and neither changes the selection.
            int y = p.Y - (m_padding.Top + cal.m_nTitleHeight + c_nWeekHeight);
            if (y < -c_nWeekHeight)
            {
                return;
            }

            if (y >= 0)
            {
                Graphics g = cal.CreateGraphics();
                SizeF sz = g.MeasureString("周一", cal.Font)
                    + new Size(m_nDayPaddingWid, 0);
                g.Dispose();
                // Column index from the click x, using the same pitch (text width + padding + 1)
                // as paint.
                int x = (int)((p.X - m_padding.Left) / (sz.Width + c_nWeekDisX));

                // Cell index = row*7 + column, with the column clamped to 6 for clicks right of
                // the grid. For example, y=32 gives row 2 and x=3 gives cell 17.
                int d = y / c_nLineHeight * 7 + (x > 6 ? 6 : x);

                // Converts DayOfWeek (Sunday=0) to a Monday-first offset: Monday→0, Sunday→6. If
                // the month starts on Wednesday, the offset is 2, so cell 17 selects day 16.
                int startWeek = ((int)m_dtMonthStart.DayOfWeek + 6) % 7;
                int nDayInMonth = DateTime.DaysInMonth(m_dtMonthStart.Year, m_dtMonthStart.Month);

                // Clicks on blank cells before or after the month leave sel unchanged but still
                // repaint.
                if (d >= startWeek && d < startWeek + nDayInMonth)
                {
                    sel = d - startWeek + 1;
                }

                cal.Invalidate();
            }
        }

        public void mouseWheel(int delta)
        {
            // A typical wheel notch of 120 gives one month. Any magnitude under 100 is still
            // forced to one month in its direction.
            int v = delta / 100;
            if (v == 0)
            {
                v = delta < 0 ? -1 : 1;
            }

            DateTime temp = m_dtMonthStart;
            m_dtMonthStart = m_dtMonthStart.AddMonths(v);

            // Clamping to dtMonthMin also resets the time of day to midnight.
            if (dtMonthMin > m_dtMonthStart)
            {
                m_dtMonthStart = dtMonthMin;
            }

            // Repaints only if the month actually changed, for example not when already at the
            // minimum.
            if (m_dtMonthStart != temp)
            {
                cal.Invalidate();
            }
        }

        public void init()
        {
            Graphics g = cal.CreateGraphics();
            SizeF sz = g.MeasureString("周一", cal.Font)
                + new Size(m_nDayPaddingWid, 0);
            g.Dispose();
            // Seven columns of the truncated cell width plus horizontal padding.
            cal.Width = (int)(sz.Width + 1) * 7 + m_padding.Left + m_padding.Right;
            // Six week rows are reserved, enough for any month in a Monday-first grid.
            cal.Height = m_padding.Top + m_padding.Bottom
                + cal.m_nTitleHeight + c_nWeekHeight
                + c_nLineHeight * 6 + c_heightPanelBottomWithSpace;
            cal.clearBottom();

            // Docks the strip to the host's bottom edge at full width.
            m_panelBottom.Location = new Point(0, cal.Height - c_heightPanelBottom);
            m_panelBottom.Width = cal.Width;
            m_panelBottom.BringToFront();
            m_panelBottom.Show();
        }

        public void paint(Graphics g)
        {
            SizeF sz = g.MeasureString("周一", cal.Font)
                + new Size(m_nDayPaddingWid, 0);
            // Column pitch; it must match mouseDown's divisor so clicks map to drawn cells.
            float x = sz.Width + c_nWeekDisX;

            // 绘制周
            string[] strWeek = new string[] { "一", "二", "三", "四", "五", "六", "日" };
            for (int i = 0; i < 7; i++)
            {
                g.DrawString("周" + strWeek[i],
                    cal.Font,
                    new SolidBrush(cal.ForeColor),
                    new PointF(m_padding.Left + i * x + m_nDayPaddingWid / 2,
                        m_padding.Top + cal.m_nTitleHeight));
            }
            int startWeek = ((int)m_dtMonthStart.DayOfWeek + 6) % 7;
            int nDayInMonth = DateTime.DaysInMonth(m_dtMonthStart.Year, m_dtMonthStart.Month);

            if (sel > 0)
            {
                // The selected cell's index is sel + startWeek - 1. Its column is that index mod 7
                // and its row is the index div 7, the inverse of mouseDown's mapping.
                RectangleF rectSel = new RectangleF
                    (m_padding.Left + ((sel + startWeek - 1) % 7) * x,
                    m_padding.Top + cal.m_nTitleHeight + c_nWeekHeight + c_nLineHeight * ((sel + startWeek - 1) / 7),
                    x,
                    c_nLineHeight);
                g.FillRectangle(
                    new SolidBrush(cal.colorSel),
                    rectSel);
            }

            SizeF szDay = g.MeasureString("10", cal.Font);
            for (int i = 0; i < nDayInMonth; i++)
            {
                int tempIndex = i + startWeek;
                // Centers each number using the width of "10". Single-digit days (i < 9) use half
                // that width. Vertically, the text is centered in its row.
                PointF pfBasic = new PointF(m_padding.Left + tempIndex % 7 * x + (x - szDay.Width / (i < 9 ? 2 : 1)) / 2,
                    m_padding.Top + cal.m_nTitleHeight + c_nWeekHeight + c_nLineHeight * (tempIndex / 7) + (c_nLineHeight - szDay.Height) / 2);
                if (m_type == 1)
                {
                    // Lifts the number half a text height so the second line fits in the same
                    // cell.
                    pfBasic += new SizeF(0, -szDay.Height / 2);
                }
                g.DrawString((i + 1).ToString(), cal.Font
                    , new SolidBrush(cal.ForeColor)
                    , pfBasic);

                if (m_type == 1)
                {
                    pfBasic += new SizeF(0, szDay.Height);
                    // The second line is left-aligned in the cell and describes the date i days
                    // after the month start.
                    g.DrawString(CDateTime.getMonOrDay(m_dtMonthStart.AddDays(i))
                        , cal.Font
                        , new SolidBrush(cal.ForeColor)
                        , new PointF(m_padding.Left + tempIndex % 7 * x, pfBasic.Y));
                }
            }
        }

        void item_MouseDown(Object sender, EventArgs arg)
        {
            TextBox txt = (TextBox)sender;
            txt.SelectAll();
        }

        void item_TextChanged(Object sender, EventArgs arg)
        {
            // The box's position in listTextBox selects hour, minute or second.
            int v = listTextBox.IndexOf((TextBox)sender);

            int vtemp = 0;
            bool b;
            switch (v)
            {
                case 0:
                    b = int.TryParse(listTextBox[v].Text, out vtemp);
                    // Non-numeric text empties the box. An out-of-range number drops its last
                    // digit, so typing 25 into the hour box leaves 2. The handler is detached
                    // around this rewrite to avoid re-entry, and the caret is put back at the end.
                    if (!b || vtemp < 0 || vtemp > 23)
                    {
                        listTextBox[v].TextChanged -= item_TextChanged;
                        listTextBox[v].Text = (!b ? string.Empty : (vtemp / 10).ToString());
                        listTextBox[v].SelectionStart = listTextBox[v].Text.Length;
                        listTextBox[v].TextChanged += item_TextChanged;
                        return;
                    }
                    // Adds the difference so only the hour component changes. For example, hour 14
                    // with 9 typed gives AddHours(-5).
                    cal.dtMonthStart = cal.dtMonthStart.AddHours(vtemp - cal.dtMonthStart.Hour);
                    break;
                case 1:
                    b = int.TryParse(listTextBox[v].Text, out vtemp);
                    if (!b || vtemp < 0 || vtemp > 59)
                    {
                        listTextBox[v].TextChanged -= item_TextChanged;
                        listTextBox[v].Text = (!b ? string.Empty : (vtemp / 10).ToString());
                        listTextBox[v].SelectionStart = listTextBox[v].Text.Length;
                        listTextBox[v].TextChanged += item_TextChanged;
                        return;
                    }
                    // Same difference technique for minutes.
                    cal.dtMonthStart = cal.dtMonthStart.AddMinutes(vtemp - cal.dtMonthStart.Minute);
                    break;
                case 2:
                    b = int.TryParse(listTextBox[v].Text, out vtemp);
                    if (!b || vtemp < 0 || vtemp > 59)
                    {
                        listTextBox[v].TextChanged -= item_TextChanged;
                        listTextBox[v].Text = (!b ? string.Empty : (vtemp / 10).ToString());
                        listTextBox[v].SelectionStart = listTextBox[v].Text.Length;
                        listTextBox[v].TextChanged += item_TextChanged;
                        return;
                    }
                    // Same difference technique for seconds.
                    cal.dtMonthStart = cal.dtMonthStart.AddSeconds(vtemp - cal.dtMonthStart.Second);
                    break;
            }
        }

        void buttons_Click(Object sender, EventArgs e)
        {
            int v = listButton.IndexOf((Button)sender);
            DateTime date;
            switch (v)
            {
                case 0:
                    cal.emitEvent(CCalendar.EN_Type.Clear);
                    break;
                case 1:
                    date = DateTime.Now;
                    // Today's date combined with the time already held in cal.dtMonthStart, so the
                    // typed time survives pressing the "今天" button.
                    date = new DateTime(date.Year, date.Month, date.Day,
                        cal.dtMonthStart.Hour, cal.dtMonthStart.Minute, cal.dtMonthStart.Second);
                    cal.dtMonthStart = date;
                    cal.Invalidate();
                    break;
                case 2:
                    cal.emitEvent(CCalendar.EN_Type.Sure);
                    break;
                default:
                    break;
            }
        }
    }
}
