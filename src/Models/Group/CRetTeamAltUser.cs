/*
 * Member changes in a sync reply, as a counted list of items.
 */
namespace jallaza.project.jyq.Models.Group
{
    public class CRetTeamAltUser:CRetList<CRetTeamUsersItem>
    {
        
    }
}
