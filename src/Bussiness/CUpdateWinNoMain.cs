/*
 * Forwards item changes to the optional secondary windows held by FormFactory: the message manager
 * and the date-line log form. Each one is skipped while it is null. Items can be removed by id or
 * by class, and text changes go to the message manager only. Reminder changes make the log form
 * rebuild its by-time view through init instead of patching single entries.
 */
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using System.Collections.Generic;

namespace jallaza.project.jyq.Bussiness
{
    public class CUpdateWinNoMain
    {
        public static void removeByIds(List<string> listIds)
        {
            foreach (string id in listIds)
            {
                //msg mangner
                if (FormFactory.s_CMsg != null)
                {
                    FormFactory.s_CMsg.removeById(id, true);
                }
                if (FormFactory.s_FormLogDateLine != null)
                {
                    FormFactory.s_FormLogDateLine.m_CFormByTime.removeById(id);
                }
            }
        }

        public static void contentChanged(Dictionary<string, string> dic)
        {
            // Keys are item ids and values the new content text.
            foreach (KeyValuePair<string, string> kv in dic)
            {
                //msg mangner
                if (FormFactory.s_CMsg != null)
                {
                    FormFactory.s_CMsg.contentChanged(kv.Key, kv.Value);
                }
            }
        }

        public static void reminderChanged(List<CRemider> listRemiders)
        {
            //msg mangner
            if (FormFactory.s_CMsg != null)
            {
                FormFactory.s_CMsg.reminderChanged(listRemiders);
            }

            if (FormFactory.s_FormLogDateLine != null)
            {
                // The whole by-time view is rebuilt instead of updating single reminders.
                FormFactory.s_FormLogDateLine.m_CFormByTime.init();
            }
        }
        /// <summary>
        /// Single-reminder form that wraps the item in a one-element list.
        /// </summary>
        public static void reminderChanged(CRemider cRemider)
        {
            reminderChanged(new List<CRemider>() { cRemider });
        }
        public static void removeByClassId(string idClass)
        {
            if (FormFactory.s_CMsg != null)
            {
                FormFactory.s_CMsg.removeByClassId(idClass);
            }
            if (FormFactory.s_FormLogDateLine != null)
            {
                FormFactory.s_FormLogDateLine.m_CFormByTime.removeByClassId(idClass);
            }
        }
        /// <summary>
        /// Bundles a changed line with the id and display text of the class it belongs to.
        /// </summary>
        public class CRemider
        {
            public DataLine item;
            public string idClass, textClass;

            public CRemider(DataLine item, string idClass, string textClass)
            {
                this.item = item;
                this.idClass = idClass;
                this.textClass = textClass;
            }
        }
    }
}
