/*
 * A process-wide static store for the loaded models: app and user config, main tag data, group
 * data, settings and related caches. appConf loads both config files lazily on first access, and
 * assigning it saves immediately. initData resets the models, reloads group data when logged in,
 * and loads the main data from file, syncing it when connected. For users who are not logged in it
 * inserts a notice line into each tag. Finally it makes sure settings exist and that at least one
 * tag is present.
 */
using System.Collections.Generic;
using jallaza.project.jyq.Tools;
using System.Drawing;
using System.Drawing.Drawing2D;
using jallaza.project.jyq.Models.Group;
using System.Linq;
using System;

namespace jallaza.project.jyq.Models
{
    public class ModelData
    {
        public static bool bSaveKey = false;
        //是否加载本地数据
        public static bool m_bLoadLocal = false;
        //界面更新控制
        public static bool m_bLoginAutoFill = false;
        //appid
        public static string s_appId = System.Guid.NewGuid().ToString();
        public static CSetting setting = null;
        public static CUserConf userConf = null;
        public static ModelMain m_modelMain;
        public static ModelMain modelMain
        {
            get
            {
                return m_modelMain;
            }
            set
            {
                m_modelMain = value;
            }
        }
        public static CTimeAxis timeAxis = null;
        public static CCompleteData completeData = null;
        public static CWifiDataSave wifiData;

        //分组数据
        public static ModelGroupData modelGroupData = null;

        public static ModelLogSave modelLogSave = null;

        public static ModelCompSave modelCompSave = null;

        public static List<CRetTerminal> terminals = null;

        private static CAppConf m_appConf = null;
        /// <summary>
        /// The first read loads both appConf and userConf, so userConf is filled as a side effect
        /// of touching appConf.
        /// </summary>
        public static CAppConf appConf
        {
            get
            {
                if (m_appConf == null)
                {
                    m_appConf = CAppConf.readFromFile();
                    userConf = CUserConf.readFromFile();
                }
                return m_appConf;
            }
            set
            {
                m_appConf = value;
                CAppConf.saveToFile(m_appConf);
            }
        }
        public static bool appConfIsNull()
        {
            return (m_appConf == null);
        }

        /// <summary>
        /// Sums the character lengths of all tag texts, group tags included.
        /// </summary>
        public static int getTagChaCunt()
        {
            var count = 0;
            foreach (var mTag in getTags())
            {
                count += mTag.text.Length;
            }
            return count;
        }

        /// <summary>
        /// Group tags come first when group data is loaded, followed by the main tags; modelMain
        /// must not be null here.
        /// </summary>
        public static List<ModelTag> getTags()
        {
            var listR = new List<ModelTag>();
            if (modelGroupData != null)
            {
                listR.AddRange(modelGroupData.getTags());
            }
            listR.AddRange(modelMain.getTags());
            return listR;
        }

        /// <summary>
        /// Returns the colours in the order of modelMain.data, converted to strings; the list is
        /// empty when no main data is loaded.
        /// </summary>
        public static List<string> getTagsBColor()
        {
            var listR = new List<string>();
            if (modelMain != null && modelMain.data != null)
            {
                foreach(var mTag in modelMain.data)
                {
                    listR.Add(CSerialize.colorToString(mTag.tag.bgColor));
                }
            }
            return listR;
        }

        /// <summary>
        /// Built once and refreshed only when initData resets it, so tags added later are missing;
        /// duplicate ids keep the first colour.
        /// </summary>
        private static Dictionary<string, Color> m_TagsBColorMap = null;
        /// <summary>
        /// modelMain must be loaded before the first call, because the map is filled from
        /// modelMain.data.
        /// </summary>
        public static Dictionary<string, Color> getTagsBColorMap()
        {
            if (m_TagsBColorMap == null)
            {
                m_TagsBColorMap = new Dictionary<string, Color>();
                foreach (var mTag in modelMain.data)
                {
                    if (!m_TagsBColorMap.ContainsKey(mTag.tag.id))
                    {
                        m_TagsBColorMap.Add(mTag.tag.id, mTag.tag.bgColor);
                    }
                }
            }
            return m_TagsBColorMap;
        }

        /// <summary>
        /// Returns the index of the first selected tag, or -1 when no tag is selected.
        /// </summary>
        public static int getCurTagIndex()
        {
            var nIndex = -1;
            for(var i = 0; i < modelMain.data.Count(); i++)
            {
                if(modelMain.data[i].tag.select)
                {
                    nIndex = i;
                    break;
                }
            }
            return nIndex;
        }

        public static DataMainEditor getDataMainEditor(int index)
        {
            return modelMain.data[index].data;
        }

        /// <summary>
        /// Clears the cached models and the colour map first, so everything below rebuilds from
        /// files and the server.
        /// </summary>
        public static void initData()
        {
            ModelData.m_bLoginAutoFill = false;
            ModelData.modelMain = null;
            ModelData.timeAxis = null;
            modelGroupData = null;
            modelLogSave = null;
            m_TagsBColorMap = null;

            // modelGroupData was just set to null, so only bLogin decides here; after a successful
            // server read, the group data read from file is updated and saved back.
            if (appConf.bLogin && modelGroupData == null) {
                modelGroupData = ModelGroupData.readFromFile();
                var cRetServ = CRetTeams.getServData();
                if (cRetServ.isSucc()) {
                    modelGroupData.update(cRetServ.data.datas.ConvertAll<CRetVerTeamItem>(m => new CRetVerTeamItem(m)));
                    modelGroupData.saveToFile();
                }
            }

            wifiData = CWifiDataSave.init();
            //将软件直接加载到服务器数据里，免于中间加载问题 加载数据过程注意处理 [已优化]
            if (!JyqControls.FormFactory.s_showLogin)
            {
                // Main data is loaded only when the login window is not pending; getDataFromFile
                // receives 1 when logged in and 0 otherwise.
                if (ModelData.modelMain == null)
                {
                    var bLogin = ModelData.appConf.isLogin() ? 1 : 0;
                    ModelData.modelMain = ModelMain.getDataFromFile(bLogin);
                    //更新数据（调用时针对十代码量大，加载时不现实，最后更新）
                    if (bLogin == 1)
                    {
                        if (ModelData.appConf.isConnServ())
                        {
                            modelMain.updateSync(false);
                            // The reminders this sync queued reach the alarms once the window is
                            // rebuilt, as a later sync's do.
                            CWin32Msg.sendMsgToMainTread(MainForm.UpdateReminders_mw, 0, 0);
                        }
                    }
                    else {
                        // For a user who is not logged in and has no tags, a default selected tag
                        // is created. It holds only the red notice line, with id TEMP_T_ plus the
                        // tag id and nextId "0".
                        if (ModelData.modelMain.data.Count() == 0) {
                            ModelData.modelMain.data.Add(new ModelTagAndData() {
                                tag = new ModelTag() {
                                    id = CCommon.CreateId(),
                                    text = "默认",
                                    select = true
                                },
                                data = new DataMainEditor()
                            });
                            ModelData.modelMain.data[0].data.listLines.Add(new DataLine
                            {
                                text = "从此版本开始免登陆模式将禁止新增内容，请将原有内容复制保存，建议注册敬业签账号使用，内容云端保存，多端同步，使用方便，数据安全可靠。",
                                fontColor = "#FF0000",
                                id = "TEMP_T_" + ModelData.modelMain.data[0].tag.id,
                                nextId = "0"
                            });
                        }
                        else {
                            // Otherwise the notice is inserted at the top of each tag and linked
                            // by nextId to the former first line, or to "0" when the tag is empty.
                            // Tags whose first line id already contains the temporary marker are
                            // skipped, so repeated calls do not stack notices.
                            foreach (var modelTag in ModelData.modelMain.data)
                            {
                                string strFirstId = "0";
                                if (modelTag.data.listLines.Count > 0)
                                {
                                    strFirstId = modelTag.data.listLines[0].id;

                                    //如果有临时数据则跳过
                                    if (modelTag.data.listLines[0].id.Contains("EMP_T_"))
                                    {
                                        continue;
                                    }
                                }

                                modelTag.data.listLines.Insert(0, new DataLine
                                {
                                    text = "从此版本开始免登陆模式将禁止新增内容，请将原有内容复制保存，建议注册敬业签账号使用，内容云端保存，多端同步，使用方便，数据安全可靠。",
                                    fontColor = "#FF0000",
                                    id = "TEMP_T_" + modelTag.tag.id,
                                    nextId = strFirstId
                                });
                            }
                        }
                    }
                }
            }
            
            // Runs updateSetting for 1 and then for 0; if setting is still null afterwards, a new
            // CSetting is stored through setData.
            CSetting.updateSetting(1);
            CSetting.updateSetting(0);
            if (setting == null) {
                CSetting.setData(new CSetting(), 0);
            }
            // While the login window is pending, the skin is forced to "red2".
            if (JyqControls.FormFactory.s_showLogin) {
                setting.skinProperty = "red2";
            }

            // Guarantees that modelMain exists and holds at least one selected tag; bTagAlter
            // records that the default tag was added here.
            if (ModelData.modelMain == null)
            {
                ModelData.modelMain = new ModelMain();
            }
            if (ModelData.modelMain.data.Count() == 0)
            {
                ModelData.modelMain.data.Add(new ModelTagAndData()
                {
                    tag = new ModelTag()
                    {
                        id = CCommon.CreateId(),
                        text = "默认",
                        select = true
                    },
                    data = new DataMainEditor()
                });
                ModelData.modelMain.bTagAlter = true;
            }
        }
    }
}
