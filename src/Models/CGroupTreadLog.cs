using System;

namespace jallaza.project.jyq.Models {
    /// <summary>
    /// 日志线程
    /// </summary>
    class CGroupTreadLog {
        static public void start() {
            throw new NotImplementedException();
        }
    }
}
