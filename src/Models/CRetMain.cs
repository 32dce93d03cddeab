/*
 * Holds the sync response. CRetMain gathers one result per area: classes, contents, user info,
 * settings, clears, snapshot restore, Wi-Fi entries and teams. The class, content and Wi-Fi
 * results are change records carrying an actionType, a terminalId and a versionChangeTime.
 * CRetMainContentTimer is also the reminder model kept on each DataLine, so besides its data it
 * offers comparison, parsing of its date strings and cloning. Its date getters return
 * DateTime.MinValue when a string is missing or does not parse, and DataLine tests against
 * MinValue to mean "not set".
 */
using jallaza.project.jyq.Tools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace jallaza.project.jyq.Models
{
    public class CRetMain
    {
        public string version;
        public CRetMainResClasify syncClassResult;
        public CRetMainResContent syncContentResult;
        public CRetMainSub<CRetUserInfo> syncUserInfoResult;
        public CRetMainSub<CSetting> syncUserSetResult;
        public CRetSyncClear syncClearDataResult;
        public CRetSybSnapshot SnapshotRestoreResult = null;
        public CRetList<CRetSyncUserWifiOne> syncUserWifiResult;
        public CRetList<Group.CRetTeamsItem> syncUserTeamResult;
        /// <summary>
        /// Returns the same "0" that a new CMainUpLoadParam carries as its version.
        /// </summary>
        public static string defaultVersion()
        {
            return "0";
        }
    }
    /// <summary>
    /// Pairs a payload of any type with a change flag.
    /// </summary>
    public class CRetMainSub<T>
    {
        public bool isChange;
        public T detail;
    }
    public class CRetMainResClasify
    {
        public string count;
        public List<CRetMainClasify> datas;
    }
    public class CRetMainClasify
    {
        public string classId;
        public int actionType;
        public int terminalId;
        public string versionChangeTime;
        public CRetMainClasifyDetail detail;
    }
    public class CRetMainClasifyDetail
    {
        public string name;
        public string backColor;
        public Int32 sort = 0;
    }
    public class CRetMainResContent
    {
        public string count;
        public List<CRetMainContent> datas;
    }
    public class CRetMainContent
    {
        public string cId;
        public int actionType;
        public int terminalId;
        public string versionChangeTime;
        public CRetMainContentDetail detail;
    }
    public class CRetMainContentDetail
    {
        public string classId;
        public string content;
        public string fontColor;
        public bool isRemind;
        public int lineFeed;
        public string nextId;
        public CRetMainContentTimer remindSetting;
        public int isCompleted;
    }
    public class CRetMainContentTimer
    {
        public int type;
        public string cId;
        public int remindDateType;
        public string remindRealDateTime;
        public string remindTimeNotOutdate;
        public int remindCycleType;
        public int remindCycleInterval;
        public string remindCycleSpecific;
        public string remindDateTime;
        public string remindEndTime;

        //连接wifi
        public string connectWifiIds;
        public int connectWifiType;
        public int remindWifiStatus;
        public string remindWifiDateTime;
        public int remindRType;

        public string remindDelayTime;//稍后提醒时间
        public int actionType = 1;
        public bool bCurWifiRemind;
        /// <summary>
        /// Returns true only when cIn is not null and the date, cycle, end, R type and Wi-Fi fields
        /// all match. remindRealDateTime, remindDelayTime, remindTimeNotOutdate, type, cId,
        /// actionType and bCurWifiRemind are not compared, so two timers that differ only in those
        /// fields count as equal.
        /// </summary>
        public bool isEqual(CRetMainContentTimer cIn)
        {
            bool res = false;
            if (cIn != null && cIn.remindDateType == this.remindDateType
                && cIn.remindDateTime == this.remindDateTime
                && cIn.remindCycleInterval == this.remindCycleInterval
                && cIn.remindCycleType == this.remindCycleType
                && cIn.remindCycleSpecific == this.remindCycleSpecific
                && cIn.remindEndTime == this.remindEndTime
                && cIn.remindRType == this.remindRType

                && cIn.connectWifiType == this.connectWifiType
                && cIn.connectWifiIds == this.connectWifiIds
                && cIn.remindWifiStatus == this.remindWifiStatus
                && cIn.remindWifiDateTime == this.remindWifiDateTime
                )
            {
                res = true;
            }
            return res;
        }
        /// <summary>
        /// TryParse leaves MinValue on failure, so a null or empty string gives MinValue instead of
        /// an exception.
        /// </summary>
        public DateTime getRealTime()
        {
            DateTime dtRes = DateTime.MinValue;
            DateTime.TryParse(this.remindRealDateTime, out dtRes);
            return dtRes;
        }
        public DateTime getDelayTime()
        {
            DateTime delayTime = DateTime.MinValue;
            DateTime.TryParse(this.remindDelayTime, out delayTime);
            return delayTime;
        }
        /// <summary>
        /// The delay replaces the real time only when both parse and the delay is later. Example:
        /// real 09:00 with delay 09:10 gives 09:10, while delay 08:50 keeps 09:00. With no real
        /// time the result stays MinValue even if a delay exists.
        /// </summary>
        public DateTime getDelayOrRealTime()
        {
            DateTime realTime = getRealTime();
            DateTime delayTime = DateTime.MinValue;
            DateTime.TryParse(this.remindDelayTime, out delayTime);

            if (delayTime != DateTime.MinValue && delayTime > realTime && realTime != DateTime.MinValue)
            {
                realTime = delayTime;
            }
            return realTime;
        }
        public DateTime getTimeNotOutdate()
        {
            DateTime dtRes = DateTime.MinValue;
            DateTime.TryParse(this.remindTimeNotOutdate, out dtRes);
            return dtRes;
        }
        /// <summary>
        /// Keeps the time of day of the real reminder time but moves it to today, so a stored 07:30
        /// on any day yields today at 07:30. An unparseable string gives MinValue.
        /// </summary>
        public DateTime getTimeRealToday()
        {
            DateTime dtRes = DateTime.MinValue;
            if (DateTime.TryParse(this.remindRealDateTime, out dtRes))
            {
                dtRes = DateTime.Today.Add(dtRes.TimeOfDay);
            }
            return dtRes;
        }
        /// <summary>
        /// Shallow copy; every field is a value type or a string, so the copy shares no mutable
        /// state with the original.
        /// </summary>
        public CRetMainContentTimer copyNew()
        {
            return (CRetMainContentTimer)this.MemberwiseClone();
        }
    }
    public class CRetSyncClear
    {
        public bool isClearAllTimeAxis;
        public string classIds;
    }
    public class CRetSybSnapshot
    {
        public string snapshotDate;
    }
    public class CRetSyncUserWifiOne
    {
        public string wifiId;
        public int actionType;
        public int terminalId;
        public string versionChangeTime;
        public CWifiData detail;
    }
}
