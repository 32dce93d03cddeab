namespace jallaza.project.jyq.Models
{
    public class ModelTool
    {
        /// <summary>
        /// Body of /tool/sendVCode (CServFun.sendVCode).
        /// </summary>
        public class SendVCodePost
        {
            public string account { get; set; }
            public int type { get; set; }
        }
    }
}
