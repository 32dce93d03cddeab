namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// 搜索类
    /// </summary>
    public class CRetSearchItem
    {
        /// <summary>
        ///cId
        /// </summary>
        public string cId;

        /// <summary>
        /// 内容
        /// </summary>
        public string content;

        /// <summary>
        /// 行为类型(3更新/2删除/1创建)
        /// </summary>
        public string actionType;

        /// <summary>
        /// 创建时间
        /// </summary>
        public string createTime;
    }
}
