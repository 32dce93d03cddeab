using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Completed entries, shown on the complete tab of FormLogDateLine.
    /// </summary>
    public class CFormComplete : UserControl
    {
        public void init()
        {
            throw new NotImplementedException();
        }
    }
}
