namespace jallaza.project.jyq.Models.Group
{
    /// <summary>
    /// Body of /team/noteLog; the property names are the JSON field names.
    /// </summary>
    public class df<TTeamId, TIndexId, TActionType, TPageSize>
    {
        public TTeamId teamId { get; }
        public TIndexId indexId { get; }
        public TActionType actionType { get; }
        public TPageSize pageSize { get; }

        public df(TTeamId teamId, TIndexId indexId, TActionType actionType, TPageSize pageSize)
        {
            this.teamId = teamId;
            this.indexId = indexId;
            this.actionType = actionType;
            this.pageSize = pageSize;
        }
    }
}
