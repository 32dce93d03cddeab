using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Edit box with a tip shown while empty; the text itself lives in textBox. The control draws
    /// a border round the box unless setNoEdge is set, and passes the box's keys and presses on as
    /// its own.
    /// </summary>
    public class CInput : UserControl
    {
        public TextBox textBox;

        /// <summary>
        /// Raised with the new text when the text changes.
        /// </summary>
        public event Action<string> eventTextChanged;

        protected Label m_labelTip;
        protected Color m_colorEdge = Color.FromArgb(200, 200, 200);
        protected bool m_bNoEdge;

        public CInput()
        {
            textBox = new TextBox();
            Controls.Add(textBox);

            textBox.BorderStyle = BorderStyle.None;
            m_labelTip = new Label();
            m_labelTip.ForeColor = Color.FromArgb(169, 169, 169);
            m_labelTip.BackColor = Color.Transparent;
            m_labelTip.Cursor = Cursors.IBeam;
            Controls.Add(m_labelTip);
            m_labelTip.BringToFront();
            m_labelTip.MouseDown += labelTip_MouseDown;

            BackColor = Color.White;
            textBox.TextChanged += textBox_TextChanged;
            textBox.GotFocus += textBox_FocusChanged;
            textBox.LostFocus += textBox_FocusChanged;
            textBox.KeyDown += (sender, e) => OnKeyDown(e);
            textBox.MouseDown += (sender, e) => OnMouseDown(e);
            layoutBox();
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
                layoutBox();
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
            m_labelTip.Text = strTip;
            showTip();
        }

        public void setPwd(bool bPwd)
        {
            textBox.UseSystemPasswordChar = bPwd;
        }

        /// <summary>
        /// Shows a text that is not input, such as a state message while the box is disabled. The
        /// text is shown plainly; setPwd(true) masks again.
        /// </summary>
        public void setText(string text)
        {
            setPwd(false);
            textBox.Text = text;
        }

        public void setBg(Color color)
        {
            BackColor = color;
        }

        public void setNoEdge(bool bNoEdge)
        {
            m_bNoEdge = bNoEdge;
            Invalidate();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            textBox.BackColor = BackColor;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            textBox.Focus();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            layoutBox();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            layoutBox();
        }

        /// <summary>
        /// A single line is centred in height, with the tip centred over the full height; a
        /// multi-line box and its tip fill the control. Both keep 5 pixels clear on each side for
        /// the border.
        /// </summary>
        void layoutBox()
        {
            if (textBox.Multiline)
            {
                textBox.Bounds = new Rectangle(5, 5, Width - 10, Height - 10);
                m_labelTip.Bounds = textBox.Bounds;
                m_labelTip.TextAlign = ContentAlignment.TopLeft;
            }
            else
            {
                textBox.Bounds = new Rectangle(5, (Height - textBox.Height) / 2, Width - 10, textBox.Height);
                m_labelTip.Bounds = new Rectangle(5, 0, Width - 10, Height);
                m_labelTip.TextAlign = ContentAlignment.MiddleLeft;
            }
            Invalidate();
        }

        /// <summary>
        /// The tip covers the box while it is empty and has no focus.
        /// </summary>
        void showTip()
        {
            m_labelTip.Visible = !string.IsNullOrEmpty(m_labelTip.Text) && string.IsNullOrEmpty(textBox.Text) && !textBox.Focused;
        }

        void labelTip_MouseDown(object sender, MouseEventArgs e)
        {
            textBox.Focus();
        }

        void textBox_FocusChanged(object sender, EventArgs e)
        {
            showTip();
        }

        void textBox_TextChanged(object sender, EventArgs e)
        {
            showTip();
            OnTextChanged(e);
            if (eventTextChanged != null)
            {
                eventTextChanged(textBox.Text);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!m_bNoEdge)
            {
                e.Graphics.DrawRectangle(new Pen(m_colorEdge), 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
