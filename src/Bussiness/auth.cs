namespace jallaza.project.jyq.Bussiness
{
    /// <summary>
    /// Body of the error report sent by CUploadErr; the property names are the JSON field names.
    /// </summary>
    public class auth<TUserId, TPlatform, TContent, TVersion>
    {
        public TUserId userId { get; }
        public TPlatform platform { get; }
        public TContent content { get; }
        public TVersion version { get; }

        public auth(TUserId userId, TPlatform platform, TContent content, TVersion version)
        {
            this.userId = userId;
            this.platform = platform;
            this.content = content;
            this.version = version;
        }
    }
}
