using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jallaza.project.jyq.Models.Group
{
    /// <summary>
    /// The teams of the user, the team shown (m_index, -1 for none) and the ids waiting for upload.
    /// </summary>
    public class ModelGroupData
    {
        /// <summary>
        /// Set when the team detail must be sent to the server (CRetTeamDetail.setDataToServ).
        /// </summary>
        public static bool s_bNoteSave = false;

        public List<ModelGroupDataItem> listData = new List<ModelGroupDataItem>();
        public int m_index = -1;
        /// <summary>
        /// Items sent ahead of the altered ids on the next upload.
        /// </summary>
        public List<ModelGroupNoteUploadItem> m_listAltAndDel = new List<ModelGroupNoteUploadItem>();
        /// <summary>
        /// By team id: the lines altered and deleted in the editor since the last upload began.
        /// </summary>
        public Dictionary<int, CIdsUpdate> m_dicIdsCur = new Dictionary<int, CIdsUpdate>();
        /// <summary>
        /// By team id: the ids taken for the upload in progress, kept until the server has them.
        /// </summary>
        public Dictionary<int, CIdsUpdate> m_dicIdsUp = new Dictionary<int, CIdsUpdate>();

        public static string fileName = "groupData";

        public static ModelGroupData readFromFile()
        {
            var modelGroupDataR = CSaveData<ModelGroupData>.getDataOnly(CSerialize.readContent(fileName, true));
            return modelGroupDataR == null ? new ModelGroupData() : modelGroupDataR;
        }
        public void saveToFile()
        {
            CSerialize.WriteContent(fileName, CSaveData<ModelGroupData>.stringifyOnly(this), true);
        }
        /// <summary>
        /// Follows the server's list of teams: teams left are dropped, new ones added, online counts
        /// taken, and a team whose version differs is synced from its version (CRetTeamAlt): its
        /// info, its members and its notes (lines with local changes not yet uploaded keep them).
        /// The shown team stays shown by id; the main window is told what changed.
        /// </summary>
        public void update(List<CRetVerTeamItem> listTeamVer)
        {
            int curTeamId = curIndexValid() ? listData[m_index].detail.teamId : -1;
            bool bSave = listData.RemoveAll(m => !listTeamVer.Exists(v => v.teamId == m.detail.teamId)) > 0;
            bool bTags = bSave;
            foreach (var teamVer in listTeamVer)
            {
                var item = listData.Find(m => m.detail.teamId == teamVer.teamId);
                if (item == null)
                {
                    item = new ModelGroupDataItem(teamVer);
                    listData.Add(item);
                    bSave = bTags = true;
                }
                if (item.detail.userOnLineCount != teamVer.userOnLineCount)
                {
                    item.detail.userOnLineCount = teamVer.userOnLineCount;
                    if (item.detail.teamId == curTeamId)
                    {
                        CWin32Msg.sendMsgToMainTread(MainForm.GroupUpdateOnline_mw, 0, 0);
                    }
                }
                if (item.detail.version == teamVer.teamVersion)
                {
                    continue;
                }
                var cRetData = CRetTeamAlt.getServData(item.detail.teamId, item.detail.version ?? CRetMain.defaultVersion());
                if (!cRetData.isSucc() || cRetData.data == null)
                {
                    continue;
                }
                bSave = true;
                var cRetTeamAlt = cRetData.data;
                if (cRetTeamAlt.syncInfoResult != null && cRetTeamAlt.syncInfoResult.isChange && cRetTeamAlt.syncInfoResult.detail != null)
                {
                    item.detail = cRetTeamAlt.syncInfoResult.detail;
                    bTags = true;
                }
                if (cRetTeamAlt.syncUserResult != null && cRetTeamAlt.syncUserResult.datas != null)
                {
                    foreach (var user in cRetTeamAlt.syncUserResult.datas)
                    {
                        item.users.RemoveAll(m => m.userId == user.userId);
                        if (user.actionType != 3)
                        {
                            item.users.Add(user);
                        }
                    }
                }
                if (cRetTeamAlt.syncNoteResult != null && cRetTeamAlt.syncNoteResult.datas != null)
                {
                    var cur = getIds(m_dicIdsCur, item.detail.teamId);
                    var up = getIds(m_dicIdsUp, item.detail.teamId);
                    foreach (var note in cRetTeamAlt.syncNoteResult.datas)
                    {
                        if (cur.listAlterIds.Contains(note.cId) || cur.listDelIds.Contains(note.cId)
                            || up.listAlterIds.Contains(note.cId) || up.listDelIds.Contains(note.cId))
                        {
                            continue;
                        }
                        int nIndex = item.content.FindIndex(m => m.cId == note.cId);
                        if (note.actionType == 3)
                        {
                            if (nIndex != -1)
                            {
                                item.content.RemoveAt(nIndex);
                            }
                        }
                        else if (note.detail != null)
                        {
                            if (nIndex != -1)
                            {
                                item.content[nIndex] = note.detail;
                            }
                            else
                            {
                                item.content.Add(note.detail);
                            }
                        }
                    }
                    // 没上传过的空行不参与排序，排好后放回它下一行的前面
                    var listBlank = item.content.FindAll(m => string.IsNullOrEmpty(m.content) && CCommon.isTempId(m.cId));
                    var listAfter = listBlank.ConvertAll(m => item.content.Skip(item.content.IndexOf(m) + 1).FirstOrDefault(n => !listBlank.Contains(n)));
                    item.content.RemoveAll(listBlank.Contains);
                    ModelMain.sortByNextId(item.content, m => m.cId, m => m.nextId);
                    for (int i = 0; i < listBlank.Count; i++)
                    {
                        int nAfter = item.content.IndexOf(listAfter[i]);
                        item.content.Insert(nAfter == -1 ? item.content.Count : nAfter, listBlank[i]);
                    }
                }
                item.detail.version = cRetTeamAlt.version;
                item.detail.userOnLineCount = teamVer.userOnLineCount;
                if (item.detail.teamId == curTeamId)
                {
                    CWin32Msg.sendMsgToMainTread(MainForm.GroupInvalidateAllLine_mw, 0, 0);
                    CWin32Msg.sendMsgToMainTread(MainForm.GroupUpdateTitle_mw, 0, 0);
                }
            }
            m_index = listData.FindIndex(m => m.detail.teamId == curTeamId);
            if (curTeamId != -1 && m_index == -1)
            {
                CWin32Msg.sendMsgToMainTread(MainForm.GroupHide_mw, 0, 0);
            }
            if (bTags)
            {
                CWin32Msg.sendMsgToMainTread(MainForm.LevelMenuAdd_mw, 0, 0);
            }
            if (bSave)
            {
                saveToFile();
            }
        }
        private static CIdsUpdate getIds(Dictionary<int, CIdsUpdate> dic, int teamId)
        {
            if (!dic.ContainsKey(teamId))
            {
                dic.Add(teamId, new CIdsUpdate());
            }
            return dic[teamId];
        }

        public bool curIndexValid()
        {
            return m_index >= 0 && m_index < listData.Count;
        }
        public CRetTeamDetail getCurTeam()
        {
            return listData[m_index].detail;
        }
        public List<CRetTeamAltContentItemDetail> getEditorData()
        {
            return listData[m_index].content;
        }
        public CRetTeamAltContentItemDetail getEditorLine(string cId)
        {
            return listData[m_index].content.Find(m => m.cId == cId);
        }
        public List<CRetTeamUsersItem> getUsers()
        {
            return listData[m_index].users;
        }
        public CRetTeamUsersItem getUserById(int userId)
        {
            return listData[m_index].users.Find(m => m.userId == userId);
        }
        public List<CRetTeamDetail> getTeams()
        {
            return listData.ConvertAll(m => m.detail);
        }
        /// <summary>
        /// The teams shown in the tag bar (isShowClass 1), by team id and short name, ahead of the
        /// personal tags.
        /// </summary>
        public List<ModelTag> getTags()
        {
            var listR = new List<ModelTag>();
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].detail.isShowClass == 1)
                {
                    listR.Add(new ModelTag() { id = listData[i].detail.teamId.ToString(), text = listData[i].detail.shortName, team = true, select = i == m_index });
                }
            }
            return listR;
        }
        /// <summary>
        /// The shown team for GroupManageControl: the admin (roleType "team") and the other members.
        /// </summary>
        public DtoGroupManage toDtoGroupManage()
        {
            var item = listData[m_index];
            var admin = item.users.Find(m => m.detail != null && m.detail.roleType == "team");
            return new DtoGroupManage()
            {
                groupName = item.detail.name,
                groupId = item.detail.teamId.ToString(),
                tmCreate = item.detail.createTime,
                isShowClass = item.detail.isShowClass,
                admin = admin == null ? new DtoClerk() : admin.toDtoClerk(),
                clerks = item.users.FindAll(m => m.detail != null && m != admin).ConvertAll(m => m.toDtoClerk())
            };
        }

        public void addAltId(string cId)
        {
            if (!getListAltCur().Contains(cId))
            {
                getListAltCur().Add(cId);
            }
        }
        public void removeAltId(string cId)
        {
            getListAltCur().Remove(cId);
        }
        public void addDelId(string cId)
        {
            if (!getListDelCur().Contains(cId))
            {
                getListDelCur().Add(cId);
            }
        }
        /// <summary>
        /// Queues the line as it is now (completed) to go ahead of its delete.
        /// </summary>
        public void addAltToUpBeforDel(string cId)
        {
            var item = getLineUp(cId);
            if (item != null)
            {
                m_listAltAndDel.Add(item);
            }
        }
        /// <summary>
        /// The shown team's altered ids; callers add to the list itself.
        /// </summary>
        public List<string> getListAltCur()
        {
            return getIds(m_dicIdsCur, getCurTeam().teamId).listAlterIds;
        }
        public List<string> getListDelCur()
        {
            return getIds(m_dicIdsCur, getCurTeam().teamId).listDelIds;
        }

        public bool isNeedUplad(int teamId)
        {
            var cur = getIds(m_dicIdsCur, teamId);
            var up = getIds(m_dicIdsUp, teamId);
            return cur.listAlterIds.Count > 0 || cur.listDelIds.Count > 0 || up.listAlterIds.Count > 0 || up.listDelIds.Count > 0;
        }
        public CIdsUpdate getCIdsUpdate(int teamId)
        {
            return getIds(m_dicIdsUp, teamId);
        }
        /// <summary>
        /// Moves the team's altered and deleted ids into the upload in progress and returns it.
        /// </summary>
        public CIdsUpdate initUpAltIds(int teamId)
        {
            var cur = getIds(m_dicIdsCur, teamId);
            var up = getIds(m_dicIdsUp, teamId);
            up.listAlterIds.AddRange(cur.listAlterIds.Except(up.listAlterIds).ToList());
            up.listDelIds.AddRange(cur.listDelIds.Except(up.listDelIds).ToList());
            cur.listAlterIds.Clear();
            cur.listDelIds.Clear();
            return up;
        }
        /// <summary>
        /// The upload entry of a team line with text, with the id of the next line with text ("0"
        /// after the last), which the line keeps as its own nextId; null when there is no such line.
        /// </summary>
        public ModelGroupNoteUploadItem getLineUp(string cId)
        {
            foreach (var item in listData)
            {
                int nIndex = item.content.FindIndex(m => m.cId == cId);
                if (nIndex != -1 && !string.IsNullOrEmpty(item.content[nIndex].content))
                {
                    var line = item.content[nIndex];
                    var next = item.content.Skip(nIndex + 1).FirstOrDefault(m => !string.IsNullOrEmpty(m.content));
                    return new ModelGroupNoteUploadItem()
                    {
                        actionType = CCommon.isTempId(cId) ? 1 : 2,
                        cId = cId,
                        clientId = CCommon.isTempId(cId) ? cId : null,
                        content = line.content,
                        nextId = line.nextId = next == null ? "0" : next.cId,
                        lineFeed = line.lineFeed,
                        status = line.status
                    };
                }
            }
            return null;
        }
    }
}
