namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// 安装端型号
    /// </summary>
    public class CRetTerminal
    {
        /// <summary>
        /// id
        /// </summary>
        public string id;

        /// <summary>
        /// name
        /// </summary>
        public string name;
        
        /// <summary>
        /// 版本号
        /// </summary>
        public string version;
        
        /// <summary>
        /// 链接
        /// </summary>
        public string linkUrl;
    }
}
