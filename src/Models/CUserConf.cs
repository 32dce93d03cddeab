/*
 * Holds the signed-in user's profile and local lock settings, and stores them in the "userInfo"
 * file through CSerialize; the password is blanked in the file unless ModelData.bSaveKey is set.
 * update refreshes the profile from the server, retrying once after a fresh login and otherwise
 * flagging the login window. The save methods change the profile locally, save it, and then post
 * the settings to /user/userInfo/modify. They advance ModelData.modelMain.version when the reply's
 * version is exactly one higher.
 */
using jallaza.project.jyq.Tools;
using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.Models
{
    public class CUserConf
    {
        //软件锁定时间axis
        public bool isLockTimeAxis;
        //记录与服务端通信的appid
        public string appId = ModelData.s_appId;
        public DateTime dtLastLanding = DateTime.Now;
        public bool bAutoLanding;           //是否自动登陆
        public CRetUserInfo cRetUserInfo = new CRetUserInfo() { account = string.Empty, email = string.Empty, lockScreenPassword = "", syncSettings = string.Empty };
        public string strPwd = string.Empty;
        public int nLockPwdErrCount;        //登录错误次数
        /// <summary>
        /// Starts ten years in the past, so a fresh config has no lock time in effect.
        /// </summary>
        public DateTime dtLockPwdLock = DateTime.Now.AddYears(-10); //锁定时间
        /// <summary>
        /// Returns the first non-empty value of account, mobile and email, or an empty string when
        /// none is set or the info object is null.
        /// </summary>
        public string getAccount()
        {
            var strR = string.Empty;
            if (cRetUserInfo != null)
            {
                strR = !string.IsNullOrEmpty(cRetUserInfo.account) ? cRetUserInfo.account
                    : !string.IsNullOrEmpty(cRetUserInfo.mobile) ? cRetUserInfo.mobile
                    : !string.IsNullOrEmpty(cRetUserInfo.email) ? cRetUserInfo.email
                    : string.Empty;
            }
            return strR;
        }
        public static string fileName = "userInfo";
        /// <summary>
        /// Unlike CAppConf.readFromFile, this does not fall back to a new object.
        /// </summary>
        public static CUserConf readFromFile()
        {
            CUserConf cUserConfR = null;
            var strContentR = CSerialize.readContent(fileName, true);

            cUserConfR = CSaveData<CUserConf>.getDataOnly(strContentR);

            return cUserConfR;
        }

        public static void saveToFile(CUserConf cUserConfIn)
        {
            // A shallow copy, so strPwd can be blanked for writing without clearing the in-memory
            // password that update's relogin decrypts.
            CUserConf cUserConfSave = (CUserConf)cUserConfIn.MemberwiseClone();

            if (!ModelData.bSaveKey)
            {
                cUserConfSave.strPwd = string.Empty;
            }
            var strContenSave = CSaveData<CUserConf>.stringifyOnly(cUserConfSave);

            CSerialize.WriteContent(fileName, strContenSave, true);
        }

        public void save()
        {
            saveToFile(this);
        }

        public bool update(bool bCheckConn = true)
        {
            var bRet = false;

            // Passing false skips the connection check and always calls the server.
            if (!bCheckConn || ModelData.appConf.isConnServ())
            {
                var cRetData = CServFun.getUserInfo();
                if (cRetData.isSucc())
                {
                    cRetUserInfo = cRetData.data;
                    save();
                    bRet = true;
                }
                else{
                    //检查失败，尝试重新登录进行更新
                    var cRetDataLogin = CServFun.login(ModelData.appConf.lastLoginName, CSecret.pwdDecrypt(strPwd));
                    if (cRetDataLogin.isSucc()) {
                        //获取用户信息登录成功
                        cRetData = CServFun.getUserInfo();
                        if(cRetData.isSucc()){
                            cRetUserInfo = cRetData.data;
                            save();
                            bRet = true;
                        }
                    } else {
                        //可能是自动登录过期，强制登录
                        if (ModelData.appConf.getConn()) {
                            //重置登录状态，请求登录，提示框增加错误密码显示
                            ModelData.appConf.bLogin = false;
                            // With the session marked as not logged in, these flags request the
                            // login window with its fields prefilled; bRet stays false.
                            JyqControls.FormFactory.s_showLogin = true;
                            ModelData.m_bLoginAutoFill = true;
                        }
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// strModify only detects whether anything changed, because the posted JSON carries all
        /// settings. When nothing changed, no request is made and the default CRetData, with code
        /// 1000, is returned after the local save.
        /// </summary>
        public CRetData<CRetRetVer> saveToFileAndServ(string lockScreenPassword, bool isDefaultLockScreen, bool isOpenWeChatReminder, string syncSettings, int lockScreenType)
        {
            var cRetData = new CRetData<CRetRetVer>();
            var strModify = string.Empty;
            if (cRetUserInfo.lockScreenPassword != lockScreenPassword)
            {
                // Example: a new password and a new lock type give
                // "lockScreenPassword=…&lockScreenType=2"; the ampersand is added only after the
                // first entry.
                strModify += (string.IsNullOrEmpty(strModify) ? "" : "&") + "lockScreenPassword=" + lockScreenPassword;
                cRetUserInfo.lockScreenPassword = lockScreenPassword;
            }
            if (cRetUserInfo.isDefaultLockScreen != isDefaultLockScreen)
            {
                strModify += (string.IsNullOrEmpty(strModify) ? "" : "&") + "isDefaultLockScreen=" + isDefaultLockScreen;
            }
            if (cRetUserInfo.syncSettings != syncSettings)
            {
                strModify += (string.IsNullOrEmpty(strModify) ? "" : "&") + "syncSettings=" + syncSettings;
            }
            if (cRetUserInfo.isOpenWeChatReminder != isOpenWeChatReminder)
            {
                strModify += (string.IsNullOrEmpty(strModify) ? "" : "&") + "isOpenWeChatReminder=" + isOpenWeChatReminder;
            }
            if(cRetUserInfo.lockScreenType != lockScreenType)
            {
                strModify += (string.IsNullOrEmpty(strModify) ? "" : "&") + "lockScreenType=" + lockScreenType;
            }

            cRetUserInfo.isDefaultLockScreen = isDefaultLockScreen;
            cRetUserInfo.isOpenWeChatReminder = isOpenWeChatReminder;
            cRetUserInfo.syncSettings = syncSettings;
            cRetUserInfo.lockScreenType = lockScreenType;

            save();

            if (!string.IsNullOrEmpty(strModify))
            {
                string strData;
                // Both branches send the same fields, except that isDefaultLockScreen is included
                // only when the password is non-empty.
                if (!string.IsNullOrEmpty(lockScreenPassword))
                {
                    var jModifY = new
                    {
                        lockScreenPassword = lockScreenPassword,
                        isDefaultLockScreen = isDefaultLockScreen,
                        lockScreenType =  lockScreenType,
                        isOpenWeChatReminder = isOpenWeChatReminder,
                        syncSettings = syncSettings,
                        version = ModelData.modelMain.version
                    };
                    strData = CSerialize.jsonObjToString(jModifY);
                }
                else
                {
                    //如果密码为空，此字段不可以推送（老api不兼容，但可以使用新api）
                    var jModifY = new
                    {
                        lockScreenPassword = lockScreenPassword,
                        lockScreenType = lockScreenType,
                        syncSettings = syncSettings,
                        isOpenWeChatReminder = isOpenWeChatReminder,
                        version = ModelData.modelMain.version
                    };
                    strData = CSerialize.jsonObjToString(jModifY);
                }
                var strRet = CHttp.HttpPostToServer("/user/userInfo/modify", strData, 0);
                var cRetDataVer = CRetData<CRetRetVer>.getData(strRet);
                try
                {
                    // The version is adopted only when the reply is exactly one ahead, for example
                    // local 41 and reply 42. A larger gap, null data or a non-numeric version
                    // leaves it unchanged, and any exception is swallowed.
                    if (int.Parse(cRetDataVer.data.version) - int.Parse(ModelData.modelMain.version) == 1)
                    {
                        ModelData.modelMain.version = cRetDataVer.data.version;
                    }
                }
                catch { }
                
                // The server reply replaces the default result, so callers see its code and
                // message.
                cRetData = cRetDataVer;
            }

            return cRetData;
        }

        /// <summary>
        /// Saves locally before posting, so the local value stays even if the request fails; the
        /// reply version is then handled as in saveToFileAndServ.
        /// </summary>
        public void saveCloseWarningBoxTime(string closeWarningBoxTime) {

            cRetUserInfo.closeWarningBoxTime = closeWarningBoxTime;
            save();

            var jModifY = new
            {
                closeWarningBoxTime = closeWarningBoxTime,
                version = ModelData.modelMain.version
            };
            var strData = CSerialize.jsonObjToString(jModifY);

            var strRet = CHttp.HttpPostToServer("/user/userInfo/modify", strData, 0);
            var cRetDataVer = CRetData<CRetRetVer>.getData(strRet);
            try
            {
                if (int.Parse(cRetDataVer.data.version) - int.Parse(ModelData.modelMain.version) == 1)
                {
                    ModelData.modelMain.version = cRetDataVer.data.version;
                }
            }
            catch { }
        }

        /// <summary>
        /// Same local-then-server order as saveCloseWarningBoxTime, sending only the nick and the
        /// current version.
        /// </summary>
        public void saveNick(string nick) {

            cRetUserInfo.nick = nick;
            save();

            var jModifY = new
            {
                nick = nick,
                version = ModelData.modelMain.version
            };
            var strData = CSerialize.jsonObjToString(jModifY);

            var strRet = CHttp.HttpPostToServer("/user/userInfo/modify", strData, 0);
            var cRetDataVer = CRetData<CRetRetVer>.getData(strRet);
            try
            {
                if (int.Parse(cRetDataVer.data.version) - int.Parse(ModelData.modelMain.version) == 1)
                {
                    ModelData.modelMain.version = cRetDataVer.data.version;
                }
            }
            catch { }
        }
    }
}
