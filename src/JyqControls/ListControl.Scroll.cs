using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public partial class ListControl<T, TCTR> : UserControl where T : class where TCTR : LineControl<T>, new()
    {
        /// <summary>
        /// Moves dataIndex and nDisTop after a scroll, so that the rows laid out from nDisTop
        /// start at the first visible data row.
        /// </summary>
        private void scrollData()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Adds a row control at height hCurrent bound to dataUse (null for an empty filler row)
        /// with index as its IndexInParent, and returns the height below it.
        /// </summary>
        private int addCtrLine(int hCurrent, T dataUse, int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Scrolls so that the row at dataForcusIndex is visible.
        /// </summary>
        public void assureFocusShow()
        {
            throw new NotImplementedException();
        }
    }
}
