/*
 * Sends an exception report to a remote log endpoint as JSON. The report holds the user id, or
 * "-1000" when no user info is loaded, the platform "pc", the message with the stack trace, and
 * the assembly version. Any failure while building or posting is swallowed, so reporting never
 * throws back into the error path.
 */
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;

namespace jallaza.project.jyq.Bussiness
{
    class CUploadErr
    {
        private static string s_strUrl = "http://servlog.example";
	    
	    public static void upload(Exception e) {
            try
            {
                string idUser = "-1000";
                if (ModelData.userConf != null && ModelData.userConf.cRetUserInfo != null
                    && !string.IsNullOrEmpty(ModelData.userConf.cRetUserInfo.userId))
                { idUser = ModelData.userConf.cRetUserInfo.userId; }
                string strErr = e.Message +"\n"+ e.StackTrace;
                string strContent = CSerialize.jsonObjToString(new { userId = idUser, platform = "pc", content = strErr, version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() });

                CHttp.HttpPostNoSecret(s_strUrl + "/home/index", strContent, 0, "Post", 1);
            }
            catch
            { }
	    }
    }
}
