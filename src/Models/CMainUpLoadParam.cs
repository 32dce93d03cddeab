/*
 * Builds the upload request for sync. CMainUpLoadParam holds a version and two lists of class and
 * content changes, each tagged with actionType 1 add, 2 modify or 3 delete. A CMainUParamContent
 * comes either from an editor DataLine or from createDel for a removed line. With a DataLine, a
 * temporary id yields an add and a real id a modify. Both paths merge pending completion records
 * with a per-id dictionary, which ends up holding the same combined list that goes into the
 * request. The two format helpers convert text between the local CRLF form and the LF form sent to
 * the server.
 */
using jallaza.project.jyq.Tools;
using System.Collections.Generic;
using System.Linq;

namespace jallaza.project.jyq.Models
{
    public class CMainUpLoadParam
    {
        /// <summary>
        /// Starts at version "0", the same value CRetMain.defaultVersion returns, with empty lists
        /// that can be appended to without null checks.
        /// </summary>
        public CMainUpLoadParam()
        {
            version = "0";
            classes = new List<CMainUParamClasify>();
            contents = new List<CMainUParamContent>();
        }
        public string version;
        public List<CMainUParamClasify> classes;
        public List<CMainUParamContent> contents;
    }
    public class CMainUParamClasify
    {
        public int actionType; // 1-添加；2-修改；3-删除
        public string classId; // 可选，修改、删除的classId
        public string clientId;// 必选，临时的classId
        public string name;// 可选，分类名称
        public string backColor;// 可选，颜色
        public int sort;// 可选，排序
    }
    public class CMainUParamContent
    {
        public int actionType; // 1-添加；2-修改；3-删除
        public string classId; //必选，不为空则为已经分配的classId
        public string clientClassId; // 必选，临时的classId
        public string content; // 可选，主体信息
        public string nextId; // 可选，下一条
        public int lineFeed;// 可选，换行数
        public string cId; //必选，已经分配的id
        public string clientId; //必选，客户端Id
        public CMainUParamTimer remindSetting;
        public List<CUCompleteItem> completedList; // 必选
        public string fontColor;// 可选，主体颜色

        /// <summary>
        /// Copies the line's reminder into a new CMainUParamTimer and moves the line's completed
        /// items out. Afterwards dataLine.completedList is empty and dicComplete[dataLine.id] holds
        /// the same items as this.completedList.
        /// </summary>
        public CMainUParamContent(ref DataLine dataLine, string classId, string nextId, int lineFeed, ref Dictionary<string, List<CUCompleteItem>> dicComplete)
        {
            this.cId = dataLine.id;
            // A temporary id means no server id has been assigned yet, so the line is sent as an
            // add (1); otherwise it is sent as a modify (2).
            this.actionType = CCommon.isTempId(dataLine.id) == true ? 1 : 2;
            this.classId = classId;
            this.content = localToServFormat(dataLine.text);
            this.nextId = nextId;
            this.lineFeed = lineFeed;
            this.fontColor = dataLine.fontColor;
            // clientClassId and clientId are filled only for temporary ids and stay null
            // otherwise.
            if (CCommon.isTempId(classId))
            {
                this.clientClassId = classId;
            }
            if (CCommon.isTempId(dataLine.id))
            {
                this.clientId = dataLine.id;
            }
            if (dataLine.remindSetting != null)
            {
                this.remindSetting = new CMainUParamTimer
                {
                    actionType = dataLine.remindSetting.actionType,
                    remindDateType = dataLine.remindSetting.remindDateType,
                    remindDateTime = dataLine.remindSetting.remindDateTime,
                    remindRealDateTime = dataLine.remindSetting.remindRealDateTime,
                    remindEndTime = dataLine.remindSetting.remindEndTime,
                    remindCycleType = dataLine.remindSetting.remindCycleType,
                    remindCycleInterval = dataLine.remindSetting.remindCycleInterval,
                    remindCycleSpecific = dataLine.remindSetting.remindCycleSpecific,
                    connectWifiIds = dataLine.remindSetting.connectWifiIds,
                    connectWifiType = dataLine.remindSetting.connectWifiType,
                    remindWifiStatus = dataLine.remindSetting.remindWifiStatus,
                    remindDelayTime = dataLine.remindSetting.remindDelayTime,
                    remindRType = dataLine.remindSetting.remindRType
                };
            };
            // Example: the line holds [A] and dicComplete already has [B] for its id.
            // completedList becomes [A, B], the line's own list is emptied, and the dictionary
            // entry is rewritten to [A, B].
            completedList = new List<CUCompleteItem>();
            completedList.AddRange(dataLine.completedList);
            dataLine.completedList.Clear();
            if (dicComplete.ContainsKey(dataLine.id))
            {
                this.completedList.AddRange(dicComplete[dataLine.id]);
                dicComplete[dataLine.id].Clear();
                dicComplete[dataLine.id].AddRange(this.completedList);
            }
            else
            {
                // With no entry yet, the dictionary gets a copy made by ToList, so later changes
                // to one list do not reach the other.
                dicComplete.Add(dataLine.id, this.completedList.ToList());
            }
        }
        private CMainUParamContent()
        {

        }
        /// <summary>
        /// Builds a delete (actionType 3) that carries only the id. Completed items come from
        /// dicCompleteOfDelLine; if that dictionary has no entry for the id, completedList stays
        /// null.
        /// </summary>
        public static CMainUParamContent createDel(string Id)
        {
            CMainUParamContent res = new CMainUParamContent();
            res.cId = Id;
            res.actionType = 3;

            if (ModelData.modelMain.dicCompleteOfDelLine.ContainsKey(Id))
            {
                res.completedList = ModelData.modelMain.dicCompleteOfDelLine[Id].ToList();
                // Items recorded in cIdsUpdate.dicComplete are appended after the deleted line's
                // items, and that entry is then set to the combined list.
                if (ModelData.modelMain.cIdsUpdate.dicComplete.ContainsKey(Id))//把内容编辑中添加的 CompleteItem 加到后面
                {
                    res.completedList.AddRange(ModelData.modelMain.cIdsUpdate.dicComplete[Id]);
                    ModelData.modelMain.cIdsUpdate.dicComplete[Id].Clear();
                    ModelData.modelMain.cIdsUpdate.dicComplete[Id].AddRange(res.completedList);
                }
                else
                {
                    ModelData.modelMain.cIdsUpdate.dicComplete.Add(Id, res.completedList.ToList());
                }
                // Because the entry is removed here, a second call for the same id returns a
                // delete with a null completedList.
                ModelData.modelMain.dicCompleteOfDelLine.Remove(Id);
            }
            return res;
        }
        /// <summary>
        /// Turns every CRLF into LF before upload; a lone CR is left unchanged.
        /// </summary>
        public static string localToServFormat(string strContentIn)
        {
            return strContentIn.Replace("\r\n", "\n");
        }
        /// <summary>
        /// Replaces every LF with CRLF. Text that already contains CRLF therefore comes out as CR
        /// CR LF.
        /// </summary>
        public static string servToLocalFormat(string strContentIn)
        {
            return strContentIn.Replace("\n", "\r\n");
        }
    }
    public class CMainUParamTimer
    {
        /// <summary>
        /// Defaults to 1 (add) when a timer is created without setting this field.
        /// </summary>
        public int actionType = 1;

        public int remindDateType;
        public string remindDateTime;
        public string remindRealDateTime;
        public string remindEndTime;
        public int remindCycleType;
        public int remindCycleInterval;
        public string remindCycleSpecific;

        //连接wifi
        public string connectWifiIds;
        public int connectWifiType;
        public int remindWifiStatus;

        public string remindDelayTime;//稍后提醒时间

        public int remindRType;
    }
    /// <summary>
    /// One completion record: the text, the completion time and the reminder time at that moment,
    /// all kept as strings.
    /// </summary>
    public class CUCompleteItem
    {
        public string content;
        public string completedTime;
        public string remindTime;
    }
}
