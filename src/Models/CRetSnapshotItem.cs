namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// 快照列表类
    /// </summary>
    public class CRetSnapshotItem
    {
        /// <summary>
        /// 快照日期
        /// </summary>
        public string snapshotDate;
    }
}
