using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq
{
    /// <summary>
    /// One line of the main editor, bound to a DataLine.
    /// </summary>
    public class EditorLineControl : LineControl<DataLine>
    {
        /// <summary>
        /// 整个空间的间隔距离
        /// </summary>
        static public Padding m_padding = new Padding(5, 3, 5, 2);
        /// <summary>
        /// 文本颜色
        /// </summary>
        static public Color m_colorText;
        /// <summary>
        /// 一行文本的最大长度
        /// </summary>
        public const int sc_textMaxLen = 5000;
        /// <summary>
        /// IME mode shared by every editing line, and the one it replaced.
        /// </summary>
        static public ImeMode s_imeModeEnter;
        static public ImeMode s_imeModeEnterPre;

        /// <summary>
        /// Colour of the line's text as stored in the line, empty for the default black.
        /// </summary>
        public string FontColor
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public static void scaleOnce()
        {
            throw new NotImplementedException();
        }

        public void setContentFontSize(int nFontSize)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Height the line needs for its current text.
        /// </summary>
        public int getHeight()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when the text differs from what was last committed.
        /// </summary>
        public bool isAltered()
        {
            throw new NotImplementedException();
        }

        public void Ctr_LostFocus(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        public void setFontColor(string color)
        {
            throw new NotImplementedException();
        }

        public void setDateTimer(CRetMainContentTimer cRetMainContentTimer, bool bWifi)
        {
            throw new NotImplementedException();
        }

        public void clearDateTimer()
        {
            throw new NotImplementedException();
        }

        public void showDtButton()
        {
            throw new NotImplementedException();
        }
    }
}
