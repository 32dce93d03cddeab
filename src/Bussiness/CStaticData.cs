/*
 * Shared static settings: an HTTP-client switch, message-form colours, a translucent black shadow
 * colour, a far-future date and a ten-pixel window padding.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.Bussiness
{
    public class CStaticData
    {
        public static bool bUseHttpClient = false;

        public static Color formMsgEdgeInner = Color.FromArgb(1946157055);
        public static Color formMsgBackColor = Color.FromArgb(-2434342);

        public static Color shadow_colorGray = Color.FromArgb(125, 0, 0, 0);

        public static DateTime dtMax = DateTime.Parse("2050-01-01");

        public static Padding winPadding = new Padding(10);
    }
}
