/*
 * Stores a team's note change log in pages of up to 1000 entries under group/timeAxis/<teamId>,
 * each file named by its eight-digit index. combinServ fetches 300-entry batches from
 * /team/noteLog with actionType 0 and puts each in front of datas, so the newest entries come
 * first. Past the limit, the oldest entries spill into lower-numbered files through setDataToFile.
 * teamIdS binds a page to its team; it is filled in by the loaders, by saving and by combinServ.
 * Search methods read every page in the folder, filtering by text or by note id.
 * ModelLogSaveCIdComparer treats entries with the same tId as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.Models.Group {
    //案件日志上传、查询
    public class ModelLogSave {
        public static string s_strFoder = "group/timeAxis";
        //玲珑用数据
        public int count;
        public int index = 1;
        /// <summary>
        /// −1 means the page is not yet bound to a team; loaders and combinServ set it when it is
        /// still −1.
        /// </summary>
        public int teamIdS = -1;
        public List<CRetTeamLogItem> datas = new List<CRetTeamLogItem>();

        public ModelLogSave() {
            clear();
        }

        /// <summary>
        /// Copies count and index and builds a new list of the same entry references; teamIdS keeps
        /// its default of −1.
        /// </summary>
        public ModelLogSave(ModelLogSave inTimeAxis) {
            count = inTimeAxis.count;
            index = inTimeAxis.index;
            datas = new List<CRetTeamLogItem>(inTimeAxis.datas);
        }

        public void clear() {
            count = 0;
            index = 1;
            if(datas == null) {
                datas = new List<CRetTeamLogItem>();
            } else {
                datas.Clear();
            }
        }

        public static ModelLogSave getLastDataFromFile(int teamId) {
            ModelLogSave save = null;
            string strFileContent =  CSerialize.readFoderlast(s_strFoder + "/" + teamId.ToString());
            save = CSaveData<ModelLogSave>.getDataOnly(strFileContent);
            if(save == null) {
                save = new ModelLogSave();
            }
            // A page saved without a team id, or a fresh empty one, is bound to the team it was
            // loaded for.
            if(save.teamIdS == -1) {
                save.teamIdS = teamId;
            }
            return save;
        }

        public static ModelLogSave getSubDataFromFile(int teamId, int indexIn) {
            ModelLogSave save = null;
            string strFileContent = CSerialize.readContent(s_strFoder + "/" + teamId.ToString() + "/" + getFileName(indexIn), true);
            save = CSaveData<ModelLogSave>.getDataOnly(strFileContent);
            if(save == null) {
                save = new ModelLogSave();
            }
            if(save.teamIdS == -1) {
                save.teamIdS = teamId;
            }
            return save;
        }

        /// <summary>
        /// 保存数据集
        /// </summary>
        /// <param name="teamId">团队Id必须是这个类保存的类型，否则读取不匹配</param>
        public void setDataToFile(int teamId) {
            // Set before serializing, so the page written last carries the team id.
            teamIdS = teamId;
            // Moves the oldest entries, from the tail, into their own files. Example: 1300 entries
            // at index 4 write entries 300–1299 as 00000004, then the 300 newest are saved as
            // 00000005 with index left at 5.
            while(datas.Count() > getMaxInFile()) {
                var removeStart = datas.Count() - getMaxInFile();
                var subSave = new ModelLogSave();
                subSave.index = this.index;
                subSave.datas = datas.GetRange(removeStart, getMaxInFile());
                datas.RemoveRange(removeStart, getMaxInFile());
                index++;
                string strContent = CSaveData<ModelLogSave>.stringifyOnly(subSave);
                CSerialize.WriteContent(subSave.getFileName(), s_strFoder + "/" + teamId.ToString() + "/", strContent);
            }
            string strContent1 = CSaveData<ModelLogSave>.stringifyOnly(this);
            CSerialize.WriteContent(this.getFileName(), s_strFoder + "/" + teamId.ToString() + "/", strContent1);
        }

        /**
         * 从服务器获取数据,指定某一个id的cid，只有切换下一级时，才会传入此id
         */
        public CRetTeamLog getDataFromServ(int teamId, string indexId) {
            CRetTeamLog cRetTeamLog = null;
            var strRet = string.Empty;
            // actionType 0 and a pageSize of 300 go with every request; an empty indexId asks for
            // the newest batch.
            var param = new { teamId, indexId, actionType = 0, pageSize = 300 };
            strRet += CSerialize.jsonObjToString(param);
            List<string> listRet = CHttp.HttpPostToServer(@"/team/noteLog", strRet);
            CRetData<CRetTeamLog> crd = CRetData<CRetTeamLog>.getData(listRet);
            // Any code other than 200 returns null, which ends the combinServ loop.
            if(crd.code == 200) {
                cRetTeamLog = crd.data;
            }
            return cRetTeamLog;
        }

        /// <summary>
        /// 查询 合并数据
        /// </summary>
        /// <param name="teamId"></param>
        public bool combinServ(int teamId) {
            if(teamIdS == -1) {
                teamIdS = teamId;
            }
            bool bRet = false;
            string indexId;
            CRetTeamLog cRetTeamLog;
            int countGet;
            do {
                indexId = string.Empty;
                if(datas.Count() >= 1) {
                    // The tId of the first, newest entry is the cursor for the next request.
                    indexId = datas.First() == null ? string.Empty : datas.First().tId;
                }
                cRetTeamLog = getDataFromServ(teamId, indexId);
                countGet = 0;
                if(cRetTeamLog != null) {
                    countGet = cRetTeamLog.datas.Count();
                    if(cRetTeamLog != null && countGet > 0) {
                        // Prepends the fetched batch so the newest entries stay at the front.
                        cRetTeamLog.datas.AddRange(datas);
                        datas = cRetTeamLog.datas;
                        bRet = true;
                        // Only an overflow past 1000 entries triggers a write; a smaller list
                        // stays unsaved here.
                        if(cRetTeamLog.datas.Count() > getMaxInFile()) {
                            setDataToFile(teamId);
                        }
                    }
                }
            } while(cRetTeamLog != null && cRetTeamLog.count > countGet && countGet != 0);
            return bRet;
        }


        /// <summary>
        /// 得到显示到主界面的信息
        /// </summary>
        public void setDataToInterface() {
            foreach(CRetTeamLogItem cs in datas) {
            }
        }

        public string getFileName() {
            return getFileName(this.index);
        }
        public static string getFileName(int indexIn) {
            // Eight-digit zero padding: index 5 becomes 00000005.
            return indexIn.ToString("D8");
        }

        public static int getMaxInFile() {
            return 1000;
        }

        /// <summary>
        /// Equality and hash both use tId alone, so set-based LINQ calls such as Distinct collapse
        /// entries with the same tId. Two entries with null tId are equal, and a null tId or null
        /// item hashes to 0.
        /// </summary>
        public class ModelLogSaveCIdComparer : IEqualityComparer<CRetTeamLogItem> {

            // Items are equal if their tId values are equal.
            public bool Equals(CRetTeamLogItem x, CRetTeamLogItem y) {

                //Check whether the compared objects reference the same data.
                if(Object.ReferenceEquals(x, y)) {
                    return true;
                }
                //Check whether any of the compared objects is null.
                if(Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null)) {
                    return false;
                }
                //Check whether the items' tId values are equal.
                return x.tId == y.tId;
            }

            // If Equals() returns true for a pair of objects 
            // then GetHashCode() must return the same value for these objects.

            public int GetHashCode(CRetTeamLogItem item) {
                //Check whether the object is null
                if(Object.ReferenceEquals(item, null)) {
                    return 0;
                }
                //Get hash code for the tId field if it is not null.
                int hashName = item.tId == null ? 0 : item.tId.GetHashCode();

                return hashName;
            }

        }
        /**
         * 关键字查询
         */
        /// 文件内容查找调用
        public static ModelLogSave searchContent(string teamId, string key) {
            CContentFilter filter = new CContentFilter(key);
            // filter.filter is passed to CSerialize.processFileInFoder as the parser for each
            // file's text; the pages it returns are merged into one result.
            List<ModelLogSave> listNote = CSerialize.processFileInFoder<ModelLogSave>(s_strFoder + "/" + teamId.ToString(), filter.filter);
            var rResult = new ModelLogSave();
            foreach(var j in listNote) {
                rResult.datas.AddRange(j.datas);
            }
            return rResult;
        }

        /// 文件内容查找调用
        public static ModelLogSave searchItemHis(int teamId, string id) {
            CItemHisFilter filter = new CItemHisFilter(id);
            List<ModelLogSave> listNote = CSerialize.processFileInFoder<ModelLogSave>(s_strFoder + "/" + teamId.ToString(), filter.filter);
            var rResult = new ModelLogSave();
            foreach(var j in listNote) {
                rResult.datas.AddRange(j.datas);
            }
            return rResult;
        }


        // 查找过滤类
        private class CContentFilter {
            string m_key;

            public CContentFilter(string key) {
                m_key = key;
            }


            public ModelLogSave filter(string strT) {
                ModelLogSave save = null;
                save = CSaveData<ModelLogSave>.getDataOnly(strT);
                if(save == null) {
                    save = new ModelLogSave();
                }

                // Keeps entries whose logObj is present and whose newContent holds the key;
                // string.Contains compares ordinally and is case-sensitive.
                save.datas = save.datas.Where(m => { return m.logObj != null && m.logObj.newContent.Contains(m_key); }).ToList();
                return save;
            }

        }

        private class CItemHisFilter {
            string m_key;

            public CItemHisFilter(string id) {
                m_key = id;
            }


            public ModelLogSave filter(string strT) {
                ModelLogSave save = null;
                save = CSaveData<ModelLogSave>.getDataOnly(strT);
                if(save == null) {
                    save = new ModelLogSave();
                }

                // Keeps only entries for the note whose cId equals the given id, giving that
                // note's change history across all pages.
                save.datas = save.datas.Where(m => { return m.cId == m_key; }).ToList();
                return save;
            }

        }
    }
}
