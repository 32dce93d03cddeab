/*
 * Holds application-wide settings and login state that persist across runs in the "appConf" file,
 * plus nested CInfoNoLogin records for remembered accounts. readFromFile loads the object through
 * CSerialize and CSaveData, falls back to defaults when nothing is read, and forces bLogin to
 * false. saveToFile writes a shallow copy with bShowMaskTip cleared, and unless ModelData.bSaveKey
 * is set it blanks the session key and possibly the access token. getAppPos chooses the window
 * position, and setConn updates the connection flag and notifies the main form.
 */
using jallaza.project.jyq.Tools;
using jallaza.project.jyq.JyqControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Drawing;
using DataFmt = System.Drawing.Imaging.PixelFormat;

namespace jallaza.project.jyq.Models
{
    public class CAppConf
    {
        public static string fileName = "appConf";
        public bool bLogin = false; //是否已经登陆成功
        bool bConnServ = false;     //是否与服务器连接
        public string lastLoginName = string.Empty;  //最后一次登陆的登陆用户名
        public string userId = string.Empty;
        public string userKey = string.Empty;      //登陆会话密匙，用于与服务器交互
        public System.Drawing.Point posApp = new System.Drawing.Point(100, 100);
        public System.Drawing.Size sizeApp = new Size(300, 600);
        public bool bLockSide = true;   //是否默认锁定桌面左侧
        public bool bCloseButtonMin = true;
        public string servVer;    //服务端版本
        public string strVerNotUpdate;    //不提示更新的版本
        public bool bAutoLoginSel = true;
        public DateTime dtNotLoginClick;
        public bool bNotLoginClick;
        public bool bShowMaskTip;
        public string accessToken = string.Empty;   //客户端三方网站凭证
        public List<CInfoNoLogin> listInfoNoLogin;
        public float dScreenScale = 1f;
        /// <summary>
        /// Points loaded once from ctlCommFun.getProgramPos when the type is first used; getAppPos
        /// steps away from any point in this list.
        /// </summary>
        static List<System.Drawing.Point> s_listPos;
        static CAppConf()
        {
            s_listPos = ctlCommFun.getProgramPos();
        }
        /// <summary>
        /// Places the window 420 units in from the right edge of the screen that holds (100,100),
        /// vertically centred for a 600-unit height; on a 1920x1080 screen this gives (1500, 240).
        /// </summary>
        public static System.Drawing.Point getMaskPos()
        {
            var p = new System.Drawing.Point(100, 100);
            var rect = System.Windows.Forms.Screen.GetBounds(p);

            p = new System.Drawing.Point(rect.Width - 320 - 100, (rect.Height - 600) / 2);
            return p;
        }

        public System.Drawing.Point getAppPos() {
            System.Drawing.Point p;
            if (bShowMaskTip) {
                p = getMaskPos();
            }
            else {
                p = posApp;
            }
            // Each step moves 20 right and 20 down until the point is not in s_listPos; for
            // example, a taken (100,100) becomes (120,120).
            while (s_listPos.Contains(p)) {
                p += new Size(20, 20);
            }

            //当屏幕切割方式切换后，找不到软件的事件解决方式
            if (JyqControls.FormFactory.IsInitedMainForm()) {
                var rect = System.Windows.Forms.Screen.GetBounds(p);
                if (p.X > rect.Right) {
                    p.X = rect.Right - FormFactory.getMainForm().Width;
                }
                else if (p.X < rect.Left - FormFactory.getMainForm().Width) {
                    p.X = rect.Left;
                }

                if (p.Y > rect.Bottom) {
                    p.Y = rect.Bottom - FormFactory.getMainForm().Height;
                }
                else if (p.Y < rect.Top - FormFactory.getMainForm().Height) {
                    p.Y = rect.Top;
                }
            }
            return p;
        }

        /// <summary>
        /// clear runs first, and the following lines then set defaults for fields that clear does
        /// not touch.
        /// </summary>
        public CAppConf()
        {
            clear();
            servVer = System.Windows.Forms.Application.ProductVersion.ToString();
            strVerNotUpdate = string.Empty;
            bAutoLoginSel = true;
            dtNotLoginClick = DateTime.Now;
            bNotLoginClick = false;
            bShowMaskTip = true;
            listInfoNoLogin = new List<CInfoNoLogin>();
            dScreenScale = 1f;
        }

        public void clear() {
            userId = string.Empty;
            clearNoUser();
        }
        public void clearNoUser()
        {
            bLogin = false;
            bConnServ = true;
            lastLoginName = string.Empty;
            userKey = string.Empty;
            accessToken = string.Empty;

            bLockSide = true;
        }

        /// <summary>
        /// Saves immediately, so the skipped version survives a restart.
        /// </summary>
        public void setNotUpdate(string servVer)
        {
            strVerNotUpdate = servVer;
            save();
        }

        public class CInfoNoLogin
        {
            private static string m_encryptKeyPwd = "ENCRYPT_KEY_PLACEHOLDER";
            public bool bAutoLanding;
            public bool bRemindPwd;
            public string userId;
            public string userName;
            public string pwd;
            public string accessTokenS = string.Empty;
            public bool bTokenOutdate = false;

            /// <summary>
            /// A record counts as valid only when it has a non-empty userId.
            /// </summary>
            public bool isValid(){
                return !string.IsNullOrEmpty(userId);
            }

            /// <summary>
            /// The stored pwd is encrypted; when it is null or empty, an empty string is returned
            /// without calling CSecret.
            /// </summary>
            public string getPwd() {
                var strPwdR = string.Empty;

                if (!string.IsNullOrEmpty(pwd)) {
                    strPwdR = CSecret.pwdDecrypt(pwd);
                }

                return strPwdR;
            }

            /// <summary>
            /// Null or empty input stores an empty string rather than an encrypted value.
            /// </summary>
            public void setPwd(string strPwd) {
                pwd = string.IsNullOrEmpty(strPwd) ? string.Empty : CSecret.pwdEncrypt(strPwd);
            }
        }

        public static CAppConf readFromFile()
        {
            CAppConf cAppConfR = null;
            var strContentR = CSerialize.readAppContent(fileName);

            cAppConfR = CSaveData<CAppConf>.getDataOnly(strContentR);

            // A missing or unreadable file yields fresh defaults, and bLogin is forced to false so
            // every load starts logged out.
            cAppConfR = cAppConfR == null ? new CAppConf() : cAppConfR;
            cAppConfR.bLogin = false;
            return cAppConfR;
        }

        public static void saveToFile(CAppConf appConf)
        {
            // MemberwiseClone is shallow: string and value fields can be blanked on the copy
            // without touching the live object, but listInfoNoLogin is the same list instance.
            CAppConf cAppConfSave = (CAppConf)appConf.MemberwiseClone();
            cAppConfSave.bShowMaskTip = false;

            // Without bSaveKey the session key is not written, and the access token is written
            // only when the user config has automatic login turned on.
            if (!ModelData.bSaveKey)
            {
                cAppConfSave.userKey = string.Empty;
                if (!ModelData.userConf.bAutoLanding)
                {
                    cAppConfSave.accessToken = string.Empty;
                }
            }
            var strContenSave = CSaveData<CAppConf>.stringifyOnly(cAppConfSave);

            CSerialize.WriteAppContent(fileName, strContenSave);
        }

        public void save()
        {
            saveToFile(this);
        }

        /// <summary>
        /// 远程时为网络连接，本地时无连接
        /// </summary>
        /// <returns></returns>
        public bool isConnServ()
        {
            // Being connected requires both the connection flag and a successful login.
            return (bConnServ && bLogin);
        }

        /// <summary>
        /// 远程时为有连接，本地时也为有连接
        /// </summary>
        /// <returns></returns>
        public bool isLogin()
        {
            return bLogin;
        }

        /// <summary>
        /// 是否为本地用户（区分网络连接状态）
        /// </summary>
        /// <returns></returns>
        public bool isLocalUser()
        {
            // An empty userId marks a local user, regardless of the connection state.
            return string.IsNullOrEmpty(userId);
        }

        public void setConn(bool bConn) {
            var bConnOld = bConnServ;
            bConnServ = bConn;
            if (JyqControls.FormFactory.IsInitedMainForm() && bLogin)
            {
                FormFactory.getMainForm().toolsCtr.updateCloudState();
                // Only a change from disconnected to connected posts UpDownload_mw to the main
                // thread; other changes just call updateCloudState.
                if (!bConnOld && bConnOld != bConn) {
                    //设置后动态更新同步时间
                    CWin32Msg.sendMsgToMainTread(MainForm.UpDownload_mw, 0, 0);
                }
            }
        }
        public bool getConn()
        {
            return bConnServ;
        }
    }
}
