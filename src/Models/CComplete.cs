/*
 * Keeps a local list of completed items, pulls them from the server page by page, stores them as
 * numbered files of at most 1000 items, and searches the stored files by content. combinServ asks
 * getDataFromServ for the page after the first local item's tId, puts each page in front of the
 * list, and calls setDataToFile once the list passes 1000 items. setDataToFile splits chunks off
 * the tail into files named from index, then writes what is left under the next index.
 * getLastDataFromFile and getSubDataFromFile read those files back.
 */
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// One completed entry; its tId is sent as indexId to ask the server for the next page.
    /// </summary>
    public class CCompleteItem
    {
        public string tId;
        public string cId;
        public string terminal;
        public int terminalId;
        public string classId;
        public string className;
        public string content;
        public string completedTime;

        /// <summary>
        /// Only content and completed time go into the DataLine; the id, terminal and class fields
        /// are dropped.
        /// </summary>
        public DataLine toDataLine()
        {
            return new DataLine() { text = this.content, strTimer = this.completedTime };
        }
    }

    public class CCompleteData
    {
        /// <summary>
        /// Total reported by the server; combinServ keeps paging while this exceeds the size of the
        /// page just received.
        /// </summary>
        public int count = 0;
        /// <summary>
        /// Number used for the file name; it starts at 1 and grows by one for each 1000-item chunk
        /// split off.
        /// </summary>
        public int index = 1;
        public List<CCompleteItem> datas = new List<CCompleteItem>();
        public CCompleteData()
        {
            this.clear();
        }
        /// <summary>
        /// The new list holds the same item objects, so adding or removing items leaves the source
        /// alone, but edits to an item show in both.
        /// </summary>
        public CCompleteData(CCompleteData inTimeAxis)
        {
            this.count = inTimeAxis.count;
            this.index = inTimeAxis.index;
            this.datas = new List<CCompleteItem>(inTimeAxis.datas);
        }
        public void clear()
        {
            this.count = 0;
            this.index = 1;
            // A null list is replaced rather than cleared, so datas is usable afterwards either
            // way.
            if (this.datas == null)
            {
                this.datas = new List<CCompleteItem>();
            }
            else
            {
                this.datas.Clear();
            }
        }
        public void clearDataFileAndInterface()
        {
            this.clear();
            // Besides resetting memory, every stored file in the folder is deleted, so later reads
            // fall back to empty instances.
            CDirectory.DelectAllFileInDir(CSerialize.getPath() + "/" + s_folderName);
        }
        /// <summary>
        /// Never returns null: if nothing parses, an empty instance with index 1 comes back.
        /// </summary>
        public static CCompleteData getLastDataFromFile()
        {
            CCompleteData retData = null;
            string inMessage = CSerialize.readFoderlast(CCompleteData.s_folderName);
            retData = CSaveData<CCompleteData>.getDataOnly(inMessage);
            if (retData == null)
            {
                retData = new CCompleteData();
            }
            return retData;
        }
        public static CCompleteData getSubDataFromFile(int indexIn)
        {
            CCompleteData retData = null;
            string inMessage = CSerialize.readContent(CCompleteData.s_folderName + "/" + CCompleteData.getFileName(indexIn),true);
            retData = CSaveData<CCompleteData>.getDataOnly(inMessage);
            if (retData == null)
            {
                retData = new CCompleteData();
            }
            return retData;
        }
        /// <summary>
        /// Example with 2500 items and index 1: items 1500-2499 go to 00000001 and index becomes 2.
        /// Items 500-1499 go to 00000002 and index becomes 3. The remaining 500 are written to
        /// 00000003.
        /// </summary>
        public void setDataToFile()
        {
            while (this.datas.Count() > getMaxInFile())
            {
                int removeStart = this.datas.Count() - getMaxInFile();
                CCompleteData subTimeAxis = new CCompleteData();
                subTimeAxis.index = this.index;
                subTimeAxis.datas = this.datas.GetRange(removeStart, getMaxInFile());
                this.datas.RemoveRange(removeStart, getMaxInFile());
                this.index = this.index + 1;
                string save = CSaveData<CCompleteData>.stringifyOnly(subTimeAxis);
                CSerialize.WriteContent(subTimeAxis.getFileName(), CCompleteData.s_folderName + "/", save);
            }
            string save2 = CSaveData<CCompleteData>.stringifyOnly(this);
            CSerialize.WriteContent(this.getFileName(), CCompleteData.s_folderName + "/", save2);
        }
        public CCompleteData getDataFromServ(string indexId)
        {
            CCompleteData retData = null;

            string action = string.Empty;
            // The query always asks for actionType 0 and at most 300 items; without indexId it
            // starts from the beginning.
            action += "actionType=0&pageSize=300";
            if (!string.IsNullOrEmpty(indexId))
            {
                action += "&indexId=" + indexId;
            }
            List<string> retStrings = CHttp.HttpGetToServer("/note/log/completed", action, 0);
            CRetData<CCompleteData> retRetData = CRetData<CCompleteData>.getData(retStrings);
            if (Log.LOG_LEVENL != 0)
            {
                Log.Debug("CCompleteData", CRetData<CCompleteData>.stringify(retRetData));
            }
            // Any code other than 200 gives null, which stops combinServ's loop.
            if (retRetData.code == 200)
            {
                retData = retRetData.data;
            }
            return retData;
        }
        public bool combinServ()
        {
            bool combinedOK = false;
            try
            {
                string indexId;
                CCompleteData retServCompleteData;
                int cRet;
                // The loop repeats while the server reports more than the page it returned. For
                // example, a count of 700 with a page of 300 fetches again, and an empty page ends
                // it.
                do
                {
                    indexId = string.Empty;
                    // 查询下限
                    if (this.datas.Count() >= 1)
                    {
                        // An empty list or a null first item sends no indexId.
                        indexId = (this.datas.First() == null ? string.Empty : this.datas.First().tId);
                    }
                    retServCompleteData = this.getDataFromServ(indexId);
                    cRet = 0;
                    if (retServCompleteData != null)
                    {
                        cRet = retServCompleteData.datas.Count();

                        // 并数据.
                        if (retServCompleteData != null && cRet > 0)
                        {
                            // Each new page goes in front, so after several rounds the last
                            // fetched page comes first.
                            retServCompleteData.datas.AddRange(this.datas);
                            this.datas = retServCompleteData.datas;
                        
                            combinedOK = true;

                            // 存文件 // 整理.
                            if (retServCompleteData.datas.Count() > getMaxInFile())
                            {
                                // Lists of 1000 items or fewer are not written to file here.
                                this.setDataToFile();
                            }
                        }
                    }
                }
                while (retServCompleteData != null && retServCompleteData.count > cRet && cRet != 0);
            }
            catch
            { }
            // An exception ends the loop but still reports whether any page was merged before it.
            return combinedOK;
        }
        public void setDataToInterface()
        {
            foreach (CCompleteItem item in this.datas)
            { }
            return;
        }
        public string getFileName()
        {
            return CCompleteData.getFileName(this.index);
        }
        public static string getFileName(int indexIn)
        {
            // Pads to eight digits, so index 12 gives "00000012".
            return indexIn.ToString("D8");
        }
        public static int getMaxInFile()
        {
            return 1000;
        }

        private static string s_folderName = "completes";

        // 搜索
        public static CTimeAxis searchContent(string key)
        {
            // The filter runs on each file's text in the folder, and the matching items from all
            // files are gathered into one result.
            CContentFilter filter = new CContentFilter(key);
            List<CTimeAxis> retNote = CSerialize.processFileInFoder<CTimeAxis>(s_folderName, filter.filter);
            CTimeAxis retSum = new CTimeAxis();
            foreach (CTimeAxis note in retNote)
            {
                retSum.datas.AddRange(note.datas);
            }
            return retSum;
        }
        private class CContentFilter
        {
            private string m_key;
            public CContentFilter(string key)
            {
                m_key = key;
            }
            public CTimeAxis filter(string strT)
            {
                CTimeAxis data = null;
                data = CSaveData<CTimeAxis>.getDataOnly(strT);
                if (data == null)
                {
                    data = new CTimeAxis();
                }
                // Contains is case-sensitive, so the key must match the stored content's case
                // exactly.
                data.datas = data.datas.Where(m => m.content.Contains(m_key)).ToList();
                return data;
            }
        }
    }
}
