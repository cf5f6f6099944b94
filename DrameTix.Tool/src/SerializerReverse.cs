/*
 * Turns JSON strings and XML files back into objects, and turns any object into a string-keyed
 * dictionary by passing it through JSON.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace DrameTix.Tool
{
    /// <summary>
    /// 序列化反转
    /// </summary>
    public class SerializerReverse
    {
        /// <summary>
        /// T型对象,将json数据转成对应的实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        public T Json<T>(string jsonString)
        {
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            return jss.Deserialize<T>(jsonString);
        }


        /// <summary>
        /// 将XML文件转为Entity实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public T XmlFromFile<T>(string filePath)
        {
            // The file must exist, because FileMode.Open throws otherwise.
            using (FileStream ob = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer xmlser = new XmlSerializer(typeof(T));
                // DTDs are skipped and no resolver is set, so the reader does not fetch external
                // resources named in the file.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(ob, settings))
                {
                    T t = (T)xmlser.Deserialize(reader);
                    reader.Close();
                    ob.Close();
                    return t;
                }
            }
        }
        /// <summary>
        /// 把一个匿名类型对象转成带KEY值的对象
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public Dictionary<string, object> DictionaryFromAnonymous(object o)
        {
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            string str = new Serializer().Json(o);
            // The object is serialized with Serializer.Json and parsed back, so its public
            // properties become keys: new { Id = 1, Name = "a" } yields keys "Id" and "Name", and
            // nested objects come back as nested dictionaries.
            return jss.Deserialize<Dictionary<string, object>>(str);
        }
    }
}
