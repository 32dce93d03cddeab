/*
 * Team member lists and how they become clerk display models. getServData posts the team id and
 * version and returns the parsed member list. Each item carries a user id, an action type and an
 * optional detail. toDtoClerk on the item hands off to the detail, so an item without detail still
 * yields an object.
 */
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.Models.Group
{
    public class CRetTeamUsers : CRetList<CRetTeamUsersItem>
    {
        public static CRetData<CRetTeamUsers> getServData(int teamId, string version)
        {
            string strParam = string.Empty;

            var obj = new
            {
                teamId = teamId,
                version = version,
            };

            strParam = CSerialize.jsonObjToString(obj);
            // Unlike CRetTeams, this post runs directly on the calling thread, with no task around
            // it.
            var post = CHttp.HttpPostToServer("/team/teamUsers", strParam);
            var retData = CRetData<CRetTeamUsers>.getData(post);
            return retData;
        }
    }

    public class CRetTeamUsersItem
    {
        public int userId;
        public int actionType;          //操作的type值有:  1 新增  2 修改  3 删除 这样的结果才返回
        public string versionChangeTime;        //此版本的修改时间
        public CRetTeamUsersItemDetail detail;

        public DtoClerk toDtoClerk()
        {
            var dto = new DtoClerk();
            // A missing detail (for example a delete action) gives a default DtoClerk: clerkId 0
            // and null strings, never null itself.
            if(detail != null)
            {
                dto = detail.toDtoClerk();
            }
            return dto;
        }
    }

    public class CRetTeamUsersItemDetail
    {
        public int teamId;
        public int userId;
        public int joinType;    // 加入方式：1用户申请 2管理员添加
        public string roleType;     // 角色：team管理员 employee员工
        public string roleName;     // 职位：管理员 员工
        public string userRealName;
        public string userJob;
        public string userAvatar;
        public string userNick;
        public string joinTime;

        /// <summary>
        /// clerkType takes roleName, the displayed position, not roleType. teamId, joinType,
        /// userNick and joinTime are dropped.
        /// </summary>
        public DtoClerk toDtoClerk()
        {
            return new DtoClerk
            {
                clerkId = userId,
                clerkName = userRealName,
                clerkDuty = userJob,
                avatar = userAvatar,
                clerkType = roleName
            };
        }

    }


}
