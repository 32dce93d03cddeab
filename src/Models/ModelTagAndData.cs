namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// One personal tag together with the lines shown under it.
    /// </summary>
    public class ModelTagAndData
    {
        public ModelTag tag;
        public DataMainEditor data;
    }
}
