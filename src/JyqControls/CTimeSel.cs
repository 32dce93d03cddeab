/*
 * Grid picker of toggleable cells for choosing several months, days, lunar days or weekdays. The
 * constructor builds 31 labels once. setType clears the selection, sets Height, and lays out and
 * labels only the cells its mode needs while hiding the rest. Clicks toggle a cell's 0-based index
 * in listSelIndex and recolour it. setValue restores a selection from comma-separated 1-based
 * numbers, and getValue returns the selection in that same form. setType wipes the selection, so
 * setValue must come after it.
 */
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace jallaza.project.jyq.JyqControls
{
    class CTimeSel : UserControl
    {
        /// <summary>
        /// Margin between the control's edges and the grid. The cell size is computed from the area
        /// inside it.
        /// </summary>
        private Padding padding = new Padding(10);

        private int m_type;

        List<Label> listLabels = new List<Label>();
        /// <summary>
        /// Holds 0-based label indexes in click order. They are sorted only when getValue runs.
        /// </summary>
        List<int> listSelIndex ;
         
        public CTimeSel():base()
        {
			Width = 260;
			m_selColor = Color.FromArgb(unchecked((int)0xFFE6E3E3));
            BackColor = Color.FromArgb(unchecked((int)0xFFF9F8F7));
			listSelIndex = new List<int>();
            // 31 labels cover the largest mode (days of the month), and every mode reuses them.
            for (int i = 0; i < 31; i++)
			{
				Label label = new Label();
				label.TextAlign = ContentAlignment.MiddleCenter;
				label.Click += new EventHandler(label_Click);
				Controls.Add(label);
				listLabels.Add(label);
			}
            // The control stays collapsed until setType chooses a visible mode.
            Height = 0;
        }

        public string getValue()
        {
            listSelIndex.Sort();
			// The stored indexes are 0-based, so selected indexes {4, 0} become "1,5".
			List<int> list = listSelIndex.ConvertAll<int>(m => m + 1);
			return string.Join(",",list);
        }

		public void setValue(string str)
		{
			// "3,12" selects labels 2 and 11. Items must match the number text exactly, so " 3"
			// matches nothing. An empty string yields one empty item, which deselects every label.
			// str must not be null, because Split is called on it.
			List<string> list = str.Split(',').ToList();
			listSelIndex.Clear();
			for(int ci=0;ci < listLabels.Count();ci++)
			{
				if (list.Contains((ci + 1).ToString()))
				{
					listLabels[ci].BackColor = ModelData.setting.getTitleBackCol();
					listLabels[ci].ForeColor = Color.White;
                    listSelIndex.Add(ci);
                }
				else
				{
					listLabels[ci].ForeColor = ForeColor;
					listLabels[ci].BackColor = BackColor;
				}
			}
		}
        /// <summary>
        /// Resets the selection and every label's colours, hidden labels included.
        /// </summary>
        void clear()
        {
            listSelIndex.Clear();
            foreach (Label label in listLabels)
            {
                label.BackColor = BackColor;
                label.ForeColor = ForeColor;
            }
        }

        public void setType(int nType)//0,隐藏,1月,2天,3农历,4星期
        {
            clear();
            m_type = nType;
            int i = 0;
            int row = 0, col = 0;
            Size size;
            // This is subtracted from each cell, leaving a 5-pixel horizontal and 3-pixel vertical
            // gap between labels.
            Size labelSize = new Size(5, 3);
            switch (m_type)
            {
                case 0:
                    // The labels are not hidden here. The zero height alone keeps them out of
                    // view.
                    Height = 0;
                    break;
                case 1:
                    Height = 80;
                    col = 5;
                    row = 3;
                    // At the default width of 260: (260 - 20) / 5 = 48 and (80 - 20) / 3 = 20,
                    // giving 43x17 labels. The 12 months fill rows of 5, 5 and 2.
                    size = new Size((Width - padding.Left - padding.Right) / col, (Height - padding.Top - padding.Bottom) / row);
                    for (; i < 12; i++)
                    {
                        int x = padding.Left + i % col * size.Width;
                        int y = padding.Top + i / col * size.Height;
                        listLabels[i].Location = new Point(x, y);
                        listLabels[i].Text = string.Format("{0}月", i + 1);
                        listLabels[i].Size = size - labelSize;
                        listLabels[i].Show();
                    }
                    for (; i < listLabels.Count(); i++)
                    {
                        listLabels[i].Hide();
                    }
                    break;
                case 2:
                    Height = 120;
                    col = 7;
                    row = 5;
                    // (260 - 20) / 7 = 34 and (120 - 20) / 5 = 20, giving 29x17 labels. Day 31 (i
                    // = 30) lands in row 4, column 2.
                    size = new Size((Width - padding.Left - padding.Right) / col, (Height - padding.Top - padding.Bottom) / row);
                    for (; i < 31; i++)
                    {
                        int x = padding.Left + i % col * size.Width;
                        int y = padding.Top + i / col * size.Height;
                        listLabels[i].Location = new Point(x, y);
                        listLabels[i].Text = string.Format("{0}", i + 1);
                        listLabels[i].Size = size - labelSize;
                        listLabels[i].Show();
                    }
                    for (; i < listLabels.Count(); i++)
                    {
                        listLabels[i].Hide();
                    }
                    break;
                case 3:
                    Height = 120;
                    col = 7;
                    row = 5;
                    size = new Size((Width - padding.Left - padding.Right) / col, (Height - padding.Top - padding.Bottom) / row);
                    for (; i < 30; i++)
                    {
                        int x = padding.Left + i % col * size.Width;
                        int y = padding.Top + i / col * size.Height;
                        listLabels[i].Location = new Point(x, y);
                        // The first character is chosen by i / 10 and the second by i % 10, e.g. i
                        // = 12 takes index 1 of the first string and index 2 of the second. The
                        // next two lines replace this pairing for cells 19 and 29.
                        string str = String.Format("{0}{1}", "初十廿三"[i / 10], "一二三四五六七八九十"[i % 10]);
                        str = i == 29 ? "三十" : str;
                        str = i == 19 ? "二十" : str;
                        listLabels[i].Text = str;
                        listLabels[i].Size = size - labelSize;
                        listLabels[i].Show();
                    }
                    for (; i < listLabels.Count(); i++)
                    {
                        listLabels[i].Hide();
                    }
                    break;
                case 4:
                    Height = 80;
                    col = 5;
                    row = 2;
                    // 48x30 cells give 43x27 labels. Cells 0–4 fill the first row and cells 5–6
                    // the second.
                    size = new Size((Width - padding.Left - padding.Right) / col, (Height - padding.Top - padding.Bottom) / row);
                    for (; i < 7; i++)
                    {
                        int x = padding.Left + i % col * size.Width;
                        int y = padding.Top + i / col * size.Height;
                        listLabels[i].Location = new Point(x, y);
                        listLabels[i].Text = string.Format("周{0}", "一二三四五六日"[i % 7]);
                        listLabels[i].Size = size - labelSize;
                        listLabels[i].Show();

                    }
                    for (; i < listLabels.Count(); i++)
                    {
                        listLabels[i].Hide();
                    }
                    break;
            }
            Invalidate();
        }

		private Color m_selColor;

		void label_Click(object sender,EventArgs e)
        {
            // The -1 guard covers a sender that is not one of the grid labels.
            int nIndex = listLabels.IndexOf((Label)sender);
            if (nIndex != -1)
            {
                // Each click toggles the cell. Selected cells use the title background colour with
                // white text, and deselected cells take the control's own colours.
                if (!listSelIndex.Contains(nIndex))
                {
                    listSelIndex.Add(nIndex);
                    listLabels[nIndex].BackColor = ModelData.setting.getTitleBackCol();
                    listLabels[nIndex].ForeColor = Color.White;
                }
                else
                {
                    listSelIndex.Remove(nIndex);
                    listLabels[nIndex].ForeColor = ForeColor;
                    listLabels[nIndex].BackColor = BackColor;
                }
            }
        }
    }
}
