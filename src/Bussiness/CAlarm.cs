/*
 * Schedules timed reminders for the model's data lines and works out when repeating reminders fire
 * next. init gathers each line that has a remind setting with a pending time, except action type
 * 3, into a list sorted latest-first, so the earliest reminder sits at the end. manageAlarm pops
 * every entry that is due, reinserts repeating ones at their next time from getNextAlarm, rearms
 * one Windows Forms timer, raises eventAlarm with the batch, then writes new times and states back
 * into ModelData and saves. Add, delById, removeByClassId and clear keep the list in step with
 * edits and forward matching changes to the urgent and Wi-Fi managers. init must run first,
 * because it creates the list and, through manageAlarm, the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Tools;
using System.Globalization;

namespace jallaza.project.jyq.Bussiness
{
    public class CAlarm
    {
        /// <summary>
        /// Raised once per manageAlarm pass that found due reminders, with one CRemindEvent per
        /// reminder fired in that pass; an empty batch raises nothing.
        /// </summary>
        public event Action<List<CRemindEvent>> eventAlarm;

        /// <summary>
        /// Pending reminders in descending dtTimer order, so the next one to fire is the last
        /// element; init sorts it, insertToData keeps the order, and manageAlarm relies on that by
        /// looking only at the end.
        /// </summary>
        List<CRemindItem> listdata;

        /// <summary>
        /// One lunisolar calendar shared by the static date methods; its month numbers count a leap
        /// month as a month of its own, so a year with a leap month has months 1 to 13.
        /// </summary>
        static ChineseLunisolarCalendar cal = new ChineseLunisolarCalendar();

        /// <summary>
        /// Urgent and Wi-Fi reminders are tracked by these two managers alongside listdata; init,
        /// the delete methods and clear forward to them.
        /// </summary>
        public CAlarmUrgent m_cAlarmUrgent= new CAlarmUrgent();
        public CAlarmWifi m_cAlarmWifi = new CAlarmWifi();

        /// <summary>
        /// Created by the first manageAlarm call, so Add and clear need init to have run before
        /// they touch it.
        /// </summary>
        Timer m_myTimer;

        // 初始化
        public void init()
        {
            // The list is rebuilt from the whole model, so calling init again replaces earlier
            // pending entries rather than adding to them.
            this.listdata = new List<CRemindItem>();
            foreach (var item in ModelData.modelMain.data)
            {
                // actionType 3 为待办，不参与定时提醒
                List<DataLine> listData = item.data.listLines.Where(m => m.remindSetting != null && !string.IsNullOrEmpty(m.remindSetting.remindTimeNotOutdate) && m.remindSetting.actionType != 3).ToList();
                // Building a CRemindItem also writes into the line's remind setting: it may copy
                // the real time into remindTimeNotOutdate, or clear it for cycle type 0.
                listdata.AddRange(listData.ConvertAll<CRemindItem>(m => new CRemindItem(m, item.tag.id, item.tag.text)));
            }
            // Latest-first order puts the earliest reminder last; manageAlarm then fires any whose
            // time has already passed and arms the timer for the rest.
            listdata = listdata.OrderByDescending(m => m.dtTimer).ToList();
            manageAlarm();

            //紧急触发提醒
            m_cAlarmUrgent.init();
            m_cAlarmWifi.init();
        }

        /// <summary>
        /// 根据 id 删除数据
        /// </summary>
        /// <param name="id"></param>
        public void delById(string id, bool bDelAlarmWifi = true)
        {
            // With no list yet, the null-conditional gives -1 and nothing is removed here, but the
            // urgent and Wi-Fi managers are still told. FindIndex removes only the first entry
            // with this id.
            int index = listdata?.FindIndex(m => m.id == id) ?? -1;
            if (index != -1)
            {
                listdata.RemoveAt(index);
            }
            //紧急触发提醒
            m_cAlarmUrgent.delById(id);

            //连接wifi提醒
            if (bDelAlarmWifi)
            {
                // Passing false keeps the Wi-Fi reminder while the timed and urgent ones are
                // dropped.
                m_cAlarmWifi.delById(id);
            }
            
        }

        /// <summary>
        /// 根据 类 id 删除数据
        /// </summary>
        /// <param name="id"></param>
        public void removeByClassId(string id)
        {
            // Unlike delById, this removes every entry of the class, and it needs init to have
            // created the list.
            listdata.RemoveAll(m => m.idClass == id);
            m_cAlarmUrgent.removeByClassId(id);
            m_cAlarmWifi.removeByClassId(id);
        }

        // 向列表增加数据
        public void Add(DataLine item, string idClass, string textClass)
        {
            // actionType 3 为待办，不参与定时提醒
            if (item.remindSetting != null && item.remindSetting.actionType != 3)
            {
                // Only a line with a real date-time joins the timed list, and the urgent check
                // below needs one too; the Wi-Fi reminder depends on connectWifiIds alone.
                if (!string.IsNullOrEmpty(item.remindSetting.remindRealDateTime))
                {
                    int index = insertToData(new CRemindItem(item, idClass, textClass));
                    // 该事件已经插在最尾巴了
                    if (index == listdata.Count-1)
                    {
                        // The timer needs rearming only when the new entry became the earliest,
                        // that is, landed at the end; an entry placed earlier fires after the one
                        // the timer already waits for.
                        int nInterval = 100000000;
                        CRemindItem itemLast = listdata.Last();
                        if (itemLast != null)
                        {
                            nInterval = (int)Math.Min(itemLast.dtTimer.Subtract(DateTime.Now).TotalMilliseconds, nInterval);
                        }
                        if (nInterval > 0)
                        {
                            // The difference, capped at the default, is truncated to int
                            // milliseconds. A time already reached takes the else branch and is
                            // handled at once.
                            m_myTimer.Interval = nInterval;
                            m_myTimer.Start();
                        }

                        // 时间到
                        else
                        {
                            // A reminder that is already due goes through the same pass as a timer
                            // tick, which also rearms the timer.
                            manageAlarm();
                        }
                    }
                }

                // 如果提醒方式是 urgent【紧急触发提醒】，则添加到对应的数据里
                if (item.remindSetting.remindRType == 1&& !string.IsNullOrEmpty(item.remindSetting.remindRealDateTime))
                {
                    // Urgent reminders, remindRType 1, are registered by line id and class.
                    m_cAlarmUrgent.Add(item.id, idClass, item);
                }

                //连接wifi提醒
                if (!string.IsNullOrEmpty(item.remindSetting.connectWifiIds))
                {
                    m_cAlarmWifi.Add(item, idClass, textClass);
                }
            }
        }

        // 按时间，将数据插入列表中
        public int insertToData(CRemindItem itemInsert)
        {
            // The new entry goes right after the last strictly later entry, which keeps descending
            // order. Example: times 10:00, 09:00, 08:00 and a new 08:30 give FindLastIndex 1 and
            // index 2, so the list becomes 10:00, 09:00, 08:30, 08:00. An equal time goes ahead of
            // the existing equal entries, so those fire first; a time later than all gives index
            // 0.
            int index = listdata.FindLastIndex(m => m.dtTimer > itemInsert.dtTimer) + 1;
            listdata.Insert(index, itemInsert);
            return index;
        }

        // 提醒事件管理
        public void manageAlarm()
        {
            // Default wait when nothing is pending; it becomes the time to the next entry when one
            // exists.
            int nInterval = 100000000;

            // Collects every reminder fired in this pass, so handlers get a single batch.
            List<CRemindEvent> listRemindEvent = new List<CRemindEvent>();

            // 管理事件
            // 数据按时间反序排序
            while (true)
            {
                // 如果列表没有数据了，则退出
                if (listdata.Count() <= 0)
                    break;

                // 获取最有1条数据
                CRemindItem item = listdata.Last();

                // 如果最近的1条还没超时
                if (item.dtTimer > DateTime.Now.AddMilliseconds(300))
                {
                    // Entries due within 300 ms fire now, so a tick that arrives slightly early
                    // does not rearm for a few milliseconds. Example: an entry due in 200 ms fires
                    // in this pass; one due in 5 s sets the interval to 5000.
                    nInterval = (int)Math.Min(item.dtTimer.Subtract(DateTime.Now).TotalMilliseconds, nInterval);
                    break;
                }

                // 1.计算下一个提醒时间
                DateTime dtNextRemind = DateTime.MinValue;
                // The firing time is saved before the TryParse below overwrites item.dtTimer, so
                // the event reports the time that was due.
                DateTime dtClock = item.dtTimer;

                // 最近1条超时了
                DateTime dtRealDateTime;
                // When the real date-time does not parse, no next time is computed, and the entry
                // is still reported and removed as a finished reminder.
                if (DateTime.TryParse(item.remindSetting.remindRealDateTime, out dtRealDateTime))
                {
                    // remindDelayTime 有值，且 最大时间与项目中设置的不一样，代表这次提醒的日期一直不是用户设定的那种

                    DateTime delayTime = item.remindSetting.getDelayTime();
                    if (delayTime != DateTime.MinValue && delayTime != item.dtTimer)
                    {
                        item.remindSetting.remindDelayTime = string.Empty;
                    }

                    // 重复提醒【计算下次提醒】
                    CRemindItem itemTime = item;
                    // CRemindItem is a class, so itemTime, and newItem below, are the same object
                    // as item. TryParse writes the stored pending time into item.dtTimer; on
                    // failure it leaves MinValue there and no next time is computed.
                    if (DateTime.TryParse(item.remindSetting.remindTimeNotOutdate, out itemTime.dtTimer))
                    {
                        // The next time is counted from the stored pending time, not from now;
                        // getNextAlarm skips forward past the present.
                        dtNextRemind = getNextAlarm(itemTime);
                        if (dtNextRemind != DateTime.MinValue)
                        {
                            CRemindItem newItem = item;
                            newItem.dtTimer = dtNextRemind;
                            // The remind setting is the object the CRemindItem took from its data
                            // line, so the line sees the new pending time before the write-back
                            // below.
                            item.remindSetting.remindTimeNotOutdate = dtNextRemind.ToString();

                            // The same object is reinserted. Its own dtTimer is never strictly
                            // later than itself, so FindLastIndex returns at most Count-2 and the
                            // index is at most Count-1, which pushes the old slot to the end. The
                            // RemoveAt below drops that old slot, so the entry stays in the list
                            // once, at its new position.
                            insertToData(newItem);
                        }
                    }
                }
                else
                {
                    System.Console.WriteLine("错误：manageAlarm remindRealDateTime：" + item.remindSetting.remindRealDateTime);
                }

                // 添加事件到发送列表
                listRemindEvent.Add(new CRemindEvent(item.id, item.idClass,item.text,item.textClass, dtClock, dtNextRemind));

                // 最近的1条处理完后，删除【注意：删除放到最后，以后提醒事件里面取当前设置时，要么已删除，要么不是当前设置（因为已经设置下次的了）】
                listdata.RemoveAt(listdata.Count() - 1);
            }

            // 定时器
            if (m_myTimer == null)
            {
                // Tick is raised through the message loop of the thread that created the timer, so
                // later passes run on that thread too.
                m_myTimer = new Timer();
                m_myTimer.Tick += (sender, e) =>
                {
                    manageAlarm();
                };
            }
            
            // Windows Forms Timer.Interval must be positive, so a non-positive value becomes 100
            // ms. The default 100000000 ms, about 27.8 hours, applies when the list is empty, and
            // caps the wait for a later reminder, which is checked again then.
            m_myTimer.Interval = nInterval > 0 ? nInterval : 100;
            m_myTimer.Start();

            // 给事件绑定的函数发送通知
            if (eventAlarm != null && listRemindEvent.Count() > 0)
            {
                // 处理后触发事件
                eventAlarm?.Invoke(listRemindEvent);
            }

            // Handlers have already run by now, so they see the line's type and display strings as
            // they were before this write-back.
            if (listRemindEvent.Count() > 0)
            {
                //修改 重复提醒事件
                foreach (var item in listRemindEvent)
                {
                    // 先改数据
                    int classIndex = ModelData.modelMain.data.FindIndex(m => m.tag.id == item.idClass);
                    if (classIndex>=0)
                    {
                        int dataIndex = ModelData.modelMain.data[classIndex].data.listLines.FindIndex(m => m.id ==  item.id);
                        if (dataIndex >= 0)
                        {
                            // 如果下一个提醒时间有效
                            if (item.dtClockNext != DateTime.MinValue)
                            {
                                // A repeating reminder keeps going: the next time is stored as
                                // text, the display strings are recomputed, and type 0 marks it
                                // active.
                                ModelData.modelMain.data[classIndex].data.listLines[dataIndex].remindSetting.remindTimeNotOutdate = item.dtClockNext.ToString();
                                // 从新计算 remindStrMark和remindStr
                                ModelData.modelMain.data[classIndex].data.listLines[dataIndex].initRemindStr();

                                // 不是一次性的，则改状态为0，继续提醒
                                ModelData.modelMain.data[classIndex].data.listLines[dataIndex].remindSetting.type = 0;
                            }

                            // 删除下一个提醒事件
                            else
                            {
                                // With no next time, the pending time is cleared and type 2 marks
                                // the reminder finished, so init's filter will not load it again.
                                ModelData.modelMain.data[classIndex].data.listLines[dataIndex].remindSetting.remindTimeNotOutdate = string.Empty;

                                // 改状态为2，提醒结束
                                ModelData.modelMain.data[classIndex].data.listLines[dataIndex].remindSetting.type = 2;
                            }

                            // 重复提醒的数据更新，特别处理
                            // 如果更新的数据当前是选中的，且正在显示，则改显示的提醒时间
                            if (ModelData.modelMain.data[classIndex].tag.select)
                            {
                                // The open editor is told only when the line's class is the
                                // selected one, and gets the row index within that class.
                                FormFactory.getMainForm().mainEditor.updateRemind(dataIndex, ModelData.modelMain.data[classIndex].data.listLines[dataIndex].remindSetting);
                            }
                        }
                    }

                    // This check sits inside the loop, so the model is saved once per fired
                    // reminder: mode 1 for a local user, mode 6 otherwise.
                    if (listRemindEvent.Count() > 0)
                    {
                        //数据存盘
                        if (ModelData.appConf.isLocalUser())
                        {
                            ModelData.modelMain.setDataToFile(1);
                        }
                        else
                        {
                            //登录用户锁定重要数据才同步
                            ModelData.modelMain.setDataToFile(6);
                        }
                    }
                }
            }
            
        }

        // 清除所有数据
        public void clear()
        {
            // Needs init to have run, since the timer and list are created there. It stops the
            // timer without disposing it, and a later init refills the list and restarts it.
            this.m_myTimer.Stop();
            this.listdata.Clear();
            this.m_cAlarmUrgent.clear();
            this.m_cAlarmWifi.clear();
        }

        // 获取下一次提醒时间
        static public DateTime getNextAlarm(DataLine item)
        {
            DateTime dtStart;
            // The real date-time is preferred; if it does not parse, the set date-time is tried,
            // and if that fails too, dtStart is MinValue.
            if(!DateTime.TryParse(item.remindSetting.remindRealDateTime, out dtStart))
                DateTime.TryParse(item.remindSetting.remindDateTime, out dtStart);
            return getNextAlarm(dtStart, item.remindSetting.remindDateType, 
                item.remindSetting.remindCycleType, item.remindSetting.remindCycleInterval, 
                item.remindSetting.remindCycleSpecific, item.remindSetting.remindEndTime);
        }

        // 获取下一次提醒时间 -- 传入CRemindItem
        static public DateTime getNextAlarm(CRemindItem item)
        {
            // Starts from the item's current dtTimer, so callers set it first; manageAlarm loads
            // it from the pending time.
            return getNextAlarm(item.dtTimer, item.remindSetting.remindDateType, 
                item.remindSetting.remindCycleType, item.remindSetting.remindCycleInterval, 
                item.remindSetting.remindCycleSpecific, item.remindSetting.remindEndTime);
        }
        
        // 计算下一次有效提醒时间
        static public DateTime getNextAlarm(DateTime dtStart, int remindDateType, int remindCycleType, int remindCycleInterval, string remindCycleSpecific, string remindEndTime)
        {
            // MinValue means no next time. That comes from a cycle type outside 1 to 5, or from a
            // next time past the end time.
            DateTime dtNextAlarm = System.DateTime.MinValue;
            DateTime dtTemp = dtStart;

            // 如果时间小于当前时间，先调整到今天
            // 比如周期是按天重复的话，让其 dtStart是今天的时间【避免循环多次，注意只处理按天的，按周，月的两个循环都只要几次可以搞定，不再特殊处理】
            if (dtStart < DateTime.Now)
            {
                // 天、周、月
                if (remindCycleType < 4)
                {
                    // For daily, weekly and monthly cycles, a past start moves to today at the
                    // same time of day, then one day back if that is still ahead. Example: start
                    // 08:30 long ago and now 10:00 give today 08:30; at 07:00 it would be
                    // yesterday 08:30, and a daily step of 1 gives today 08:30.
                    DateTime dtNow = DateTime.Today;
                    dtTemp = dtNow.AddSeconds(dtStart.Subtract(dtStart.Date).TotalSeconds);

                    // 如果大于当前时间，则减少1天
                    if (dtTemp > System.DateTime.Now)
                        dtTemp = dtTemp.AddDays(-1);
                }

                // 年只调整到今年（以前策划是有年选项的，目前只有月，周，天了，这里只处理下月【年先不处理，理论判断所有数据年等于启动了就不存在了，所以先不处理】）
                else
                {
                    // Quarterly and yearly starts move only when more than one year old: into the
                    // current year, then back one year if that is ahead of now.
                    if (dtStart.Year<System.DateTime.Now.Year - 1)
                    {
                        dtTemp = dtStart.AddYears(System.DateTime.Now.Year - dtStart.Year);

                        // 如果大于当前时间，则减少1年
                        if (dtTemp > System.DateTime.Now)
                            dtTemp = dtTemp.AddYears(-1);
                    }
                    
                }
            }

            // 如果时间合法
            if (dtTemp != System.DateTime.MinValue)
            {
                // 已经允许的数字
                if (string.IsNullOrEmpty(remindCycleSpecific) || string.IsNullOrEmpty(remindCycleSpecific.Trim()))
                {
                    // Without a day list, weekly and monthly cycles get one built from the start
                    // date, so they repeat on its weekday or day of month; daily, quarterly and
                    // yearly cycles keep an empty list.
                    switch (remindCycleType)
                    {
                        // 天、季度、年不处理
                        case 1:
                        case 4:
                        case 5:
                            break;

                        // 按星期重复的话，赋值为当前日期星期
                        case 2:
                            // The day goes in getNextAlarmNoCheckValid's numbering, Monday=1 …
                            // Sunday=7, so the weekly branch steps the interval in weeks.
                            remindCycleSpecific = (dtStart.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dtStart.DayOfWeek).ToString();
                            break;

                        // 按月重复的话，赋值为当前日期天数
                        case 3:
                            // Monthly uses the lunar day of month when remindDateType is 1 and the
                            // Gregorian day otherwise.
                            remindCycleSpecific = (remindDateType == 1 ? cal.GetDayOfMonth(dtStart) : dtStart.Day).ToString();
                            break;
                    }
                }

                // 计算，知道计算出来的时间合法才返回【下次计算的开始时间是应该是当前要计算的时间，而不是原始的开始时间】
                do
                {
                    // Each step starts from the previous result, and the loop stops at the first
                    // time not before now, or at MinValue. Example: daily interval 1 from
                    // yesterday 08:30 with now 10:00 gives today 08:30, still past, then tomorrow
                    // 08:30, which is returned.
                    dtNextAlarm = getNextAlarmNoCheckValid(dtTemp, remindDateType, remindCycleType, remindCycleInterval, remindCycleSpecific, remindEndTime);
                    dtTemp = dtNextAlarm;
                }
                while (dtNextAlarm != DateTime.MinValue && dtNextAlarm < DateTime.Now);
            }
            


            return dtNextAlarm;
        }

        // 计算下一次有效提醒时间，不做小于当前时间校正，仅供getNextAlarm内部调用
        static public DateTime getNextAlarmNoCheckValid(DateTime dtStart, int remindDateTypeIn, int remindCycleTypeIn, int remindCycleIntervalIn, string remindCycleSpecificIn, string remindEndTimeIn)
        {
            // The comma-separated text becomes integers; if any piece fails int.Parse, the
            // exception is swallowed and the list stays empty, so the cycle falls back to its
            // no-list behaviour. The first entry serves as the wrap-around value and the first
            // entry greater than the current one as the next, so the list is read in the order
            // written.
            List<int> listCycleSpecific = new List<int>();
            if (!string.IsNullOrEmpty(remindCycleSpecificIn))
            {
                List<string> txt = remindCycleSpecificIn.Split(',').ToList();
                if (txt.Count() > 0 && !string.IsNullOrEmpty(txt[0]) && !string.IsNullOrEmpty(txt[0].Trim()))
                {
                    try
                    {
                        listCycleSpecific = txt.ConvertAll<int>(m => int.Parse(m));
                    }
                    catch { }
                }
            }

            DateTime dt = DateTime.MinValue;
            int nextDay = 0;
            int i;
            // 按未来时间提醒吧，list肯定是0到6，查找大于今天的。没有的话返回的下周的时间
            switch (remindCycleTypeIn)
            {
                // 天
                case 1:
                    // Daily adds the interval in days, e.g. interval 2 from 08:30 today gives
                    // 08:30 two days on.
                    dt = dtStart.AddDays(remindCycleIntervalIn);
                    break;

                // 周
                case 2:
                    // Weekdays are numbered Monday 1 to Sunday 7, the same scale as the list
                    // values.
                    int nDayOfWeek = (int)dtStart.DayOfWeek;
                    nDayOfWeek = nDayOfWeek == 0 ? 7 : nDayOfWeek;

                    // 按星期提醒
                    if (listCycleSpecific.Count() == 0)
                    {
                        // Without a list the step is 7 days, whatever the interval.
                        dt = dtStart.AddDays(7);
                    }
                    else
                    {
                        // Example with list 1,3,5 (Mon, Wed, Fri): from Wednesday (3) the first
                        // greater value is 5, so 2 days on to Friday. From Friday none is greater,
                        // so the step is 1 + 7×interval − 5 days: 3 days to Monday for interval 1,
                        // 10 days for interval 2.
                        i = listCycleSpecific.FindIndex(m => m > nDayOfWeek);
                        if (i == -1)
                        {
                            dt = dtStart.AddDays(listCycleSpecific[0] + 7 * remindCycleIntervalIn - nDayOfWeek);
                        }
                        else
                        {
                            dt = dtStart.AddDays(listCycleSpecific[i] - nDayOfWeek);
                        }
                    }

                    break;


                // 月
                case 3:

                    // 公历时间
                    if (remindDateTypeIn == 0)
                    {
                        // 公历 【1号到28号才需要这么取。 按月取的话，29号。没有2月的话，2月2号时会执行2次，一次2号28日，一次是3号】
                        if (listCycleSpecific.Count() == 0)
                        {
                            // AddMonths keeps the day when the target month has it and otherwise
                            // uses that month's last day, e.g. day 31 into a 30-day month gives
                            // day 30; the loop below then runs at most 12 times while the day
                            // differs.
                            dt = dtStart.AddMonths(remindCycleIntervalIn);
                            nextDay = dtStart.Day;
                            for (int nCount = 0; dt.Day != nextDay && nCount<12; nCount++)
                            {
                                dt = dtStart.AddMonths(remindCycleIntervalIn);
                                dt = dtStart.AddDays(nextDay-dt.Day);
                            }
                        }
                        else
                        {
                            // Example with list 10,25 and interval 1: from day 12 the next is day
                            // 25 of the same month; from day 26 none is greater, so the month
                            // advances and day 10 is taken.
                            i = listCycleSpecific.FindIndex(m => m > dtStart.Day);
                            if (i == -1)
                            {
                                dt = dtStart.AddMonths(remindCycleIntervalIn);
                                dt = CDateTime.getSpecificDay(dt, listCycleSpecific[0]);
                                nextDay = listCycleSpecific[0];
                            }
                            else
                            {
                                dt = CDateTime.getSpecificDay(dtStart, listCycleSpecific[i]);
                                nextDay = listCycleSpecific[i];
                                nextDay = listCycleSpecific[i];
                            }

                            // At most 12 retries while the resulting day differs from the target,
                            // as happens when the month is too short.
                            for(int nCount = 0; dt.Day != nextDay && nCount<12; nCount++)
                            {
                                dt = dtStart.AddMonths(remindCycleIntervalIn);
                                dt = CDateTime.getSpecificDay(dt, listCycleSpecific[0]);
                            }

                        }
                        
                    }
                    // 农历时间
                    else
                    {
                        // 农历
                        int day = cal.GetDayOfMonth(dtStart);

                        if (listCycleSpecific.Count() == 0)
                        {
                            // Without a list, the reminder repeats on the start's lunar day.
                            nextDay = day;
                            DateTime dtCur = dtStart;
                            for (int nCount = 0; true; nCount++)
                            {
                                int monthT = cal.GetMonth(dtCur);
                                int monthLeapT = cal.GetLeapMonth(cal.GetYear(dtCur));

                                // 是闰月，则计算
                                if (monthT == monthLeapT - 1)
                                {
                                    // GetLeapMonth gives the number of the leap month, which
                                    // repeats the month before it, or 0 in a year without one.
                                    // When the current month is that preceding month, the step is
                                    // one month into the leap month, so the reminder also fires
                                    // there. Example: leap month number 5 follows month 4, so from
                                    // month 4 the next is month 5.
                                    dt = CDateTime.lunisolarAddMonths(dtCur, 1, cal);
                                    dt = CDateTime.lunisolarGetSpecificDay(dt, nextDay, cal);
                                }
                                else
                                {
                                    dt = CDateTime.lunisolarAddMonths(dtCur, remindCycleIntervalIn, cal);
                                    dt = CDateTime.lunisolarGetSpecificDay(dt, nextDay, cal);
                                }

                                // Stops once the lunar day matches, or at the attempt with nCount
                                // 12; otherwise the next try starts from this result.
                                if (cal.GetDayOfMonth(dt) == nextDay || nCount >= 12)
                                    break;

                                dtCur = dt;
                            }
                        }
                        else
                        {
                            // Lunar form of the day-list case: the first listed day greater than
                            // the start's lunar day in the same month, otherwise the first listed
                            // day after interval months.
                            i = listCycleSpecific.FindIndex(m => m > day);
                            if (i == -1)
                            {
                                dt = CDateTime.lunisolarAddMonths(dtStart, remindCycleIntervalIn, cal);
                                int cur = cal.GetDayOfMonth(dt);
                                // Lunar days map to consecutive Gregorian days within a month, so
                                // shifting by the difference reaches the listed day, e.g. lunar
                                // day 8 and listed day 3 shift 5 days back.
                                dt = dt.AddDays(listCycleSpecific[0] - cur);

                                nextDay = listCycleSpecific[0];
                            }
                            else
                            {
                                dt = CDateTime.lunisolarGetSpecificDay(dtStart, listCycleSpecific[i], cal);
                                nextDay = listCycleSpecific[i];
                            }

                            // dt计算的超过的话，就会出现比如 3月31号，到4月30没31的话，会计算计5月1日。包容一下，让其计算相近的日期
                            for (int nCount = 0; cal.GetDayOfMonth(dt) != nextDay && nCount < 12; nCount++)
                            {
                                dt = CDateTime.lunisolarAddMonths(dtStart, remindCycleIntervalIn, cal);
                                int cur = cal.GetDayOfMonth(dt);
                                dt = dt.AddDays(listCycleSpecific[0] - cur);
                            }
                        }


                    }


                    break;

                // 季度
                case 4:
                    // Quarterly adds three months per interval, e.g. interval 2 adds six months;
                    // the list is not used.
                    dt = dtStart.AddMonths(remindCycleIntervalIn * 3);
                    break;

                // 年
                case 5:

                    // 公历 
                    if (remindDateTypeIn == 0)
                    {
                        if (listCycleSpecific.Count() == 0)
                        {
                            // Yearly Gregorian without a list adds whole years; AddYears turns 29
                            // February into 28 February in a non-leap year.
                            dt = dtStart.AddYears(remindCycleIntervalIn);
                        }
                        else
                        {
                            // With a list, the values are months: the first listed month after the
                            // current one in the same year, otherwise the first listed month after
                            // interval years. Example with list 3,9: day 15 of month 6 gives day
                            // 15 of month 9, and month 10 gives month 3 a year on.
                            nextDay = dtStart.Day;
                            DateTime dtCurT = dtStart;
                            for (int nCount = 0; true; nCount++)
                            {
                                i = listCycleSpecific.FindIndex(m => m > dtCurT.Month);
                                if (i == -1)
                                {
                                    dt = dtCurT.AddYears(remindCycleIntervalIn);
                                    dt = dt.AddMonths(listCycleSpecific[0] - dt.Month);
                                }
                                else
                                {
                                    dt = dtCurT.AddMonths(listCycleSpecific[i] - dtCurT.Month);
                                }

                                // A day change from AddMonths into a short month makes it try
                                // again from the result, up to the attempt with nCount 12.
                                if (dt.Day == nextDay || nCount >= 12)
                                    break;

                                dtCurT = dt;
                            }
                        }
                        
                    }
                    // 农历时间
                    else
                    {
                        // 农历
                        int year = cal.GetYear(dtStart);
                        int month = cal.GetMonth(dtStart);
                        int day = cal.GetDayOfMonth(dtStart);
                        int monthLeap = cal.GetLeapMonth(year);

                        nextDay = day;

                        // 先按年
                        DateTime dtCur = dtStart;
                        for (int nCount = 0; true; nCount++)
                        {
                            int monthT = cal.GetMonth(dtCur);
                            int dayT = cal.GetDayOfMonth(dtCur);
                            // In a year with a leap month, GetMonth numbers the leap month and the
                            // months after it one higher, so monthRealT subtracts 1 to get the
                            // ordinary month compared with the list. Example: leap month 5 makes
                            // GetMonth 6 the ordinary month 5, and the leap month itself maps to
                            // 4, the month it repeats.
                            int monthLeapT = cal.GetLeapMonth(cal.GetYear(dtCur));

                            // 如果月份经历闰月，则将其当前月份减1，否则是不对的
                            int monthRealT = (monthLeapT > 0 && monthLeapT <= monthT) ? (monthT - 1) : monthT;


                            // 当月不是月份循环内容
                            if (listCycleSpecific.Count() == 0)
                            {
                                // 是闰月，则计算
                                if (monthT == monthLeapT - 1)
                                {
                                    dt = CDateTime.lunisolarAddMonths(dtCur, 1, cal);
                                    dt = CDateTime.lunisolarGetSpecificDay(dt, nextDay, cal);
                                }

                                else
                                {
                                    // Without a list the step is interval lunar years, passing -1
                                    // as the month argument, then the start's lunar day is
                                    // applied; from the month before a leap month it steps one
                                    // month into the leap month first.
                                    dt = CDateTime.lunisolarAddYears(dtCur, remindCycleIntervalIn, cal, -1);
                                    dt = CDateTime.lunisolarGetSpecificDay(dt, nextDay, cal);
                                }
                            }
                            else
                            {
                                // 当月的下一个闰月 没有
                                i = listCycleSpecific.FindIndex(m => m > monthRealT);
                                if (i == -1)
                                {
                                    // 是闰月，则计算
                                    if (monthT == monthLeapT - 1)
                                    {
                                        dt = CDateTime.lunisolarAddMonths(dtCur, 1, cal);
                                        dt = CDateTime.lunisolarGetSpecificDay(dt, nextDay, cal);
                                    }
                                    else
                                    {
                                        // Past the last listed month the step is interval years to
                                        // the first listed month; a listed month later in the year
                                        // is reached with a year step of 0.
                                        dt = CDateTime.lunisolarAddYears(dtCur, remindCycleIntervalIn, cal, listCycleSpecific[0]);
                                        dt = CDateTime.lunisolarGetSpecificDay(dt, nextDay, cal);
                                    }

                                }

                                // 有的话，直接取出
                                else
                                {
                                    dt = CDateTime.lunisolarAddYears(dtCur, 0, cal, listCycleSpecific[i]);
                                    dt = CDateTime.lunisolarGetSpecificDay(dt, nextDay, cal);
                                }
                            }


                            // dt计算的超过的话，就会出现比如 3月31号，到4月30没31的话，会计算计5月1日。包容一下，让其计算相近的日期
                            if (cal.GetDayOfMonth(dt) == nextDay || nCount >= 12)
                                break;



                            dtCur = dt;

                            // 【最大执行次数限制】
                        }
                    }


                    break;
            }

            // 修正下一次提醒时间。
            if (!String.IsNullOrEmpty(remindEndTimeIn))
            {
                // A non-empty end time is read with DateTime.Parse, which throws on text it cannot
                // read; a next time after the end becomes MinValue, ending the cycle.
                DateTime dtEnd = DateTime.Parse(remindEndTimeIn);
                if (dtEnd < dt)
                    dt = DateTime.MinValue;
            }

            return dt;
        }
    }

    // 用于管理提醒
    public class CRemindItem
    {
        public string text;
        /// <summary>
        /// When this entry fires; listdata is ordered by it, and manageAlarm overwrites it with the
        /// next time.
        /// </summary>
        public DateTime dtTimer;
        public string id; // 数据的ID

        public string idClass; // 数据所属的类
        public string textClass; // 数据类的text，仅供优化关闭，显示时用，不参与判等

        /// <summary>
        /// The same settings object as the data line's, so changes made through it show in the
        /// model.
        /// </summary>
        public CRetMainContentTimer remindSetting;
        public CRemindItem(DataLine dataLine, string classId, string className)
        {
            this.text = dataLine.text;

            // A delay time, when set, takes precedence over the pending time, and the setting is
            // left untouched in that case.
            DateTime delayTime = dataLine.remindSetting.getDelayTime();
            if (delayTime != DateTime.MinValue)
            {
                dtTimer = delayTime;
            }
            else
            {
                // An empty pending time is filled from the real date-time, so a newly added
                // reminder gets its first firing time.
                if (string.IsNullOrEmpty(dataLine.remindSetting.remindTimeNotOutdate))
                    dataLine.remindSetting.remindTimeNotOutdate = dataLine.remindSetting.remindRealDateTime;

                // If the text does not parse, dtTimer is MinValue, which sorts last and fires on
                // the next pass. For cycle type 0 the pending time is cleared once read, so init
                // will not load the line again.
                DateTime.TryParse(dataLine.remindSetting.remindTimeNotOutdate, out this.dtTimer);

                // 如果是一次性提醒，则用后删除时间
                if (dataLine.remindSetting.remindCycleType == 0)
                    dataLine.remindSetting.remindTimeNotOutdate = string.Empty;
            }

            this.remindSetting = dataLine.remindSetting;
            this.id = dataLine.id;
            this.idClass = classId;
            this.textClass = className;
        }
    }

    /// <summary>
    /// What eventAlarm reports for each fired reminder; it holds copies of the values, so later
    /// changes to the reminder do not alter it.
    /// </summary>
    public class CRemindEvent
    {
        public string text;
        public DateTime dtClock;
        /// <summary>
        /// The next firing time, or MinValue when the reminder has ended.
        /// </summary>
        public DateTime dtClockNext;
        public string id;
        public string idClass;
        public string textClass;
        public CRemindEvent(string id, string idClass, string text, string textClass, DateTime dtClock, DateTime dtClockNext)
        {
            this.id = id;
            this.idClass = idClass;
            this.text = text;
            this.textClass = textClass; 
            this.dtClock = dtClock;
            this.dtClockNext = dtClockNext;
        }
    }
}
