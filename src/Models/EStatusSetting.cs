namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// Which setting changed, passed to CSetting.updateSetting. The values are plain ints because
    /// other callers pass the number itself.
    /// </summary>
    public static class EStatusSetting
    {
        public const int statusWindowTop = 2;
    }
}
