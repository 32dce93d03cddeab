using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Drop-down list over a dictionary of key and display text. itmeChanged passes the key of
    /// the chosen item as text.
    /// </summary>
    public class CComboBox : UserControl
    {
        /// <summary>
        /// The drop-down menu opened last, null until one is opened.
        /// </summary>
        public static Form s_menuLast;

        public event Action<string> itmeChanged;

        public string SelectedText { get; set; }

        public object SelectedValue
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public void setData<TKey>(Dictionary<TKey, string> dic)
        {
            throw new NotImplementedException();
        }
    }
}
