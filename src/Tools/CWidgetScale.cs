/*
 * Scales WinForms controls and sizes to the screen DPI with one factor, read from the screen
 * device context when the class is first used. scaleWidget resizes a control, then walks its
 * children to a limited depth, moving and resizing each one. Controls that implement IScaleWidget
 * scale themselves, and their children are not visited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using jallaza.project.jyq.JyqControls;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 按屏幕缩放比例缩放控件和尺寸。比例为屏幕DPI除以96，96 DPI时为1，不缩放
    /// </summary>
    public class CWidgetScale
    {
        static float s_fScale = getScreenScale();

        static float getScreenScale()
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                // 144 DPI gives 1.5, and the factor is not read again if the DPI changes while the
                // program runs.
                return g.DpiX / 96f;
            }
        }

        public static int getScale(int n)
        {
            // Math.Round rounds halves to even: at 1.5, 3 gives 4.5, which rounds to 4, while 5
            // gives 7.5, which rounds to 8.
            return (int)Math.Round(n * s_fScale);
        }

        public static Point getScale(Point point)
        {
            return new Point(getScale(point.X), getScale(point.Y));
        }

        public static Padding getScale(Padding padding)
        {
            return new Padding(getScale(padding.Left), getScale(padding.Top), getScale(padding.Right), getScale(padding.Bottom));
        }

        public static Size getScaleSize(Size size)
        {
            return new Size(getScale(size.Width), getScale(size.Height));
        }

        /// <summary>
        /// 缩放后的尺寸还原为未缩放的尺寸
        /// </summary>
        public static Size getScaleInvSize(Size size)
        {
            // Dividing by the factor reverses getScaleSize, so 150 at 1.5 gives 100.
            return new Size((int)Math.Round(size.Width / s_fScale), (int)Math.Round(size.Height / s_fScale));
        }

        public static void scaleWidget(Control ctr)
        {
            scaleWidget(ctr, false);
        }

        public static void scaleWidget(Control ctr, bool bScaleFont)
        {
            scaleWidget(ctr, bScaleFont, 3);
        }

        /// <summary>
        /// 缩放控件的大小，及nLevel层以内子控件的位置和大小。bScaleFont为true时也缩放以像素为单位的字体。
        /// 实现IScaleWidget的控件自己处理缩放
        /// </summary>
        public static void scaleWidget(Control ctr, bool bScaleFont, int nLevel)
        {
            // A factor of exactly 1 skips all work, leaving layouts at 96 DPI untouched.
            if (s_fScale == 1f)
            {
                return;
            }
            scaleControl(ctr, bScaleFont);
            scaleChildren(ctr, bScaleFont, nLevel);
        }

        static void scaleChildren(Control ctr, bool bScaleFont, int nLevel)
        {
            if (nLevel <= 0 || ctr is IScaleWidget)
            {
                return;
            }
            foreach (Control child in ctr.Controls)
            {
                // Only children are moved; the root control's location is left as it is.
                child.Location = getScale(child.Location);
                scaleControl(child, bScaleFont);
                // The depth counts down by one per level, so the default of 3 reaches children,
                // grandchildren and great-grandchildren.
                scaleChildren(child, bScaleFont, nLevel - 1);
            }
        }

        static void scaleControl(Control ctr, bool bScaleFont)
        {
            if (ctr is IScaleWidget)
            {
                ((IScaleWidget)ctr).scaleWidget();
                return;
            }
            ctr.Size = getScaleSize(ctr.Size);
            // 继承自父控件的字体随父控件缩放，不再单独缩放
            if (bScaleFont && ctr.Font.Unit == GraphicsUnit.Pixel && (ctr.Parent == null || !ReferenceEquals(ctr.Font, ctr.Parent.Font)))
            {
                // Only pixel-unit fonts are scaled, by the same factor, so a 12 px font becomes 18
                // px at 1.5.
                ctr.Font = new Font(ctr.Font.FontFamily, ctr.Font.Size * s_fScale, ctr.Font.Style, ctr.Font.Unit);
            }
        }
    }
}
