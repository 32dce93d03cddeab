/*
 * Models for a stored Wi-Fi entry and for the server reply to adding one; the entry's four members
 * are serialized through data-contract attributes.
 */
using System;
using System.Runtime.Serialization;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.Models
{
    [DataContract]
    public class CWifiData
    {
        [DataMember]
        public string wifiId;
        [DataMember]
        public string name;
        [DataMember]
        public string alias;
        [DataMember]
        public string property;
        public CWifiData(string aliasIn, string wifi)
        {
            // The constructor gives every new entry a fresh id from CCommon.CreateId. The wifi
            // argument becomes name and aliasIn becomes alias; property is left null.
            wifiId = CCommon.CreateId();
            name = wifi;
            alias = aliasIn;
        }
    }

    /// <summary>
    /// 增加wifi返回数据
    /// </summary>
    public class CRetWifiAdd
    {
        public String wifiId;
    }
}
