/*
 * View models for the group editor; each editor line has an id, text, avatar, last-change time and
 * status type.
 */
namespace jallaza.project.jyq.Models.Group
{
    /// <summary>
    /// 团签数据交互类
    /// </summary>
    public class DtoGroupEditor
    {
    }

    public class DtoGroupEditorLine
    {
        public string id;
        public string text;
        public string avatar;
        public string tmLast;
        public int type;
    }

}
