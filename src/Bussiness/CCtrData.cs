/*
 * Fills classification drop-downs from the tag list held in ModelData, putting an optional "-1"
 * entry labelled for all classifications first, then selects the first pair the dictionary
 * enumerates. The ComboBox overload binds a BindingSource over the dictionary and reads tags from
 * ModelData.getTags(). The CComboBox overload hands the dictionary to setData, reads tags from
 * ModelData.modelMain.getTags() and skips repeated tag ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jallaza.project.jyq.Models;
using System.Windows.Forms;
using jallaza.project.jyq.JyqControls;

namespace jallaza.project.jyq.Bussiness
{
    class CCtrData
    {
        public static bool s_KeyCtrDown = false;

        public static void reloadClassify(ComboBox cb, bool bHaveAll = false)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            if (bHaveAll)
            {
                dic.Add("-1", "全部分类");
            }
            foreach (ModelTag tag in ModelData.getTags())
            {
                // A repeated tag id makes Add throw here, while the CComboBox overload skips
                // repeats instead.
                dic.Add(tag.id, tag.text);
            }
            // With no tags and no "-1" entry, the box keeps whatever data source it had before.
            if (dic.Count() > 0)
            {
                cb.DataSource = new BindingSource(dic, null);
                // The tag text is shown and the tag id is what SelectedValue returns.
                cb.DisplayMember = "Value";
                cb.ValueMember = "Key";
                cb.SelectedValue = dic.FirstOrDefault().Key;
            }
        }


        public static void reloadClassify(CComboBox cb, bool bHaveAll = false)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            if (bHaveAll)
            {
                dic.Add("-1", "全部分类");
            }
            foreach (ModelTag tag in ModelData.modelMain.getTags())
            {
                if (!dic.ContainsKey(tag.id))
                { dic.Add(tag.id, tag.text); }
            }
            if (dic.Count() > 0)
            {
                cb.setData(dic);
                cb.SelectedValue = dic.FirstOrDefault().Key;
            }
        }
    }
}
