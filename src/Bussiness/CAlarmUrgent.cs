/*
 * Keeps repeating reminders for lines with remindRType 1, a non-empty remindRealDateTime and
 * actionType not 3, and raises eventUgentAlarm when some come due. listdata stays sorted by
 * dtTimer, latest first, so the next due item is always the last one. init fills it from
 * ModelData.modelMain, Add inserts in order, and manageAlarm pops due items, reschedules them
 * through calNextAlarm and re-arms the one WinForms Timer for the new last item. init must run
 * before Add or manageAlarm, since only it creates listdata.
 */
using jallaza.project.jyq.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.Bussiness
{
    public class CAlarmUrgent
    {
        /// <summary>
        /// Raised once per manageAlarm pass that found at least one due item; it carries no data
        /// about which items fired.
        /// </summary>
        public event Action eventUgentAlarm;
        private class CRemindItem
        {
            public int indexInterval;
            public DateTime dtTimer;
            public DateTime dtOri;
            public string id;
            public string idClass;
            public CRemindItem(DataLine dataLine, string id, string idClass) : this(dataLine.remindSetting.getDelayOrRealTime(), id, idClass)
            {
            }
            public CRemindItem(DateTime dtOri, string id, string idClass)
            {
                this.dtOri = dtOri;
                this.id = id;
                this.idClass = idClass;
                // The first firing is s_intervals[0] minutes after the base time; indexInterval 1
                // makes calNextAlarm continue from the first multiple of the interval.
                dtTimer = dtOri.AddMinutes(s_intervals[0]);
                indexInterval = 1;
            }
        }
        private static int[] s_intervals = new int[] { 5, 10, 30 };
        private List<CRemindItem> listdata;
        private Timer m_myTimer;

        public CAlarmUrgent()
        {
            if (m_myTimer == null)
            {
                m_myTimer = new Timer();
                m_myTimer.Tick += (sender, e) => { manageAlarm(); };
            }
        }

        public void init()
        {
            listdata = new List<CRemindItem>();
            foreach (var item in ModelData.modelMain.data)
            {
                var dat = item.data.listLines.Where(m => m.remindSetting != null && m.remindSetting.remindRType == 1 && !string.IsNullOrEmpty(m.remindSetting.remindRealDateTime) && m.remindSetting.actionType != 3).ToList();
                listdata.AddRange(dat.ConvertAll(m => new CRemindItem(m, m.id, item.tag.id)));
            }
            // Descending order puts the earliest dtTimer last, which is where manageAlarm and Add
            // look.
            listdata = listdata.OrderByDescending(m => m.dtTimer).ToList();
            manageAlarm();
        }

        public void Add(string id, string idClass, DataLine dataLine)
        {
            var index = insertToData(new CRemindItem(dataLine, id, idClass));
            // Only an item landing at the end is the new earliest, so only then must the running
            // timer be shortened.
            if (index == listdata.Count - 1)
            {
                int iNextInterval = 100000000;
                var item = listdata.Last();
                if (item != null)
                {
                    // Capped at 100000000 ms, about 27.8 hours, which keeps the int cast in range.
                    iNextInterval = (int)Math.Min(item.dtTimer.Subtract(DateTime.Now).TotalMilliseconds, iNextInterval);
                }
                if (iNextInterval > 0)
                {
                    m_myTimer.Interval = iNextInterval;
                    m_myTimer.Start();
                }
                else
                {
                    manageAlarm();
                }
            }
        }

        public void manageAlarm()
        {
            int iNextInterval = 100000000;
            var listEvents = new List<CRemindEvent>();
            bool bHasAlarm = false;
            while (listdata.Count() > 0)
            {
                var item = listdata.Last();
                // Items due within the next 300 ms count as due now.
                if (item.dtTimer > DateTime.Now.AddMilliseconds(300))
                {
                    iNextInterval = (int)Math.Min(item.dtTimer.Subtract(DateTime.Now).TotalMilliseconds, iNextInterval);
                    break;
                }
                bHasAlarm = true;
                var cUp = calNextAlarm(item);
                var dtSetting = cUp.dtTimer;
                if (dtSetting != DateTime.MinValue)
                {
                    // The item is never later than itself, so the insert lands no further than the
                    // old entry's slot and pushes that entry to the end, where RemoveAt drops it;
                    // the rescheduled item stays at its sorted place.
                    insertToData(cUp);
                }
                listdata.RemoveAt(listdata.Count() - 1);
            }

            if (bHasAlarm && eventUgentAlarm != null)
            {
                eventUgentAlarm();
            }
            // If nothing remains, iNextInterval keeps its large default, which also caps the wait
            // for a later item. A non-positive value falls back to 100 ms, because Timer.Interval
            // must be positive.
            m_myTimer.Interval = iNextInterval > 0 ? iNextInterval : 100;
            m_myTimer.Start();
        }

        private int insertToData(CRemindItem itemInsert)
        {
            // Inserts after the last strictly later entry, keeping the descending order. Example:
            // [10:30, 10:20, 10:10] and a new 10:15 give 1 + 1 = 2, between 10:20 and 10:10; an
            // empty list gives -1 + 1 = 0.
            var indexInsert = listdata.FindLastIndex(m => m.dtTimer > itemInsert.dtTimer) + 1;
            listdata.Insert(indexInsert, itemInsert);
            return indexInsert;
        }

        private CRemindItem calNextAlarm(CRemindItem item, int dayRealIn = -1)
        {
            var dtRead = DateTime.MinValue;
            var dt = DateTime.Now.AddMilliseconds(300);

            // A setting of zero or below falls back to 5 minutes.
            int iInterval = ModelData.setting.importantRemindInterval <= 0 ? 5 : ModelData.setting.importantRemindInterval;
            // Steps through dtOri + n × iInterval until it passes now + 300 ms, skipping repeats
            // already past. Example: dtOri 9:00, interval 5, indexInterval 1, now 9:12 tries 9:05,
            // 9:10, 9:15, so dtTimer becomes 9:15 and indexInterval 4.
            while (dtRead < dt)
            {
                dtRead = item.dtOri.AddMinutes(item.indexInterval * iInterval);
                item.indexInterval++;
            }
            if (dtRead > dt)
            {
                item.dtTimer = dtRead;
            }
            return item;
        }

        public void clear()
        {
            m_myTimer.Stop();
            if (listdata != null)
            {
                listdata.Clear();
            }
        }

        public void delById(string id)
        {
            // Removes only the first match and leaves the timer running; a tick with nothing due
            // just re-arms for the new last item.
            var index = listdata?.FindIndex(m => m.id == id) ?? -1;
            if (index != -1)
            {
                listdata.RemoveAt(index);
            }
        }

        public void removeByClassId(string id)
        {
            if (listdata != null) listdata.RemoveAll(m => m.idClass == id);
        }
    }
}
