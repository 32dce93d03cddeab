/*
 * Keeps the saved Wi-Fi network list in the local wifiData file and mirrors it to the server.
 * Local edits change data at once and are queued: listAlter holds ids of added or changed
 * networks, and listDel holds names of deleted ones. save pushes the queues through saveToServ,
 * which drops each entry the server confirms, then writes the whole object to file, so unconfirmed
 * work survives a restart. Deleting or changing a network also updates the reminders in
 * ModelData.modelMain that name its id, and can refresh the main editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using jallaza.project.jyq.Tools;
using jallaza.project.jyq.Bussiness;

namespace jallaza.project.jyq.Models
{
    [DataContract]
    public class CWifiDataSave
    {
        [DataMember]
        public List<CWifiData> data;
        [DataMember]
        private List<string> listDel;
        /// <summary>
        /// Ids of added or changed networks. An id for which CCommon.isTempId is true has not yet
        /// been added on the server.
        /// </summary>
        [DataMember]
        public List<string> listAlter;

        /// <summary>
        /// Loads the local file and, when online, first pushes pending changes, then takes the
        /// server list as the full copy, except for the networks whose changes the server has not
        /// taken yet: those stay as they are here, and pending. A failed list request keeps the
        /// local copy.
        /// </summary>
        public static CWifiDataSave init()
        {
            //1 初始化 WifiDataSave 
            CWifiDataSave instance = readFromFile();
            if (ModelData.appConf.isConnServ())
            {
                // Pushing first means the server list fetched next already includes whatever the
                // server confirmed.
                instance.saveToServ();
                List<CWifiData> servData = getDataFromServ();
                if (servData != null)
                {
                    // For example, take server ids A, B and C, a pending local change to B, and a
                    // queued deletion named like C. The result is A from the server followed by
                    // the local B; C is dropped because its name is still queued for deletion.
                    instance.data = servData.FindAll(m => !instance.listAlter.Contains(m.wifiId) && !instance.listDel.Contains(m.name))
                        .Concat(instance.data.FindAll(m => instance.listAlter.Contains(m.wifiId))).ToList();
                    instance.saveToFile();
                }
            }
            return instance;

        }
        public void add(CWifiData wifiData)
        {
            // The id is queued even when it is temporary; saveToServ then adds the network instead
            // of modifying it.
            data.Add(wifiData);
            listAlter.Add(wifiData.wifiId);
            save();
        }
        public void del(CWifiData wifiData, bool bSaveAndUpdateMainEditor = true)
        {
            data.Remove(wifiData);
            // The deletion is queued by name, since deleteToServ sends only a name.
            listDel.Add(wifiData.name);
            save();
            updateMainEditorWhenDelWifi(wifiData.wifiId, bSaveAndUpdateMainEditor);
        }
        public void updateMainEditorWhenDelWifi(string wifiId, bool bSaveAndUpdateMainEditor = true)
        {
            // Every reminder line in every main model item is checked. A reminder tied only to
            // this network gets actionType 3. One tied to several networks just loses this id from
            // its comma-separated list; for example, "a,b,c" without b becomes "a,c". In both
            // cases the reminder text is rebuilt.
            for (int i = 0; i < ModelData.modelMain.data.Count(); i++)
            {
                var viewData = ModelData.modelMain.data[i];
                for (int j = 0; j < viewData.data.listLines.Count(); j++)
                {
                    var item = viewData.data.listLines[j];
                    if (item.remindSetting != null && !string.IsNullOrEmpty(item.remindSetting.connectWifiIds) && item.remindSetting.connectWifiIds.Split(',').Contains(wifiId))
                    {
                        List<string> strIds = item.remindSetting.connectWifiIds.Split(',').ToList();
                        if (strIds.Count() == 1)
                        {
                            ModelData.modelMain.data[i].data.listLines[j].remindSetting.actionType = 3;
                        }
                        else
                        {
                            strIds.Remove(wifiId);
                            ModelData.modelMain.data[i].data.listLines[j].remindSetting.connectWifiIds = string.Join(",", strIds);
                        }
                        ModelData.modelMain.data[i].data.listLines[j].initRemindStr();
                    }
                }
            }
            // When false, the caller is left to send the update message and save the main data.
            if (bSaveAndUpdateMainEditor)
            {
                CWin32Msg.sendMsgToMainTread(MainForm.UpdateItem_mw, 0, 0);
                ModelData.modelMain.saveDataToFile();
            }

        }
        public void alt(List<CWifiData> listWifiData, bool bSaveAndUpdateMainEditor = true)
        {
            foreach (var altItem in listWifiData)
            {
                // Networks whose id is not in data are neither replaced nor queued. Every given id
                // still reaches the reminder refresh below.
                int index = data.FindIndex(m => m.wifiId == altItem.wifiId);
                if (index != -1)
                {
                    data[index] = altItem;
                    listAlter.Add(altItem.wifiId);
                }
            }
            save();
            updateMainEditorWhenAltWifi(listWifiData.ConvertAll<string>(m => m.wifiId).ToList(), bSaveAndUpdateMainEditor);
        }
        public void updateMainEditorWhenAltWifi(List<string> listWifiId, bool bSaveAndUpdateMainEditor = true)
        {
            // Only the displayed reminder text is rebuilt here; the reminder settings themselves
            // are left unchanged.
            for (int i = 0; i < ModelData.modelMain.data.Count(); i++)
            {
                var viewData = ModelData.modelMain.data[i];
                for (int j = 0; j < viewData.data.listLines.Count(); j++)
                {
                    var item = viewData.data.listLines[j];
                    if (item.remindSetting != null && !string.IsNullOrEmpty(item.remindSetting.connectWifiIds))
                    {
                        foreach (string wifiId in listWifiId)
                        {
                            if (item.remindSetting.connectWifiIds.Split(',').Contains(wifiId))
                            {
                                ModelData.modelMain.data[i].data.listLines[j].initRemindStr();

                            }
                        }

                    }
                }
            }
            if (bSaveAndUpdateMainEditor)
            {
                CWin32Msg.sendMsgToMainTread(MainForm.UpdateItem_mw, 0, 0);
                ModelData.modelMain.saveDataToFile();
            }
        }

        public static CWifiDataSave readFromFile()
        {
            CWifiDataSave retVal = null;
            string dataStr = CSerialize.readContent("wifiData", true);
            retVal = CSaveData<CWifiDataSave>.getDataOnly(dataStr);
            // A null result from getDataOnly yields an empty object with three empty lists instead
            // of null.
            retVal = retVal == null ? new CWifiDataSave() : retVal;
            return retVal;
        }

        public void save()
        {
            // The server goes first so the queues written to file already lack the entries it
            // confirmed. Offline, saveToServ returns at once and the file keeps everything
            // pending.
            saveToServ();
            saveToFile();
        }
        public CWifiDataSave()
        {
            listAlter = new List<string>();
            listDel = new List<string>();
            data = new List<CWifiData>();
        }
        public void saveToFile()
        {
            string outputString = CSaveData<CWifiDataSave>.stringifyOnly(this);
            CSerialize.WriteContent("wifiData", outputString, true);
        }
        public static List<CWifiData> getDataFromServ()
        {
            // Null when the server gave no list.
            List<CWifiData> listWifi = null;
            string strParam = string.Empty;
            List<string> retVal = CHttp.HttpGetToServer("/user/wifi/list", strParam);
            CRetData<List<CWifiData>> wifiRet = CRetData<List<CWifiData>>.getData(retVal);
            if (wifiRet.code == 200)
            {
                listWifi = wifiRet.data;
            }
            return listWifi;

        }
        public void saveToServ()
        {
            if (ModelData.appConf.isConnServ() == false)
            {
                return;
            }
            if (listAlter.Count() > 0 || listDel.Count() > 0)
            {
                List<string> tmpAlters = new List<string>();
                //处理修改
                foreach (string wifiId in listAlter)
                {
                    int index = data.FindIndex(m => m.wifiId == wifiId);
                    if (index != -1)
                    {
                        // A temporary id marks a network not yet on the server, so it is added
                        // there. The returned id replaces the temporary one in data and in
                        // CAlarmWifi, and the temporary id is marked done. An empty returned id
                        // leaves it queued.
                        if (CCommon.isTempId(wifiId))
                        {
                            string id = addToServ(data[index]);
                            if (!string.IsNullOrEmpty(id))
                            {
                                //add 新项，需要替换ID
                                data[index].wifiId = id;
                                tmpAlters.Add(wifiId);
                                CAlarmWifi.updateTmpWifiId(wifiId, id);
                            }
                        }
                        else if (modifyToServ(data[index]))
                        {
                            // An existing network counts as confirmed only when the modify reply
                            // has code 200 and result true; otherwise it stays queued for the next
                            // save.
                            tmpAlters.Add(wifiId);
                        }
                    }
                }
                //中已经确认的变化删除
                listAlter = listAlter.Except(tmpAlters).ToList<string>();
                // The same list is reused to collect confirmed deletion names.
                tmpAlters.Clear();
                //处理删除
                foreach (string wifiName in listDel)
                {
                    if (deleteToServ(wifiName))
                    {
                        tmpAlters.Add(wifiName);
                    }
                }
                //中已经确认的变化删除
                listAlter = listAlter.Except(tmpAlters).ToList<string>();
                // Failed deletions stay in listDel and are retried on the next save.
                listDel = listDel.Except(tmpAlters).ToList<string>();

            }
        }
        public static string addToServ(CWifiData dataWifi)
        {
            string wifiId = string.Empty;
            string strParam = string.Empty;
            // Parameters come from CSerialize.connFields rather than jsonObjToString, as in the
            // modify call.
            strParam = CSerialize.connFields<CWifiData>(dataWifi);
            Log.Debug("wifilist addToServ", strParam);
            List<string> retVal = CHttp.HttpPostToServer("/user/wifi/add", strParam);
            CRetData<CRetWifiAdd> wifiAddRet = CRetData<CRetWifiAdd>.getData(retVal);
            if (Log.isWriteLog())
                Log.Debug("wifilist addToServ return", CRetData<CRetWifiAdd>.stringify(wifiAddRet));
            // Any code other than 200 returns an empty string, which saveToServ reads as "not
            // added".
            if (wifiAddRet.code == 200)
            {
                wifiId = wifiAddRet.data.wifiId;
            }
            return wifiId;
        }

        public static bool modifyToServ(CWifiData dataWifi)
        {
            bool bRetVal = false;
            string strParam = string.Empty;
            strParam = CSerialize.connFields<CWifiData>(dataWifi);
            List<string> retVal = CHttp.HttpPostToServer("/user/wifi/modify", strParam);
            CRetData<CRetResult> wifiModifyRet = CRetData<CRetResult>.getData(retVal);
            if (wifiModifyRet.code == 200 && wifiModifyRet.data.result == true)
            {
                bRetVal = true;
            }
            return bRetVal;
        }

        public static bool deleteToServ(string name)
        {
            bool bRetVal = false;
            string strParam = string.Empty;
            strParam = CSerialize.jsonObjToString(new { name = name });
            List<string> retVal = CHttp.HttpPostToServer("/user/wifi/delete", strParam);
            CRetData<CRetResult> wifiModifyRet = CRetData<CRetResult>.getData(retVal);
            if (wifiModifyRet.code == 200 && wifiModifyRet.data.result == true)
            {
                bRetVal = true;
            }
            return bRetVal;
        }
    }
}
