/*
 * Team-info part of a sync reply: a change flag plus the details.
 */
namespace jallaza.project.jyq.Models.Group
{
    public class CRetTeamAltInfo
    {
        public bool isChange;
        public CRetTeamDetail detail;
    }
}
