using System.Collections.Generic;

namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// 列表返回类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CRetList<T>
    {
        /// <summary>
        /// count comes from the server as sent and is not checked against datas.Count.
        /// </summary>
        public int count;
        public List<T> datas;
    }
}
