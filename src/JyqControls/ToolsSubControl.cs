/*
 * Builds a vertical strip of icon buttons from a static table of (image, tooltip text, click
 * handler) entries, which the static constructor fills once. The instance constructor only sizes
 * the control to fit the table. initComponent must then be called to create one 36x30 CToolBarItem
 * per entry, stacked 30 units apart. It gives each button its tooltip and click handler, keeps the
 * button in listCtr, and finally scales the whole control.
 */
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using jallaza.project.jyq.Models;
using System.Management;
using jallaza.project.jyq.Resources;
using System.Drawing.Drawing2D;

namespace jallaza.project.jyq.JyqControls
{
    public class ToolsSubControl : UserControl
    {
        /// <summary>
        /// Shared by every instance; the order here is the top-to-bottom order on screen, and it
        /// also determines s_indexSynicForce.
        /// </summary>
        public static List<Tuple<Bitmap, string, EventHandler>> listData = new List<Tuple<Bitmap, string, EventHandler>>();
        public static int s_indexSynicForce;
        static ToolsSubControl()
        {
            listData.Add(Tuple.Create<Bitmap, string, EventHandler>(Resource1.tools_skin, "皮肤", new EventHandler(ToolsControl.buttonSkin_Click)));
            listData.Add(Tuple.Create<Bitmap, string, EventHandler>(Resource1.tools_search, "搜索", new EventHandler(ToolsControl.buttonSearch_Click)));
            listData.Add(Tuple.Create<Bitmap, string, EventHandler>(Resource1.tools_setting, "软件设置", new EventHandler(ToolsControl.buttonSetting_Click)));
            listData.Add(Tuple.Create<Bitmap, string, EventHandler>(Resource1.tools_synicForce, "强制同步", new EventHandler(ToolsControl.buttonSyncForce_Click)));
            listData.Add(Tuple.Create<Bitmap, string, EventHandler>(Resource1.tools_help, "软件教程", new EventHandler(ToolsControl.buttonHelp_Click)));
            // Counted from the end of the list, so it points at the force-sync entry only while
            // exactly one entry follows it; with the five entries above it is 3.
            s_indexSynicForce = listData.Count() - 2;
        }

        private CMouseHook mouseHook = new CMouseHook();
        public List<CToolBarItem> listCtr = new List<CToolBarItem>();
        public ToolsSubControl()
        {
            // Height is 30 per entry, for example 150 for five entries, matching the button layout
            // in initComponent before scaling.
            Size = new Size(36, 30 * listData.Count());
            BackColor = Color.Transparent;
        }

        public void initComponent()
        {
            for(int i = 0; i < listData.Count; ++i) {
                var btn = new CToolBarItem();
                btn.Location = new System.Drawing.Point(0, 30 * i);
                btn.Size = new Size(36, 30);
                btn.BackColor = Color.Transparent;
                btn.BackgroundImage = listData[i].Item1;
                Controls.Add(btn);

                //提示文字
                var toolTip = new ToolTip();
                toolTip.SetToolTip(btn, listData[i].Item2);

                btn.Click += listData[i].Item3;
                listCtr.Add(btn);
            }

            //缩放
            CWidgetScale.scaleWidget(this, true, 3);
        }

        /// <summary>
        /// 判断鼠标所在区域不在图标区域，则让图标窗体隐藏
        /// </summary>
        void mouse_OnMouseActivity(Object sender, MouseEventArgs e)
        {
            if (Visible)
            {
                var rect = RectangleToScreen(new Rectangle(0, -40, Width, Height + 40));
                if (!rect.Contains(e.Location))
                {
                    Hide();
                }
            }
        }
    }
}
