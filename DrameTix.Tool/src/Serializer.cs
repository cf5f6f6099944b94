/*
 * Writes objects as JSON strings with JavaScriptSerializer or as XML files with XmlSerializer;
 * SerializerReverse reads both forms back.
 */
using System.Text;
using System.Xml.Serialization;
using System.IO;
namespace DrameTix.Tool
{
    /// <summary>
    /// 对对象进行序列化操作
    /// </summary>
    public class Serializer
    {
        /// <summary>
        /// 将数据实体对象转换成json格式
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string Json(object data)
        {
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            StringBuilder sb = new StringBuilder();
            jss.Serialize(data, sb);
            return sb.ToString();
        }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="data"></param>
        /// <param name="filePath"></param>
        public void XmlToFile(object data, string filePath)
        {
            // The serializer is built from the runtime type, so a subclass passed as object is
            // written with its own members; null data throws here.
            XmlSerializer xmlser = new XmlSerializer(data.GetType());
            // FileMode.Create replaces any existing file at the path.
            using (Stream ob = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))//设置写入的形式
            {
                xmlser.Serialize(ob, data);
                ob.Flush();
                ob.Close();
            }
        }

    }
}
