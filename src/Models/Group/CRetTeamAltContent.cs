/*
 * Holds the note-line changes in a team sync reply. Each item tells whether a line was added,
 * changed or deleted, and its detail can become an editor line.
 */
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.Models.Group
{
    public class CRetTeamAltContent : CRetList<CRetTeamAltContentItem>
    {
    }

    public class CRetTeamAltContentItem
    {
        public string cId;
        public int actionType;          //操作的type值有:  1 新增  2 修改  3 删除 这样的结果才返回
        public string versionChangeTime;        //此版本的修改时间
        public CRetTeamAltContentItemDetail detail;
    }

    public class CRetTeamAltContentItemDetail
    {
        public string cId;
        public string content;
        public int lineFeed;
        /// <summary>
        /// Lines form a chain through nextId, from each line to the one after it.
        /// </summary>
        public string nextId;       //下一条内容的id 尾内容为0
        public int status;          //0未开始 1已完成
        public string createTime;
        public int updateUserId;
        public string updateUserAvatar;
        public string updateTime;

        public DtoGroupEditorLine toDto()
        {
            // Maps the line's fields to the editor model; status (0 or 1) becomes type.
            return new DtoGroupEditorLine { id = cId, text = content, avatar = updateUserAvatar, tmLast = updateTime, type = status };
        }

        public CRetTeamAltContentItemDetail()
        {
            // A new detail gets its own id and empty strings in place of nulls, so toDto passes
            // empty text rather than null.
            cId = CCommon.CreateId();
            content = "";
            nextId = "";
            createTime = "";
            updateUserAvatar = "";
            updateTime = "";
        }
    }
}
