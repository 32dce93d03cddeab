using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 控件公用方法
    /// </summary>
    public class ctlCommFun
    {
        /// <summary>
        /// 在parent上显示提示控件
        /// </summary>
        public static void showTips(Control parent, Control tips, int nType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 在parent的point处显示子窗口，win为null时先创建
        /// </summary>
        public static void showWin<T>(Control parent, ref T win, Point point) where T : Control, new()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 调整高度，使控件不超出屏幕
        /// </summary>
        public static void altHeightNotOutScreen(Control ctr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 已运行的程序窗口所在的位置
        /// </summary>
        public static List<Point> getProgramPos()
        {
            throw new NotImplementedException();
        }
    }
}
