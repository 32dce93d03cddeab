/*
 * Starts the application's message loop on the main form that FormFactory supplies.
 */
using System;
using System.Windows.Forms;
using jallaza.project.jyq.JyqControls;

namespace jallaza.project.jyq
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(FormFactory.getMainForm());
        }
    }
}
