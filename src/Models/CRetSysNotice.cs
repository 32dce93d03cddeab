namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// 推送公告
    /// </summary>
    public class CRetSysNotice
    {
        /// <summary>
        /// 公告
        /// </summary>
        public string notice;

        /// <summary>
        /// 公告链接
        /// </summary>
        public string noticeUrl;
    }
}
