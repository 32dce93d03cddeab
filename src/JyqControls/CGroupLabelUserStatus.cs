using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Label showing how many members a team has and how many of them are online.
    /// </summary>
    public class CGroupLabelUserStatus : Label
    {
        public void setTextAll(string text)
        {
            throw new NotImplementedException();
        }

        public void setTextOnline(string text)
        {
            throw new NotImplementedException();
        }
    }
}
