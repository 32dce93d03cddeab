/*
 * Converts values of type T to and from JSON with DataContractJsonSerializer, in two forms.
 * getData and stringify work on a CSaveData<T> wrapper that carries the bAlter flag beside the
 * payload, so the JSON holds both. getDataOnly and stringifyOnly work on a bare T, routed through
 * CTypeSurrogate with a 10,000,000-object graph limit. The read methods log any exception and
 * return a fresh default object instead of throwing, while the write methods let exceptions reach
 * the caller.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;

namespace jallaza.project.jyq.Models
{
    /// <summary>
    /// 本地保存数据
    /// </summary>
    public class CSaveData<T> where T : new()
    {

        /// <summary>
        /// An empty wrapper counts as unaltered and holds a newly constructed T, which is why T
        /// needs the new() constraint.
        /// </summary>
        public CSaveData()
        {
            this.bAlter = false;
            data = new T();
        }
        /// <summary>
        /// Wrapping caller-supplied data marks it as altered.
        /// </summary>
        public CSaveData(T dataIn)
        {
            this.bAlter = true;
            data = dataIn;
        }
        /// <summary>
        /// 是否有修改
        /// </summary>
        public bool bAlter;

        public T data;


        /// <summary>
        /// json转类
        /// </summary>
        /// <param name="strData">json字符串</param>
        public static CSaveData<T> getData(string strData)
        {
            // This default (bAlter false, new T) is returned for blank input and after any
            // failure; a null strData throws at Trim, which the catch logs.
            CSaveData<T> rows = new CSaveData<T>();
            try
            {
                if (!string.IsNullOrEmpty(strData.Trim()))
                {

                    using (MemoryStream mStream = new MemoryStream(Encoding.UTF8.GetBytes(strData)))
                    {
                        DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(CSaveData<T>));
                        rows = (CSaveData<T>)deserializer.ReadObject(mStream);


                    }
                }
            }
            catch (Exception ex)
            {
                jallaza.project.jyq.Tools.Log.Error("CSaveData.getData", ex.Message + "          " + ex.StackTrace);
            }
            return rows;

        }

        /// <summary>
        /// json转类
        /// </summary>
        /// <param name="strData">json字符串</param>
        public static T getDataOnly(string strData)
        {
            T rows = new T();
            try
            {
                if (!string.IsNullOrEmpty(strData.Trim()))
                {
                    using (MemoryStream mStream = new MemoryStream(Encoding.UTF8.GetBytes(strData)))
                    {
                        // Arguments: no extra known types, at most 10,000,000 objects, extension
                        // data kept, surrogate applied, and type information always read and
                        // emitted.
                        DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(T), null, 10000000, false
                             , new Tools.CTypeSurrogate(), true);
                        rows = (T)deserializer.ReadObject(mStream);


                    }
                }
            }
            catch (Exception ex)
            {
                jallaza.project.jyq.Tools.Log.Error("CSaveData.getDataOnly", ex.Message + "          " + ex.StackTrace);
            }
            return rows;

        }

        /// <summary>
        /// 类转json
        /// </summary>
        /// <param name="jsonObject">指定对象</param>
        public static string stringify(T jsonObject, bool bAlterIn = true)
        {
            string szJson = "";
            using (MemoryStream stream = new MemoryStream())
            {
                CSaveData<T> obj = new CSaveData<T>(jsonObject);
                // Overrides the true that the constructor set, so callers can save data flagged as
                // unchanged.
                obj.bAlter = bAlterIn;
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(CSaveData<T>));
                //指定的对象序列化成Steam
                serializer.WriteObject(stream, obj);
                szJson = Encoding.UTF8.GetString(stream.ToArray());
            }
            return szJson;
        }


        /// <summary>
        /// 类转json
        /// </summary>
        /// <param name="jsonObject">指定对象</param>
        public static string stringifyOnly(T jsonObject)
        {
            string szJson = "";
            using (MemoryStream stream = new MemoryStream())
            {
                // Uses the runtime type rather than typeof(T), so a derived instance is written
                // with its own members; here type information is emitted only when needed.
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(jsonObject.GetType(), null, 10000000, false
                     , new Tools.CTypeSurrogate(),false);
                //指定的对象序列化成Steam
                serializer.WriteObject(stream, jsonObject);
                szJson = Encoding.UTF8.GetString(stream.ToArray());
            }
            return szJson;
        }
    }
}
