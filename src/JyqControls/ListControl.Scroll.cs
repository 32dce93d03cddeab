using jallaza.project.jyq.Models;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public partial class ListControl<T, TCTR> : UserControl where T : class where TCTR : LineControl<T>, new()
    {
        /// <summary>
        /// Moves dataIndex and nDisTop after a scroll, so that the rows laid out from nDisTop
        /// start at the first visible data row. Rows whose bottom went above the top drop off;
        /// a gap above the first row is filled with the rows before it. The top stays at the first
        /// row, and the last row is kept from leaving the top.
        /// </summary>
        private void scrollData()
        {
            if (data == null)
            {
                nDisTop = 0;
                return;
            }
            int nIndexPre = dataIndex;
            while (nDisTop < 0 && dataIndex < data.Count() - 1)
            {
                int h = getDataHeight(dataIndex);
                if (nDisTop + h > 0)
                {
                    break;
                }
                nDisTop += h;
                dataIndex++;
            }
            if (nDisTop < 0 && dataIndex >= data.Count() - 1 && nDisTop + (data.Count() > 0 ? getDataHeight(dataIndex) : 0) <= 0)
            {
                nDisTop = 0;
            }
            while (nDisTop > 0 && dataIndex > 0)
            {
                dataIndex--;
                nDisTop -= getDataHeight(dataIndex);
            }
            if (dataIndex == 0 && nDisTop > 0)
            {
                nDisTop = 0;
            }
            if (dataIndex != nIndexPre)
            {
                setCtrData();
            }
        }

        /// <summary>
        /// Height of a row: the height of the control showing it, or else the height its data is
        /// measured to, through the line height cache for DataLine or the spare line control. A
        /// filler row past the data that has no control counts as 0.
        /// </summary>
        private int getDataHeight(int index)
        {
            TCTR ctr = listCtrLine.Find(m => m.IndexInParent == index);
            if (ctr != null)
            {
                return ctr.Height;
            }
            if (index >= data.Count())
            {
                return 0;
            }
            DataLine line = data[index] as DataLine;
            if (line != null)
            {
                return getHeight(line);
            }
            m_lineNotShow.Width = this.Width;
            m_lineNotShow.setData(data[index]);
            return m_lineNotShow.Height;
        }

        /// <summary>
        /// Adds a row control at height hCurrent bound to dataUse (null for an empty filler row)
        /// with index as its IndexInParent, and returns the height below it. The wheel over a row
        /// scrolls the list.
        /// </summary>
        private int addCtrLine(int hCurrent, T dataUse, int index)
        {
            TCTR ctr = new TCTR();
            ctr.IndexInParent = index;
            ctr.Width = this.Width;
            ctr.Location = new Point(0, hCurrent);
            this.Controls.Add(ctr);
            // Listed before its data is set: a row whose height changes on setData lays the list
            // out again, and that layout must find this row in place.
            listCtrLine.Add(ctr);
            ctr.setData(dataUse);
            ctr.MouseWheel += Ctr_MouseWheel;
            m_labelBottomEdge.BringToFront();
            return hCurrent + ctr.Height;
        }

        /// <summary>
        /// Scrolls so that the row at dataForcusIndex is visible, then puts the caret in it at
        /// dataForcusStart. A focus index before the first row counts as the first row.
        /// </summary>
        public void assureFocusShow()
        {
            if (data == null)
            {
                return;
            }
            if (dataForcusIndex < 0)
            {
                dataForcusIndex = 0;
            }
            if (dataForcusIndex < dataIndex)
            {
                dataIndex = dataForcusIndex;
                nDisTop = 0;
                setCtrData();
            }
            else
            {
                int y = nDisTop;
                for (int i = dataIndex; i <= dataForcusIndex; i++)
                {
                    y += getDataHeight(i);
                }
                assureYShow(y);
            }
            resizeComponents();
            TCTR ctr = listCtrLine.Find(m => m.IndexInParent == dataForcusIndex);
            if (ctr != null)
            {
                ctr.textBox1Select(dataForcusStart > 0 ? dataForcusStart : 0, 0);
            }
        }
    }
}
