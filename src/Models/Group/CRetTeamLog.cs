/*
 * Team activity log entries, with their conversion to display rows. Each entry may carry the old
 * content and its diff items. These can become a CTimeAxisDiff for a timeline view.
 */
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;

namespace jallaza.project.jyq.Models.Group
{
    public class CRetTeamLog : CRetList<CRetTeamLogItem>
    {
    }

    public class CRetTeamLogItem
    {
        public string tId;
        public string cId;
        public int actionType;          //操作的type值有:  1 新增  2 修改  3 删除 4 完成的事务 5 和内容没任何关系的记录 （需要显示操作人员）
        public string logTime;
        public int userId;
        public string userAvatar;
        public string userRealName;
        public CGroupTimeAxisDiff logObj;
        public List<string> logItems;

        /// <summary>
        /// Returns a fixed sample entry of type 5 with one log line. Its fields are hard-coded, not
        /// taken from this instance.
        /// </summary>
        public CRetTeamLogItem getTest()
        {
            return new CRetTeamLogItem() 
            { 
                tId = "", 
                logTime = "2017-01-01 00:00", 
                userAvatar = "", 
                userRealName = "张三", 
                actionType = 5, 
                logItems  = new List<string>() {"aafasdfshdkfhkjeeeeeeeeeeeeeeeee" } 
            };
        }

        public DtoGroupLineLog toDtoGroupLineLog()
        {
            var arrayStrType = new string[] { "新增", "修改", "删除", "已完成", "非内容" };
            // actionType must be 1 to 5, because it picks a label at actionType − 1. For example,
            // 2 reads index 1, "修改" (modify), and 5 reads "非内容" (non-content).
            String strType = arrayStrType[actionType - 1];
            return new DtoGroupLineLog { id = cId, clerkName = userRealName, tmAlt = logTime, type = strType };
        }
    }

    public class CGroupTimeAxisDiff
    {
        public string oldContent;
        public string newContent;
        public int newContentLength;
        public List<CTimeAxisDiffItem> diffItems;

        public CTimeAxisDiff toCTimeAxisDiff()
        {
            // Only oldContent and diffItems are carried over. newContent and newContentLength are
            // not copied into the result.
            return new CTimeAxisDiff() { oldContent = oldContent, diffItems = diffItems };
        }
    }
}
