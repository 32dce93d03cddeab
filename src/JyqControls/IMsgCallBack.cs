namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Host of a FormMsg that is told when the message is confirmed.
    /// </summary>
    public interface IMsgCallBack
    {
        void msgSureCallBack(string msg);
    }
}
