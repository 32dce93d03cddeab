using System;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Sign-in view, shown in the main window's center panel by FormFactory.
    /// </summary>
    public class FormLogin : CWinBase
    {
        /// <summary>
        /// Starts signing in with the saved account when the user chose automatic sign-in.
        /// </summary>
        public void startAutoLanding()
        {
            throw new NotImplementedException();
        }

        public void autoLanding()
        {
            throw new NotImplementedException();
        }

        public void setAutoLogin(bool bAuto)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Signs in through a third-party account.
        /// </summary>
        public void thirdLogin()
        {
            throw new NotImplementedException();
        }
    }
}
