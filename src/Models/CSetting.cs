using jallaza.project.jyq.JyqControls;
using System;
using System.Drawing;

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
        public string skinProperty;             //key of FormSkin.listColorSolid or FormSkin.dicSkinImag
        public string newSkinColor;             //key of FormSkin.listColorSolid

        public static void updateSetting(int nType)
        {
            throw new NotImplementedException();
        }
        public static void setData(CSetting setting, int nType)
        {
            throw new NotImplementedException();
        }
        public static CSaveData<CSetting> getSettingFromFile()
        {
            throw new NotImplementedException();
        }
        public static void setSettingToFile(CSetting setting, bool bAlter)
        {
            throw new NotImplementedException();
        }
        public static void setSettingToServ(CSetting setting)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Applies the current skin to a window.
        /// </summary>
        public void setBackColor(IChangeSkin ctr)
        {
            throw new NotImplementedException();
        }
        public Color getTitleBackCol()
        {
            throw new NotImplementedException();
        }
        public void alterBackColor()
        {
            throw new NotImplementedException();
        }
        public void alterBackColor(string strSkin)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Returns false when start-up could not be changed.
        /// </summary>
        public bool alterautoStart()
        {
            throw new NotImplementedException();
        }
    }
}
