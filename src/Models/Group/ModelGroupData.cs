using System;
using System.Collections.Generic;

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

        public static ModelGroupData readFromFile()
        {
            throw new NotImplementedException();
        }
        public void saveToFile()
        {
            throw new NotImplementedException();
        }
        public void update(List<CRetVerTeamItem> listTeamVer)
        {
            throw new NotImplementedException();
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
        public List<ModelTag> getTags()
        {
            throw new NotImplementedException();
        }
        public DtoGroupManage toDtoGroupManage()
        {
            throw new NotImplementedException();
        }

        public void addAltId(string cId)
        {
            throw new NotImplementedException();
        }
        public void removeAltId(string cId)
        {
            throw new NotImplementedException();
        }
        public void addDelId(string cId)
        {
            throw new NotImplementedException();
        }
        public void addAltToUpBeforDel(string cId)
        {
            throw new NotImplementedException();
        }
        public List<string> getListAltCur()
        {
            throw new NotImplementedException();
        }
        public List<string> getListDelCur()
        {
            throw new NotImplementedException();
        }

        public bool isNeedUplad(int teamId)
        {
            throw new NotImplementedException();
        }
        public CIdsUpdate getCIdsUpdate(int teamId)
        {
            throw new NotImplementedException();
        }
        public CIdsUpdate initUpAltIds(int teamId)
        {
            throw new NotImplementedException();
        }
        public ModelGroupNoteUploadItem getLineUp(string cId)
        {
            throw new NotImplementedException();
        }
    }
}
