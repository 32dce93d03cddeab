/*
 * Fetches team changes since a version and holds the parsed reply. The reply bundles a new version
 * string with three change sets: members, team info and note lines.
 */
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.Models.Group
{
    /// <summary>
    /// 团队同步数据
    /// </summary>
    public class CRetTeamAlt
    {
        public string version;
        public CRetTeamAltUser syncUserResult;
        public CRetTeamAltInfo syncInfoResult;
        public CRetTeamAltContent syncNoteResult;

        /// <summary>
        /// Posts teamId and version as JSON to /team/teamSync on the calling thread and parses the
        /// reply into CRetData. When Log.LOG_LEVENL is not zero, the whole result is stringified
        /// into the debug log.
        /// </summary>
        public static CRetData<CRetTeamAlt> getServData(int teamId, string version)
        {
            string strParam = string.Empty;

            var obj = new
            {
                teamId = teamId,
                version = version,
            };

            strParam = CSerialize.jsonObjToString(obj);
            var post =  CHttp.HttpPostToServer("/team/teamSync", strParam);          
            var retData = CRetData<CRetTeamAlt>.getData(post);
            if (Log.LOG_LEVENL != 0)
            {
                Log.Debug("group getServData", CRetData<CRetTeamAlt>.stringify(retData));
            }
            return retData;
        }

    }
}
