/*
 * Loads the user's team list from the server. Each item holds a team id, an action type and a
 * version, ready for a later per-team fetch. Both static methods send the same empty request to
 * /team/myTeams and return the parsed result without changing it.
 */
using jallaza.project.jyq.Tools;
using System.Threading.Tasks;

namespace jallaza.project.jyq.Models.Group
{
    /// <summary>
    /// 我的团签数据返回
    /// </summary>
    public class CRetTeams : CRetList<CRetTeamsItem>
    {
        public static CRetData<CRetTeams> getServData()
        {
            string strParam = string.Empty;
            // strParam is empty, so the post carries no body parameters. Wait blocks the caller
            // until the reply is parsed.
            var task = System.Threading.Tasks.Task<CRetData<CRetTeams>>.Factory.StartNew(o =>
            {
                var post = CHttp.HttpPostToServer("/team/myTeams", strParam);
                var retData = CRetData<CRetTeams>.getData(post);
                return retData;
            }, strParam);

            task.Wait();
            var ret = task.Result;
            return ret;
        }

        /// <summary>
        /// This does the same request as getServData and writes nothing locally itself. A caller
        /// that wants the data kept must store it.
        /// </summary>
        public static CRetData<CRetTeams> servDataToLocal()
        {
            string strParam = string.Empty;
            var task = System.Threading.Tasks.Task<CRetData<CRetTeams>>.Factory.StartNew(o =>
            {
                var post = CHttp.HttpPostToServer("/team/myTeams", strParam);
                var retData = CRetData<CRetTeams>.getData(post);
                return retData;
            }, strParam);

            task.Wait();
            var ret = task.Result;
            return ret;
        }

    }

    /// <summary>
    /// 我的团签数据返回
    /// </summary>
    public class CRetTeamsItem
    {
        public int teamId;
        public int actionType;
        public string name;
        public string version;
        public string versionChangeTime;
    }
}
