using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace jallaza.project.jyq.Tools
{
    public class CDraw
    {
        /// <summary>
        /// 圆角矩形路径，四个角各自的半径（左上、右上起）
        /// </summary>
        public static GraphicsPath GetFilletRect(Rectangle rect, float radius1, float radius2, float radius3, float radius4)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 填充圆角矩形
        /// </summary>
        public static void fillRRect(Rectangle rect, Graphics g, int radius, Color color, int nWidth)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 画圆角矩形边框
        /// </summary>
        public static void drawRRect(Rectangle rect, Graphics g, int radius, Color color, int nWidth)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 画阴影
        /// </summary>
        public static void drawShadow(Rectangle rect, Graphics g, int nSize)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 裁剪为椭圆图片
        /// </summary>
        public static Image CutEllipse(Image img, Rectangle rect, Size size)
        {
            throw new NotImplementedException();
        }
    }
}
