/*
 * Shared text colours: grey (153,153,153) for disabled text, black for normal text.
 */
using System.Drawing;

namespace jallaza.project.jyq.Models
{
    public static class CGloable
    {
        public static Color colorTextDisabled = Color.FromArgb(153, 153, 153);
        public static Color colorText = Color.Black;
    }
}
