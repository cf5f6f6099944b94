/*
 * Wraps remote endpoints for adding and deleting follow-up plans and for uploading a medical
 * record. Each method sets _hr.MethodName, fills _hr.Params and calls _hr.Response(), then maps
 * the reply to a ReturnValue. A reply starting with "failure" gives ErrorCode -1 with the text
 * after its first eight characters; any other reply gives ErrorCode 0 and an empty ErrorMsg.
 * Exceptions are caught and returned as ErrorCode -1 with the endpoint name, and UploadEmr also
 * passes files through _hr.Files.
 */
using System;
using System.Collections.Generic;
using AlneDor.Model.Parameter;
using DrameTix.API.Models;
using DrameTix.Tool;

namespace AlneDor.WebInterface
{
    public class CaseInterface
    {
        /// <summary>
        /// Shared by all three methods; parameter and file keys set by one call are not removed by
        /// this class.
        /// </summary>
        HttpRequest _hr = new HttpRequest();


        /// <summary>
        /// 复诊计划增加
        /// </summary>
        /// <param name="DocCode">医生code</param>
        /// <param name="PlanTime">计划时间</param>
        /// <param name="Content">内容</param>
        /// <param name="Type">类型</param>
        /// <param name="PatCode">患者code</param>
        /// <param name="Isfeedback">是否填写体验表</param>
        /// <param name="ID"></param>
        /// <param name="followWay"></param>
        /// <returns></returns>
        public ReturnValue AddFollow(string DocCode, DateTime PlanTime, string Content, int Type, string PatCode, int Isfeedback, int ID, int followWay)
        {
            ReturnValue value = new ReturnValue();
            try
            {

                _hr.MethodName = "FollowUp/AddFollow";
                _hr.Params["DocCode"] = DocCode;
                // Sent as 24-hour text with seconds, so a time of 2:05 PM appears as "14:05:00" in
                // the time part.
                _hr.Params["PlanTime"] = PlanTime.ToString("yyyy-MM-dd HH:mm:ss");
                _hr.Params["Content"] = Content;
                _hr.Params["Type"] = Type.ToString();
                _hr.Params["PatCode"] = PatCode;
                _hr.Params["Isfeedback"] = Isfeedback.ToString();
                // The ID argument goes out under the key WPFId and followWay under Noticetype;
                // WPFId is the same key DeleteFollow uses to pick the plan to remove.
                _hr.Params["WPFId"] = ID.ToString();
                _hr.Params["Noticetype"] = followWay.ToString();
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
                value.ErrorMsg = "调取接口【AddFollow】出错。错误信息：" + res.Message;
                return value;
            }
        }

        /// <summary>
        /// 删除复诊计划
        /// </summary>
        /// <param name="followID"></param>
        /// <returns></returns>
        public ReturnValue DeleteFollow(int followID)
        {
            ReturnValue value = new ReturnValue();
            try
            {
                _hr.MethodName = "FollowUp/deleteFollow";
                _hr.Params["WPFId"] = followID.ToString();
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
                value.ErrorMsg = "调取接口【deleteFollow】出错。错误信息：" + res.Message;
                return value;
            }
        }

        /// <summary>
        /// Data, the operator and patient codes, the template id, the record time and code, and
        /// files are sent as form parameters as given, and each dicUploadImg entry is copied into
        /// _hr.Files under the same key. A null dicUploadImg throws in the loop and comes back as
        /// ErrorCode -1 through the catch, while an empty one sends no files.
        /// </summary>
        public ReturnValue UploadEmr(string Data, string OperCode, string PatCode, int TemplateId, string Emrtime, string Emrcode,
            Dictionary<string, string> dicUploadImg,string files)
        {
            ReturnValue value = new ReturnValue();
            try
            {
                _hr.MethodName = "Emr/UploadEmr";
                _hr.Params["Data"] = Data;
                _hr.Params["OperCode"] = OperCode;
                _hr.Params["PatCode"] = PatCode;
                _hr.Params["TemplateId"] = TemplateId.ToString();
                _hr.Params["Emrtime"] = Emrtime;
                _hr.Params["Emrcode"] = Emrcode;
                _hr.Params["files"] = files;
                foreach (var key in dicUploadImg.Keys)
                {
                    // Assignment by key, so a key already in Files from an earlier upload on this
                    // instance is replaced rather than duplicated.
                    _hr.Files[key] = dicUploadImg[key];
                }
                string result = _hr.Response();
                // Same leading-"failure" check as the other calls; a reply of exactly "failure"
                // makes Substring(8) throw and lands in the catch.
                if (result.IndexOf("failure") == 0)
                {
                    value.ErrorCode = -1;
                    value.ErrorMsg = result.Substring(8);
                    return value;
                }
                value.ErrorCode = 0;
                value.ErrorMsg = "";
                return value;

            }
            catch (Exception res)
            {
                value.ErrorCode = -1;
                value.ErrorMsg = "调取接口【UploadEmr】出错。错误信息：" + res.Message;
                return value;
            }

        }
       
    }
}
