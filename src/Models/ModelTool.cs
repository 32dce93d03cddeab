namespace jallaza.project.jyq.Models
{
    public class ModelTool
    {
        /// <summary>
        /// Body of /tool/sendVCode (CServFun.sendVCode).
        /// </summary>
        public class SendVCodePost
        {
        }
    }
}
