namespace jallaza.project.jyq.Models.Group
{
    /// <summary>
    /// Body of /team/noteCompleted; the property names are the JSON field names.
    /// </summary>
    public class dg<TTeamId, TIndexId, TPageSize>
    {
        public TTeamId teamId { get; }
        public TIndexId indexId { get; }
        public TPageSize pageSize { get; }

        public dg(TTeamId teamId, TIndexId indexId, TPageSize pageSize)
        {
            this.teamId = teamId;
            this.indexId = indexId;
            this.pageSize = pageSize;
        }
    }
}
