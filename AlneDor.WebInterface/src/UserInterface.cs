/*
 * Wraps calls to a remote HTTP service that covers users, registrations, chat messages, notices
 * and WeChat features. Every method follows the same path: it sets the endpoint name and its
 * request values on the one shared HttpRequest, calls Response() to get a string back, and then
 * checks whether that string starts with "failure". A failure string becomes an error message made
 * from the text after its first 8 characters. Otherwise the response is either deserialized from
 * JSON into model objects or passed back as a raw string. Methods report results as a
 * ReturnValue/ReturnUserIntf holding an error code and message, as a bool, or as a list.
 */
using System;
using System.Collections.Generic;
using AlneDor.Model.Parameter;

namespace AlneDor.WebInterface
{
    public class UserInterface
    {
        /// <summary>
        /// One request object is shared by every method on this instance. Each call overwrites only
        /// the Params and FileStream keys it uses, and nothing in this class clears them, so keys
        /// written by an earlier call are still present on later calls.
        /// </summary>
        private HttpRequest _hr = new HttpRequest();


        #region 构造函数
        public UserInterface()
        { }
        #endregion

        /// <summary>
        /// 获取用户资料
        /// </summary>
        /// <param name="userCode">用户代码</param>
        /// <returns>用户参数类的实例对象</returns>
        public ReturnUserIntf GetUserInfo(string userCode)
        {
            // Created before the try block so the catch can still fill in the error fields and
            // return the same object instead of throwing.
            ReturnUserIntf returnUserIntf = new ReturnUserIntf();
            try
            {
                returnUserIntf.ErrorCode = 0;
                // The endpoint is chosen by setting MethodName, and Response() sends the request.
                // The name must be set before Response() is called.
                _hr.MethodName = "User/GetUserinfo";
                _hr.Params["userCode"] = userCode;
                string json = _hr.Response();
                // A response counts as a failure only when "failure" starts it, at index 0. The
                // word appearing later in the text, such as inside JSON, does not count.
                if (json.IndexOf("failure") == 0)
                {
                    returnUserIntf.ErrorCode = -1;
                    // "failure" has 7 characters, so Substring(8) also drops one separator
                    // character, e.g. "failure:用户不存在" gives "用户不存在". A response that is exactly
                    // "failure" makes Substring throw, and the catch below turns that into the
                    // generic message.
                    returnUserIntf.ErrorMsg = json.Substring(8);
                    return returnUserIntf;
                }
                // Any other response is taken to be JSON for one UserInfo. If parsing throws, the
                // catch sets ErrorCode -1 and UserInfo stays unset.
                DrameTix.API.Models.UserInfo Ui = new DrameTix.Tool.SerializerReverse().Json<DrameTix.API.Models.UserInfo>(json);
                returnUserIntf.UserInfo = Ui;
                return returnUserIntf;
            }
            catch (Exception ex)
            {
                returnUserIntf.ErrorCode = -1;
                // The message names the endpoint and appends the exception text, so callers get an
                // error result instead of an exception.
                returnUserIntf.ErrorMsg = "调取接口【GetUserInfo】出错。错误信息：" + ex.Message;
                return returnUserIntf;
            }
        }

        /// <summary>
        /// 根据二维码获取用户资料
        /// </summary>
        /// <param name="QRstr">二维码流水号</param>
        /// <returns>用户参数类的实例对象</returns>
        public ReturnUserIntf GetUserInfoByQR(string QRstr)
        {
            ReturnUserIntf returnUserIntf = new ReturnUserIntf();
            try
            {
                returnUserIntf.ErrorCode = 0;
                // Same flow as GetUserInfo, but the user is looked up by the QR string under the
                // key "QRstr".
                _hr.MethodName = "User/GetUserinfoByQR";
                _hr.Params["QRstr"] = QRstr;
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnUserIntf.ErrorCode = -1;
                    returnUserIntf.ErrorMsg = json.Substring(8);
                    return returnUserIntf;
                }
                DrameTix.API.Models.UserInfo Ui = new DrameTix.Tool.SerializerReverse().Json<DrameTix.API.Models.UserInfo>(json);
                returnUserIntf.UserInfo = Ui;
                return returnUserIntf;
            }
            catch (Exception ex)
            {
                returnUserIntf.ErrorCode = -1;
                returnUserIntf.ErrorMsg = "调取接口【GetUserInfoByQR】出错。错误信息：" + ex.Message;
                return returnUserIntf;
            }
        }

        /// <summary>
        /// 实名认证
        /// </summary>
        /// <param name="UserName">真实姓名</param>
        /// <param name="Sex">性别</param>
        /// <param name="BirthDate">生日</param>
        /// <param name="Phone">手机号码</param>
        /// <returns>
        /// 用户参数类的实例对象
        /// </returns>
        public ReturnValue UserRegister(string UserName, string Sex, string BirthDate, string Phone)
        {
            // ErrorCode starts at 0 and only the failure and exception paths change it to -1.
            ReturnValue returnUserIntf = new ReturnValue();
            returnUserIntf.ErrorCode = 0;
            try
            {
                _hr.MethodName = "User/UserRegister";

                // All four values are sent as strings. BirthDate is passed on unparsed, so its
                // format is whatever the service accepts.
                _hr.Params["UserName"] = UserName;
                _hr.Params["Sex"] = Sex;
                _hr.Params["BirthDate"] = BirthDate;
                _hr.Params["Phone"] = Phone;
                string json = _hr.Response();

                if (json.IndexOf("failure") == 0)
                {
                    returnUserIntf.ErrorCode = -1;
                    returnUserIntf.ErrorMsg = json.Substring(8);
                }
                else
                {
                    // On success the raw response text is returned without parsing, so callers
                    // read the result from Returns as a string.
                    returnUserIntf.Returns = json;
                }
                return returnUserIntf;
            }
            catch (Exception ex)
            {
                returnUserIntf.ErrorCode = -1;
                returnUserIntf.ErrorMsg = "调取接口【UserRegister】出错。错误信息：" + ex.Message;
                return returnUserIntf;
            }
        }

        /// <summary>
        /// 获取医生可出诊信息
        /// </summary>
        /// <param name="userCode">用户代码</param>
        /// <returns>医院列表类的实例对象</returns>
        public ReturnValue GetOuRegHosInfo(string userCode, string regtime)
        {
            // Starts as an empty list, so Returns holds a non-null list even when the service
            // reports failure.
            List<DrameTix.API.Models.OuHosInfo> hosInfo = new List<DrameTix.API.Models.OuHosInfo>();
            ReturnValue returnInfo = new ReturnValue();
            try
            {
                _hr.MethodName = "Reg/GetOuRegHosInfo";
                _hr.Params["UserCode"] = userCode;
                // The key is sent in lower case as "regtime", unlike "UserCode" above. Each key is
                // sent exactly as written.
                _hr.Params["regtime"] = regtime;
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    hosInfo = new DrameTix.Tool.SerializerReverse().Json<List<DrameTix.API.Models.OuHosInfo>>(json);
                // Set on both branches: the parsed list on success, or the initial empty list on
                // failure.
                returnInfo.Returns = hosInfo;
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【GetOuRegHosInfo】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }

        /// <summary>
        /// 邀请加入会诊
        /// </summary>
        /// <param name="ChairCode">主持医生</param>
        /// <param name="GeneralCode">邀请医生</param>
        /// <param name="GroupID">群组ID</param>
        /// <param name="Name">治疗师</param>
        /// <returns>返回值</returns>
        public ReturnValue InviteHdvide(string ChairCode, string GeneralCode, string GroupID, string Name)
        {
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                // Sends the four values under the same names as the parameters, and passes back
                // the raw response as Returns on success.
                _hr.MethodName = "User/InviteHdvide";
                _hr.Params["ChairCode"] = ChairCode;
                _hr.Params["GeneralCode"] = GeneralCode;
                _hr.Params["GroupID"] = GroupID;
                _hr.Params["Name"] = Name;
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                {
                    returnInfo.Returns = json;
                }
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【InviteHdvide】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }

        /// <summary>
        /// 医生注册账号
        /// </summary>
        public ReturnValue DoctRegister(string Code, string UName, string BirtDate, string sex, string City, string Email, string Introduce, string Password, byte[] Img, bool IsEnable, int LsRole = 1)
        {
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                // Text fields go into Params, while the image bytes go into FileStream below.
                _hr.MethodName = "User/DoctRegister";
                _hr.Params["Code"] = Code;
                _hr.Params["UName"] = UName;
                _hr.Params["BirtDate"] = BirtDate;
                _hr.Params["sex"] = sex;
                _hr.Params["City"] = City;
                _hr.Params["Email"] = Email;
                _hr.Params["Introduce"] = Introduce;
                // Img is stored even when null, so a key named "Img" is always set for this
                // request.
                _hr.FileStream["Img"] = Img;
                _hr.Params["Password"] = Password;
                // The bool is sent as "1" for true and "0" for false.
                _hr.Params["IsEnable"] = IsEnable==true?"1":"0";
                // With the default LsRole of 1, the value sent is "1".
                _hr.Params["LsRole"] = LsRole.ToString();
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                {
                    returnInfo.Returns = json;
                }
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【DoctRegister】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }

        /// <summary>
        /// 短信
        /// </summary>
        public bool SendSms(string Code, string Mess)
        {
            // Starts false, so both the exception path and a "failure" response return false.
            bool result = false;
            try
            {
                _hr.MethodName = "User/SendSms";
                _hr.Params["Code"] = Code;
                _hr.Params["Mess"] = Mess;
                string json = _hr.Response();
                // Any response that does not start with "failure" counts as success, including an
                // empty string.
                if (json.IndexOf("failure") != 0)
                {
                    result = true;
                }
                return result;
            }
            catch
            {
                return result;
            }
        }

        /// <summary>
        /// Returns an empty list when the service reports failure, or the parsed messages
        /// otherwise.
        /// </summary>
        public List<DrameTix.API.Models.OfflineMess> GetOfflinemess(string UserCode)
        {
            List<DrameTix.API.Models.OfflineMess> result = new List<DrameTix.API.Models.OfflineMess>();
            try
            {
                _hr.MethodName = "User/GetOfflinemess";
                _hr.Params["UserCode"] = UserCode;
                string json = _hr.Response();
                if (json.IndexOf("failure") != 0)
                    result = new DrameTix.Tool.SerializerReverse().Json<List<DrameTix.API.Models.OfflineMess>>(json);
                return result;
            }
            catch (Exception e)
            {
                // Unlike the other list methods, exceptions from the request or the parsing go
                // back to the caller instead of producing an empty list.
                throw e;
            }
        }

        /// <summary>
        /// 根据条件获取预约信息
        /// </summary>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="DocCode">医生代码</param>
        /// <param name="PatCode">病人代码</param>
        /// <returns>返回值或错误信息</returns>
        public List<DrameTix.API.Models.OuHosAllInfo> GetRegInfoByCondition(string StartTime, string EndTime, string DocCode, string PatCode)
        {
            // The empty list is what callers receive on a failure response and on any exception,
            // so an empty result does not tell "no records" apart from an error.
            List<DrameTix.API.Models.OuHosAllInfo> result = new List<DrameTix.API.Models.OuHosAllInfo>();
            try
            {
                _hr.MethodName = "Reg/GetRegInfoByCondition";
                _hr.Params["StartTime"] = StartTime;
                _hr.Params["EndTime"] = EndTime;
                _hr.Params["DocCode"] = DocCode;
                // DocCode and PatCode are both sent as given. The shown code does not check which
                // ones are set or whether StartTime and EndTime are valid.
                _hr.Params["PatCode"] = PatCode;
                string json = _hr.Response();
                if (json.IndexOf("failure") != 0)
                    result = new DrameTix.Tool.SerializerReverse().Json<List<DrameTix.API.Models.OuHosAllInfo>>(json);
                return result;
            }
            catch
            {
                return result;
            }
        }

        /// <summary>
        /// 取消预约
        /// </summary>
        /// <param name="RID">预约编号</param>
        /// <returns>返回影响行数或错误信息</returns>
        public ReturnValue CancelReservation(int RID)
        {
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                _hr.MethodName = "Reg/CancelReservation";
                // The int id is sent in its decimal string form, e.g. 42 becomes "42".
                _hr.Params["RID"] = RID.ToString();
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    returnInfo.Returns = json;
                // On success Returns holds the raw response text. The doc comment describes it as
                // the affected row count or an error message.
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【CancelReservation】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }

        /// <summary>
        /// 发送离线消息
        /// </summary>
        /// <param name="RevCode">接收者代码</param>
        /// <param name="RevType">接收者类型</param>
        /// <param name="UserCode">发送者代码</param>
        /// <param name="UserType">发送者类型</param>
        /// <param name="Mess">消息</param>
        /// <param name="Name">发送者姓名</param>
        /// <param name="MsgType">消息类型(text,image,voice,video...)</param>
        /// <returns>返回成功或错误信息</returns>
        public bool SendOffMess(string RevCode, string RevType, string UserCode, string UserType, string Mess, string Name, string MsgType, byte[] chatContent)
        {
            try
            {
                // Builds a single request from seven text fields, plus optional content bytes for
                // non-text messages.
                _hr.MethodName = "User/SendOffMess";
                _hr.Params["RevCode"] = RevCode;
                _hr.Params["RevType"] = RevType;
                _hr.Params["UserCode"] = UserCode;
                _hr.Params["UserType"] = UserType;
                _hr.Params["Mess"] = Mess;
                _hr.Params["Name"] = Name;
                _hr.Params["MsgType"] = MsgType;                
                // The content bytes are added only for non-"text" message types, and only when
                // chatContent is not null. Text messages rely on Mess alone.
                if (MsgType!= "text")
                {
                    if(chatContent!=null)
                    _hr.FileStream["chatContent"] = chatContent;
                }
                // Any response that does not start with "failure" means true, so the caller only
                // learns whether the service reported failure.
                string json = _hr.Response();
                if (json.IndexOf("failure") != 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                // Exceptions from the request also give false, so the caller cannot tell a network
                // error from a service-reported failure.
                return false;
            }
        }

        /// <summary>
        /// 获取聊天消息列表
        /// </summary>
        /// <param name="UserCode">账户代码</param>
        /// <param name="Startime">起始时间</param>
        public List<DrameTix.API.Models.OfflineMess> GetChatlist(string UserCode, string Startime)
        {
            List<DrameTix.API.Models.OfflineMess> result = new List<DrameTix.API.Models.OfflineMess>();
            try
            {
                // Fetches messages from Startime onward for this user. The result uses the same
                // OfflineMess model as the offline-message list.
                _hr.MethodName = "User/GetChatlist";
                _hr.Params["UserCode"] = UserCode;
                _hr.Params["Startime"] = Startime;
                string json = _hr.Response();
                // Parsed only when the response does not start with "failure". Otherwise the empty
                // list is returned.
                if (json.IndexOf("failure") != 0)
                    result = new DrameTix.Tool.SerializerReverse().Json<List<DrameTix.API.Models.OfflineMess>>(json);
                return result;
            }
            catch
            {
                return result;
            }
        }
        /// <summary>
        /// 获取聊天信息
        /// </summary>
        /// <param name="UserCode">用户代码</param>
        /// <param name="RecCode">接收者代码</param>
        /// <param name="Startime">时间</param>
        /// <param name="UserType">用户类型</param>
        /// <param name="RecType">接收者类型</param>
        public List<DrameTix.API.Models.OfflineMess> GetChats(string UserCode, string RecCode, string Startime, string Endtime, string UserType, string RecType)
        {
            // The empty list is returned on failure and on any exception. Endtime is sent even
            // though the doc comment above does not describe it.
            List<DrameTix.API.Models.OfflineMess> result = new List<DrameTix.API.Models.OfflineMess>();
            try
            {
                _hr.MethodName = "User/GetChats";
                _hr.Params["UserCode"] = UserCode;
                _hr.Params["RecCode"] = RecCode;
                // Each parameter maps to a key of the same name. The key spellings "Startime" and
                // "Endtime" must match what the service expects.
                _hr.Params["Startime"] = Startime;
                _hr.Params["Endtime"] = Endtime;
                _hr.Params["UserType"] = UserType;
                _hr.Params["RecType"] = RecType;

                string json = _hr.Response();
                if (json.IndexOf("failure") != 0)
                    result = new DrameTix.Tool.SerializerReverse().Json<List<DrameTix.API.Models.OfflineMess>>(json);
                return result;
            }
            catch
            {
                return result;
            }
        }

        /// <summary>
        /// 阅读离线消息
        /// </summary>
        /// <param name="MId">Offmess 表ID</param>
        /// <returns>返回成功或错误信息</returns>
        public bool ReadOffmess(string MId)
        {
            try
            {
                // Marks a single stored message, identified by MId, as read.
                _hr.MethodName = "User/ReadOffmess";
                _hr.Params["MId"] = MId;
                string json = _hr.Response();
                // True for any response not starting with "failure". False on failure and on
                // exceptions.
                if (json.IndexOf("failure") != 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 全部阅读离线消息
        /// </summary>
        /// <param name="UserCode">用代码户</param>
        /// <param name="RevCode">发送者代码</param>
        /// <param name="RevType">发送者类型</param>
        public bool ReadAllOffmess(string UserCode, string RevCode, string RevType)
        {
            try
            {
                // Marks as read all messages for UserCode from the given counterpart and type, in
                // one request.
                _hr.MethodName = "User/ReadAllOffmess";
                _hr.Params["UserCode"] = UserCode;
                _hr.Params["RevCode"] = RevCode;
                _hr.Params["RevType"] = RevType;
                string json = _hr.Response();
                if (json.IndexOf("failure") != 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取签到用户名单
        /// </summary>
        public List<DrameTix.API.Models.OfflineMess> GetOnLineList(string Type)
        {
            List<DrameTix.API.Models.OfflineMess> result = new List<DrameTix.API.Models.OfflineMess>();
            try
            {
                // The result is parsed into the OfflineMess model even though the summary
                // describes it as a sign-in user list.
                _hr.MethodName = "User/GetOnLineList";
                _hr.Params["Type"] = Type;
                string json = _hr.Response();
                // Parsing errors fall into the catch, which returns the empty list.
                if (json.IndexOf("failure") != 0)
                    result = new DrameTix.Tool.SerializerReverse().Json<List<DrameTix.API.Models.OfflineMess>>(json);
                return result;
            }
            catch
            {
                return result;
            }
        }

        /// <summary>
        /// 发送短信通知
        /// </summary>
        /// <param name="usercode">用户名</param>
        /// <param name="msg">短信内容</param>
        /// <param name="IsYzm">短信模板（0为默认短信通知模板，1为验证短信模板）</param>
        public bool NoticeTosms(string usercode, string msg, string IsYzm = "0")
        {
            // Starts false, so only a response that does not start with "failure" makes it true.
            bool result = false;
            try
            {
                _hr.MethodName = "Notice/NoticeTosms";
                _hr.Params["usercode"] = usercode;
                _hr.Params["msg"] = msg;
                // With the default "0" the default notice template is used. "1" selects the
                // verification template, per the parameter doc.
                _hr.Params["IsYzm"] = IsYzm;
                string json = _hr.Response();
                if (json.IndexOf("failure") != 0)
                {
                    result = true;
                }
                return result;
            }
            catch
            {
                return result;
            }
        }

        /// <summary>
        /// 推送微信消息
        /// </summary>
        /// <param name="usercode">用户名</param>
        /// <param name="msg">信息内容</param>
        public ReturnValue NoticeToWx(string usercode, string msg)
        {
            // Same ReturnValue pattern: ErrorCode 0 with the raw response in Returns, or -1 with
            // an error message.
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                _hr.MethodName = "Notice/NoticeToWx";
                _hr.Params["usercode"] = usercode;
                _hr.Params["msg"] = msg;
                string json = _hr.Response();
                // A failure response gives ErrorCode -1 with the text after the first 8
                // characters.
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    returnInfo.Returns = json;
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【CancelReservation】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }
        /// <summary>
        /// 返回短信纯数字通知信息
        /// </summary>
        public ReturnValue EnableSmgNum()
        {
            // No Params are set for this endpoint, so the request carries only whatever keys
            // remain on the shared _hr from earlier calls.
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                // On success the raw response string is returned as is, without removing any
                // prefix.
                _hr.MethodName = "Notice/EnableSmgNum";
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    returnInfo.Returns = json;
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【EnableSmgNum】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }

        /// <summary>
        /// 返回短信纯数字通知信息
        /// </summary>
        public ReturnValue EnableSmgNumAndSign()
        {
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                // Sends "v" = "3" with the request, which selects the branch below that strips a
                // "success" prefix.
                _hr.MethodName = "Notice/EnableSmgNumAndSign";
                _hr.Params["v"] = "3";
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else if (_hr.Params["v"] == "3")
                {
                    // Success must be signalled by "success" at index 0. Any other non-failure
                    // text is treated as an error here.
                    if(json.IndexOf("success") == 0)
                    {
                        // "success" has 7 characters, so Substring(8) also skips one separator,
                        // e.g. "success:123456" gives "123456".
                        returnInfo.Returns = json.Substring(8);
                    }
                    else
                    {
                        returnInfo.ErrorCode = -1;
                        // A response that starts with neither "failure" nor "success" gets this
                        // fixed message, not the server's text.
                        returnInfo.ErrorMsg = "失败";
                    }
                }
                else
                    returnInfo.Returns = json;
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【EnableSmgNum】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }
        /// <summary>
        ///获取带参数二维码的图文连接
        /// </summary>
        /// <param name="usercode">用户代码</param>
        /// <param name="second">二维码过期时间</param>
        public ReturnValue TempQRcode(string usercode, int second = 604800)
        {
            // The default of 604800 seconds is 7 × 24 × 3600, that is seven days.
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                _hr.MethodName = "Wx/TempQRcode";
                _hr.Params["usercode"] = usercode;
                // The expiry is sent as a decimal string, e.g. "604800".
                _hr.Params["second"] = second.ToString();
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    returnInfo.Returns = json;
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【TempQRcode】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }
        /// <summary>
        /// 打开某微信功能服务
        /// </summary>
        /// <param name="type">数字代表服务编号</param>
        public ReturnValue OpenWxGzh(int type)
        {
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                _hr.MethodName = "Wx/OpenWxGzh";
                // The service number is sent as its decimal string, e.g. 2 becomes "2".
                _hr.Params["type"] = type.ToString();
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    returnInfo.Returns = json;
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【OpenWxGzh】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }
        /// <summary>
        /// 网站注册
        /// </summary>
        /// <param name="hospitalname">医院名称</param>
        /// <param name="apiurl">API连接</param>
        /// <param name="sysid">机构紧急编号</param>
        /// <param name="type">门诊推送类型</param>
        public ReturnValue RegistereWeb(string hospitalname, string apiurl, string sysid, int type)
        {
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                // This overload, which takes a type, calls "Registere/Web2". The three-argument
                // overload below calls "Registere/Web".
                _hr.MethodName = "Registere/Web2";

                _hr.Params["hospitalname"] = hospitalname;
                _hr.Params["apiurl"] = apiurl;
                _hr.Params["sysid"] = sysid;
                // The push type is sent as a decimal string next to the three registration fields.
                _hr.Params["type"] = type.ToString();
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    returnInfo.Returns = json;
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【Registere/Web2】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }
        /// <summary>
        /// 网站注册
        /// </summary>
        /// <param name="hospitalname">医院名称</param>
        /// <param name="apiurl">API连接</param>
        /// <param name="sysid">机构紧急编号</param>
        public ReturnValue RegistereWeb(string hospitalname, string apiurl, string sysid)
        {
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                // Sends only hospitalname, apiurl and sysid. A "type" written by an earlier call
                // stays in the shared Params, because nothing here removes it.
                _hr.MethodName = "Registere/Web";
                _hr.Params["hospitalname"] = hospitalname;
                _hr.Params["apiurl"] = apiurl;
                _hr.Params["sysid"] = sysid;
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    returnInfo.Returns = json;
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【Registere/Web】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }
        /// <summary>
        /// 获取自动登录的连接
        /// </summary>
        public ReturnValue GetAutoLoginUrl(string usercode, string url = "/Slider/Index", string type = "1")
        {
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                // With the defaults, the request carries url "/Slider/Index" and type "1" together
                // with the user code.
                _hr.MethodName = "AutoLogin/index";
                _hr.Params["usercode"] = usercode;
                _hr.Params["url"] = url;
                _hr.Params["type"] = type;
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    returnInfo.Returns = json;
                // On success Returns holds the raw response, which per the summary is the
                // auto-login link.
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【AutoLogin/index】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }

        /// <summary>
        ///获取永久二维码
        /// </summary>
        /// <param name="isimg">是否图片 0链接 1图片 默认0</param>
        public ReturnValue PermanentQRcode(string isimg = "0")
        {
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                // isimg is sent as given: "0" asks for a link and "1" for an image, per the
                // parameter doc.
                _hr.MethodName = "wx/PermanentQRcode";
                _hr.Params["isimg"] = isimg;
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    returnInfo.Returns = json;
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【wx/PermanentQRcode】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }
        /// <summary>
        /// 检查微信是否绑定
        /// </summary>
        /// <param name="usercode">用户代码</param>
        public ReturnValue WxIsBinding(string usercode)
        {
            ReturnValue returnInfo = new ReturnValue();
            returnInfo.ErrorCode = 0;
            try
            {
                // The result is the raw response string. Interpreting the binding state is left to
                // the caller.
                _hr.MethodName = "wx/WxIsBinding";
                _hr.Params["usercode"] = usercode;
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                    returnInfo.Returns = json;
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                returnInfo.ErrorMsg = "调取接口【wx/WxIsBinding】出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }

        /// <summary>
        /// 医生评价服务
        /// </summary>
        /// <param name="regid">挂号单ID</param>
        /// <param name="usercode">患者二维码</param>
        /// <param name="regTime">挂号开始时间</param>
        /// <param name="byScoring">医生评价分数，排队叫号环节</param>
        public ReturnValue Evaluation(string regid, string usercode, string regTime, string byScoring)
        {
            // ErrorCode is not preset here. Each branch below sets it explicitly.
            ReturnValue returnInfo = new ReturnValue();
            try
            {
                _hr.MethodName = "Feedback/Evaluation";
                _hr.Params["regid"] = regid;
                _hr.Params["usercode"] = usercode;
                _hr.Params["regTime"] = regTime;
                // The score is sent as a string together with the registration id, user code and
                // registration time.
                _hr.Params["byScoring"] = byScoring;
                string json = _hr.Response();
                if (json.IndexOf("failure") == 0)
                {
                    returnInfo.ErrorCode = -1;
                    returnInfo.ErrorMsg = json.Substring(8);
                }
                else
                {
                    // Like EnableSmgNumAndSign, success requires "success" at index 0. Other
                    // non-failure text becomes a generic error.
                    if (json.IndexOf("success") == 0)
                    {
                        returnInfo.ErrorCode = 0;
                        // Drops "success" and one separator character, e.g. "success:5" gives "5".
                        returnInfo.Returns = json.Substring(8);
                    }
                    else
                    {
                        returnInfo.ErrorCode = -1;
                        returnInfo.ErrorMsg = "调取接口出错";
                    }
                }
                return returnInfo;
            }
            catch (Exception ex)
            {
                returnInfo.ErrorCode = -1;
                // Unlike the other methods, the message does not name the endpoint.
                returnInfo.ErrorMsg = "调取接口出错。错误信息：" + ex.Message;
                return returnInfo;
            }
        }
    }
}
