using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 按屏幕缩放比例缩放控件和尺寸
    /// </summary>
    public class CWidgetScale
    {
        public static int getScale(int n)
        {
            throw new NotImplementedException();
        }

        public static Point getScale(Point point)
        {
            throw new NotImplementedException();
        }

        public static Padding getScale(Padding padding)
        {
            throw new NotImplementedException();
        }

        public static Size getScaleSize(Size size)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 缩放后的尺寸还原为未缩放的尺寸
        /// </summary>
        public static Size getScaleInvSize(Size size)
        {
            throw new NotImplementedException();
        }

        public static void scaleWidget(Control ctr)
        {
            throw new NotImplementedException();
        }

        public static void scaleWidget(Control ctr, bool bFlag)
        {
            throw new NotImplementedException();
        }

        public static void scaleWidget(Control ctr, bool bFlag, int nLevel)
        {
            throw new NotImplementedException();
        }
    }
}
