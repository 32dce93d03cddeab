using System;
using System.Drawing;

namespace jallaza.project.jyq.Tools
{
    public class CImage
    {
        /// <summary>
        /// 图片加黑色蒙版
        /// </summary>
        public static Image maskBlack(Image img)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 图片加白色蒙版
        /// </summary>
        public static Image maskWhite(Image img, int nAlpha)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 图片加白色蒙版并偏移
        /// </summary>
        public static Image maskWhiteAndOffset(Image img, int nAlpha)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 图片偏移
        /// </summary>
        public static Image offset(Image img, int x, int y)
        {
            throw new NotImplementedException();
        }
    }
}
