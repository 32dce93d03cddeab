/*
 * Models one line of the editor: its text, id, link to the next line, line feeds, font color,
 * completed items and an optional reminder. The reminder is set in one of two ways.
 * setRemindSetting(CRetMainContentTimer) applies a local value. The overload taking a sync item
 * does the same and also queues an entry in CTreadUpdate.s_Reminders when the timing data changed.
 * Once a reminder is set, initRemindStr rebuilds strTimer, the Chinese display text for the
 * reminder's date, cycle or Wi-Fi trigger. isOutdate and getDelayStr read the same reminder to
 * decide whether it has passed and to format its delay time.
 */
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jallaza.project.jyq.Models
{
    public class DataLine
    {
        public string text;
        public string strTimer;
        public int height;
        public CRetMainContentTimer remindSetting;//提醒设置
        public bool bSel;
        public string id;
        public int lineFeed;// 换行
        public string nextId;
        public List<Models.CUCompleteItem> completedList;
        public bool isCompleted=false;
        public string fontColor = "";// 区分

        /// <summary>
        /// Maps remindCycleType to the unit shown after the interval. A cycle type outside 0 to 5
        /// makes the lookup in initRemindStr throw KeyNotFoundException.
        /// </summary>
        Dictionary<int, string> dicType = new Dictionary<int, string>() 
        {
            {0, ""},
            {1, "天"},
            {2, "周"},
            {3, "月"},
            {4, "季度"},
            {5, "年"}
        };
        /// <summary>
        /// Each new line gets a fresh id from CCommon.CreateId and an empty completedList that can
        /// be filled without null checks.
        /// </summary>
        public DataLine()
        {
            text = string.Empty;
            strTimer = string.Empty;
            height = 0;
            remindSetting = null;
            id = CCommon.CreateId();
            this.lineFeed = 0;
            this.nextId = string.Empty;
            bSel = false;
            completedList = new List<Models.CUCompleteItem>();
            fontColor = "";
        }
        /// <summary>
        /// MemberwiseClone shares references, so the reminder is cloned and the completed list
        /// rebuilt; the CUCompleteItem objects themselves stay shared. nextId is set to a fixed
        /// literal instead of being copied.
        /// </summary>
        public DataLine copyNew()
        {
            DataLine dlRes = (DataLine)this.MemberwiseClone();
            dlRes.nextId = "888888888888888888";
            dlRes.remindSetting = this.remindSetting == null ? null : this.remindSetting.copyNew();
            dlRes.completedList = new List<Models.CUCompleteItem>();
            dlRes.completedList.AddRange(completedList);
            return dlRes;
        }

        /// <summary>
        /// Records a completion of the current text. It stores the local time as a string and the
        /// reminder's real time, or an empty string when there is no reminder.
        /// </summary>
        public void AddCompleteItem()
        {
            this.completedList.Add(new Models.CUCompleteItem
            {
                content = text,
                completedTime = DateTime.Now.ToString(),
                remindTime = remindSetting == null ? string.Empty : remindSetting.remindRealDateTime
            });
        }

        /// <summary>
        /// Passing null does not detach the reminder. An existing one is marked actionType 3 and
        /// its times and Wi-Fi ids are cleared, so initRemindStr renders nothing for it. A non-null
        /// value replaces the reminder outright. Returns false when the line has no reminder
        /// afterwards; otherwise returns the result of initRemindStr.
        /// </summary>
        public bool setRemindSetting(CRetMainContentTimer val)
        {
            if (val == null)
            {//设置当前的提醒为空
                if (this.remindSetting != null)
                {
                    this.remindSetting.actionType = 3;
                    this.remindSetting.remindRealDateTime = string.Empty;
                    this.remindSetting.remindTimeNotOutdate = string.Empty;
                    this.remindSetting.connectWifiIds = string.Empty;
                    this.strTimer = string.Empty;
                }
            }
            else
            {
                remindSetting = val;
            }
            if (this.remindSetting != null)
            {
                // initRemindStr splits remindCycleSpecific, so a null value is replaced with an
                // empty string first.
                if (remindSetting.remindCycleSpecific == null)
                {
                    remindSetting.remindCycleSpecific = string.Empty;
                }
                return initRemindStr();
            }

            return false;
        }
        /// <summary>
        /// Applies the reminder of a sync item. The index i selects the entry of
        /// ModelData.modelMain.data whose tag id and text go into the queued CRemider.
        /// </summary>
        public void setRemindSetting(Models.CRetMainContent item, int i, int j)
        {
            bool bTimerChanged = false;//时间发生变化就通知进行新的设置

            // The timer counts as changed in three cases. An active reminder arrives where there
            // was none or only a deleted one. The item removes an active reminder. Or the real
            // time, Wi-Fi status, delay or R type differs from the current reminder.
            if ((remindSetting == null || remindSetting.actionType == 3) && item.detail.remindSetting != null && item.detail.remindSetting.actionType != 3
                || remindSetting != null && remindSetting.actionType != 3 
                && (item.detail.remindSetting == null 
                || remindSetting.remindRealDateTime != item.detail.remindSetting.remindRealDateTime
                || remindSetting.remindWifiStatus != item.detail.remindSetting.remindWifiStatus
                || remindSetting.remindDelayTime != item.detail.remindSetting.remindDelayTime
                || remindSetting.remindRType != item.detail.remindSetting.remindRType))
            {
                bTimerChanged = true;
            }
            bool bReconnectWifi = false;
            // bReconnectWifi becomes true when the local Wi-Fi status was 1 and the item brings 0.
            if (this.remindSetting != null && item.detail.remindSetting != null &&
                item.detail.remindSetting.remindWifiStatus == 0 && this.remindSetting.remindWifiStatus == 1)
            {
                bReconnectWifi = true;
            }
            // The item's timer object is adopted by reference, so the flag and the cleared
            // remindTimeNotOutdate below are also written into the sync item.
            remindSetting = item.detail.remindSetting;
            if (remindSetting != null)
            {
                remindSetting.bCurWifiRemind = bReconnectWifi;
                remindSetting.remindTimeNotOutdate = string.Empty;
            }
            //检查是否要更新提醒
            if (bTimerChanged)
            {
                // s_Reminders is a static list, so it is locked around the add. The queued
                // CRemider receives this line after remindSetting has already been replaced.
                lock (CTreadUpdate.s_Reminders)
                {
                    try
                    {
                        CTreadUpdate.s_Reminders.Add(new CUpdateWinNoMain.CRemider(this, ModelData.modelMain.data[i].tag.id, ModelData.modelMain.data[i].tag.text));
                    }
                    catch
                    {
                        Console.WriteLine("lllllllllllllllllll");
                    }
                }
            }
        }

        /// <summary>
        /// A timed reminder is out of date once its delay time has passed, or, when no delay
        /// parses, once its real time has passed. When Wi-Fi ids are set, that result is
        /// overwritten: the reminder counts as out of date exactly when remindWifiStatus is 1.
        /// </summary>
        public bool isOutdate()
        {
            bool isValueOut = false;
            if (remindSetting != null)
            {
                DateTime realTime;
                if (!string.IsNullOrEmpty(remindSetting.remindRealDateTime) && DateTime.TryParse(remindSetting.remindRealDateTime, out realTime))
                {
                    DateTime delayTime = remindSetting.getDelayTime();
                    if (delayTime == DateTime.MinValue)
                    {
                        isValueOut = realTime < DateTime.Now;
                    }
                    else
                    {
                        isValueOut = delayTime < DateTime.Now;
                    }
                }
                if (!string.IsNullOrEmpty(remindSetting.connectWifiIds))
                {//wifi 中的 remindWifiStatus: 0 离开wifi；1 连接对应的wifi
                    isValueOut = remindSetting.remindWifiStatus == 1;
                }
            }
            return isValueOut;
        }

        /// <summary>
        /// 生成 strimer 
        /// </summary>
        public bool initRemindStr()
        {
            bool bValueChanged = false;
            strTimer = string.Empty;

            if (remindSetting != null && remindSetting.actionType != 3)
            {
                if (!string.IsNullOrEmpty(remindSetting.remindRealDateTime))
                {
                    Console.WriteLine(Models.CRetData<DataLine>.stringify(this));

                    DateTime dtRemind = DateTime.Parse(remindSetting.remindRealDateTime);
                    // Example: a solar reminder in March of the current year gets no prefix and
                    // shows as 03月05日08:30; the same reminder in December gets yyyy年 in front.
                    if (dtRemind.Year != DateTime.Now.Year || dtRemind.Month <= 2 || dtRemind.Month >= 11)
                    {
                        if (remindSetting.remindDateType == 1)
                        {
                            strTimer = CDateTime.getChineseLunisolarYear(dtRemind);
                        }
                        else
                        {
                            strTimer = dtRemind.ToString("yyyy年");
                        }
                    }
                    if (remindSetting.remindDateType == 1)
                    {
                        strTimer += CDateTime.SolarToChineseLunisolarDate(dtRemind) + dtRemind.ToString("HH:mm(农历)");
                    }
                    else
                    {
                        strTimer += dtRemind.ToString("MM月dd日HH:mm");
                    }
                    if (remindSetting.remindCycleSpecific == null)
                    {
                        remindSetting.remindCycleSpecific = string.Empty;
                    }
                    // The cycle text is " 每" plus the interval and the unit; type 2 with interval
                    // 1 gives " 每1周".
                    if (this.remindSetting.remindCycleType != 0)
                    {
                        strTimer += string.Format(" 每{0}", this.remindSetting.remindCycleInterval);
                        strTimer += dicType[remindSetting.remindCycleType];
                        switch (this.remindSetting.remindCycleType)
                        {
                            // remindCycleSpecific lists weekdays 1 to 7, so "1,3" becomes "
                            // 周一,周三". Entries that do not parse are skipped, while 0 or values
                            // above 7 throw IndexOutOfRangeException.
                            case 2://周:1,2,,,
                                {
                                    string[] weeks = this.remindSetting.remindCycleSpecific.Split(',');
                                    List<string> lstV = new List<string>();
                                    foreach (string s in weeks)
                                    {
                                        int nWeek;
                                        if (int.TryParse(s, out nWeek))
                                        {
                                            lstV.Add("周" + "一二三四五六日"[nWeek - 1]);
                                        }
                                    }
                                    strTimer += " " + string.Join(",", lstV);
                                }
                                break;
                            // For solar dates the day list is decorated in place: "1,15" gives "
                            // 1日,15日", and an empty list leaves only a space. Lunar days are
                            // formatted one by one by CDateTime.formatDay.
                            case 3://月:1,2,,,,
                                {
                                    if (remindSetting.remindDateType == 1)
                                    {
                                        string[] days = this.remindSetting.remindCycleSpecific.Split(',');
                                        List<string> lstV = new List<string>();
                                        foreach (string s in days)
                                        {
                                            int nDay;
                                            if (int.TryParse(s, out nDay))
                                            {
                                                lstV.Add(CDateTime.formatDay(nDay));
                                            }
                                        }
                                        strTimer += " " + string.Join(",", lstV);
                                    }
                                    else
                                    {
                                        strTimer += " " + this.remindSetting.remindCycleSpecific.Replace(",", "日,");
                                        if (!string.IsNullOrEmpty(remindSetting.remindCycleSpecific))
                                            strTimer += "日";
                                    }
                                }
                                break;
                            // Same pattern as the monthly case, with 月 as the suffix and
                            // CDateTime.formatMonth for lunar values.
                            case 5://年:1,2,,,
                                {
                                    if (remindSetting.remindDateType == 1)
                                    {
                                        string[] days = this.remindSetting.remindCycleSpecific.Split(',');
                                        List<string> lstV = new List<string>();
                                        foreach (string s in days)
                                        {
                                            int nDay;
                                            if (int.TryParse(s, out nDay))
                                            {
                                                lstV.Add(CDateTime.formatMonth(nDay));
                                            }
                                        }
                                        strTimer += " " + string.Join(",", lstV);
                                    }
                                    else
                                    {
                                        strTimer += " " + this.remindSetting.remindCycleSpecific.Replace(",", "月,");
                                        if (!string.IsNullOrEmpty(remindSetting.remindCycleSpecific))
                                            strTimer += "月";
                                    }
                                }
                                break;
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(remindSetting.connectWifiIds))
                    {
                        #region 显示Wifi及周期信息
                        strTimer += remindSetting.connectWifiType == 0 ? "连接：" : "离开：";
                        if (remindSetting.connectWifiIds == "0")
                        {
                            strTimer += "任意";
                        }
                        strTimer += "Wi-Fi ";
                        if (remindSetting.connectWifiIds != "0")
                        {
                            // Ids with no matching entry in ModelData.wifiData are skipped, and
                            // each alias found is followed by a space.
                            string[] ids = remindSetting.connectWifiIds.Split(',');
                            foreach (string s in ids)
                            {
                                CWifiData wifi = ModelData.wifiData.data.Where(m => m.wifiId == s).FirstOrDefault();
                                if (wifi != null)
                                {
                                    strTimer += wifi.alias + " ";
                                }
                            }
                            
                        }
                        #endregion
                    }
                }
            }

            return bValueChanged;
        }

        /// <summary>
        /// Returns an empty string when there is no active reminder or the delay time does not
        /// parse. Otherwise returns the delay formatted by initDtStr, in lunar form when
        /// remindDateType is 1.
        /// </summary>
        public string getDelayStr()
        {
            string str = string.Empty;
            if (this.remindSetting != null && remindSetting.actionType != 3)
            {
                DateTime dtDelay = this.remindSetting.getDelayTime();
                if (dtDelay != DateTime.MinValue)
                {
                    str = initDtStr(dtDelay, this.remindSetting.remindDateType == 1 ? true : false);
                }
            }
            return str;
        }

        /// <summary>
        /// Unlike initRemindStr, always puts a year first (the lunar year for lunar dates) before
        /// the month, day and time.
        /// </summary>
        static public string initDtStr(DateTime dtRemind, bool bLunar)
        {
            string str = string.Empty;
            if (bLunar)
            {
                str = CDateTime.getChineseLunisolarYear(dtRemind);
            }
            else
            {
                str = dtRemind.ToString("yyyy年");
            }
            if (bLunar)
            {
                str += CDateTime.SolarToChineseLunisolarDate(dtRemind) + dtRemind.ToString("HH:mm(农历)");
            }
            else
            {
                str += dtRemind.ToString("MM月dd日HH:mm");
            }
            return str;
        }
    }
}
