/*
 * Sends a file to the browser as a download, either from a path on disk or from bytes in memory.
 * Both overloads set attachment headers, clear any body already buffered, write the content, then
 * flush and end the response.
 */
using System.Text;
using System.Web;
using System.IO;
namespace DrameTix.Tool
{
    /// <summary>
    /// 提供对输出的相关操作
    /// </summary>
    public class Http
    {
        /// <summary>
        ///  根据给定文件路径下载文件
        /// </summary>
        /// <param name="Response"></param>
        /// <param name="filePath">d:/a/b.jpg</param>
        public static void HttpDownload(HttpResponseBase Response, string filePath)
        {
            // Only the name part of the path goes into the header, so "d:/a/b.jpg" is offered as
            // b.jpg.
            Response.AddHeader("Content-Disposition", "attachment;filename=" + Path.GetFileName(filePath));        //添加头,使浏览器弹出下载界面
            // FileInfo.Length throws if the file is missing, before anything is sent.
            Response.AddHeader("Content-Length", new FileInfo(filePath).Length.ToString());         //添加下载文件会在下载进度看到文件的大小
            Response.AddHeader("Content-Transfer-Encoding", "binary");      //表示以二进制流的方式读取
            Response.ContentType = "application/x-zip-compressed";     //设置输出流
            // Clearing removes earlier body output but keeps the headers just added.
            Response.ClearContent();        //清理缓存流
            Response.TransmitFile(filePath);//将文件转化为流然后输出返回浏览器让下载
            Response.Flush();
            // End stops the request, so no code after a call to this method runs within that
            // request.
            Response.End();
        }
        /// <summary>
        ///  根据给定文件数据下载文件
        /// </summary>
        /// <param name="Response"></param>
        /// <param name="filedata"></param>
        /// <param name="filename">text.jpg</param>
        public static void HttpDownload(HttpResponseBase Response, byte[] filedata, string filename)
        {
            Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);        //添加头,使浏览器弹出下载界面
            Response.AddHeader("Content-Length", filedata.Length.ToString());         //添加下载文件会在下载进度看到文件的大小
            Response.AddHeader("Content-Transfer-Encoding", "binary");      //表示以二进制流的方式读取
            Response.ContentType = "application/x-zip-compressed";     //设置输出流
            Response.ClearContent();        //清理缓存流
            Response.BinaryWrite(filedata);
            Response.Flush();
            Response.End();
        }
    }
}
