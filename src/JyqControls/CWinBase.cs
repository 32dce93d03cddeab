/*
 * Hosts a user control inside two nested panels, so callers show, hide, size and skin the outer
 * panel rather than the control itself. The constructor puts the control in a scrolling panel,
 * which sits in an outer container panel. Whenever the container resizes, the scroll panel is kept
 * 20 pixels wider than it. Background color and image writes go to the container, and the skin
 * setters apply the skin there before calling virtual hooks for subclasses. setSize sizes the
 * container and centers the control in it, while the full-size subclass makes the control fill the
 * container.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using jallaza.project.jyq.Tools;
using System.Drawing.Drawing2D;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;

namespace jallaza.project.jyq.JyqControls
{
    public class CWinBase : UserControl, IChangeSkin
    {
        /// <summary>
        /// Outermost panel that callers place in their layout; visibility, size, z-order and
        /// background changes made through this class all land here.
        /// </summary>
        public CWinBasePanel m_panelContainer;
        public Panel m_panelScroll;

        /// <summary>
        /// When true, setSize also centers the control vertically instead of pinning it to the top.
        /// </summary>
        protected bool m_bVCenter = false;

        public CWinBase()
        {
            
            m_panelContainer = new CWinBasePanel();
            m_panelContainer.Margin = new Padding(0);
            m_panelContainer.Padding = new Padding(0);
            m_panelScroll = new Panel();
            // Tall content scrolls inside this panel, and the control is the only child added to
            // it here.
            m_panelScroll.AutoScroll = true;
            m_panelScroll.Location = Point.Empty;
            m_panelScroll.Controls.Add(this);
            m_panelContainer.Controls.Add(m_panelScroll);

            FormFactory.getMainForm().allowSizeChange(m_panelScroll);
            FormFactory.getMainForm().allowSizeChange(this);

            m_panelContainer.MouseWheel += Ctr_MouseWheel;
            m_panelContainer.SizeChanged += panelContainer_SizeChanged;
            m_panelContainer.BackColor = Color.Transparent;
            m_panelScroll.BackColor = Color.Transparent;

            BackColor = Color.Transparent;
        }
        public virtual void initInterB()
        {

        }


        public void setBColor(CSColorSkin cSColorSkin)
        {
            m_panelContainer.BackColor = cSColorSkin.colorWinBack;
            m_panelContainer.BackgroundImage = null;
            setBackClr(cSColorSkin);
        }
        /// <summary>
        /// The color is stored on the container, so reading it back always gives Color.Empty and
        /// the control's own background is never set through this property.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return Color.Empty;
            }
            set
            {
                m_panelContainer.BackColor = value;
                m_panelContainer.BackgroundImage = null;
            }
        }


        public override System.Drawing.Image BackgroundImage
        {
            get
            {
                return null;
            }

            set
            {
                // An image assigned here is processed by the CImage helpers before it reaches the
                // container; the getter always returns null.
                m_panelContainer.BackgroundImage = CImage.offset(CImage.maskBlack(value), 42, 0);
            }
        }

        public void setBImg(CImgSkin cImgSkin)
        {
            m_panelContainer.BackgroundImage = cImgSkin.img;
            setBackImg( cImgSkin);
        }


        public virtual void setBackClr(CSColorSkin cSColorSkin)
        {

        }

        public virtual void setBackImg(CImgSkin cImgSkin)
        {

        }


        /// <summary>
        /// Each child added to the control is registered with the main form's allowSizeChange
        /// before the normal add handling, as the constructor does for the control and the scroll
        /// panel.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            FormFactory.getMainForm().allowSizeChange(e.Control);

            base.OnControlAdded(e);

        }

        /// <summary>
        /// Example: container 800x600, control 600x400, m_bVCenter true gives nY = 100 and location
        /// (100, 100). A control taller than the container gets nY clamped to 0, and the x
        /// coordinate is not clamped.
        /// </summary>
        public virtual void setSize(Size sizeIn)
        {
            m_panelContainer.Size = sizeIn;
            int nY = 0;
            if (m_bVCenter)
            {
                nY = (sizeIn.Height - Height) / 2;
            }
            nY = nY > 0 ? nY : 0;
            Location = new Point((sizeIn.Width - Width) / 2, nY);
        }
        public void panelContainer_SizeChanged(object sender, EventArgs e)
        {
            // The extra 20 pixels put the scroll panel's right edge outside the container, so that
            // strip, where a vertical scrollbar would sit, is clipped by the container.
            m_panelScroll.Size = m_panelContainer.Size + new Size(20, 0);
        }

        /// <summary>
        /// Show and Hide act on the container, so the whole wrapper appears or disappears. Show
        /// then runs the ctr_show hook and raises eventShow; Hide runs ctr_hide and raises no
        /// event.
        /// </summary>
        public void Show()
        {
            m_panelContainer.Show();
            ctr_show();
            if (eventShow != null)
            {
                eventShow();
            }
        }
        public void Hide()
        {
            m_panelContainer.Hide();
            ctr_hide();

        }
        public void BringToFront()
        {
            m_panelContainer.BringToFront();
        }
        public event Action eventShow;
        /// <summary>
        /// Wheel events received by the container are passed into this control's own wheel
        /// handling, so scrolling reacts while the pointer is over the container.
        /// </summary>
        public void Ctr_MouseWheel(object sender, MouseEventArgs e)
        {
            base.OnMouseWheel(e);
        }
        public virtual void ctr_show() { }
        public virtual void ctr_hide() { }

        public class CWinBasePanel : Panel
        {
            protected override CreateParams CreateParams
            {
                get
                {
                    CreateParams Result = base.CreateParams;
                    // Adds an extended window style bit to the panel's creation parameters,
                    // keeping the other styles unchanged.
                    Result.ExStyle = Result.ExStyle | 0x02000000;
                    return Result;
                }
            }
        }
    }

    public class CWinBaseFull : CWinBase
    {
        public CWinBaseFull()
        {

        }
        /// <summary>
        /// Fills the container instead of centering, so m_bVCenter has no effect here.
        /// </summary>
        public override void setSize(Size sizeIn)
        {
            m_panelContainer.Size = sizeIn;
            this.Size = sizeIn;
        }
    }
}
