/*
 * Shows a long list of T items by binding a reusable pool of TCTR line controls to a sliding
 * window of the data. dataIndex is the data position of the first control, and nDisTop is the
 * pixel Y at which that control is drawn. setData, goTop, goLine and the invalidate calls change
 * these values. They then call setCtrData to reassign controls to slots and resizeComponents to
 * stack the controls top-down, adding more until the visible height is filled. Resizing, the mouse
 * wheel and assureYShow feed the same layout pass, which raises eveScrollbottom when the end of
 * the data is on screen.
 */
using jallaza.project.jyq.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace jallaza.project.jyq.JyqControls
{
    public partial class ListControl<T, TCTR> : UserControl where T : class where TCTR : LineControl<T>, new()
    {
        /// <summary>
        /// The list is kept by reference, not copied. When it is null, the controls are laid out
        /// with null data.
        /// </summary>
        public List<T> data = null;
        /// <summary>
        /// Pixel Y of the first line control. assureYShow lowers it, and the wheel moves it by
        /// Delta/4 in either direction.
        /// </summary>
        protected int nDisTop = 0;
        protected bool m_canResizeComponent = false;

        /// <summary>
        /// After setCtrData, slot i shows data item dataIndex + i. A control with IndexInParent of
        /// -1 is unmatched and gets refilled on the next setCtrData.
        /// </summary>
        protected List<TCTR> listCtrLine = new List<TCTR>();
        protected TCTR m_lineNotShow = new TCTR();
        protected Label m_labelBottomEdge;
        /// <summary>
        /// Size from the previous OnResize, used to tell a width change or growth apart from a
        /// height-only shrink.
        /// </summary>
        private Size m_sizePre = Size.Empty;

        public int dataForcusIndex = 0;
        public int dataForcusStart = 0;//数据头
        public int dataIndex = 0;
        EditorLineControl m_EditorLineControl = new EditorLineControl();
        public ListControl()
        {
            // A transparent strip 10 px high along the bottom edge. assureYShow subtracts its
            // height, so content under it counts as not visible.
            m_labelBottomEdge = new Label();
            m_labelBottomEdge.BackColor = Color.Transparent;
            m_labelBottomEdge.Height = 10;
            m_labelBottomEdge.BringToFront();
            this.Controls.Add(m_labelBottomEdge);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Sets WS_EX_COMPOSITED, so the window and its children are painted together,
                // double-buffered, which reduces flicker while many line controls move.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }
        public void altSkinColor(System.Drawing.Color color)
        {
        }
        public void setData(List<T> dataIn)
        {
            data = dataIn;
            // Clearing every IndexInParent makes setCtrData treat all controls as unmatched, so
            // each one is refilled from the new list.
            for (int i = 0; i < listCtrLine.Count(); i++)
            {
                listCtrLine[i].IndexInParent = -1;
            }

            setCtrData();
            resizeComponents();
        }

        public virtual void orderReverse()
        {
            // Reverses the caller's list in place. nDisTop is left as it is.
            data.Reverse();
            setDataIndex(0);
            setData(data);
        }

        public void setDataIndex(int nI)
        {
            dataIndex = nI;
        }


        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Only a width change or a taller size needs a full layout. A shorter height just
            // moves the bottom strip, because the existing controls already cover the area.
            if (m_sizePre.Width != this.Size.Width || m_sizePre.Height < this.Size.Height)
            {//放大/ sizeChanged
                resize();
            }
            else if (m_sizePre.Height > this.Size.Height)
            {//缩小
                m_labelBottomEdge.Width = this.Width;
                m_labelBottomEdge.Location = new Point(m_labelBottomEdge.Location.X, this.Height - m_labelBottomEdge.Height);
                m_labelBottomEdge.BringToFront();
            }

            m_sizePre = this.Size;
        }

        private void resize()
        {
            // With a width change, reload and then resizeComponents both run, so the layout
            // happens twice.
            if (m_sizePre.Width != this.Size.Width)
            {
                reload();//处理并重置
            }
            resizeComponents();
        }
        public void reload()//不关心高度,重置宽度
        {
            resizeComponents();
        }

        public void goTop()
        {
            nDisTop = 0;
            setDataIndex(0);
            setCtrData();
            resizeComponents();
        }

        public void goLine(int nLine)
        {
            // Out-of-range lines are ignored. A valid line becomes the first control at pixel
            // offset 0.
            if (nLine >= 0 && nLine < data.Count())
            {
                nDisTop = 0;
                dataIndex = nLine;
                dataForcusIndex = nLine;
                setCtrData();
                resizeComponents();
            }
        }

        int getHeight(DataLine line)
        {
            // A height of 0 means not yet measured. The text is measured once with the current
            // content font size on the shared editor control, and the result is cached in
            // line.height.
            if (line.height == 0)
            {
                m_EditorLineControl.setContentFontSize(ModelData.setting.contentFontSize);
                m_EditorLineControl.Text = line.text;
                line.height = m_EditorLineControl.getHeight();
            }
            return line.height;
        }

        int getLineHeight()
        {
            // A new empty DataLine has height 0, so each call measures the default line height
            // again.
            DataLine line = new DataLine();
            return getHeight(line);
        }

        public bool assureYShow(int y)
        {
            bool bNeedRefresh = false;
            // Example: Height 500, strip 10, y 530 gives 500 - 10 - 530 = -40, so nDisTop drops by
            // 40 and y lands right at the strip's top.
            if (this.Height - m_labelBottomEdge.Height - y < 0)//y已经不可见的时候
            {
                nDisTop = nDisTop + this.Height - m_labelBottomEdge.Height - y;
                bNeedRefresh = true;
            }
            return bNeedRefresh;
        }
        //事件驱动,根据滑轮,设置地图
        public void resizeComponents()//触发重置行控件
        {
            // The check is repeated inside the lock because setCtrData clears this flag while it
            // rebuilds listCtrLine.
            if (!m_canResizeComponent)
                return;
            lock (lockResize)
            {
                if (!m_canResizeComponent)
                    return;
                scrollData();
                int hCurrent = this.nDisTop;
                this.SuspendLayout();
                for (int i = 0; i < listCtrLine.Count; i++)
                {
                    listCtrLine[i].Width = this.Width;
                    listCtrLine[i].Location = new Point(0, hCurrent);
                    hCurrent += listCtrLine[i].Height;
                }//现在有的控件显示完,数据溢出
                // Each added control takes the next data index, dataIndex + count. Past the end of
                // the data it gets null data, and with no data at all its index is -1.
                while (hCurrent < this.Height)//控件不够的时候
                {

                    int nLineIndex = listCtrLine.Count;

                    T dataUse = null;
                    int index = -1;
                    if (data != null)
                    {
                        index = this.dataIndex + nLineIndex;
                        if (data.Count() > dataIndex + nLineIndex)
                        {
                            dataUse = data[dataIndex + nLineIndex];
                        }
                    }

                    hCurrent = addCtrLine(hCurrent, dataUse, index);

                }

                m_labelBottomEdge.Width = this.Width;//控件调整完毕
                m_labelBottomEdge.Location = new Point(m_labelBottomEdge.Location.X, this.Height - m_labelBottomEdge.Height);


                this.ResumeLayout(false);

                // Finds the last control bound to real data. hCalculate is the bottom of that
                // control measured from the first control, so adding nDisTop gives its on-screen
                // position.
                int hCalculate = 0;
                int indexInParentCurrent = -1;
                int hCurrentInc = 0;
                foreach (TCTR ctr in listCtrLine)
                {
                    hCurrentInc = hCurrentInc + ctr.Height;
                    if (ctr.IndexInParent >= 0 && !ctr.isDataNull())
                    {
                        hCalculate = hCurrentInc;
                        indexInParentCurrent = ctr.IndexInParent;
                    }
                }
                // The event is raised when no control holds data, or when the final data item is
                // fully above the bottom edge.
                if (indexInParentCurrent == -1
                    || (hCalculate + nDisTop < this.Height
                        && indexInParentCurrent == data.Count() - 1))//所有行都是顶行被淘汰 顶行自己的高度太大/缩到最后一行
                {//滚动条拉到底/滚动条回到顶部
                    if (eveScrollbottom != null)
                    {
                        eveScrollbottom();
                    }
                }
            }
        }

        public void invalidLine(int index)
        {
            // Converts the data index to a slot. Lines outside the shown window are ignored, since
            // they get filled when they scroll in.
            int nCtrIndex = index - dataIndex;
            if (nCtrIndex >= 0 && nCtrIndex < listCtrLine.Count())
            {
                listCtrLine[nCtrIndex].IndexInParent = -1;
                setCtrData();
                resizeComponents();
            }
        }
        public void invalidAllLine()
        {
            foreach (TCTR ctr in listCtrLine)
            {
                ctr.IndexInParent = -1;
            }
            setCtrData();
            resizeComponents();
        }
        object lockResize = new object();
        object m_lockSetCtrData = new object();
        public void setCtrData()
        {
            lock (m_lockSetCtrData)
            {
                // Stops resizeComponents from laying out the list while slots are still null.
                m_canResizeComponent = false;

                List<TCTR> listCtrLineOld = listCtrLine;
                int n = listCtrLineOld.Count();
                listCtrLine = new List<TCTR>(n);
                for (int i = 0; i < n; i++)
                {
                    listCtrLine.Add(null);
                }

                List<TCTR> listNotMatch = new List<TCTR>();
                for (int i = 0; i < listCtrLineOld.Count(); i++)
                {
                    // Example: with dataIndex 5 and three controls holding 6, 9 and 5, slot 1 gets
                    // 6 and slot 0 gets 5. The control holding 9 is unmatched and is refilled into
                    // slot 2 with item 7.
                    if (listCtrLineOld[i].IndexInParent >= dataIndex && listCtrLineOld[i].IndexInParent < dataIndex + n)
                    {
                        int nIndex = listCtrLineOld[i].IndexInParent - dataIndex;
                        if (listCtrLine[nIndex] != null)
                        {
                            listNotMatch.Add(listCtrLineOld[i]);
                            System.Console.WriteLine(nIndex + " IndexInParent错误 " + listCtrLineOld[i].IndexInParent + "  " + this.dataIndex + "  " + i + " " + listCtrLine[nIndex].Text);
                        }
                        else
                        {
                            listCtrLine[nIndex] = listCtrLineOld[i];
                        }
                    }
                    else
                    {
                        listNotMatch.Add(listCtrLineOld[i]);
                    }
                }

                // Every old control is either placed in a slot or added here, so the number of
                // null slots equals listNotMatch.Count and FindIndex always finds one.
                for (int i = 0; i < listNotMatch.Count(); i++)
                {
                    int nFree = listCtrLine.FindIndex((m) => { return m == null; });
                    listCtrLine[nFree] = listNotMatch[i];

                    fillLineCtrByData(nFree);
                }
                m_canResizeComponent = true;
            }
         
        }
        private void fillLineCtrByData(int nI)//只充填,不关心位置
        {
            // Binds the slot to its data index even past the end of the data. That control then
            // holds null data, which setEndEmptyLineData can fill later.
            int nDataI = this.dataIndex + nI;
            listCtrLine[nI].IndexInParent = nDataI;
            if (data != null && nDataI < data.Count())
            {
                listCtrLine[nI].setData(data[nDataI]);
            }
            else
            {
                listCtrLine[nI].setData(null);
            }
        }

        public void setEndEmptyLineData()
        {
            for (int i = 0; i < listCtrLine.Count(); i++)
            {
                // Fills controls that were empty because their index was past the end of the data,
                // once the list has grown to reach it.
                if (listCtrLine[i].isDataNull())
                {
                    if (listCtrLine[i].IndexInParent < data.Count())
                    {
                        listCtrLine[i].setData(data[listCtrLine[i].IndexInParent]);
                    }
                }
            }
        }

        public void Ctr_MouseWheel(object sender, EventArgs e)
        {
            MouseEventArgs mwe = (MouseEventArgs)e;
            // A standard wheel notch of 120 moves the list 30 px. Scrolling up raises nDisTop and
            // shifts the lines down.
            this.nDisTop += mwe.Delta / 4;
            System.Console.WriteLine("ListControl.Ctr_MouseWheel   " + this.nDisTop);

            this.resizeComponents();
        }
        /// <summary>
        /// Raised from resizeComponents when the end of the data becomes visible, or when no line
        /// holds data.
        /// </summary>
        public event Action eveScrollbottom;
    }
}
