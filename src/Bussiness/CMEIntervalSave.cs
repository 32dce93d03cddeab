/*
 * Every five seconds a WinForms timer, ticking on the UI thread, checks whether the main editor's
 * focused control is a line editor with unsaved changes. If it is, it commits them by calling that
 * line's lost-focus handler.
 */
using jallaza.project.jyq.JyqControls;
using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.Bussiness
{
    class CMEIntervalSave
    {
        public static void start() {
            // The timer is not stored, so each call to start adds one more timer, and each timer
            // saves on every tick.
            Timer timerSave = new Timer();
            timerSave.Tick += new EventHandler((sender, e) => {
                save();
            });
            timerSave.Interval = 5000;
            timerSave.Start();
        }
        public static void save() {
            if (FormFactory.getMainForm().mainEditor.ActiveControl is EditorLineControl)
            {
                EditorLineControl el = (EditorLineControl)FormFactory.getMainForm().mainEditor.ActiveControl;
                if (el.isAltered())
                { 
                    // The handler is called with null sender and args, so it must not depend on
                    // them.
                    el.Ctr_LostFocus(null,null);
                }
            }
        }
    }
}
