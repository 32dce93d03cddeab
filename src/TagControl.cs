using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq
{
    /// <summary>
    /// One tag of the tag strip (TagsControl).
    /// </summary>
    public class TagControl : UserControl
    {
        public bool IsSelect { get; set; }

        public static void scaleOnce()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Marks the tags as changed, for saveChanged.
        /// </summary>
        public static void setTagChanged()
        {
            throw new NotImplementedException();
        }

        public static void saveChanged()
        {
            throw new NotImplementedException();
        }

        public Color getBackColor()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Position of this tag in the strip.
        /// </summary>
        public int getIndex()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Characters still free for tag names in the given strip.
        /// </summary>
        public int getCharactorleft(TagsControl tagsControl)
        {
            throw new NotImplementedException();
        }

        public bool isTeam()
        {
            throw new NotImplementedException();
        }

        public void setText(string text)
        {
            throw new NotImplementedException();
        }

        public void updatePreText(string text)
        {
            throw new NotImplementedException();
        }

        public void setEdit()
        {
            throw new NotImplementedException();
        }

        public void setDisble(bool bDis)
        {
            throw new NotImplementedException();
        }
    }
}
