/*
 * Plain reply shapes that CRetData<T> fills through Json.NET for login, third-party login status,
 * user info changes and sync uploads. They hold only public fields, which is what
 * altNullStrToEmpty visits.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jallaza.project.jyq.Models
{
    public class CRetResult
    {
        public bool result;
    }

    public class CRetRetVer
    {
        public bool result;

        /// <summary>
        /// CUserConf parses this as an integer and adopts it only when it is exactly one above the
        /// local version.
        /// </summary>
        public string version;
    }

    //登陆
    public class CRetLogin
    {
        public string accessToken;
        //用于返回userKey
        public string userKey;
    }

    //三方登陆状态查询返回
    public class CRetThdLoginStatus 
    {
        //open id
        public string openId;
        public string status;
        /// <summary>
        /// Only the exact lowercase status "ok" counts as success; a null status returns false.
        /// </summary>
        public bool isSucc(){
            return this.status == "ok";
        }
    }

    //同步返回和结构
    public class CRetSyncUp
    {
        public string version;
        public bool result;
        //提交分类返回
        public List<CRetSyncUpClass> syncClassResult;
        //提交分类内容返回
        public List<CRetSyncUpContent> syncContentResult;
    }
    public class CRetSyncUpClass
    {
        //如果合并成功，为合并前server端的classId（原始数据无效）
        public string classId;
        //生成的数据id
        public string clientId;
        //如果是新建返回true，如果需要client做出修改返回false
        public bool isSave;
        //返回信息
        public string msg;
    }

    public class CRetSyncUpContent
    {
        public string cId;
        public string clientId;
        public string classId;
        public string clentClassId;
        //如果是新建返回true，如果需要client做出修改返回false
        public bool isSave;
        //返回信息
        public string msg;
    }
}
