namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Body of /user/feedback; the property names are the JSON field names.
    /// </summary>
    public class bn<TContent, TEmail>
    {
        public TContent content { get; }
        public TEmail email { get; }

        public bn(TContent content, TEmail email)
        {
            this.content = content;
            this.email = email;
        }
    }
}
