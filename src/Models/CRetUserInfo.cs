namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class CRetUserInfo
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string userId;

        /// <summary>
        /// 用户账号
        /// </summary>
        public string account;

        /// <summary>
        /// 昵称
        /// </summary>
        public string nick;

        /// <summary>
        /// 头像
        /// </summary>
        public string avatar;

        /// <summary>
        /// 手机
        /// </summary>
        public string mobile;

        /// <summary>
        /// 手机绑定状态(已绑0/未绑1)
        /// </summary>
        public int mobileBindStatus;

        /// <summary>
        /// 邮箱
        /// </summary>
        public string email;

        /// <summary>
        /// 邮箱绑定状态(已绑0/未绑1)
        /// </summary>
        public int emailBindStatus;

        /// <summary>
        /// 微信
        /// </summary>
        public string weChat;

        /// <summary>
        /// 微信绑定状态(已绑0/未绑1)
        /// </summary>
        public int weChatBindStatus;

        /// <summary>
        /// 是否开启微信提醒
        /// </summary>
        public bool isOpenWeChatReminder;

        /// <summary>
        /// 应用锁密码
        /// </summary>
        public string lockScreenPassword;

        /// <summary>
        /// 是否默认锁屏
        /// </summary>
        public bool isDefaultLockScreen;
        
        /// <summary>
        /// 是否开通QQ登陆
        /// </summary>
        public bool isOAuthQQ;
        
        /// <summary>
        /// 是否开通微信登陆
        /// </summary>
        public bool isOAuthWeChat;
        
        /// <summary>
        /// 是否开启云端同步设置
        /// </summary>
        public string syncSettings;

        /// <summary>
        /// 关闭警告窗口时间
        /// </summary>
        public string closeWarningBoxTime;
        
        /// <summary>
        /// 数据版本
        /// </summary>
        public string version;

        /// <summary>
        /// 锁屏方式(0 自定义/1每次询问)
        /// </summary>
        public int lockScreenType;
        
        /// <summary>
        /// 锁屏密码是否为空
        /// </summary>
        public bool isEmptyPassword;
    }
}
