using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Reminders listed by their time, shown on the by-time tab of FormLogDateLine.
    /// </summary>
    public class CFormByTime : UserControl
    {
        public void init()
        {
            throw new NotImplementedException();
        }

        public void initInterB()
        {
            throw new NotImplementedException();
        }

        public void removeById(string id)
        {
            throw new NotImplementedException();
        }

        public void removeByClassId(string idClass)
        {
            throw new NotImplementedException();
        }
    }
}
