using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// The personal notes: tags with their lines, the sync version and the ids waiting for upload.
    /// </summary>
    public class ModelMain
    {
        public enum eCacheLevelMem
        {
            mem
        }

        public List<ModelTagAndData> data = new List<ModelTagAndData>();
        public string version = CRetMain.defaultVersion();
        public bool bTagAlter;
        public List<string> listAlterIds = new List<string>();
        public List<string> listDelIds = new List<string>();
        public List<string> listDelClassifyIds = new List<string>();
        /// <summary>
        /// Ids and completions taken for the upload in progress.
        /// </summary>
        public CIdsUpdate cIdsUpdate = new CIdsUpdate();
        /// <summary>
        /// Completions of deleted lines, sent once with the delete (CMainUParamContent.createDel).
        /// </summary>
        public Dictionary<string, List<CUCompleteItem>> dicCompleteOfDelLine = new Dictionary<string, List<CUCompleteItem>>();

        public static string fileName = "mainData";
        /// <summary>
        /// Held by an upload and by a sync merge, so neither sees the other half done.
        /// </summary>
        static object s_objLock = new object();
        /// <summary>
        /// The tags and the deleted tag ids in the upload in progress; not saved.
        /// </summary>
        bool m_bTagUp;
        List<string> m_listDelClassifyUp = new List<string>();

        /// <summary>
        /// bLogin is 1 for a signed-in user and 0 for the local user; the folder of the file
        /// (CSerialize.getPath) already tells them apart.
        /// </summary>
        public static ModelMain getDataFromFile(int bLogin)
        {
            var modelMainR = CSaveData<ModelMain>.getDataOnly(CSerialize.readContent(fileName, true));
            return modelMainR == null ? new ModelMain() : modelMainR;
        }
        /// <summary>
        /// The server's changes since version; nType 1 asks for everything.
        /// </summary>
        public CRetData<CRetMain> getDataFromServ(int nType)
        {
            var strParam = CSerialize.jsonObjToString(new { version = nType == 1 ? CRetMain.defaultVersion() : version });
            return CRetData<CRetMain>.getData(CHttp.HttpGetToServer("/user/data/sync", strParam));
        }
        /// <summary>
        /// Merges a sync reply: tags and lines added, changed, moved and deleted, the settings, the
        /// user info and the Wi-Fi list, then takes the server's version. Lines and tags with local
        /// changes not yet uploaded keep them. Changed reminders and deleted lines are queued in
        /// CTreadUpdate for the windows.
        /// </summary>
        public void combinServ(CRetData<CRetMain> netData)
        {
            if (!netData.isSucc() || netData.data == null)
            {
                return;
            }
            var cRetMain = netData.data;
            lock (s_objLock)
            {
                if (cRetMain.syncClassResult != null && cRetMain.syncClassResult.datas != null)
                {
                    combinClasses(cRetMain.syncClassResult.datas);
                }
                if (cRetMain.syncContentResult != null && cRetMain.syncContentResult.datas != null)
                {
                    combinContents(cRetMain.syncContentResult.datas);
                }
                if (!string.IsNullOrEmpty(cRetMain.version))
                {
                    version = cRetMain.version;
                }
            }
            if (cRetMain.syncUserSetResult != null && cRetMain.syncUserSetResult.isChange && cRetMain.syncUserSetResult.detail != null)
            {
                CSetting.setData(cRetMain.syncUserSetResult.detail, 0);
            }
            if (cRetMain.syncUserInfoResult != null && cRetMain.syncUserInfoResult.isChange && cRetMain.syncUserInfoResult.detail != null)
            {
                ModelData.userConf.cRetUserInfo = cRetMain.syncUserInfoResult.detail;
                ModelData.userConf.save();
            }
            if (cRetMain.syncUserWifiResult != null && cRetMain.syncUserWifiResult.datas != null && ModelData.wifiData != null)
            {
                foreach (var item in cRetMain.syncUserWifiResult.datas)
                {
                    ModelData.wifiData.data.RemoveAll(m => m.wifiId == item.wifiId);
                    if (item.actionType == 3)
                    {
                        ModelData.wifiData.updateMainEditorWhenDelWifi(item.wifiId, false);
                    }
                    else if (item.detail != null)
                    {
                        ModelData.wifiData.data.Add(item.detail);
                        ModelData.wifiData.updateMainEditorWhenAltWifi(new List<string>() { item.wifiId }, false);
                    }
                }
                ModelData.wifiData.saveToFile();
            }
        }
        private void combinClasses(List<CRetMainClasify> datas)
        {
            // Local places first, so tags the server does not move keep theirs.
            for (int i = 0; i < data.Count; i++)
            {
                data[i].tag.order = i;
            }
            bool bSel = data.Exists(m => m.tag.select);
            foreach (var item in datas)
            {
                if (listDelClassifyIds.Contains(item.classId))
                {
                    continue;
                }
                int nIndex = data.FindIndex(m => m.tag.id == item.classId);
                if (item.actionType == 3)
                {
                    if (nIndex != -1)
                    {
                        lock (CTreadUpdate.s_delItemIds)
                        {
                            CTreadUpdate.s_delItemIds.AddRange(data[nIndex].data.listLines.ConvertAll(m => m.id));
                        }
                        data.RemoveAt(nIndex);
                    }
                }
                else if (item.detail != null && (nIndex == -1 || !bTagAlter))
                {
                    if (nIndex == -1)
                    {
                        data.Add(new ModelTagAndData() { tag = new ModelTag() { id = item.classId }, data = new DataMainEditor() });
                        nIndex = data.Count - 1;
                    }
                    data[nIndex].tag.text = item.detail.name;
                    data[nIndex].tag.bgColor = ModelTag.getColorByName(item.detail.backColor);
                    data[nIndex].tag.order = item.detail.sort;
                }
            }
            var listSorted = data.OrderBy(m => m.tag.order).ToList();
            data.Clear();
            data.AddRange(listSorted);
            if (bSel && data.Count > 0 && !data.Exists(m => m.tag.select))
            {
                data[0].tag.select = true;
            }
        }
        private void combinContents(List<CRetMainContent> datas)
        {
            var listAltClass = new List<ModelTagAndData>();
            foreach (var item in datas)
            {
                if (isNotUploaded(item.cId))
                {
                    continue;
                }
                var tagAndData = data.Find(m => m.data.listLines.Exists(n => n.id == item.cId));
                var dataLine = tagAndData == null ? null : tagAndData.data.listLines.Find(m => m.id == item.cId);
                if (item.actionType == 3)
                {
                    if (dataLine != null)
                    {
                        tagAndData.data.listLines.Remove(dataLine);
                        lock (CTreadUpdate.s_delItemIds)
                        {
                            CTreadUpdate.s_delItemIds.Add(item.cId);
                        }
                    }
                    continue;
                }
                int i = item.detail == null ? -1 : data.FindIndex(m => m.tag.id == item.detail.classId);
                if (i == -1)
                {
                    continue;
                }
                if (dataLine == null)
                {
                    dataLine = new DataLine() { id = item.cId };
                    data[i].data.listLines.Add(dataLine);
                }
                else if (tagAndData != data[i])
                {
                    tagAndData.data.listLines.Remove(dataLine);
                    data[i].data.listLines.Add(dataLine);
                }
                dataLine.text = CMainUParamContent.servToLocalFormat(item.detail.content);
                dataLine.fontColor = item.detail.fontColor;
                dataLine.lineFeed = item.detail.lineFeed;
                dataLine.nextId = item.detail.nextId;
                dataLine.isCompleted = item.detail.isCompleted == 1;
                dataLine.setRemindSetting(item, i, data[i].data.listLines.IndexOf(dataLine));
                dataLine.initRemindStr();
                if (!listAltClass.Contains(data[i]))
                {
                    listAltClass.Add(data[i]);
                }
            }
            foreach (var tagAndData in listAltClass)
            {
                sortByNextId(tagAndData.data.listLines, m => m.id, m => m.nextId);
            }
        }
        private bool isNotUploaded(string id)
        {
            return listAlterIds.Contains(id) || listDelIds.Contains(id)
                || cIdsUpdate.listAlterIds.Contains(id) || cIdsUpdate.listDelIds.Contains(id);
        }
        /// <summary>
        /// Puts the lines in the order of their nextId chain when one chain links them all once;
        /// otherwise their order stays.
        /// </summary>
        public static void sortByNextId<T>(List<T> list, Func<T, string> getId, Func<T, string> getNextId)
        {
            var dicLines = new Dictionary<string, T>();
            foreach (var m in list)
            {
                if (getId(m) == null || dicLines.ContainsKey(getId(m)))
                {
                    return;
                }
                dicLines.Add(getId(m), m);
            }
            var listNext = list.ConvertAll(m => getNextId(m));
            var listHead = list.FindAll(m => !listNext.Contains(getId(m)));
            if (listHead.Count != 1)
            {
                return;
            }
            var listSorted = new List<T>();
            var cur = listHead[0];
            while (true)
            {
                listSorted.Add(cur);
                var strNext = getNextId(cur);
                if (strNext == null || !dicLines.ContainsKey(strNext) || listSorted.Contains(dicLines[strNext]))
                {
                    break;
                }
                cur = dicLines[strNext];
            }
            if (listSorted.Count == list.Count)
            {
                list.Clear();
                list.AddRange(listSorted);
            }
        }
        /// <summary>
        /// Uploads what changed, then downloads the server's changes.
        /// </summary>
        public void update()
        {
            Upload();
            updateSync(true);
        }
        /// <summary>
        /// Downloads and merges the server's changes and saves them; bThread tells the main window
        /// (messages 1281, 1285, 1286, 1300, 1314) what changed.
        /// </summary>
        public void updateSync(bool bThread)
        {
            CRetData<CRetMain> netData;
            lock (s_objLock)
            {
                netData = getDataFromServ(0);
                combinServ(netData);
                if (netData.isSucc())
                {
                    saveDataToFile();
                }
            }
            if (bThread && netData.isSucc() && netData.data != null)
            {
                var cRetMain = netData.data;
                bool bClass = cRetMain.syncClassResult != null && cRetMain.syncClassResult.datas != null && cRetMain.syncClassResult.datas.Count > 0;
                bool bContent = cRetMain.syncContentResult != null && cRetMain.syncContentResult.datas != null && cRetMain.syncContentResult.datas.Count > 0;
                if (bClass || bContent)
                {
                    CWin32Msg.sendMsgToMainTread(MainForm.Download_mw, 0, 0);
                    if (bClass)
                    {
                        CWin32Msg.sendMsgToMainTread(MainForm.LevelMenuAdd_mw, 0, 0);
                    }
                    CWin32Msg.sendMsgToMainTread(MainForm.UpdateReminders_mw, 0, 0);
                }
                if (cRetMain.syncUserInfoResult != null && cRetMain.syncUserInfoResult.isChange)
                {
                    CWin32Msg.sendMsgToMainTread(MainForm.updatUserInfoDialog_mw, 0, 0);
                }
                if (cRetMain.syncUserWifiResult != null && cRetMain.syncUserWifiResult.datas != null && cRetMain.syncUserWifiResult.datas.Count > 0)
                {
                    CWin32Msg.sendMsgToMainTread(MainForm.WifiListUpdate_mw, 0, 0);
                }
            }
        }
        /// <summary>
        /// Run by CTreadUpLoad; does nothing without a connection.
        /// </summary>
        public void Upload()
        {
            if (ModelData.appConf.isConnServ())
            {
                setDataToServLock();
            }
        }

        /// <summary>
        /// Builds the upload from the changes: every tag when bTagAlter is set, the deleted tags, the
        /// altered lines (with the id of the line after each, "0" after the last) and the deleted
        /// lines. The ids move into cIdsUpdate and stay there until the server has taken them; ids
        /// that no longer name a line, and temporary ids deleted before they reached the server,
        /// are dropped.
        /// </summary>
        public CMainUpLoadParam toUpParam()
        {
            foreach (var id in listAlterIds.ToList())
            {
                if (!cIdsUpdate.listAlterIds.Contains(id)) cIdsUpdate.listAlterIds.Add(id);
            }
            foreach (var id in listDelIds.ToList())
            {
                if (!cIdsUpdate.listDelIds.Contains(id)) cIdsUpdate.listDelIds.Add(id);
            }
            listAlterIds.Clear();
            listDelIds.Clear();
            m_bTagUp = m_bTagUp || bTagAlter;
            bTagAlter = false;
            m_listDelClassifyUp = listDelClassifyIds.ToList();

            var param = new CMainUpLoadParam() { version = version };
            for (int k = 0; m_bTagUp && k < data.Count; k++)
            {
                var tag = data[k].tag;
                param.classes.Add(new CMainUParamClasify()
                {
                    actionType = CCommon.isTempId(tag.id) ? 1 : 2,
                    classId = tag.id,
                    clientId = CCommon.isTempId(tag.id) ? tag.id : null,
                    name = tag.text,
                    backColor = CSerialize.colorToString(tag.bgColor),
                    sort = k
                });
            }
            foreach (var id in m_listDelClassifyUp.Where(m => !CCommon.isTempId(m)))
            {
                param.classes.Add(new CMainUParamClasify() { actionType = 3, classId = id });
            }

            var listFound = new List<string>();
            foreach (var tagAndData in data)
            {
                var listLines = tagAndData.data.listLines;
                for (int j = 0; j < listLines.Count; j++)
                {
                    var dataLine = listLines[j];
                    if (cIdsUpdate.listAlterIds.Contains(dataLine.id))
                    {
                        dataLine.nextId = j + 1 < listLines.Count ? listLines[j + 1].id : "0";
                        param.contents.Add(new CMainUParamContent(ref dataLine, tagAndData.tag.id, dataLine.nextId, dataLine.lineFeed, ref cIdsUpdate.dicComplete));
                        listFound.Add(dataLine.id);
                    }
                }
            }
            cIdsUpdate.listAlterIds.RemoveAll(m => !listFound.Contains(m));
            cIdsUpdate.listDelIds.RemoveAll(m => CCommon.isTempId(m));
            foreach (var id in cIdsUpdate.listDelIds)
            {
                param.contents.Add(CMainUParamContent.createDel(id));
            }
            return param;
        }
        /// <summary>
        /// Takes the reply to an upload: the server's ids replace the temporary ones (in the tags,
        /// the lines, their nextId and the changes made meanwhile), the ids sent are done, and the
        /// version is taken when it is one step ahead. A failed reply keeps everything for the next
        /// upload.
        /// </summary>
        public void combinServUp(CRetData<CRetSyncUp> netData)
        {
            if (!netData.isSucc() || netData.data == null || !netData.data.result)
            {
                bTagAlter = bTagAlter || m_bTagUp;
                m_bTagUp = false;
                return;
            }
            var cRetSyncUp = netData.data;
            foreach (var item in cRetSyncUp.syncClassResult ?? new List<CRetSyncUpClass>())
            {
                if (!string.IsNullOrEmpty(item.clientId) && !string.IsNullOrEmpty(item.classId))
                {
                    data.FindAll(m => m.tag.id == item.clientId).ForEach(m => m.tag.id = item.classId);
                    replaceId(listDelClassifyIds, item.clientId, item.classId);
                }
            }
            foreach (var item in cRetSyncUp.syncContentResult ?? new List<CRetSyncUpContent>())
            {
                if (!string.IsNullOrEmpty(item.clientId) && !string.IsNullOrEmpty(item.cId))
                {
                    foreach (var tagAndData in data)
                    {
                        tagAndData.data.listLines.FindAll(m => m.id == item.clientId).ForEach(m => m.id = item.cId);
                        tagAndData.data.listLines.FindAll(m => m.nextId == item.clientId).ForEach(m => m.nextId = item.cId);
                    }
                    replaceId(listAlterIds, item.clientId, item.cId);
                    replaceId(listDelIds, item.clientId, item.cId);
                    if (dicCompleteOfDelLine.ContainsKey(item.clientId))
                    {
                        dicCompleteOfDelLine[item.cId] = dicCompleteOfDelLine[item.clientId];
                        dicCompleteOfDelLine.Remove(item.clientId);
                    }
                }
            }
            m_bTagUp = false;
            listDelClassifyIds.RemoveAll(m => m_listDelClassifyUp.Contains(m));
            cIdsUpdate.listAlterIds.Clear();
            cIdsUpdate.listDelIds.Clear();
            cIdsUpdate.dicComplete.Clear();
            int nRetVersion, nCurVersion;
            if (int.TryParse(cRetSyncUp.version, out nRetVersion) && int.TryParse(version, out nCurVersion) && nRetVersion == nCurVersion + 1)
            {
                version = cRetSyncUp.version;
            }
        }
        private static void replaceId(List<string> list, string strOld, string strNew)
        {
            int nIndex = list.IndexOf(strOld);
            if (nIndex != -1)
            {
                list[nIndex] = strNew;
            }
        }

        public List<ModelTag> getTags()
        {
            return data.ConvertAll(m => m.tag);
        }
        /// <summary>
        /// Tags by id; a repeated id keeps the first tag.
        /// </summary>
        public Dictionary<string, ModelTag> getTagsDic()
        {
            var dicR = new Dictionary<string, ModelTag>();
            foreach (var m in data)
            {
                if (!dicR.ContainsKey(m.tag.id))
                {
                    dicR.Add(m.tag.id, m.tag);
                }
            }
            return dicR;
        }
        public void clearSel()
        {
            data.ForEach(m => m.tag.select = false);
        }

        /// <summary>
        /// Marks every tag and line changed, so the next upload sends them all.
        /// </summary>
        public void setAllAltered()
        {
            bTagAlter = true;
            foreach (var tagAndData in data)
            {
                foreach (var dataLine in tagAndData.data.listLines)
                {
                    if (!listAlterIds.Contains(dataLine.id))
                    {
                        listAlterIds.Add(dataLine.id);
                    }
                }
            }
        }
        /// <summary>
        /// Saves to file; past SaveMode.Index the change is the user's data, which is uploaded too.
        /// </summary>
        public void setDataToFile(int nLevel)
        {
            saveDataToFile();
            if (nLevel > SaveMode.Index)
            {
                CTreadUpLoad.start();
            }
        }
        public void setDataToFile(eCacheLevelMem level)
        {
            setMemToFile();
        }
        public void setMemToFile()
        {
            saveDataToFile();
        }
        public void saveDataToFile()
        {
            CSerialize.WriteContent(fileName, CSaveData<ModelMain>.stringifyOnly(this), true);
        }
        public void saveFileAndServ()
        {
            saveDataToFile();
            CTreadUpLoad.start();
        }
        /// <summary>
        /// Uploads at once on the calling thread, then saves; nothing is posted when nothing
        /// changed.
        /// </summary>
        public void setDataToServLock()
        {
            lock (s_objLock)
            {
                var param = toUpParam();
                if (param.classes.Count > 0 || param.contents.Count > 0)
                {
                    var strRet = CHttp.HttpPostToServer("/user/data/upload", CSerialize.jsonObjToString(param));
                    combinServUp(CRetData<CRetSyncUp>.getData(strRet));
                }
                else
                {
                    m_bTagUp = false;
                }
                saveDataToFile();
            }
        }
    }
}
