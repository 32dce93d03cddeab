/*
 * Keeps a team's completed-note records in pages of at most 1000 items, both in memory and as
 * files under group/complete/<teamId> named by an eight-digit index. combinServ pulls newer items
 * from /team/noteCompleted in batches of 300 and puts each batch in front of datas, so the front
 * holds the newest items. When the list grows past the limit, setDataToFile moves the oldest items
 * into lower-numbered files. The two loaders read one page back. The search methods collect items
 * from every file in the team folder through a per-file parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.Models.Group {
    //案件完成上传、查询
    public class ModelCompSave {
     private static string s_strFoder = "group/complete";
        //玲珑用数据
        public int count;
        public int index = 1;
        public List<CRetTeamCompItem> datas = new List<CRetTeamCompItem>();

        public ModelCompSave() {
            clear();
        }

        /// <summary>
        /// Copies count and index and builds a new list holding the same item references, so adding
        /// or removing items on the copy leaves the source list unchanged.
        /// </summary>
        public ModelCompSave(ModelCompSave inTimeAxis) {
            count = inTimeAxis.count;
            index = inTimeAxis.index;
            datas = new List<CRetTeamCompItem>(inTimeAxis.datas);
        }

        /// <summary>
        /// Reuses the existing list when there is one, so other holders of the same list see it
        /// emptied.
        /// </summary>
        public void clear() {
            count = 0;
            index = 1;
            if(datas == null) {
                datas = new List<CRetTeamCompItem>();
            } else {
                datas.Clear();
            }
        }

        /// <summary>
        /// If the folder's content parses to null, a fresh empty page with index 1 is returned
        /// instead, so callers never get null.
        /// </summary>
        public static ModelCompSave getLastDataFromFile(int teamId) {
            ModelCompSave save = null;
            string strFileContent =  CSerialize.readFoderlast(s_strFoder + "/" + teamId.ToString());
            save = CSaveData<ModelCompSave>.getDataOnly(strFileContent);
            if(save == null) {
                save = new ModelCompSave();
            }
            return save;
        }

        public static ModelCompSave getSubDataFromFile(int teamId, int indexIn) {
            ModelCompSave save = null;
            string strFileContent = CSerialize.readContent(s_strFoder + "/" + teamId.ToString() + "/" + getFileName(indexIn), true);
            save = CSaveData<ModelCompSave>.getDataOnly(strFileContent);
            if(save == null) {
                save = new ModelCompSave();
            }
            return save;
        }

        /// <summary>
        /// Splits from the tail, where the oldest items are. Example: 2500 items at index 1 write
        /// items 1500–2499 as file 00000001 and items 500–1499 as 00000002, then the remaining 500
        /// newest items are saved as 00000003 with index left at 3.
        /// </summary>
        public void setDataToFile(int teamId) {
            while(datas.Count() > getMaxInFile()) {
                var removeStart = datas.Count() - getMaxInFile();
                var subSave = new ModelCompSave();
                subSave.index = this.index;
                subSave.datas = datas.GetRange(removeStart, getMaxInFile());
                datas.RemoveRange(removeStart, getMaxInFile());
                index++;
                string strContent = CSaveData<ModelCompSave>.stringifyOnly(subSave);
                CSerialize.WriteContent(subSave.getFileName(), s_strFoder + "/" + teamId.ToString() + "/", strContent);
            }
            string strContent1 = CSaveData<ModelCompSave>.stringifyOnly(this);
            CSerialize.WriteContent(this.getFileName(), s_strFoder + "/" + teamId.ToString() + "/", strContent1);
        }

        /**
         * 从服务器获取数据,指定某一个id的cid，只有切换下一级时，才会传入此id
         */
        public CRetTeamComp getDataFromServ(int teamId, string indexId) {
            CRetTeamComp cRetTeamComp = null;
            var strRet = string.Empty;
            // Serialized as a JSON object with teamId, indexId and pageSize; an empty indexId asks
            // for the first batch.
            var param = new { teamId, indexId, pageSize = 300 };
            strRet += CSerialize.jsonObjToString(param);
            List<string> listRet = CHttp.HttpPostToServer(@"/team/noteCompleted", strRet);
            CRetData<CRetTeamComp> crd = CRetData<CRetTeamComp>.getData(listRet);
            // Only code 200 yields data; any other result returns null, which ends the combinServ
            // loop.
            if(crd.code == 200) {
                cRetTeamComp = crd.data;
            }
            return cRetTeamComp;
        }

        /// <summary>
        /// 查询 合并数据
        /// </summary>
        /// <param name="teamId"></param>
        public bool combinServ(int teamId) {
            bool bRet = false;
            string indexId;
            CRetTeamComp cRetTeamComp;
            int countGet;
            do {
                indexId = string.Empty;
                // The tId of the first, newest item is the cursor for the next batch; with no
                // items, or a null first item, the cursor is empty.
                if(datas.Count() >= 1) {
                    indexId = datas.First() == null ? string.Empty : datas.First().tId;
                }
                cRetTeamComp = getDataFromServ(teamId, indexId);
                countGet = 0;
                if(cRetTeamComp != null) {
                    countGet = cRetTeamComp.datas.Count();
                    if(cRetTeamComp != null && countGet > 0) {
                        // The fetched batch goes in front of the current items, so the newest
                        // items come first.
                        cRetTeamComp.datas.AddRange(datas);
                        datas = cRetTeamComp.datas;
                        bRet = true;
                        // Only an overflow past 1000 items is written here; a smaller list stays
                        // in memory until the caller saves it.
                        if(cRetTeamComp.datas.Count() > getMaxInFile()) {
                            setDataToFile(teamId);
                        }
                    }
                }
            } while(cRetTeamComp != null && cRetTeamComp.count > countGet && countGet != 0);
            return bRet;
        }

        /// <summary>
        /// 得到显示到主界面的信息
        /// </summary>
        public void setDataToInterface() {
            foreach(CRetTeamCompItem cs in datas) {
            }
        }

        public string getFileName() {
            return getFileName(this.index);
        }
        public static string getFileName(int indexIn) {
            // Zero-pads to eight digits: index 12 becomes 00000012, so names of equal length
            // compare in numeric order.
            return indexIn.ToString("D8");
        }

        public static int getMaxInFile() {
            return 1000;
        }
        
        /**
         * 关键字查询
         */
        /// 文件内容查找调用
        public static ModelCompSave searchContent(string teamId, string key) {
            CContentFilter filter = new CContentFilter(key);
            // filter.filter is handed to CSerialize.processFileInFoder as the parser for each
            // file's text, and every page it returns is merged into one result.
            List<ModelCompSave> listNote = CSerialize.processFileInFoder<ModelCompSave>(s_strFoder + "/" + teamId.ToString(), filter.filter);
            var rResult = new ModelCompSave();
            foreach(var j in listNote) {
                rResult.datas.AddRange(j.datas);
            }
            return rResult;
        }

        /// 文件内容查找调用
        public static ModelCompSave searchItemHis(int teamId, string id) {
            CItemHisFilter filter = new CItemHisFilter(id);
            List<ModelCompSave> listNote = CSerialize.processFileInFoder<ModelCompSave>(s_strFoder + "/" + teamId.ToString(), filter.filter);
            var rResult = new ModelCompSave();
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


            /// <summary>
            /// Parses a stored page and returns all of its items; unreadable text gives an empty
            /// page.
            /// </summary>
            public ModelCompSave filter(string strT) {
                ModelCompSave save = null;
                save = CSaveData<ModelCompSave>.getDataOnly(strT);
                if(save == null) {
                    save = new ModelCompSave();
                }

                return save;
            }

        }

        private class CItemHisFilter {
            string m_key;

            public CItemHisFilter(string id) {
                m_key = id;
            }


            public ModelCompSave filter(string strT) {
                ModelCompSave save = null;
                save = CSaveData<ModelCompSave>.getDataOnly(strT);
                if(save == null) {
                    save = new ModelCompSave();
                }

                // Keeps only the records of the note whose cId equals the given id, so merging the
                // pages gives that note's completions across every file.
                save.datas = save.datas.Where(m => { return m.cId == m_key; }).ToList();
                return save;
            }

        }
    }
}
