using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Date and time field; Type 0 shows the solar date, 1 the lunar date.
    /// </summary>
    public class CDTPicker : TextBox
    {
        public DateTime Dt { get; set; }
        public int Type { get; set; }

        public void setDt(DateTime dt, int type)
        {
            throw new NotImplementedException();
        }
    }
}
