/*
 * GDI+ helpers for rounded rectangles, soft shadows and elliptical image crops. GetFilletRect
 * builds the path that fillRRect, drawRRect and drawShadow fill or stroke. Each of those three
 * also switches anti-aliasing on in the Graphics passed in, and the setting stays after the call.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace jallaza.project.jyq.Tools
{
    public class CDraw
    {
        /// <summary>
        /// 圆角矩形路径，四个角各自的半径（左上、右上、右下、左下），半径为0时为直角
        /// </summary>
        public static GraphicsPath GetFilletRect(Rectangle rect, float radius1, float radius2, float radius3, float radius4)
        {
            GraphicsPath path = new GraphicsPath();
            float fRight = rect.Right;
            float fBottom = rect.Bottom;
            // Corners are added clockwise from the top-left. Each arc sweeps 90 degrees, starting
            // at 180, 270, 0 and 90 in turn, and its bounding square of side 2r sits flush in its
            // corner.
            addCorner(path, rect.X, rect.Y, radius1, 180, rect.X, rect.Y);
            addCorner(path, fRight - radius2 * 2, rect.Y, radius2, 270, fRight, rect.Y);
            addCorner(path, fRight - radius3 * 2, fBottom - radius3 * 2, radius3, 0, fRight, fBottom);
            addCorner(path, rect.X, fBottom - radius4 * 2, radius4, 90, rect.X, fBottom);
            // Consecutive arcs in one figure are joined by straight edges, and CloseFigure adds
            // the final edge from the bottom-left corner back to the top-left.
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// 一个角：有半径时为圆弧（x、y为圆弧外接矩形的左上角），否则为角上的点(xCorner, yCorner)
        /// </summary>
        static void addCorner(GraphicsPath path, float x, float y, float radius, float startAngle, float xCorner, float yCorner)
        {
            if (radius > 0)
            {
                path.AddArc(x, y, radius * 2, radius * 2, startAngle, 90);
            }
            else
            {
                // A zero-length line still puts the sharp corner point into the figure, so the two
                // edges next to it meet exactly there.
                path.AddLine(xCorner, yCorner, xCorner, yCorner);
            }
        }

        /// <summary>
        /// 填充圆角矩形，nWidth为边框宽度，填充在边框以内
        /// </summary>
        public static void fillRRect(Rectangle rect, Graphics g, int radius, Color color, int nWidth)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // rect is a copy, so shrinking it by nWidth on every side leaves the caller's value
            // untouched; for example, 100x40 with width 2 fills 96x36.
            rect.Inflate(-nWidth, -nWidth);
            using (Brush brush = new SolidBrush(color))
            {
                g.FillPath(brush, GetFilletRect(rect, radius, radius, radius, radius));
            }
        }

        /// <summary>
        /// 画圆角矩形边框，nWidth为线宽（0为一个像素）
        /// </summary>
        public static void drawRRect(Rectangle rect, Graphics g, int radius, Color color, int nWidth)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(color, nWidth))
            {
                g.DrawPath(pen, GetFilletRect(rect, radius, radius, radius, radius));
            }
        }

        /// <summary>
        /// 在rect外画nSize像素宽的阴影，越往外越淡
        /// </summary>
        public static void drawShadow(Rectangle rect, Graphics g, int nSize)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 1; i <= nSize; i++)
            {
                Rectangle rectShadow = Rectangle.Inflate(rect, i, i);
                // Alpha falls off linearly with distance: nSize 4 gives 40, 30, 20 and 10 for
                // rings 1 to 4. With nSize 0 the loop never runs, so there is no division by zero.
                using (Pen pen = new Pen(Color.FromArgb(40 * (nSize - i + 1) / nSize, Color.Black)))
                {
                    // Each ring's corner radius equals its offset i, so the rings curve evenly
                    // around the rectangle's corners.
                    g.DrawPath(pen, GetFilletRect(rectShadow, i, i, i, i));
                }
            }
        }

        /// <summary>
        /// 图片中rect部分缩放到size大小，裁剪为椭圆图片，椭圆外透明
        /// </summary>
        public static Image CutEllipse(Image img, Rectangle rect, Size size)
        {
            Bitmap bmp = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            using (TextureBrush brush = new TextureBrush(img, rect))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // The brush samples the source rect at scale 1, and scaling it by size divided by
                // rect maps it onto the output; a 200x100 source into 50x50 uses factors 0.25 and
                // 0.5.
                brush.ScaleTransform(size.Width / (float)rect.Width, size.Height / (float)rect.Height);
                g.FillEllipse(brush, 0, 0, size.Width, size.Height);
            }
            return bmp;
        }
    }
}
