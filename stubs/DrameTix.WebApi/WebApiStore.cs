// 代替网站平台的 Web API 服务端（070 AlneDor.WebInterface 调用的外部服务器）：各接口的处理。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace DrameTix.WebApi
{
    /// <summary>
    /// 平台各接口：按 "控制器/方法" 处理表单，数据存于内存，设了数据文件时每次修改后写入文件。
    /// 成功时答数据（JSON 或文本），失败时答 "failure:原因"。
    /// </summary>
    public class WebApiStore
    {
        readonly string dataFile;
        readonly Dictionary<string, Func<WebForm, string>> methods;
        readonly JsonSerializerSettings replySettings = new JsonSerializerSettings { DateFormatString = "yyyy-MM-ddTHH:mm:ss" };
        WebApiData data = new WebApiData();

        public WebApiStore(string dataFile)
        {
            this.dataFile = string.IsNullOrEmpty(dataFile) ? null : dataFile;
            if (this.dataFile != null && File.Exists(this.dataFile))
                data = JsonConvert.DeserializeObject<WebApiData>(File.ReadAllText(this.dataFile));
            methods = new Dictionary<string, Func<WebForm, string>>(StringComparer.OrdinalIgnoreCase)
            {
                { "User/GetUserinfo", f => UserJson(FindUser(f["userCode"])) },
                { "User/GetUserinfoByQR", GetUserinfoByQR },
                { "User/UserRegister", UserRegister },
                { "User/InviteHdvide", InviteHdvide },
                { "User/SendSms", f => SendSms("sms", f["Code"], f["Mess"], "1") },
                { "User/GetOfflinemess", f => Json(data.Messages.Where(m => m.RevCode == f["UserCode"] && !m.IsRead).Select(Mess)) },
                { "User/SendOffMess", SendOffMess },
                { "User/GetChatlist", GetChatlist },
                { "User/GetChats", GetChats },
                { "User/ReadOffmess", ReadOffmess },
                { "User/ReadAllOffmess", ReadAllOffmess },
                { "User/GetOnLineList", GetOnLineList },
                { "Reg/GetOuRegHosInfo", GetOuRegHosInfo },
                { "Reg/GetRegInfoByCondition", GetRegInfoByCondition },
                { "Reg/CancelReservation", CancelReservation },
                { "Notice/NoticeToWx", NoticeToWx },
                { "Notice/EnableSmgNum", f => data.SmsCount.ToString() },
                { "Wx/TempQRcode", TempQRcode },
                { "Wx/PermanentQRcode", f => f.BaseUrl + "wx/qrcode/" + f.HCode + (f["isimg"] == "1" ? ".png" : string.Empty) },
                { "Wx/WxIsBinding", WxIsBinding },
                { "Blog/AddBolg", AddBlog },
                { "Blog/GetBlogList", GetBlogList },
                { "Blog/DelBlog", DelBlog },
                { "Blog/GetBlogThread", f => Json(data.Threads.Where(t => t.BlogId == f.Int("BlogId")).OrderBy(t => t.Id)) },
                { "Blog/ModifyBlog", ModifyBlog },
                { "Blog/ReplyComments", ReplyComments },
                { "FollowUp/AddFollow", AddFollow },
                { "FollowUp/deleteFollow", DeleteFollow },
                { "Emr/UploadEmr", UploadEmr },
                { "Clinic/WeiXinPreSubscribAdministrate", f => data.WxManagedClinics.Contains(f.Int("DoctorId") + "," + f.Int("LocationId")) ? "1" : "0" },
            };
        }

        /// <summary>
        /// 处理一次调用
        /// </summary>
        public string Handle(string method, WebForm form)
        {
            Func<WebForm, string> handler;
            if (!methods.TryGetValue(method, out handler))
                return "failure:没有接口 " + method;
            lock (this)
            {
                string reply = handler(form);
                if (dataFile != null && !reply.StartsWith("failure"))
                    File.WriteAllText(dataFile, JsonConvert.SerializeObject(data, Formatting.Indented));
                return reply;
            }
        }

        string Json(object value)
        {
            return JsonConvert.SerializeObject(value, replySettings);
        }

        int NextId()
        {
            return ++data.LastId;
        }

        WebUser FindUser(string code)
        {
            return data.Users.FirstOrDefault(u => u.UserCode == code);
        }

        string UserJson(WebUser user)
        {
            if (user == null)
                return "failure:用户不存在";
            return Json(new { user.UserCode, user.Name, user.Sex, user.Phone, BirthDate = user.BirthDate.ToString("yyyy-MM-ddTHH:mm:ss") });
        }

        static object Mess(WebMessage m)
        {
            return new { m.UserCode, m.Name, m.Content, m.MID, degree = m.IsRead ? "1" : "0", SendTime = m.SendTime.ToString("yyyy-MM-ddTHH:mm:ss"), m.MsgType, OtherMess = m.OtherMess == null ? null : m.OtherMess.Select(b => (int)b) };
        }

        #region 用户

        string GetUserinfoByQR(WebForm f)
        {
            // 扫到的是二维码的整条链接（TempQRcode 所答），流水号为其最后一段
            string serial = f["QRstr"].Substring(f["QRstr"].LastIndexOf('/') + 1);
            WebTicket ticket = data.Tickets.FirstOrDefault(t => t.Ticket == serial);
            if (ticket == null || ticket.Expire < DateTime.Now)
                return "failure:二维码无效或已过期";
            return UserJson(FindUser(ticket.UserCode));
        }

        /// <summary>
        /// 实名认证：同名同手机号的患者已有账号时答其代码，否则建新账号
        /// </summary>
        string UserRegister(WebForm f)
        {
            if (f["UserName"] == string.Empty || f["Phone"] == string.Empty)
                return "failure:姓名与手机号不能为空";
            WebUser user = data.Users.FirstOrDefault(u => u.LsRole == 0 && u.Name == f["UserName"] && u.Phone == f["Phone"]);
            if (user == null)
            {
                DateTime birth;
                DateTime.TryParse(f["BirthDate"], out birth);
                user = new WebUser { UserCode = "P" + NextId().ToString("D8"), Name = f["UserName"], Sex = f["Sex"], Phone = f["Phone"], BirthDate = birth };
                data.Users.Add(user);
            }
            return user.UserCode;
        }

        /// <summary>
        /// 邀请加入会诊：给被邀请人发一条会诊消息，内容为群组ID
        /// </summary>
        string InviteHdvide(WebForm f)
        {
            var m = new WebMessage { MID = NextId(), UserCode = f["ChairCode"], UserType = "doc", RevCode = f["GeneralCode"], Name = f["Name"], Content = f["GroupID"], MsgType = "hdvide", SendTime = DateTime.Now };
            data.Messages.Add(m);
            return m.MID.ToString();
        }

        string SendOffMess(WebForm f)
        {
            if (f["RevCode"] == string.Empty)
                return "failure:没有接收者";
            var m = new WebMessage
            {
                MID = NextId(), RevCode = f["RevCode"], RevType = f["RevType"], UserCode = f["UserCode"], UserType = f["UserType"], Name = f["Name"],
                Content = f["Mess"], MsgType = f["MsgType"], SendTime = DateTime.Now,
                OtherMess = f.Files.ContainsKey("chatContent") ? f.Files["chatContent"].Value : null
            };
            data.Messages.Add(m);
            return m.MID.ToString();
        }

        /// <summary>
        /// 聊天列表：自起始时间以来与该用户往来的每个联系人的最后一条消息（UserCode 为联系人）
        /// </summary>
        string GetChatlist(WebForm f)
        {
            string me = f["UserCode"];
            DateTime start = DateTime.Parse(f["Startime"]);
            var last = data.Messages.Where(m => m.SendTime >= start && (m.UserCode == me || m.RevCode == me))
                .GroupBy(m => m.UserCode == me ? m.RevCode : m.UserCode)
                .Select(g => g.OrderBy(m => m.SendTime).Last())
                .OrderByDescending(m => m.SendTime);
            return Json(last.Select(m =>
            {
                string other = m.UserCode == me ? m.RevCode : m.UserCode;
                WebUser user = FindUser(other);
                return new { UserCode = other, Name = user == null ? m.Name : user.Name, m.Content, m.MID, degree = m.IsRead ? "1" : "0", SendTime = m.SendTime.ToString("yyyy-MM-ddTHH:mm:ss"), m.MsgType };
            }));
        }

        /// <summary>
        /// 两人在时间段内的消息
        /// </summary>
        string GetChats(WebForm f)
        {
            string me = f["UserCode"], other = f["RecCode"];
            DateTime start = DateTime.Parse(f["Startime"]);
            DateTime end = f["Endtime"] == string.Empty ? DateTime.MaxValue : DateTime.Parse(f["Endtime"]);
            return Json(data.Messages.Where(m => m.SendTime >= start && m.SendTime <= end
                    && ((m.UserCode == me && m.RevCode == other) || (m.UserCode == other && m.RevCode == me)))
                .OrderBy(m => m.SendTime).Select(Mess));
        }

        string ReadOffmess(WebForm f)
        {
            WebMessage m = data.Messages.FirstOrDefault(x => x.MID == f.Int("MId"));
            if (m == null)
                return "failure:消息不存在";
            m.IsRead = true;
            return "1";
        }

        /// <summary>
        /// 把发送者 RevCode 发给 UserCode 的消息全部标为已读，答标记的条数
        /// </summary>
        string ReadAllOffmess(WebForm f)
        {
            var list = data.Messages.Where(m => m.RevCode == f["UserCode"] && m.UserCode == f["RevCode"] && !m.IsRead).ToList();
            list.ForEach(m => m.IsRead = true);
            return list.Count.ToString();
        }

        /// <summary>
        /// 签到名单：医生（Type 为 doc）或患者，Content 为 在线/离线
        /// </summary>
        string GetOnLineList(WebForm f)
        {
            bool doctors = f["Type"] == "doc";
            return Json(data.Users.Where(u => (u.LsRole != 0) == doctors)
                .Select(u => new { u.UserCode, u.Name, Content = u.Online ? "在线" : "离线" }));
        }

        #endregion

        #region 预约

        /// <summary>
        /// 患者某日的预约（医生代码与时段）
        /// </summary>
        string GetOuRegHosInfo(WebForm f)
        {
            DateTime day = DateTime.Parse(f["regtime"]).Date;
            return Json(data.Bookings.Where(b => b.PatCode == f["UserCode"] && b.RegTime.Date == day)
                .Select(b => new { b.DocCode, b.TimeSpanId }));
        }

        /// <summary>
        /// 日期段内的预约，医生与患者代码为空时不限
        /// </summary>
        string GetRegInfoByCondition(WebForm f)
        {
            DateTime start = DateTime.Parse(f["StartTime"]).Date, end = DateTime.Parse(f["EndTime"]).Date.AddDays(1);
            return Json(data.Bookings.Where(b => b.RegTime >= start && b.RegTime < end
                    && (f["DocCode"] == string.Empty || b.DocCode == f["DocCode"])
                    && (f["PatCode"] == string.Empty || b.PatCode == f["PatCode"]))
                .OrderBy(b => b.RegTime)
                .Select(b => new { b.PatName, b.Sex, b.Age, b.RegTime, b.RegTimeSpan, b.Phone, b.Department, b.DocName, b.Id, b.DocCode, b.PatCode }));
        }

        string CancelReservation(WebForm f)
        {
            int count = data.Bookings.RemoveAll(b => b.Id == f.Int("RID"));
            if (count == 0)
                return "failure:预约不存在";
            return count.ToString();
        }

        #endregion

        #region 通知与微信

        /// <summary>
        /// 发短信：用掉一条余额，余额为 0 时失败
        /// </summary>
        string SendSms(string way, string to, string msg, string isYzm)
        {
            if (to == string.Empty)
                return "failure:没有接收号码";
            if (data.SmsCount <= 0)
                return "failure:短信余额不足";
            data.SmsCount--;
            data.Notices.Add(new WebNotice { Way = way, To = to, Msg = msg, IsYzm = isYzm, Time = DateTime.Now });
            return data.SmsCount.ToString();
        }

        /// <summary>
        /// 推送微信消息：只推给已绑定微信的用户
        /// </summary>
        string NoticeToWx(WebForm f)
        {
            WebUser user = FindUser(f["usercode"]);
            if (user == null || !user.WxBound)
                return "failure:用户未绑定微信";
            data.Notices.Add(new WebNotice { Way = "wx", To = user.UserCode, Msg = f["msg"], Time = DateTime.Now });
            return "1";
        }

        /// <summary>
        /// 带参数的临时二维码：答其链接，链接最后一段为二维码流水号
        /// </summary>
        string TempQRcode(WebForm f)
        {
            if (FindUser(f["usercode"]) == null)
                return "failure:用户不存在";
            var ticket = new WebTicket { Ticket = Guid.NewGuid().ToString("N"), UserCode = f["usercode"], Expire = DateTime.Now.AddSeconds(f.Int("second")) };
            data.Tickets.Add(ticket);
            return f.BaseUrl + "wx/qrcode/" + ticket.Ticket;
        }

        /// <summary>
        /// 微信绑定状态："0" 已绑定，"1" 未绑定
        /// </summary>
        string WxIsBinding(WebForm f)
        {
            WebUser user = FindUser(f["usercode"]);
            if (user == null)
                return "failure:用户不存在";
            return user.WxBound ? "0" : "1";
        }

        #endregion

        #region 博客

        string AddBlog(WebForm f)
        {
            if (f["DocCode"].Trim() == string.Empty)
                return "failure:医生代码不能为空";
            if (f["Title"] == string.Empty)
                return "failure:标题不能为空";
            var blog = new WebBlog { ID = NextId(), DocCode = f["DocCode"], Title = f["Title"], Content = f["Content"], OperTime = DateTime.Now };
            data.Blogs.Add(blog);
            return blog.ID.ToString();
        }

        /// <summary>
        /// 医生的博客，新的在前，index 从 1 起
        /// </summary>
        string GetBlogList(WebForm f)
        {
            int index = Math.Max(1, f.Int("index")), size = f.Int("pagesize");
            return Json(data.Blogs.Where(b => b.DocCode == f["DocCode"]).OrderByDescending(b => b.OperTime).ThenByDescending(b => b.ID)
                .Skip((index - 1) * size).Take(size)
                .Select(b => new { b.ID, b.Title, b.Content, b.OperTime }));
        }

        string DelBlog(WebForm f)
        {
            int id = f.Int("BlogId");
            if (data.Blogs.RemoveAll(b => b.ID == id) == 0)
                return "failure:博客不存在";
            data.Threads.RemoveAll(t => t.BlogId == id);
            return "1";
        }

        string ModifyBlog(WebForm f)
        {
            WebBlog blog = data.Blogs.FirstOrDefault(b => b.ID == f.Int("BlogId"));
            if (blog == null)
                return "failure:博客不存在";
            if (f["Title"] == string.Empty)
                return "failure:标题不能为空";
            blog.Title = f["Title"];
            blog.Content = f["Content"];
            return "1";
        }

        /// <summary>
        /// 回复评论：ThreadId 为所回复的评论（0 为评论博客），名称取回复人的用户资料
        /// </summary>
        string ReplyComments(WebForm f)
        {
            int blogId = f.Int("BlogId"), seed = f.Int("ThreadId");
            if (!data.Blogs.Any(b => b.ID == blogId))
                return "failure:博客不存在";
            if (seed != 0 && !data.Threads.Any(t => t.Id == seed && t.BlogId == blogId))
                return "failure:评论不存在";
            WebUser user = FindUser(f["Code"]);
            var thread = new WebBlogThread { Id = NextId(), BlogId = blogId, SeedId = seed, UserCode = f["Code"], Name = user == null ? f["Code"] : user.Name, Content = f["Content"], OperTime = DateTime.Now };
            data.Threads.Add(thread);
            return thread.Id.ToString();
        }

        #endregion

        #region 随访与病历

        /// <summary>
        /// 复诊计划：按诊所端记录ID登记或更新
        /// </summary>
        string AddFollow(WebForm f)
        {
            if (FindUser(f["PatCode"]) == null)
                return "failure:患者不存在";
            WebFollow follow = data.Follows.FirstOrDefault(x => x.WPFId == f.Int("WPFId"));
            if (follow == null)
            {
                follow = new WebFollow { WPFId = f.Int("WPFId") };
                data.Follows.Add(follow);
            }
            follow.DocCode = f["DocCode"];
            follow.PatCode = f["PatCode"];
            follow.PlanTime = DateTime.Parse(f["PlanTime"]);
            follow.Content = f["Content"];
            follow.Type = f.Int("Type");
            follow.Isfeedback = f.Int("Isfeedback");
            follow.Noticetype = f.Int("Noticetype");
            return follow.WPFId.ToString();
        }

        string DeleteFollow(WebForm f)
        {
            if (data.Follows.RemoveAll(x => x.WPFId == f.Int("WPFId")) == 0)
                return "failure:复诊计划不存在";
            return "1";
        }

        /// <summary>
        /// 上传病历：按病历代码登记或替换，连同图片文件
        /// </summary>
        string UploadEmr(WebForm f)
        {
            if (FindUser(f["PatCode"]) == null)
                return "failure:患者不存在";
            data.Emrs.RemoveAll(e => e.Emrcode == f["Emrcode"]);
            var emr = new WebEmr { Emrcode = f["Emrcode"], Emrtime = f["Emrtime"], Data = f["Data"], OperCode = f["OperCode"], PatCode = f["PatCode"], TemplateId = f.Int("TemplateId"), FileList = f["files"] };
            foreach (var file in f.Files)
                emr.Files[file.Key] = file.Value.Value;
            data.Emrs.Add(emr);
            return emr.Files.Count.ToString();
        }

        #endregion
    }
}
