using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Tools;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// User settings, kept in ModelData.setting, saved to file and synced with the server (the
    /// detail of syncUserSetResult), so the field names are the server's names.
    /// </summary>
    public class CSetting
    {
        public bool windowTop;
        public bool desktopKeep;
        public bool autoStart;
        public bool shortcutOpen;               //快捷键开关
        public int shortcutOperation;           //1: Enter and Ctrl+Enter swap roles
        public bool hyperlinkDistinguish;
        public int contentFontSize;
        public int importantRemindInterval;     //minutes; 0 or less means 5
        public int wifiSilenceRemindInterval;   //hours
        public int skinType;                    //0: skinProperty names a solid colour skin
        public string skinProperty = "red2";    //key of FormSkin.listColorSolid or FormSkin.dicSkinImag
        public string newSkinColor = "#e11a25"; //key of FormSkin.listColorSolid

        public static string fileName = "setting";

        /// <summary>
        /// nType 1 takes the setting from the file; 0 sends a setting changed while offline to the
        /// server; any other value (EStatusSetting, 3 for the skin) names a setting just changed
        /// here, which is saved and sent.
        /// </summary>
        public static void updateSetting(int nType)
        {
            if (nType == 1)
            {
                setData(getSettingFromFile().data, 1);
            }
            else if (nType == 0)
            {
                if (getSettingFromFile().bAlter && ModelData.setting != null)
                {
                    setSettingToServ(ModelData.setting);
                }
            }
            else
            {
                setSettingToFile(ModelData.setting, true);
                setSettingToServ(ModelData.setting);
            }
        }
        /// <summary>
        /// nType 0 is the server's setting: it is saved as unchanged and the open windows follow it.
        /// </summary>
        public static void setData(CSetting setting, int nType)
        {
            ModelData.setting = setting;
            if (nType == 0)
            {
                setSettingToFile(setting, false);
                if (FormFactory.IsInitedMainForm())
                {
                    CWin32Msg.sendMsgToMainTread(MainForm.AlterBackColor_mw, 0, 0);
                    CWin32Msg.sendMsgToMainTread(MainForm.WindowTop_mw, 0, 0);
                    CWin32Msg.sendMsgToMainTread(MainForm.DesktopKeep_mw, 0, 0);
                    CWin32Msg.sendMsgToMainTread(MainForm.HyperlinkDistinguish_mw, 0, 0);
                    CWin32Msg.sendMsgToMainTread(MainForm.UpdateSettingReally_mw, 0, 0);
                }
            }
        }
        /// <summary>
        /// bAlter is true while the server has not taken the saved setting yet.
        /// </summary>
        public static CSaveData<CSetting> getSettingFromFile()
        {
            return CSaveData<CSetting>.getData(CSerialize.readContent(fileName, true));
        }
        public static void setSettingToFile(CSetting setting, bool bAlter)
        {
            CSerialize.WriteContent(fileName, CSaveData<CSetting>.stringify(setting, bAlter), true);
        }
        /// <summary>
        /// Sends every field with the notes version; once the server has it the file copy is marked
        /// unchanged. Offline nothing is sent and the file keeps its mark.
        /// </summary>
        public static void setSettingToServ(CSetting setting)
        {
            if (!ModelData.appConf.isConnServ())
            {
                return;
            }
            var jModify = JObject.FromObject(setting);
            jModify["version"] = ModelData.modelMain.version;
            var strRet = CHttp.HttpPostToServer("/user/sysSet/modify", CSerialize.jsonObjToString(jModify));
            var cRetDataVer = CRetData<CRetRetVer>.getData(strRet);
            if (cRetDataVer.isSucc())
            {
                setSettingToFile(setting, false);
                try
                {
                    // As for the user info: only a version one step ahead is taken.
                    if (int.Parse(cRetDataVer.data.version) - int.Parse(ModelData.modelMain.version) == 1)
                    {
                        ModelData.modelMain.version = cRetDataVer.data.version;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// The skin in force: the colour of newSkinColor, else the colour skin skinProperty names
        /// (skinType 0), else its image skin; null when none of them is known.
        /// </summary>
        private object getSkin()
        {
            if (!string.IsNullOrEmpty(newSkinColor) && FormSkin.listColorSolid.ContainsKey(newSkinColor))
                return FormSkin.listColorSolid[newSkinColor];
            if (skinType == 0 && FormSkin.listColorSolid.ContainsKey(skinProperty))
                return FormSkin.listColorSolid[skinProperty];
            if (FormSkin.dicSkinImag.ContainsKey(skinProperty))
                return FormSkin.dicSkinImag[skinProperty];
            return null;
        }

        /// <summary>
        /// Applies the current skin to a window.
        /// </summary>
        public void setBackColor(IChangeSkin ctr)
        {
            var skin = getSkin();
            if (skin is CSColorSkin)
            {
                ctr.setBColor((CSColorSkin)skin);
            }
            else if (skin is CImgSkin)
            {
                ctr.setBImg((CImgSkin)skin);
            }
        }
        public Color getTitleBackCol()
        {
            var skin = getSkin();
            return skin is CSColorSkin ? ((CSColorSkin)skin).colorTitle
                : skin is CImgSkin ? ((CImgSkin)skin).colorTitle
                : Color.Empty;
        }
        /// <summary>
        /// Applies the current skin to the main window and to the open views that follow it
        /// (FormFactory.isChangeSkin).
        /// </summary>
        public void alterBackColor()
        {
            if (!FormFactory.IsInitedMainForm())
            {
                return;
            }
            setBackColor(FormFactory.getMainForm());
            foreach (var ctr in new object[] { FormFactory.s_CMsg, FormFactory.s_FormSkin, FormFactory.s_FormLogDateLine,
                FormFactory.s_FormSetting, FormFactory.s_FormLock, FormFactory.s_FormSearch, FormFactory.s_FormUserinfo })
            {
                if (ctr is IChangeSkin)
                {
                    setBackColor((IChangeSkin)ctr);
                }
            }
        }
        public void alterBackColor(string strSkin)
        {
            newSkinColor = strSkin;
            alterBackColor();
        }
        /// <summary>
        /// Writes autoStart to the current user's start-up entry. Returns false when start-up could
        /// not be changed.
        /// </summary>
        public bool alterautoStart()
        {
            try
            {
                using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                {
                    if (autoStart)
                    {
                        key.SetValue(Application.ProductName, Application.ExecutablePath);
                    }
                    else
                    {
                        key.DeleteValue(Application.ProductName, false);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
