// 代替网站平台的 Web API 服务端（070 AlneDor.WebInterface 调用的外部服务器）：平台保存的数据。
using System;
using System.Collections.Generic;

namespace DrameTix.WebApi
{
    /// <summary>
    /// 平台数据：用户（患者与医生）、预约、消息、博客、随访、病历等
    /// </summary>
    public class WebApiData
    {
        public List<WebUser> Users = new List<WebUser>();
        public List<WebBooking> Bookings = new List<WebBooking>();
        public List<WebMessage> Messages = new List<WebMessage>();
        public List<WebBlog> Blogs = new List<WebBlog>();
        public List<WebBlogThread> Threads = new List<WebBlogThread>();
        public List<WebFollow> Follows = new List<WebFollow>();
        public List<WebEmr> Emrs = new List<WebEmr>();
        public List<WebNotice> Notices = new List<WebNotice>();
        public List<WebTicket> Tickets = new List<WebTicket>();
        /// <summary>
        /// 号源由微信预约统一管理的医生与院区（"医生ID,院区ID"）
        /// </summary>
        public List<string> WxManagedClinics = new List<string>();
        /// <summary>
        /// 短信剩余条数
        /// </summary>
        public int SmsCount = 100;
        public int LastId;
    }

    /// <summary>
    /// 平台用户：患者（LsRole 0）或医生
    /// </summary>
    public class WebUser
    {
        public string UserCode;
        public string Name;
        public string Sex;
        public string Phone;
        public DateTime BirthDate;
        public int LsRole;
        /// <summary>
        /// 已绑定微信
        /// </summary>
        public bool WxBound;
        /// <summary>
        /// 已签到（在线）
        /// </summary>
        public bool Online;
    }

    /// <summary>
    /// 患者在平台上的预约
    /// </summary>
    public class WebBooking
    {
        public int Id;
        public string PatCode;
        public string PatName;
        public string Sex;
        public string Age;
        public string Phone;
        public string DocCode;
        public string DocName;
        public string Department;
        public DateTime RegTime;
        public string RegTimeSpan;
        public int TimeSpanId;
    }

    /// <summary>
    /// 离线消息（聊天）
    /// </summary>
    public class WebMessage
    {
        public int MID;
        public string UserCode;
        public string UserType;
        public string RevCode;
        public string RevType;
        public string Name;
        public string Content;
        public string MsgType;
        public byte[] OtherMess;
        public DateTime SendTime;
        public bool IsRead;
    }

    public class WebBlog
    {
        public int ID;
        public string DocCode;
        public string Title;
        public string Content;
        public DateTime OperTime;
    }

    /// <summary>
    /// 博客评论；SeedId 为所回复的评论（0 为直接评论博客）
    /// </summary>
    public class WebBlogThread
    {
        public int Id;
        public int BlogId;
        public int SeedId;
        public string UserCode;
        public string Name;
        public string Content;
        public DateTime OperTime;
    }

    /// <summary>
    /// 复诊（随访）计划，WPFId 为诊所端的记录ID
    /// </summary>
    public class WebFollow
    {
        public int WPFId;
        public string DocCode;
        public string PatCode;
        public DateTime PlanTime;
        public string Content;
        public int Type;
        public int Isfeedback;
        public int Noticetype;
    }

    /// <summary>
    /// 上传的病历
    /// </summary>
    public class WebEmr
    {
        public string Emrcode;
        public string Emrtime;
        public string Data;
        public string OperCode;
        public string PatCode;
        public int TemplateId;
        public string FileList;
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
    }

    /// <summary>
    /// 发出的短信与微信通知
    /// </summary>
    public class WebNotice
    {
        public string Way;
        public string To;
        public string Msg;
        public string IsYzm;
        public DateTime Time;
    }

    /// <summary>
    /// 二维码票据（临时二维码）
    /// </summary>
    public class WebTicket
    {
        public string Ticket;
        public string UserCode;
        public DateTime Expire;
    }
}
