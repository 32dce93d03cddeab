/*
 * A counted list of completed items, each tied to a team (tId) and a content line (cId), with
 * completer and creator.
 */
namespace jallaza.project.jyq.Models.Group
{
    public class CRetTeamComp : CRetList<CRetTeamCompItem>
    {
    }

    public class CRetTeamCompItem
    {
        public string tId;
        public string cId;
        public string content;
        public string completedTime;
        public int userId;
        public string userAvatar;
        public string userRealName;
        public int createUserId;
        public string createUserRealName;
        public string createTime;
    }
}
