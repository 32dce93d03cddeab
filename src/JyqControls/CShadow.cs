using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Label drawn as a shadow along one edge.
    /// </summary>
    public class CShadow : Label
    {
        public enum EN_Type
        {
            bottom
        }

        EN_Type m_type;

        public CShadow()
        {
        }

        public CShadow(EN_Type type)
        {
            m_type = type;
        }
    }
}
