namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// What ModelMain.setDataToFile writes. The values are plain ints because other callers pass
    /// the number itself.
    /// </summary>
    public static class SaveMode
    {
        /// <summary>
        /// Only the selected tag index changed.
        /// </summary>
        public const int Index = 2;
    }
}
