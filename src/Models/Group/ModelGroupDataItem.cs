/*
 * Holds one group's data: its members, its detail record, its announcement entries and a join
 * time. Every constructor starts with empty lists and a new detail and sets the join time to
 * CStaticData.dtMax, and the two item-based constructors then fill detail from the given item.
 */
using jallaza.project.jyq.Bussiness;
using System;
using System.Collections.Generic;

namespace jallaza.project.jyq.Models.Group
{
    /// <summary>
    /// 群组数据模型
    /// </summary>
    public class ModelGroupDataItem
    {
        //成员
        public List<CRetTeamUsersItem> users;
        //详情
        public CRetTeamDetail detail;
        //公告内容
        public List<CRetTeamAltContentItemDetail> content;
        //当前情况进组时间
        public DateTime dtJoin;

        public ModelGroupDataItem()
        {
            users = new List<CRetTeamUsersItem>();
            content = new List<CRetTeamAltContentItemDetail>();
            detail = new CRetTeamDetail();
            // dtJoin starts at CStaticData.dtMax here, as in every constructor, rather than at the
            // DateTime default.
            dtJoin = CStaticData.dtMax;
        }

        public ModelGroupDataItem(CRetTeamsItem item)
        {
            users = new List<CRetTeamUsersItem>();
            content = new List<CRetTeamAltContentItemDetail>();
            detail = new CRetTeamDetail();
            // Only teamId, name and version are copied from the item, and users and content stay
            // empty.
            detail.teamId = item.teamId;
            detail.name = item.name;
            detail.version = item.version;
            dtJoin = CStaticData.dtMax;
        }
        public ModelGroupDataItem(CRetVerTeamItem item)
        {
            users = new List<CRetTeamUsersItem>();
            content = new List<CRetTeamAltContentItemDetail>();
            detail = new CRetTeamDetail();
            // Only teamId is set here, so name and version keep whatever a new CRetTeamDetail
            // holds.
            detail.teamId = item.teamId;
            dtJoin = CStaticData.dtMax;
        }
    }
}
