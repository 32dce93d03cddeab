namespace jallaza.project.jyq.Models.Group
{
    /// <summary>
    /// Body of team/noteSave; the property names are the JSON field names.
    /// </summary>
    public class dd<TTeamId, TVersion, TNotes>
    {
        public TTeamId teamId { get; }
        public TVersion version { get; }
        public TNotes notes { get; }

        public dd(TTeamId teamId, TVersion version, TNotes notes)
        {
            this.teamId = teamId;
            this.version = version;
            this.notes = notes;
        }
    }
}
