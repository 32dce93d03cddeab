/*
 * Holds a time line of note log entries and keeps it in files named by index under the timeAxis
 * folder of the data path. combinServ pulls entries from the server page by page and puts each
 * page in front of the local list. Once the list passes 1000 entries, setDataToFile moves the
 * oldest entries out in blocks of 1000 into files under rising indexes, then writes what remains
 * under the final index. getLastDataFromFile and getSubDataFromFile read one file back.
 * searchContent filters the folder's files through a key and joins the matches. CTimeAxisItem and
 * the diff classes are the entry records.
 */
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jallaza.project.jyq.Models
{
    public class CTimeAxisItem
    {
        public string tId;
        public string cId;
        public string terminal;
        public int terminalId;
        public string classId;
        public string className;
        public int actionType;
        public string content;
        public CTimeAxisDiff difference;
        public string createTime;
   }
    public class CTimeAxisDiff
    {
        public string oldContent;
        public List<CTimeAxisDiffItem> diffItems;
    }
    public class CTimeAxisDiffItem
    {
        public int diffStartIndex;
        public int diffLength;
        public int diffType;
    }
    public class CTimeReq
    {
        public string classIds;
        public int actionType;
        public string indexId;
        public object page;
        public string pageSize;
    }
    public class CTimeAxis
    {
        public int count = 0; //数组里所有数据总数
        public int index = 1; //文件顺序,逻辑保存
        public List<CTimeAxisItem> datas = new List<CTimeAxisItem>(); //数据实体，按创建时间倒序
        public CTimeAxis()
        {
            clear();
        }
        /// <summary>
        /// Copies count and index and builds a new list holding the same item objects. Adding or
        /// removing entries in the copy leaves the source list untouched, but a change to an item
        /// shows in both.
        /// </summary>
        public CTimeAxis(CTimeAxis inTimeAxis)
        {
            count = inTimeAxis.count;
            index = inTimeAxis.index;
            datas = new List<CTimeAxisItem>(inTimeAxis.datas);
        }
        public void clear()
        {
            count = 0;
            index = 1;
            // The list is recreated if it is null, so clear always leaves an empty, usable list.
            if (datas == null)
                datas = new List<CTimeAxisItem>();
            datas.Clear();
        }
        public void clearDataFileAndInterface()
        {
            clear();
            // Also deletes the saved files. If the date line form exists, it is then refreshed
            // with the now empty data.
            CDirectory.DelectAllFileInDir(CSerialize.getPath() + @"/timeAxis");
            if (FormFactory.s_FormLogDateLine != null)
                FormFactory.s_FormLogDateLine.setData(this);
        }
        public static CTimeAxis getLastDataFromFile()
        {
            CTimeAxis instance = null;
            string strContent = CSerialize.readFoderlast("timeAxis");
            instance = CSaveData<CTimeAxis>.getDataOnly(strContent);
            // When getDataOnly returns null, an empty time axis with index 1 is returned, so
            // callers never get null.
            if (instance == null)
                instance = new CTimeAxis();
            return instance;
        }
        public static CTimeAxis getSubDataFromFile(int indexIn)
        {
            CTimeAxis instance = null;
            // getFileName pads the index to eight digits, so index 3 reads timeAxis/00000003.
            string str = CSerialize.readContent(@"timeAxis/" + getFileName(indexIn), true);
            instance = CSaveData<CTimeAxis>.getDataOnly(str);
            if (instance == null)
                instance = new CTimeAxis();
            return instance;
        }
        public void setDataToFile()
        {
            // Each pass moves the last 1000 entries, the oldest ones, into a file under the
            // current index and then raises index. With 2500 entries and index 1, the first pass
            // writes entries 1500 to 2499 as 00000001 and the second writes 500 to 1499 as
            // 00000002. The 500 newest entries are then written below as 00000003. Lower file
            // numbers therefore hold older entries.
            while (datas.Count() > getMaxInFile())
            {
                int removeStart = datas.Count() - getMaxInFile();
                CTimeAxis subTimeAxis = new CTimeAxis();
                subTimeAxis.index = index;
                subTimeAxis.datas = datas.GetRange(removeStart, getMaxInFile());
                datas.RemoveRange(removeStart, getMaxInFile());
                index++;
                string outputString1 = CSaveData<CTimeAxis>.stringifyOnly(subTimeAxis);
                CSerialize.WriteContent(subTimeAxis.getFileName(), @"timeAxis/", outputString1);
            }
            // What remains, at most 1000 entries, is written under the current index on every
            // call.
            string outputString = CSaveData<CTimeAxis>.stringifyOnly(this);
            CSerialize.WriteContent(getFileName(), @"timeAxis/", outputString);
        }
        public CTimeAxis getDataFromServ(string indexId)
        {
            CTimeAxis _inTimeAxis = null;

            string strParam = string.Empty;
            // Asks for action type 0 and up to 300 entries per page. When a tId is given, it is
            // appended as indexId.
            strParam += "actionType=0&pageSize=300";
            if (!string.IsNullOrEmpty(indexId))
            {
                strParam += "&indexId=" + indexId;
            }

            List<string> retVal = CHttp.HttpGetToServer("/note/log/timeAxis", strParam);
            CRetData<CTimeAxis> dataRet = CRetData<CTimeAxis>.getData(retVal);
            // Any code other than 200 gives null, and combinServ takes null as the end of its
            // loop.
            if (dataRet.code == 200)
            {
                _inTimeAxis = dataRet.data;
            }

            return _inTimeAxis;
        }
        public bool combinServ()
        {
            bool rtVal = false;

            // Any exception ends the merge silently; the return value still tells whether some
            // page had been merged before it.
            try
            {
                string indexId;
                CTimeAxis timeAxisRequest;
                int lenRequest;

                // The loop repeats while the reply's count exceeds the entries it returned and it
                // returned at least one. For example, count 700 with 300 returned asks again,
                // using the new first entry's tId. A null reply, an empty page, or a count not
                // above the page size stops it.
                do
                {
                    indexId = string.Empty;
                    // The first entry's tId is sent as indexId. An empty list or a null first
                    // entry sends no indexId.
                    if (datas.Count() >= 1)
                        indexId = datas.First() == null ? string.Empty : datas.First().tId;
                    timeAxisRequest = getDataFromServ(indexId);
                    lenRequest = 0;

                    if (timeAxisRequest != null)
                    {
                        lenRequest = timeAxisRequest.datas.Count();
                        if (timeAxisRequest != null && lenRequest > 0)
                        {
                            // The page goes in front: the server list takes the local entries at
                            // its end and then replaces datas.
                            timeAxisRequest.datas.AddRange(datas);
                            datas = timeAxisRequest.datas;
                            rtVal = true;
                            // The list is split into files only when the merged list exceeds 1000
                            // entries; otherwise nothing is written here.
                            if (timeAxisRequest.datas.Count() > getMaxInFile())
                                setDataToFile();
                        }
                    }
                }
                while (timeAxisRequest != null && timeAxisRequest.count > lenRequest && lenRequest != 0);
            }
            catch { }

            return rtVal;
        }
        public void setDataToInterface()
        {
            foreach (var elem in datas)
            {
            }
        }
        public string getFileName()
        {
            return getFileName(index);
        }
        public static string getFileName(int indexIn)
        {
            // D8 pads with zeros to eight digits, so index 12 gives 00000012. This keeps file
            // names in index order when sorted as text.
            return indexIn.ToString("D8");
        }
        public static int getMaxInFile()
        {
            return 1000;
        }
        public static CTimeAxis searchContent(string key)
        {
            var cContentFilter = new CContentFilter(key);
            List<CTimeAxis> listTimeAxis = CSerialize.processFileInFoder<CTimeAxis>("timeAxis", cContentFilter.filter);
            // Matches from all files are joined in the order CSerialize returns them.
            CTimeAxis retVal = new CTimeAxis();
            foreach (var elem in listTimeAxis)
            {
                retVal.datas.AddRange(elem.datas);
            }
            return retVal;
        }
        private class CContentFilter
        {
            string m_key;
            public CContentFilter(string key)
            {
                m_key = key;
            }
            public CTimeAxis filter(string strT)
            {
                CTimeAxis timeAxis = null;
                timeAxis = CSaveData<CTimeAxis>.getDataOnly(strT);
                if (timeAxis == null)
                    timeAxis = new CTimeAxis();
                // Only entries whose content contains the key survive, compared case-sensitively.
                // A file that getDataOnly cannot parse contributes no entries.
                timeAxis.datas = timeAxis.datas.Where(m => m.content.Contains(m_key)).ToList<CTimeAxisItem>();
                return timeAxis;
            }
        }
    }
}
