/*
 * Wraps the remote Blog endpoints for adding, listing, editing and deleting posts, for listing a
 * post's comments, and for replying to a comment. Each public method sets _hr.MethodName, fills
 * _hr.Params by key, calls _hr.Response() for the raw string reply and turns it into a
 * ReturnValue. On success ErrorCode is 0 and ErrorMsg is empty; otherwise ErrorCode is -1. A reply
 * that begins with "failure" is treated as a server-reported error. Any exception is caught and
 * folded into ErrorMsg, so no method throws to its caller, and the two list methods also
 * deserialize the reply into ReturnValue.Returns.
 */
using System;
using System.Collections.Generic;
using DrameTix.API.Models;
using AlneDor.Model.Parameter;
using DrameTix.Tool;

namespace AlneDor.WebInterface
{
    public class BlogInterface
    {
        /// <summary>
        /// One request object per BlogInterface instance, shared by every method; each call assigns
        /// only the keys it uses, and this class never removes keys, so values set by an earlier
        /// call remain in Params.
        /// </summary>
        HttpRequest _hr = new HttpRequest();
        /// <summary>
        /// 发布博客
        /// </summary>
        /// <param name="userCode">博客医生code</param>
        /// <param name="titleName">博客标题</param>
        /// <param name="blogContent">博客内容</param>
        /// <returns></returns>
        public ReturnValue SaveBlogContent(string userCode, string titleName, string blogContent)
        {
            ReturnValue value = new ReturnValue();
            try
            {

                _hr.MethodName = "Blog/AddBolg";
                // DocCode identifies the posting doctor; Title and Content are sent as given, with
                // no null or empty checks here.
                _hr.Params["DocCode"] = userCode;
                _hr.Params["Title"] = titleName;
                _hr.Params["Content"] = blogContent;
                string data = _hr.Response();
                // Only a reply that starts with "failure" counts as an error, not the word found
                // later in the text. Substring(8) drops the seven letters plus one separator, so
                // "failure:title empty" gives "title empty"; a bare "failure" of seven characters
                // makes Substring throw, and the catch then reports that exception's message
                // instead.
                if (data.IndexOf("failure") == 0)
                {
                    value.ErrorCode = -1;
                    value.ErrorMsg = data.Substring(8);
                    return value;
                }
                value.ErrorCode = 0;
                value.ErrorMsg = "";
                return value;
            }
            catch (Exception res)
            {
                // Reached on transport errors, on a null reply (IndexOf on null throws) and on the
                // short-reply Substring case; the bracketed endpoint name tells callers which call
                // failed.
                value.ErrorCode = -1;
                value.ErrorMsg = "调取接口【AddBolg】出错。错误信息：" + res.Message;
                return value;
            }
        }

        /// <summary>
        /// 获取博客列表
        /// </summary>
        /// <param name="userCode">博客医生code</param>
        /// <param name="index">页数</param>
        /// <param name="pageSize">条数</param>
        /// <returns></returns>
        public ReturnValue GetBlogList(string userCode, string index, string pageSize)
        {
            ReturnValue value = new ReturnValue();

            try
            {

                _hr.MethodName = "Blog/GetBlogList";
                _hr.Params["DocCode"] = userCode;
                // Paging values pass through as strings without parsing, under the lowercase keys
                // index and pagesize, so any range check is left to the server.
                _hr.Params["index"] = index;
                _hr.Params["pagesize"] = pageSize;
                string data = _hr.Response();
                if (data.IndexOf("failure") == 0)
                {
                    value.ErrorCode = -1;
                    value.ErrorMsg = data.Substring(8);
                    return value;
                }
                // ErrorCode is set to 0 before deserializing; if Json<List<BlogInfo>> throws, the
                // catch overwrites it with -1, so a parse failure is still reported as an error.
                value.ErrorCode = 0;
                value.ErrorMsg = "";
                SerializerReverse reverse = new SerializerReverse();
                value.Returns = reverse.Json<List<BlogInfo>> (data);
                return value;
            }
            catch (Exception res)
            {
                value.ErrorCode = -1;
                value.ErrorMsg = "调取接口【GetBlogList】出错。错误信息：" + res.Message;
                return value;
            }
        }

        /// <summary>
        /// 删除博客
        /// </summary>
        /// <param name="BlogId"></param>
        /// <returns></returns>
        public ReturnValue DelBlog(int BlogId)
        {
            ReturnValue value = new ReturnValue();
            try
            {
                _hr.MethodName = "Blog/DelBlog";
                // BlogId is sent as its decimal text, e.g. 42 becomes "42".
                _hr.Params["BlogId"] = BlogId.ToString();
                string data = _hr.Response();
                if (data.IndexOf("failure") == 0)
                {
                    value.ErrorCode = -1;
                    value.ErrorMsg = data.Substring(8);
                    return value;
                }
                value.ErrorCode = 0;
                value.ErrorMsg = "";
                return value;
            }
            catch (Exception res)
            {
                value.ErrorCode = -1;
                value.ErrorMsg = "调取接口【DelBlog】出错。错误信息：" + res.Message;
                return value;
            }
        }

        /// <summary>
        /// 获取评论列表
        /// </summary>
        /// <param name="BlogId">博客id</param>
        /// <returns></returns>
        public ReturnValue GetBlogThread(string BlogId)
        {
            ReturnValue value = new ReturnValue();
            try
            {
                _hr.MethodName = "Blog/GetBlogThread";
                _hr.Params["BlogId"] = BlogId;
                string data = _hr.Response();
                if (data.IndexOf("failure") == 0)
                {
                    value.ErrorCode = -1;
                    value.ErrorMsg = data.Substring(8);
                    return value;
                }
                value.ErrorCode = 0;
                value.ErrorMsg = "";
                SerializerReverse reverse = new SerializerReverse();
                // Same flow as GetBlogList, but the reply is read as List<BlogThread>; BlogId
                // arrives as a string here, while DelBlog and ModifyBlog take an int.
                value.Returns = reverse.Json<List<BlogThread>>(data);

                return value;
            }
            catch (Exception res)
            {
                value.ErrorCode = -1;
                value.ErrorMsg = "调取接口【GetBlogThread】出错。错误信息：" + res.Message;
                return value;
            }
        }

        /// <summary>
        /// 修改博客
        /// </summary>
        /// <param name="BlogId"></param>
        /// <param name="Content"></param>
        /// <param name="Title"></param>
        /// <returns></returns>
        public ReturnValue ModifyBlog(int BlogId, string Content, string Title)
        {
            ReturnValue value = new ReturnValue();

            try
            {
                // Argument order is (BlogId, Content, Title), the reverse of SaveBlogContent's
                // (title, content), so positional callers must keep them apart.
                _hr.MethodName = "Blog/ModifyBlog";
                _hr.Params["BlogId"] = BlogId.ToString();
                _hr.Params["Content"] = Content;
                _hr.Params["Title"] = Title;
                string data = _hr.Response();
                if (data.IndexOf("failure") == 0)
                {
                    value.ErrorCode = -1;
                    value.ErrorMsg = data.Substring(8);
                    return value;
                }
                value.ErrorCode = 0;
                value.ErrorMsg = "";
                return value;
            }
            catch (Exception res)
            {
                value.ErrorCode = -1;
                value.ErrorMsg = "调取接口【ModifyBlog】出错。错误信息：" + res.Message;
                return value;
            }
        }

        /// <summary>
        /// 回复评论
        /// </summary>
        /// <param name="ThreadId"></param>
        /// <param name="BlogId"></param>
        /// <param name="Code"></param>
        /// <param name="Content"></param>
        /// <returns></returns>
        public ReturnValue ReplyComments(int ThreadId, int BlogId, string Code, string Content)
        {
            ReturnValue value = new ReturnValue();

            try
            {
                _hr.MethodName = "Blog/ReplyComments";
                // ThreadId selects the comment being answered and BlogId its post; Code and
                // Content are sent unchanged.
                _hr.Params["ThreadId"] = ThreadId.ToString();
                _hr.Params["BlogId"] = BlogId.ToString();
                _hr.Params["Code"] = Code;
                _hr.Params["Content"] = Content;
                string data = _hr.Response();
                if (data.IndexOf("failure") == 0)
                {
                    value.ErrorCode = -1;
                    value.ErrorMsg = data.Substring(8);
                    return value;
                }
                value.ErrorCode = 0;
                value.ErrorMsg = "";
                return value;
            }
            catch (Exception res)
            {
                value.ErrorCode = -1;
                value.ErrorMsg = "调取接口【ReplyComments】出错。错误信息：" + res.Message;
                return value;
            }
        }
        
    }
}
