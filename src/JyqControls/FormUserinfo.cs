using System;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// User info view, shown in the main window's center panel by FormFactory.
    /// </summary>
    public class FormUserinfo : CWinBase
    {
        public static void logout()
        {
            throw new NotImplementedException();
        }

        public void update(bool bFromServ)
        {
            throw new NotImplementedException();
        }
    }
}
