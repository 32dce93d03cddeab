/*
 * View models for the team management screen: the team's name, id, creation text and class-display
 * switch, with an admin and a list of members. testData builds a filled-in sample screen. It uses
 * hard-coded values and no server data.
 */
using System;
using System.Collections.Generic;

namespace jallaza.project.jyq.Models.Group
{
    public class DtoGroupManage
    {
        public String groupName;
        public String groupId;
        public String tmCreate;
        public int isShowClass;

        public DtoClerk admin;
        public List<DtoClerk> clerks;

        /// <summary>
        /// The sample repeats the same member name several times and sets no clerkId, so every
        /// sample member has id 0. isShowClass stays 0 and the lists are built fresh on each call.
        /// </summary>
        public static DtoGroupManage testData()
        {
            var data = new DtoGroupManage();
            data.groupName = "示例团队";
            data.groupId = "854666";
            data.tmCreate = "2018年2月12日 建立此团签";
            data.admin = new DtoClerk();
            data.admin.clerkName = "张三";
            data.admin.clerkDuty = "店长";
            data.admin.avatar = "C:/Users/sampleuser/Pictures/Saved Pictures/avatar.jpg";
            data.clerks = new List<DtoClerk>();
            data.clerks.Add(new DtoClerk() { clerkName = "李适", clerkDuty = "店员" });
            data.clerks.Add(new DtoClerk() { clerkName = "王五", clerkDuty = "店员" });
            data.clerks.Add(new DtoClerk() { clerkName = "赵六", clerkDuty = "店员" });
            data.clerks.Add(new DtoClerk() { clerkName = "李适", clerkDuty = "店员" });
            data.clerks.Add(new DtoClerk() { clerkName = "李适", clerkDuty = "店员" });
            data.clerks.Add(new DtoClerk() { clerkName = "李适", clerkDuty = "店员" });
            return data;
        }
    }

    /// <summary>
    /// 团成员
    /// </summary>
    public class DtoClerk
    {
        /// <summary>
        /// clerkId holds the server userId; clerkType holds the role name from the member detail.
        /// </summary>
        public int clerkId;
        public String clerkName;
        public String clerkDuty;
        public String avatar;
        public String clerkType;
    }


}
