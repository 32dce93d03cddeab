using System;
using System.Drawing;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Drawing and input of one calendar view inside CCalendar.
    /// </summary>
    public interface ICalenderDraw
    {
        void setData(DateTime dt);
        void mouseDown();
        void mouseWheel(int delta);
        void init();
        void paint(Graphics g);
    }
}
