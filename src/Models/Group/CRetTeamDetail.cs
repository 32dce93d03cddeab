/*
 * Team details as the server returns them, with a call that sends a changed setting back.
 * setDataToServ blocks until the server replies. On success it saves the local group data. copy
 * gives a separate object, so a caller can edit the copy before sending it.
 */
using jallaza.project.jyq.Tools;
using System.Threading.Tasks;

namespace jallaza.project.jyq.Models.Group
{
    public class CRetTeamDetail
    {
        public int teamId;
        public int vipLevel;
        public string shortName;
        public string name;
        public string describe;
        public string logo;
        public int userCountLimit;
        public int userCount;
        public int userOnLineCount;
        public int userJoinType;        //0无需验证 1验证
        public string userJoinPassword;
        public int isShowClass;         //是否显示班级
        public int status;              //状态：0开启 1关闭
        public string version;
        public string createTime;
        public int createUserId;
        public string createUserName;
        public string createUserMobile;

        public static CRetData<CRetLogin> setDataToServ(CRetTeamDetail cRetTeamDetail)
        {
            string strParam = string.Empty;
            var para = new
            {
                teamId = cRetTeamDetail.teamId,
                isShowClass = cRetTeamDetail.isShowClass
            };
            strParam = CSerialize.jsonObjToString(para);

            // Only teamId and isShowClass are sent, so changes to other fields are not sent by
            // this call. The post runs on a task, but Wait blocks the caller, so the effect is the
            // same as a direct call.
            var task = System.Threading.Tasks.Task<CRetData<CRetLogin>>.Factory.StartNew(o =>
            {
                var post = CHttp.HttpPostToServer("/team/modifyMyInfo", strParam);
                var retData = CRetData<CRetLogin>.getData(post);
                return retData;
            }, strParam);

            task.Wait();
            var ret = task.Result;
            if (ret.isSucc())
            {
                // On success the flag is cleared first and then the group data is written to file.
                // On failure neither step runs.
                ModelGroupData.s_bNoteSave = false;
                ModelData.modelGroupData.saveToFile();
            }
            return ret;
        }

        public CRetTeamDetail copy()
        {
            // MemberwiseClone gives a shallow copy. Every field is an int or an immutable string,
            // so the copy and the original can change apart.
            return MemberwiseClone() as CRetTeamDetail;
        }

    }
}
