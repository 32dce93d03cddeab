/*
 * Display row for one line's change log. testData gives three sample rows whose type strings match
 * the labels that CRetTeamLogItem produces.
 */
using System;
using System.Collections.Generic;

namespace jallaza.project.jyq.Models.Group
{
    public class DtoGroupLineLog
    {
        public String id;
        public String clerkName;
        public String tmAlt;
        public String type;

        /// <summary>
        /// The sample rows leave id null, so any code that looks rows up by id finds nothing in
        /// them.
        /// </summary>
        public static List<DtoGroupLineLog> testData()
        {
            return new List<DtoGroupLineLog>
            {
                new DtoGroupLineLog
                {
                    clerkName = "张三",
                    tmAlt = "2018年2月12日 14:30",
                    type = "新增"
                },
                new DtoGroupLineLog
                {
                    clerkName = "李四",
                    tmAlt = "2018年2月12日 15:30",
                    type = "修改"
                },
                new DtoGroupLineLog
                {
                    clerkName = "李四",
                    tmAlt = "2018年2月12日 17:30",
                    type = "已完成"
                }
            };
        }
    }
}
