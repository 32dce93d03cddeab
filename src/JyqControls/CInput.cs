using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Edit box with a tip shown while empty; the text itself lives in textBox.
    /// </summary>
    public class CInput : UserControl
    {
        public TextBox textBox;

        /// <summary>
        /// Raised with the new text when the text changes.
        /// </summary>
        public event Action<string> eventTextChanged;

        public CInput()
        {
            textBox = new TextBox();
            Controls.Add(textBox);
        }

        public bool Multiline
        {
            get
            {
                return textBox.Multiline;
            }
            set
            {
                textBox.Multiline = value;
            }
        }

        public override string Text
        {
            get
            {
                return textBox.Text;
            }
            set
            {
                textBox.Text = value;
            }
        }

        public void setTip(string strTip)
        {
            throw new NotImplementedException();
        }

        public void setPwd(bool bPwd)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows a text that is not input, such as a state message while the box is disabled.
        /// </summary>
        public void setText(string text)
        {
            throw new NotImplementedException();
        }

        public void setBg(Color color)
        {
            throw new NotImplementedException();
        }

        public void setNoEdge(bool bNoEdge)
        {
            throw new NotImplementedException();
        }
    }
}
