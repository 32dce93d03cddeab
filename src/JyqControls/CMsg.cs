using jallaza.project.jyq.Bussiness;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Message panel of the main window listing the reminders.
    /// </summary>
    public class CMsg : UserControl
    {
        public void init()
        {
            throw new NotImplementedException();
        }

        public void clear()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Places the panel again after the main window changed size.
        /// </summary>
        public void altLocation()
        {
            throw new NotImplementedException();
        }

        public void removeById(string id, bool bUpdate)
        {
            throw new NotImplementedException();
        }

        public void removeByClassId(string idClass)
        {
            throw new NotImplementedException();
        }

        public void contentChanged(string id, string content)
        {
            throw new NotImplementedException();
        }

        public void reminderChanged(List<CUpdateWinNoMain.CRemider> listRemiders)
        {
            throw new NotImplementedException();
        }
    }
}
