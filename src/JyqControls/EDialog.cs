namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Steps of the start-up dialog sequence, compared with FormFactory.s_nDialogStep.
    /// </summary>
    public enum EDialog
    {
        /// <summary>
        /// Sign-in is over and the main window is in use; FormSysNotice waits for this step.
        /// </summary>
        EDialog_progress = 1,
    }
}
