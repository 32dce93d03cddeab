/*
 * Parses server replies into a code, a message and typed data, where a code of 200 means success.
 * getData first reads the reply as CRetData<string> with the data contract serializer, optionally
 * decrypts the data string, and then converts it to T with Json.NET. If that first read fails, it
 * retries the whole reply with Json.NET, and any remaining failure yields code 1000 with a
 * message. The result then passes through altNullStrToEmpty, which replaces null string fields
 * with empty strings.
 */
using jallaza.project.jyq.Tools;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace jallaza.project.jyq.Models
{
    public class CRetData<T>
    {
        //服务器返回的结果代码
        //200为操作成功
        public int code = 1000;
        //服务器返回的结果描述
        public string msg = "解析错误：";
        //服务器返回数据
        public T data;

        /// <summary>
        /// strData[0] is the reply body; strData[1] is read only on success when T is not object,
        /// and a non-empty value there is passed as the key to CSecret.DecryptAes.
        /// </summary>
        public static CRetData<T> getData(List<string> strData)
        {
            var cRetDataR = new CRetData<T>();
            if (string.IsNullOrEmpty(strData[0]))
            {
                return new CRetData<T>() { code = 1000, msg = "解析错误" };
            }
            try{
                using(var ms = new MemoryStream(Encoding.UTF8.GetBytes(strData[0])))
                {
                    var ser = new DataContractJsonSerializer(typeof(CRetData<string>));
                    try 
                    { 
                        //最高返回对象格式可以反序列化出来
                        var cRetDataMax = (CRetData<string>)ser.ReadObject(ms);
                        cRetDataR.code = cRetDataMax.code;
                        cRetDataR.msg = cRetDataMax.msg;

                        // When T is object, only code and msg are copied and data keeps its
                        // default.
                        if (cRetDataMax.isSucc() && typeof(T) != typeof(object))
                        {
                            var strWtd = cRetDataMax.data;
                            if(strData[1].Count() > 0)
                            {
                                strWtd = CSecret.DecryptAes(cRetDataMax.data, strData[1]);
                            }

                            if (typeof(T) != typeof(string))
                            {
                                // An empty list or object as plain data reads here as an empty string.
                                cRetDataR.data = string.IsNullOrEmpty(strWtd) ? JsonConvert.DeserializeObject<CRetData<T>>(strData[0]).data : JsonConvert.DeserializeObject<T>(strWtd);
                            }
                            else
                            {
                                // When T is string, the decoded text is put back and the whole
                                // object is round-tripped through Json.NET, which turns
                                // CRetData<string> into a CRetData<T> of the same shape.
                                cRetDataMax.data = strWtd;
                                var strSerialize = Newtonsoft.Json.JsonConvert.SerializeObject(cRetDataMax);
                                cRetDataR = Newtonsoft.Json.JsonConvert.DeserializeObject<CRetData<T>>(strSerialize);
                            }
                        }
                    }
                    catch {
                        // Reached when the data contract read or the conversion above throws;
                        // Json.NET then reads the whole reply, with data read directly as T.
                        try {
                            cRetDataR = Newtonsoft.Json.JsonConvert.DeserializeObject<CRetData<T>>(strData[0]);
                        }
                        catch {
                            cRetDataR = new CRetData<T>() { code = 1000, msg = "解析错误：" + strData[0] };
                        }
                    }
                }
            }
            catch(System.Exception ex){
                // Keeps the default code 1000 and appends the exception message to the default
                // msg.
                cRetDataR = new CRetData<T>();
                cRetDataR.msg += ex.Message;
            }
            altNullStrToEmpty<CRetData<T>>(ref cRetDataR);
            return cRetDataR;
        }

        /// <summary>
        /// Serializes using the object's runtime type with the data contract serializer and returns
        /// the result as UTF-8 text.
        /// </summary>
        public static string stringify(object jsonObject){
            using(var ms = new MemoryStream())
	        {
                var ser = new DataContractJsonSerializer(jsonObject.GetType());
		        ser.WriteObject(ms, jsonObject);

		        return Encoding.UTF8.GetString(ms.ToArray());
	        }
        }

        /// <summary>
        /// Code meanings used by callers: 200 is success, 900 a local error, 1000 a parse failure
        /// (also the initial value), and 417 a forced version update.
        /// </summary>
        public bool isSucc() {
            return code == 200;
        }

        public bool isLocalErr(){
            return code == 900;
        }

        public bool isSerializeErr() {
            return code == 1000;
        }

        public bool forceUpdateVer() {
            return code == 417;
        }

        /// <summary>
        /// Uses the static type T1, so only the fields declared on that type and its bases are
        /// visited.
        /// </summary>
        public static bool altNullStrToEmpty<T1>(ref T1 t) where T1 : class
        {
            var typeInfo = typeof(T1);
            return altNullStrToEmpty<T1>(typeInfo, ref t);
        }

        //目前只检测string。第一层的类变量
        public static bool altNullStrToEmpty<T1>(System.Type type, ref T1 t)
        {
            // Scans public instance fields: null strings become empty, and non-null class-typed
            // fields are walked recursively and written back when something in them changed.
            // Returns whether any string was replaced; a reflection exception is swallowed, and
            // changes made before it remain.
            var bEdit = false;

            try
            {
                var fields = type.GetFields();
                foreach(var field in fields)
                {
                    if(field.FieldType == typeof(string)) {
                        if(field.GetValue(t) == null)
                        {
                            field.SetValue(t, string.Empty);
                            bEdit = true;
                        }
                    }
                    else if(field.FieldType.IsClass)
                    {
                        if (!field.Equals(null))
                        {
                            var f = field.GetValue(t);
                            if (f != null)
                            {
                                var bRet = altNullStrToEmpty<object>(field.FieldType, ref f);
                                if (bRet)
                                {
                                    field.SetValue(t, f);
                                }
                                bEdit = bEdit || bRet;
                            }
                        }
                    }
                }
            }
            catch (System.Exception) {}
            return bEdit;
        }
    }
}
