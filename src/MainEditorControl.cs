using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using System;
using System.Collections.Generic;

namespace jallaza.project.jyq
{
    /// <summary>
    /// Editing list for the lines of the selected personal tag.
    /// </summary>
    public class MainEditorControl : ListControl<DataLine, EditorLineControl>
    {
        /// <summary>
        /// One changed line reported through itemsAltered; type 1 is a content edit and type 100 a
        /// deletion.
        /// </summary>
        public class CItemAlter
        {
            public int type;
            public string id;
            public object data;
        }

        public void setData(DataMainEditor dataIn)
        {
            throw new NotImplementedException();
        }

        public void goEnd()
        {
            throw new NotImplementedException();
        }

        public void clearMulSel()
        {
            throw new NotImplementedException();
        }

        public void setAllSetEnable(bool bEnable)
        {
            throw new NotImplementedException();
        }

        public void hyperlinkDistinguish(bool bDistinguish)
        {
            throw new NotImplementedException();
        }

        public void update()
        {
            throw new NotImplementedException();
        }

        public void updateOutdate()
        {
            throw new NotImplementedException();
        }

        public void updateRemind(int index, CRetMainContentTimer remindSetting)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reports changed lines; null means the changes are not listed by the caller.
        /// </summary>
        public void itemsAltered(List<CItemAlter> listAlter)
        {
            throw new NotImplementedException();
        }

        public void reminderAltered(DataLine dataLine, string tagId, string tagText, bool bUpload)
        {
            throw new NotImplementedException();
        }
    }
}
