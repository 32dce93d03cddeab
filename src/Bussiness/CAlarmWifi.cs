/*
 * Fires reminders when the machine connects to or disconnects from chosen Wi-Fi networks. init
 * hooks connection notifications on the interfaces of a NativeWifi WlanClient and loads lines
 * whose remindSetting has connectWifiIds and actionType not 3 into the static listdata. The
 * notification handler only records the profile name in wifiConn or wifiConnPre and posts a
 * message through CWin32Msg.sendMsgToMainTread. processWifiAlarm matches listdata against the
 * current or previous profile, marks matched lines with itemOutdate, raises eventAlarm once with
 * all events and saves the model. dicTmpWifiIds tracks lines that still refer to temporary Wi-Fi
 * ids until updateTmpWifiId swaps in the new ones.
 */
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using NativeWifi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jallaza.project.jyq.Bussiness
{
    public class CAlarmWifi
    {
        /// <summary>
        /// Static and created once, so only the interfaces present when init first runs get the
        /// handler.
        /// </summary>
        private static WlanClient client;
        public class CWifiData
        {
            public string profileName = string.Empty;
        }
        /// <summary>
        /// Profile of the current connection, empty when none is known; wifiConnPre holds the one
        /// just left, for disconnect reminders.
        /// </summary>
        public static CWifiData wifiConn = new CWifiData();
        public static CWifiData wifiConnPre = new CWifiData();
        public class CRemindWifi
        {
            public string text;
            public List<string> listWifiIds;
            public string id;
            public string idClass;
            public string textClass;
            public CRetMainContentTimer remindSetting;
            /// <summary>
            /// Keeps the id list as split, without trimming, and registers the line in
            /// dicTmpWifiIds whenever any id is temporary, even if the caller then declines to add
            /// the item to listdata.
            /// </summary>
            public CRemindWifi(DataLine dataLine, string classId, string className, List<string> listWifiIds)
            {
                text = dataLine.text;
                this.listWifiIds = listWifiIds;
                remindSetting = dataLine.remindSetting;
                id = dataLine.id;
                idClass = classId;
                textClass = className;
                bool bHaveTmp = false;
                foreach (var item in listWifiIds)
                {
                    if (CCommon.isTempId(item))
                    {
                        bHaveTmp = true;
                        break;
                    }
                }
                if (bHaveTmp)
                {
                    lock (dicTmpWifiIds)
                    {
                        // A repeated line id overwrites the stored id string instead of adding a
                        // second entry.
                        if (dicTmpWifiIds.ContainsKey(dataLine.id))
                        {
                            dicTmpWifiIds[dataLine.id] = dataLine.remindSetting.connectWifiIds;
                        }
                        else
                        {
                            dicTmpWifiIds.Add(dataLine.id, dataLine.remindSetting.connectWifiIds);
                        }
                    }
                }
            }
        }
        private static List<CRemindWifi> listdata = new List<CRemindWifi>();
        /// <summary>
        /// Maps a line id to its raw comma-separated connectWifiIds string, for lines with at least
        /// one temporary id.
        /// </summary>
        public static Dictionary<string, string> dicTmpWifiIds = new Dictionary<string, string>();
        public static event Action<List<CRemindEvent>> eventAlarm;
        public void init()
        {
            if (client == null)
            {
                client = new WlanClient();
                foreach (var wlanIface in client.Interfaces)
                    wlanIface.WlanConnectionNotification += WlanInterface_WlanConnectionNotification;
            }
            foreach (var item in ModelData.modelMain.data)
            {
                var dat = item.data.listLines.Where(m => m.remindSetting != null && !string.IsNullOrEmpty(m.remindSetting.connectWifiIds) && m.remindSetting.actionType != 3).ToList();
                foreach (var dataLine in dat)
                {
                    var strs = dataLine.remindSetting.connectWifiIds.Split(',');
                    // Lines whose first id is blank after trimming are skipped.
                    if(!string.IsNullOrEmpty(strs[0].Trim()))
                    {
                        listdata.Add(new CRemindWifi(dataLine, item.tag.id, item.tag.text, strs.ToList()));
                    }
                }
            }
            // Checks right away against whatever profile wifiConn already holds; nothing happens
            // while it is empty.
            processWifiAlarm(true);
        }

        public static void manageAlarm(string wifiId, bool bConn = true)
        {
            foreach (var item in listdata)
            {
                if (item.listWifiIds.Contains(wifiId))
                {
                    if ((!bConn && item.remindSetting.connectWifiType == 0))
                    {
                        continue;
                    }
                }
            }
        }

        public void delById(string id)
        {
            var index = listdata.FindIndex(m => m.id == id);
            if (index != -1)
            {
                listdata.RemoveAt(index);
            }
        }

        public void removeByClassId(string id)
        {
            listdata.RemoveAll(m => m.idClass == id);
        }

        public void Add(DataLine item, string idClass, string textClass)
        {
            // Same filter as init.
            if (item.remindSetting == null || item.remindSetting.actionType == 3 || string.IsNullOrEmpty(item.remindSetting.connectWifiIds))
            {
                return; 
            }
            var wifiids = item.remindSetting.connectWifiIds.Split(',');
            var cUp = new CRemindWifi(item, idClass, textClass, wifiids.ToList());
            if (!string.IsNullOrEmpty(wifiids[0].Trim()))
            {
                listdata.Add(cUp);
            }
            
            // Looks up the connected profile by name in ModelData.wifiData to get its wifiId.
            var cWifi = ModelData.wifiData.data.Where(m => m.name == wifiConn.profileName).FirstOrDefault();
            if (cWifi != null || item.remindSetting.remindWifiStatus == 1)
            {
                // Fires at once if the line is a connect-type (0) reminder for the network already
                // connected, or has the id string "0" while any profile is connected, or if
                // remindWifiStatus is already 1.
                if ((!string.IsNullOrEmpty(wifiConn.profileName) && item.remindSetting.connectWifiType == 0 && ((cWifi != null && wifiids.Contains(cWifi.wifiId)) || item.remindSetting.connectWifiIds == "0")) || item.remindSetting.remindWifiStatus == 1)
                {
                   
                    // A set bCurWifiRemind suppresses this immediate reminder.
                    if(!item.remindSetting.bCurWifiRemind)
                    {
                        var listEvents = new List<CRemindEvent>();
                        // itemOutdate runs before setDataToFile so the saved data already has
                        // status 1 and the timestamp; this path does not add the id to
                        // listAlterIds.
                        itemOutdate(cUp);
                        ModelData.modelMain.setDataToFile(1);
                        listEvents.Add(new CRemindEvent(cUp.id, cUp.idClass, cUp.text, cUp.textClass, DateTime.Now, DateTime.MinValue));
                        if (eventAlarm != null && listEvents.Count() > 0)
                        {
                            eventAlarm(listEvents);
                        }
                    }
                }
            }

        }

        public void clear()
        {
            listdata.Clear();
            dicTmpWifiIds.Clear();
        }

        private static void WlanInterface_WlanConnectionNotification(NativeWifi.Wlan.WlanNotificationData notifyData, NativeWifi.Wlan.WlanConnectionNotificationData connNotifyData)
        {
            try
            {
                // Only ACM notifications are handled, and of those only ConnectionComplete and
                // Disconnected are acted on.
                if (notifyData.notificationSource == NativeWifi.Wlan.WlanNotificationSource.ACM)
                {
                    Console.WriteLine("WlanInterface_WlanConnectionNotification                                 " + notifyData.NotificationCode);
                    switch ((NativeWifi.Wlan.WlanNotificationCodeAcm)notifyData.NotificationCode)
                    {
                        case NativeWifi.Wlan.WlanNotificationCodeAcm.ConnectionComplete:
                            wifiConn.profileName = connNotifyData.profileName;
                            // The handler does no reminder work itself; it posts to the main
                            // thread with 1 for connect and 0 for disconnect.
                            CWin32Msg.sendMsgToMainTread(MainForm.WifiAlarm_mw, 1, 0);
                            break;
                        case NativeWifi.Wlan.WlanNotificationCodeAcm.Disconnected:
                            // The old profile is copied before clearing, so
                            // processWifiAlarm(false) can still match the network just left.
                            wifiConnPre.profileName = wifiConn.profileName;
                            wifiConn.profileName = string.Empty;
                            CWin32Msg.sendMsgToMainTread(MainForm.WifiAlarm_mw, 0, 0);
                            break;
                    }
                }
            }

            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failure does not escape the
                // notification callback.
                Log.Error("WlanInterface_WlanConnectionNotification", ex.Message + "          " + ex.StackTrace);
            }
        }

        public static void processWifiAlarm(bool bConn)
        {
            // true picks the connected profile and connectWifiType 0; false picks the previous
            // profile and type 1.
            var wifi = bConn ? wifiConn : wifiConnPre;
            if(!string.IsNullOrEmpty(wifi.profileName))
            {
                var listEvents = new List<CRemindEvent>();
                var cWifi = ModelData.wifiData.data.Where(m => m.name == wifi.profileName).FirstOrDefault();
                int connectWifiType = bConn?0:1;
                // A reminder matches if its ids include the profile's wifiId or "0"; "0" matches
                // even a profile missing from wifiData, since it does not need cWifi.
                var listMatched = listdata.Where(m => m.remindSetting.connectWifiType == connectWifiType && ((cWifi != null && m.listWifiIds.Contains(cWifi.wifiId)) 
                    || m.listWifiIds.Contains("0"))).ToList();
                foreach (var item in listMatched)
                {
                    bool bSend = false;
                    // Status is read from the line found again in ModelData.modelMain by class id
                    // and line id; a line no longer present there is never sent.
                    var tagAndData = ModelData.modelMain.data.Where(m => m.tag.id == item.idClass).FirstOrDefault();
                    if (tagAndData != null)
                    {
                        var dataLine = tagAndData.data.listLines.Where(m => m.id == item.id).FirstOrDefault();
                        if (dataLine != null && dataLine.remindSetting.remindWifiStatus == 0)
                        {
                            // Sent only when status is 0 and remindWifiDateTime is unparsable or
                            // more than wifiSilenceRemindInterval hours old. Example: interval 2
                            // and a stamp 3 hours back gives 3 > 2, so it is sent; at 1 hour it is
                            // not.
                            if (!DateTime.TryParse(dataLine.remindSetting.remindWifiDateTime, out var dt)
                                || (DateTime.Now - dt).TotalHours > ModelData.setting.wifiSilenceRemindInterval)
                            {
                                bSend = true;
                            }
                        }
                    }
                    if (bSend)
                    {
                        listEvents.Add(new CRemindEvent(item.id, item.idClass, item.text, item.textClass, DateTime.Now, DateTime.MinValue));
                        // listAlterIds gets each id at most once.
                        if (!ModelData.modelMain.listAlterIds.Contains(item.id)) ModelData.modelMain.listAlterIds.Add(item.id);
                        itemOutdate(item);
                    }
                }
                // One event carries every reminder from this pass, and the model is saved only
                // when at least one was sent.
                if (eventAlarm != null && listEvents.Count() > 0)
                {
                    eventAlarm(listEvents);
                }
                if (listEvents.Count() > 0)
                {
                    ModelData.modelMain.setDataToFile(1);
                }

            }                

        }

        /// <summary>
        /// Marks the line as reminded: status 1 and a timestamp in yyyy-MM-dd HH:mm:ss that
        /// processWifiAlarm reads back with DateTime.TryParse. It does not save, so callers call
        /// setDataToFile; a missing class or line is ignored.
        /// </summary>
        private static void itemOutdate(CRemindWifi item)
        {
            int tag_index = ModelData.modelMain.data.FindIndex(m => m.tag.id == item.idClass);
            if (tag_index >= 0)
            {
                var data_index = ModelData.modelMain.data[tag_index].data.listLines.FindIndex(m => m.id == item.id);
                if(data_index >= 0)
                {
                    ModelData.modelMain.data[tag_index].data.listLines[data_index].remindSetting.remindWifiStatus = 1;
                    ModelData.modelMain.data[tag_index].data.listLines[data_index].remindSetting.remindWifiDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    if(ModelData.modelMain.data[tag_index].tag.select)
                    {
                        // The editor row is refreshed only when the line's tag is selected, with
                        // data_index used as the row index.
                        FormFactory.getMainForm().mainEditor.updateRemind(data_index, ModelData.modelMain.data[tag_index].data.listLines[data_index].remindSetting);
                    }
                }
            }
        }


        public static void updateTmpWifiId(string tmpId, string newId)
        {
            // Entries are matched by substring, and String.Replace rewrites every occurrence of
            // tmpId in the stored strings, whereas listWifiIds entries change only on an exact
            // match.
            var listTmp = dicTmpWifiIds.Where(m => m.Value.Contains(tmpId)).ToList();
            foreach (var item in listTmp)
            {
                // Only the first tag holding a line with that id is updated.
                for (int i = 0; i < ModelData.modelMain.data.Count(); i++)
                {
                    var data_index = ModelData.modelMain.data[i].data.listLines.FindIndex(m => m.id == item.Key);
                    if (data_index != -1 && ModelData.modelMain.data[i].data.listLines[data_index].remindSetting != null)
                    {
                        ModelData.modelMain.data[i].data.listLines[data_index].remindSetting.connectWifiIds = ModelData.modelMain.data[i].data.listLines[data_index].remindSetting.connectWifiIds.Replace(tmpId, newId);
                        break;
                    }
                }
                listdata.Where(m => m.id == item.Key).ToList().ForEach(m => m.listWifiIds = m.listWifiIds.ConvertAll(w => w == tmpId ? newId : w));
                dicTmpWifiIds[item.Key] = item.Value.Replace(tmpId, newId);
                var strs = dicTmpWifiIds[item.Key].Split(',').ToList();
                bool bContains = false;
                foreach (var wifiId in strs)
                {
                    if (CCommon.isTempId(wifiId))
                    {
                        bContains = true;
                        break;
                    }
                }
                // The entry is dropped once no temporary id is left, so later calls skip it.
                if (!bContains)
                {
                    dicTmpWifiIds.Remove(item.Key);
                }
            }
        }
    }
}
