/*
 * Holds version numbers from the server: one user version string plus a version and online count
 * per team. They are fetched by posting an empty body to /user/versionNums.
 */
using System.Collections.Generic;

namespace jallaza.project.jyq.Models
{
    public class CRetVer
    {
        public string userVersion;
        public List<CRetVerTeamItem> teamVersions;
        public static CRetData<CRetVer> getServData()
        {
            string action = string.Empty;
            List<string> retStrings = jallaza.project.jyq.Tools.CHttp.HttpPostToServer("/user/versionNums", action, 0);
            CRetData<CRetVer> retRetData = CRetData<CRetVer>.getData(retStrings);
            return retRetData;
        }
    }
    public class CRetVerTeamItem
    {
        public int teamId;
        public string teamVersion;
        public int userOnLineCount;

        public CRetVerTeamItem() { }

        /// <summary>
        /// Only the team id and version are copied; userOnLineCount stays at zero.
        /// </summary>
        public CRetVerTeamItem(jallaza.project.jyq.Models.Group.CRetTeamsItem cRetTeamsItem)
        {
            this.teamId = cRetTeamsItem.teamId;
            this.teamVersion = cRetTeamsItem.version;
        }
    }
}
