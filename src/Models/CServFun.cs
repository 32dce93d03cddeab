/*
 * Wraps the client's server calls. Each call builds a JSON or empty parameter string, sends it to
 * a fixed path through CHttp, and turns the returned string list into a typed reply with
 * CRetData<T>.getData. Most calls run on the calling thread; login and refreshAccessToken put the
 * request on a task and block on Wait, so their callers still get a synchronous result. Two calls
 * also write into the shared ModelData state: refreshAccessToken stores the new key and token in
 * appConf and saves them, and getUserInfo stores the user id and may download the avatar. The
 * third-party calls share getOauthName to turn the numeric oauth type into a source name.
 */
using System;
using System.Collections.Generic;
using jallaza.project.jyq.Tools;
using jallaza.project.jyq.JyqControls;
using System.Windows.Forms;
using System.Threading.Tasks;
using jallaza.project.jyq.Bussiness;
namespace jallaza.project.jyq.Models
{
    public class CServFun
    {
        public static CRetData<CRetLogin> login(string userName, string pwd)
        {
            string strParam = string.Empty;
            // The executing assembly's version is sent along with the user name and password.
            strParam = CSerialize.jsonObjToString(new { userName = userName, pwd = pwd, version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() });
            // The request runs on a pool task and Wait blocks until it ends, so the method still
            // returns synchronously. An exception thrown inside the task surfaces from Wait
            // wrapped in an AggregateException.
            Task<CRetData<CRetLogin>> tsk = Task<CRetData<CRetLogin>>.Factory.StartNew((o) =>
            {
                List<string> retVal = CHttp.HttpPostToServer("/user/login", strParam);
                CRetData<CRetLogin> loginRet = CRetData<CRetLogin>.getData(retVal);
                return loginRet;

            }, strParam);
            tsk.Wait();
            CRetData<CRetLogin> rtnVal = tsk.Result;
            return rtnVal;
        }
        public static CRetData<CRetLogin> refreshAccessToken()
        {
            string strParam = string.Empty;
            // Only the version is sent as a parameter; no credentials go in the body.
            strParam = CSerialize.jsonObjToString(new { version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() });
            Task<CRetData<CRetLogin>> tsk = Task<CRetData<CRetLogin>>.Factory.StartNew((o) =>
            {
                List<string> retVal = CHttp.HttpPostToServer("/user/refreshAccessToken", strParam);
                CRetData<CRetLogin> loginRet = CRetData<CRetLogin>.getData(retVal);
                return loginRet;

            }, strParam);
            tsk.Wait();

            CRetData<CRetLogin> rtnVal = tsk.Result;
            // Only a successful reply replaces the stored user key and access token and saves
            // appConf. On failure the old values stay, and the reply is returned for the caller to
            // inspect.
            if (rtnVal.isSucc())
            {
                ModelData.appConf.userKey = rtnVal.data.userKey;
                ModelData.appConf.accessToken = rtnVal.data.accessToken;
                ModelData.appConf.save();
            }
            return rtnVal;
        }
        public static CRetData<CRetLogin> loginThird(int type, string openId)
        {
            string strParam = string.Empty;
            strParam = CSerialize.jsonObjToString(new { type = type, oauthId = openId });
            // Unlike login, this posts on the calling thread and sends no version.
            List<string> retVal = CHttp.HttpPostToServer("/user/login/oauth", strParam);
            CRetData<CRetLogin> loginRet = CRetData<CRetLogin>.getData(retVal);
            return loginRet;
        }
        public static CRetData<string> getServTmpId(int oauthType)
        {
            // An oauthType other than 1 or 2 gives an empty source name, and that empty name is
            // still sent.
            string type = getOauthName(oauthType);
            string strParam = CSerialize.jsonObjToString(new { source = type, client_type = "pc", show_type = "login", version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() });
            List<string> retVal = CHttp.HttpPostToServer("/tool/oauthTempId", strParam);
            CRetData<string> tempIdRet = CRetData<string>.getData(retVal);
            return tempIdRet;
        }
        public static CRetData<CRetThdLoginStatus> getThirdLoginStatus(int oauthType, string clientId, bool bLogin = true)
        {
            string strParam = string.Empty;
            string type = getOauthName(oauthType);
            // With bLogin false the show type becomes bind instead of login; the other fields are
            // the same.
            strParam = CSerialize.jsonObjToString(new { source = type, client_id = clientId, client_type = "pc", show_type = bLogin ? "login" : "bind" });
            List<string> retVal = CHttp.HttpPostToServer("/tool/checkOAuthState", strParam);
            CRetData<CRetThdLoginStatus> thirdLoginRet = CRetData<CRetThdLoginStatus>.getData(retVal);
            return thirdLoginRet;
        }
        public static CRetData<CRetResult> bindThird(int type, string openId)
        {
            string strParam = string.Empty;
            strParam = CSerialize.jsonObjToString(new { type = type, oauthId = openId });
            List<string> retVal = CHttp.HttpPostToServer("/user/safe/oauth/bind", strParam);
            CRetData<CRetResult> thirdLoginRet = CRetData<CRetResult>.getData(retVal);
            return thirdLoginRet;
        }
        public static CRetData<CRetResult> unBindThird(int clearBindType)
        {
            string strParam = string.Empty;
            strParam = CSerialize.jsonObjToString(new { clearBindType = clearBindType });
            List<string> retVal = CHttp.HttpPostToServer("/user/safe/oauth/clearBind", strParam);
            CRetData<CRetResult> thirdLoginRet = CRetData<CRetResult>.getData(retVal);
            return thirdLoginRet;
        }
        /// <summary>
        /// Maps 1 to qq and 2 to wx. Any other value leaves the name empty; for example,
        /// getOauthName(3) returns an empty string.
        /// </summary>
        public static string getOauthName(int oauthType)
        {
            string type = string.Empty;
            switch (oauthType)
            {
                case 1:
                    type = "qq";
                    break;
                case 2:
                    type = "wx";
                    break;
            }
            return type;
        }
        public static CRetData<CRetSysNotice> getSysNotice()
        {
            string strParam = string.Empty;
            // Uses the JSON variant of the GET helper with no parameters.
            List<string> retVal = CHttp.HttpGetToServerJson("/sys/notice", strParam);
            CRetData<CRetSysNotice> sysnoticeRet = CRetData<CRetSysNotice>.getData(retVal);
            return sysnoticeRet;
        }
        public static CRetData<CRetUserInfo> getUserInfo()
        {
            string strParam = string.Empty;
            List<string> retVal = CHttp.HttpGetToServer("/user/userInfo", strParam);
            CRetData<CRetUserInfo> userInfoRet = CRetData<CRetUserInfo>.getData(retVal);
            // Only when the reply carries data is the user id copied into appConf; it is not saved
            // here. The avatar is downloaded only when it is non-empty and differs from the one
            // held in userConf, so an unchanged avatar is not fetched again.
            if (userInfoRet.data != null)
            {
                ModelData.appConf.userId = userInfoRet.data.userId;
                if (!string.IsNullOrEmpty(userInfoRet.data.avatar) && userInfoRet.data.avatar != ModelData.userConf.cRetUserInfo.avatar)
                {
                    CHttp.SaveImageFromWeb(userInfoRet.data.avatar, CSerialize.getPath(), "avatar");
                }
            }
            return userInfoRet;
        }
        public static CRetData<List<CRetTerminal>> getTerminal()
        {
            string strParam = string.Empty;
            // Posts with an empty body; the reply is parsed as a list of terminals.
            List<string> retVal = CHttp.HttpPostToServer("/sys/terminal/list", strParam);
            CRetData<List<CRetTerminal>> terminalRet = CRetData<List<CRetTerminal>>.getData(retVal);
            return terminalRet;
        }
        public static CRetData<CRetResult> pushContent(string address, int validateType, string vCode,
            string classIds = "", int pushType = 1, string beginDate = "", string endDate = "")
        {
            string strParam = string.Empty;
            // pushType defaults to 1 and is sent under the key ActionType. The optional class ids
            // and dates default to empty strings and are sent as they are.
            strParam = CSerialize.jsonObjToString(new
            {
                address = address,
                ActionType = pushType,
                validateType = validateType,
                vCode = vCode,
                classIds = classIds,
                beginDate = beginDate,
                endDate = endDate
            });
            List<string> retVal = CHttp.HttpPostToServer("/user/data/push/content", strParam);
            return CRetData<CRetResult>.getData(retVal);
        }
        public static CRetData<CRetList<CRetSearchItem>> searchContent(string key, int type = 0, int page = 1, int pageSize = 500)
        {
            string strParam = string.Empty;
            // By default this asks for page 1 of up to 500 items of type 0. The parameters are
            // handed to the GET helper as a JSON string.
            strParam = CSerialize.jsonObjToString(new { key = key, page = page, pageSize = pageSize, type = type });
            List<string> retVal = CHttp.HttpGetToServer("/note/content/search", strParam);
            return CRetData<CRetList<CRetSearchItem>>.getData(retVal);
        }
        public static CRetData<CRetResult> sendVCode(ModelTool.SendVCodePost post)
        {
            // The caller's post object is serialized whole, so its fields alone decide the request
            // body.
            string strParam = CSerialize.jsonObjToString(post);
            List<string> retVal = CHttp.HttpPostToServer("/tool/sendVCode", strParam);
            return CRetData<CRetResult>.getData(retVal);
        }
        /// <summary>
        /// A new account; on success the reply signs in like login.
        /// </summary>
        public static CRetData<CRetLogin> register(string userName, string pwd, string vCode)
        {
            // Unlike login, no version is sent and the request runs on the calling thread.
            string strParam = CSerialize.jsonObjToString(new { userName = userName, pwd = pwd, vCode = vCode });
            List<string> retVal = CHttp.HttpPostToServer("/user/register", strParam);
            return CRetData<CRetLogin>.getData(retVal);
        }
        public static CRetData<CRetRetVer> SysSetTimePushModify(ModelSetting.SysSetModifyPost post)
        {
            string strParam = CSerialize.jsonObjToString(post);
            List<string> retVal = CHttp.HttpPostToServer("/user/sysSet/timePush/modify", strParam);
            // The reply is parsed as CRetRetVer rather than the CRetResult used by the other
            // modify-style calls.
            return CRetData<CRetRetVer>.getData(retVal);
        }
    }
}
