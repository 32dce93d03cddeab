/*
 * Sends each team's pending note edits and deletions to /team/noteSave and folds the server's
 * reply back into ModelData.modelGroupData. toUpParam builds the request from the pending alter
 * and delete lists, and setDataToServ posts it. UploadTeamByIndex applies the per-note results. It
 * replaces client ids with server ids, stamps times and the current user, drops deleted lines,
 * clears acknowledged ids, advances the team version and saves to file. The upload thread calls
 * Upload for every team. saveFileAndServ saves locally first and then asks that thread to upload
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.Models.Group {
    /// <summary>
    /// 此类具体实现了Model数据层，其中包括列新等服务接口数据的访问，保存等功能。
    /// </summary>
    public class ModelGroupNoteUpload {
        public int teamId;
        public string version;
        public List<ModelGroupNoteUploadItem> notes;

        /// <summary>
        /// Saving before start() means the local file already holds the edits when the background
        /// upload runs.
        /// </summary>
        public static void saveFileAndServ() {
            ModelData.modelGroupData.saveToFile();
            CGroupTreadUpLoad.start();
        }
        public static void Upload() {
            for(int i = 0; i < ModelData.modelGroupData.listData.Count(); i++) {
                UploadTeamByIndex(i);
            }
        }
        /// <summary>
        /// Teams whose detail is null cannot match; an unknown id gives −1 and nothing is uploaded.
        /// </summary>
        public static void UploadTeam(int nTeamId) {
            int nIndex = ModelData.modelGroupData.listData.FindIndex(
                (m) => {
                    return m.detail != null && m.detail.teamId == nTeamId;
                }
                );
            if(nIndex >= 0) {
                UploadTeamByIndex(nIndex);
            }
        }

        public static void UploadTeamByIndex(int nIndex) {
            if(nIndex >= 0) {
                CRetTeamDetail teamDetail = ModelData.modelGroupData.listData[nIndex].detail;
                // Teams without a detail, or for which isNeedUplad returns false, are skipped
                // entirely.
                if(teamDetail != null && ModelData.modelGroupData.isNeedUplad(teamDetail.teamId)) {
                    List<string> deldIds = null;
                    // deldIds receives the ids sent with actionType 3, used below to drop those
                    // lines once the server confirms them.
                    CRetData<CRetUpload> cRetData = setDataToServ(teamDetail.teamId, teamDetail.version, out deldIds);
                    ModelGroupDataItem item = ModelData.modelGroupData.listData.Where(m => m.detail != null && m.detail.teamId == teamDetail.teamId).FirstOrDefault();
                    CIdsUpdate cIdsUpdate = ModelData.modelGroupData.getCIdsUpdate(teamDetail.teamId);
                    bool bSucc = false;
                    // Results are applied only on success; the snapshot comparison further down
                    // runs even after a failed post.
                    if(cRetData.isSucc()) {
                        bSucc = true;
                        foreach(var noteResult in cRetData.data.notesResult) {
                            int nIdex = -1;
                            // A non-empty clientId means the line was sent under a client id. The
                            // line takes the server cId and that time as its createTime, and every
                            // line whose nextId named the client id now names the server id.
                            if(!string.IsNullOrEmpty(noteResult.clientId)) {
                                nIdex = item.content.FindIndex(
                                    (m) => {
                                        return m.cId == noteResult.clientId;
                                    }
                                    );
                                if(nIdex != -1) {
                                    item.content[nIdex].cId = noteResult.cId;
                                    item.content[nIdex].createTime = noteResult.updateTime;
                                }
                                item.content.FindAll(m => m.nextId == noteResult.clientId).ForEach(m => m.nextId = noteResult.cId);
                            } else {
                                nIdex = item.content.FindIndex(
                                    (m) => {
                                        return m.cId == noteResult.cId;
                                    }
                                    );
                            }
                            // Time and user are stamped only when the server saved the note and
                            // reported a change. A confirmed note that was sent as a deletion is
                            // removed from the local content.
                            if(nIdex != -1 && noteResult.isSave) {
                                if(noteResult.isChange) {
                                    item.content[nIdex].updateTime = noteResult.updateTime;
                                    if(string.IsNullOrEmpty(item.content[nIdex].createTime)) {
                                        item.content[nIdex].createTime = item.content[nIdex].updateTime;
                                    }
                                    item.content[nIdex].updateUserId = Convert.ToInt32(ModelData.userConf.cRetUserInfo.userId);
                                    item.content[nIdex].updateUserAvatar = ModelData.userConf.cRetUserInfo.avatar;
                                }
                                if(deldIds.Contains(noteResult.cId)) {
                                    item.content.RemoveAt(nIdex);
                                }
                            }
                            // Acknowledged ids leave the pending lists whether or not isSave is
                            // true, so they are not sent again.
                            if(cIdsUpdate.listAlterIds.Contains(noteResult.cId)) {
                                cIdsUpdate.listAlterIds.Remove(noteResult.cId);
                            }
                            if(cIdsUpdate.listAlterIds.Contains(noteResult.clientId)) {
                                cIdsUpdate.listAlterIds.Remove(noteResult.clientId);
                            }
                            if(cIdsUpdate.listDelIds.Contains(noteResult.cId)) {
                                cIdsUpdate.listDelIds.Remove(noteResult.cId);
                            }
                            if(cIdsUpdate.dicComplete.ContainsKey(noteResult.cId)) {
                                cIdsUpdate.dicComplete.Remove(noteResult.cId);
                            }
                            int nFind = ModelData.modelGroupData.m_listAltAndDel.FindIndex((m) => { return m.cId == noteResult.cId; });
                            if(nFind >= 0) {
                                ModelData.modelGroupData.m_listAltAndDel.RemoveAt(nFind);
                            }
                        }

                        int nReturnVersion = 0;
                        int nCurVersion = 0;
                        // The local version moves only when the server returns exactly one more.
                        // Local "7" with reply "8" is taken; "9" or a non-numeric reply leaves it
                        // unchanged.
                        if(int.TryParse(cRetData.data.version, out nReturnVersion) &&
                            int.TryParse(item.detail.version, out nCurVersion) &&
                            nReturnVersion == (nCurVersion + 1)) {
                            item.detail.version = cRetData.data.version;
                        }
                        ModelData.modelGroupData.saveToFile();
                    }

                    // Compares the pending alter ids with the snapshot kept from this team's
                    // previous call. Any new id or a different count counts as a change, then the
                    // snapshot is overwritten. Example: snapshot [a, b] and pending [a] add no new
                    // id, but the counts differ, so a repaint is requested.
                    List<string> listPreAltD = CGroupTreadUpLoad.getListAlt(teamDetail.teamId);
                    var exceptList = cIdsUpdate.listAlterIds.Except(listPreAltD);//listAlterIds 与 listPreAltD集合取差值
                    if(exceptList.Count() > 0 ||
                        cIdsUpdate.listAlterIds.Count() != listPreAltD.Count()) {
                        bSucc = true;
                    }
                    listPreAltD.Clear();
                    listPreAltD.AddRange(cIdsUpdate.listAlterIds);
                    // Only the team shown at m_index triggers a repaint message to the main
                    // thread.
                    if(nIndex == ModelData.modelGroupData.m_index) {
                        if(bSucc) {
                            CWin32Msg.sendMsgToMainTread(MainForm.GroupInvalidateAllLine_mw, 0, 0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Overload for callers that do not need the list of deleted ids.
        /// </summary>
        public static CRetData<CRetUpload> setDataToServ(int teamId, string version) {
            List<string> deldIds = null;
            return setDataToServ(teamId, version, out deldIds);
        }
        public static CRetData<CRetUpload> setDataToServ(int teamId, string version, out List<string> listDel) {
            CRetData<CRetUpload> retData = new CRetData<CRetUpload>();
            string strRet = string.Empty;
            var param = new { teamId, version, notes = toUpParam(teamId, out listDel) };
            // With nothing to send, no request is made and the freshly constructed CRetData is
            // returned.
            if(param.notes != null && param.notes.Count > 0) {
                strRet = CSerialize.jsonObjToString(param);
                List<string> listRet = CHttp.HttpPostToServer(@"/team/noteSave", strRet);
                retData = CRetData<CRetUpload>.getData(listRet);
                Log.Debug("Group setDataToServ upload " + teamId, strRet);
                // The request is always logged; the reply is logged only when LOG_LEVENL is
                // non-zero.
                if(Log.LOG_LEVENL != 0) {
                    Log.Debug("Group setDataToServ return" + teamId, CRetData<CRetUpload>.stringify(retData));
                }
            }
            return retData;
        }

        /// <summary>
        /// Builds the request in three steps. First come the entries already queued in
        /// m_listAltAndDel. Next comes the current state of each altered line from getLineUp, and
        /// the deletions are added last.
        /// </summary>
        public static List<ModelGroupNoteUploadItem> toUpParam(int teamId, out List<string> listDel) {
            List<ModelGroupNoteUploadItem> listRet = new List<ModelGroupNoteUploadItem>();
            CIdsUpdate cIdsUpdate = ModelData.modelGroupData.initUpAltIds(teamId);

            foreach (var i in ModelData.modelGroupData.m_listAltAndDel) {
                listRet.Add(i);
            }
            // Walks backward so that ids whose line getLineUp no longer finds can be removed from
            // listAlterIds without shifting the ids still to visit.
            for(int i = cIdsUpdate.listAlterIds.Count - 1; i >=  0; i--) {
                ModelGroupNoteUploadItem item = ModelData.modelGroupData.getLineUp(cIdsUpdate.listAlterIds[i]);
                if(item != null) {
                    listRet.Add(item);
                } else {
                    cIdsUpdate.listAlterIds.RemoveAt(i);
                }
            }
            listDel = new List<string>();
            foreach(var delId in cIdsUpdate.listDelIds) {
                // Ids that CCommon.isTempId accepts are skipped, so only the others are sent as
                // deletions and returned in listDel.
                if(!CCommon.isTempId(delId)) {
                    // If the id is already in the list as an edit, its first entry is switched to
                    // actionType 3 rather than adding a second entry.
                    var itemInList = listRet.Where(m => m.cId == delId).FirstOrDefault();
                    if(itemInList == null) {
                        listRet.Add(new ModelGroupNoteUploadItem() {
                            actionType = 3, cId = delId
                        });
                    } else {
                        itemInList.actionType = 3;
                    }
                    listDel.Add(delId);
                }
            }

            return listRet;
        }
    }

    /// <summary>
    /// One note line as sent to /team/noteSave; actionType 3 is the value toUpParam uses for
    /// deletions.
    /// </summary>
    public class ModelGroupNoteUploadItem {
        public int actionType;
        public string cId;
        public string clientId;
        public string content;
        public string nextId;
        public int lineFeed;
        public int status;

    }

    /*
     服务器返回的团队案件操作结果
     */

    public class CRetUpload {
        public int teamId;
        public string version;
        public List<CRetUploadItem> notesResult;
    }

    /// <summary>
    /// Per-note result from the server; clientId is filled when the note was sent under a client
    /// id, and isSave and isChange decide whether local times and user are stamped.
    /// </summary>
    public class CRetUploadItem {
        public string cId;
        public string clientId;
        public bool isSave;
        public string msg;
        public string updateTime;
        public bool isChange;
    }
}
