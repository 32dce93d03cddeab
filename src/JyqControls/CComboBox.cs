using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Drop-down list over a dictionary of key and display text. The face is a CLabel in list
    /// style; a click opens the items in a CFormMenuDown under it. itmeChanged passes the key of
    /// the item the user chose as text; setting SelectedValue from code raises nothing.
    /// </summary>
    public class CComboBox : UserControl
    {
        /// <summary>
        /// The drop-down menu opened last, null until one is opened.
        /// </summary>
        public static Form s_menuLast;

        public event Action<string> itmeChanged;

        private List<KeyValuePair<object, string>> m_items = new List<KeyValuePair<object, string>>();
        private int m_nSel = -1;
        private CLabel m_label;
        private CFormMenuDown<ListBox> m_menu;

        public CComboBox()
        {
            m_label = new CLabel();
            m_label.setUnSelected();
            m_label.setList();
            m_label.Dock = DockStyle.Fill;
            m_label.Click += label_Click;
            Controls.Add(m_label);
        }

        /// <summary>
        /// Text of the selected item; setting it selects the item with that text, if any.
        /// </summary>
        public string SelectedText
        {
            get
            {
                return m_nSel >= 0 ? m_items[m_nSel].Value : string.Empty;
            }
            set
            {
                select(m_items.FindIndex(m => m.Value == value));
            }
        }

        /// <summary>
        /// The key of the selected item, as the dictionary holds it; null with nothing selected.
        /// Setting it selects the item whose key has the same text, so "0" and 0 both select key 0.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                return m_nSel >= 0 ? m_items[m_nSel].Key : null;
            }
            set
            {
                string str = value == null ? null : value.ToString();
                select(m_items.FindIndex(m => m.Key.ToString() == str));
            }
        }

        /// <summary>
        /// Replaces the items. The selection stays on the same key when the new items still hold
        /// it, and goes to the first item otherwise.
        /// </summary>
        public void setData<TKey>(Dictionary<TKey, string> dic)
        {
            object selValue = SelectedValue;
            m_items = dic.Select(kv => new KeyValuePair<object, string>(kv.Key, kv.Value)).ToList();
            m_nSel = -1;
            SelectedValue = selValue;
            if (m_nSel < 0)
            {
                select(m_items.Count > 0 ? 0 : -1);
            }
        }

        /// <summary>
        /// An index outside the items leaves the selection as it is.
        /// </summary>
        private void select(int index)
        {
            if (index >= 0 && index < m_items.Count)
            {
                m_nSel = index;
                m_label.Text = m_items[index].Value;
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            m_label.Font = Font;
        }

        /// <summary>
        /// The click reaches this control's own Click handlers first, then opens a new list; the
        /// list opened before is dropped.
        /// </summary>
        void label_Click(object sender, EventArgs e)
        {
            OnClick(e);
            if (m_menu != null)
            {
                m_menu.Dispose();
            }
            m_menu = new CFormMenuDown<ListBox>(CFormMenu<ListBox>.shadowFlag.no);
            m_menu.setCtrParent(this);
            ListBox list = m_menu.ctrChild();
            list.Font = Font;
            list.IntegralHeight = false;
            list.Items.AddRange(m_items.ConvertAll(m => (object)m.Value).ToArray());
            list.SelectedIndex = m_nSel;
            list.Size = new Size(Width, list.ItemHeight * Math.Max(m_items.Count, 1) + 4);
            list.Click += list_Click;
            m_menu.Location = PointToScreen(new Point(0, Height));
            s_menuLast = m_menu;
            m_menu.Show();
        }

        void list_Click(object sender, EventArgs e)
        {
            int index = m_menu.ctrChild().SelectedIndex;
            m_menu.Hide();
            if (index >= 0)
            {
                select(index);
                if (itmeChanged != null)
                {
                    itmeChanged(m_items[index].Key.ToString());
                }
            }
        }
    }
}
