/*
 * Builds new skin images from a source image, either by laying a translucent colour over it or by
 * cutting off its top and left part. The source image is only read and drawn from.
 */
using System;
using System.Drawing;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 皮肤图片的蒙版和偏移，都返回新的图片，图片为null时返回null
    /// </summary>
    public class CImage
    {
        /// <summary>
        /// 黑色蒙版的不透明度
        /// </summary>
        const int c_nAlphaBlack = 100;

        /// <summary>
        /// 图片加黑色蒙版
        /// </summary>
        public static Image maskBlack(Image img)
        {
            // Alpha 100 out of 255 blends the image about 39 percent toward black.
            return mask(img, Color.FromArgb(c_nAlphaBlack, Color.Black));
        }

        /// <summary>
        /// 图片加白色蒙版，nAlpha为蒙版的不透明度
        /// </summary>
        public static Image maskWhite(Image img, int nAlpha)
        {
            return mask(img, Color.FromArgb(nAlpha, Color.White));
        }

        /// <summary>
        /// 图片加白色蒙版并偏移到工具栏以下，作为主窗口编辑区的背景，与工具栏的背景接上
        /// </summary>
        public static Image maskWhiteAndOffset(Image img, int nAlpha)
        {
            return offset(maskWhite(img, nAlpha), 0, MainForm.toolsHeight);
        }

        /// <summary>
        /// 图片偏移：从(x, y)起的部分
        /// </summary>
        public static Image offset(Image img, int x, int y)
        {
            if (img == null)
            {
                return null;
            }
            // Only the area to the right of and below (x, y) is kept, so 800x600 with y 40 gives
            // 800x560. The size is kept at least 1x1 because a Bitmap cannot have zero width or
            // height.
            Bitmap bmp = new Bitmap(Math.Max(1, img.Width - x), Math.Max(1, img.Height - y));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Drawing at (-x, -y) puts source pixel (x, y) at the new image's origin.
                g.DrawImage(img, new Rectangle(-x, -y, img.Width, img.Height));
            }
            return bmp;
        }

        static Image mask(Image img, Color color)
        {
            if (img == null)
            {
                return null;
            }
            Bitmap bmp = new Bitmap(img.Width, img.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height));
                // The fill is drawn after the image and blends over it by the colour's alpha, so
                // transparent source pixels are tinted as well.
                g.FillRectangle(brush, 0, 0, img.Width, img.Height);
            }
            return bmp;
        }
    }
}
