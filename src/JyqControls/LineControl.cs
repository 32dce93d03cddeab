/*
 * Base control for one line that holds a single item of type T; subclasses override setData,
 * getHeight and textBox1Select, and the base reports a fixed height of 20.
 */
using System;

using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public class LineControl<T> : UserControl
    {
        protected T data;
        public int IndexInParent;

        public LineControl()
        {
        }

        public virtual void setData(T val)
        {
            data = val;
        }

        public bool isDataNull()
        {
            return data == null;
        }

        public virtual int getHeight(T val)
        {
            return 20;
        }

        public void Ctr_MouseWheel(object sender, EventArgs e)
        {
            // The cast assumes e is a MouseEventArgs; the event is raised again as this control's
            // own wheel event.
            OnMouseWheel((MouseEventArgs)e);
        }

        public virtual void textBox1Select(int nStart, int len)
        {
        }
    }
}
