using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlneDor.Config.Common;
using AlneDor.Model.Parameter;
using AlneDor.WebInterface;
using DrameTix.API.Models;
using DrameTix.WebApi;
using Newtonsoft.Json;
using Xunit;

namespace AlneDor.Tests.Interfaces
{
    /// <summary>
    /// 网站平台接口（070）：经其自身调用访问本机的平台替代服务，地址取系统参数 WebIntfHost/WebIntfPort
    /// </summary>
    [Collection("Bridge")]
    public class WebInterfaceTests : IClassFixture<WebApiFixture>
    {
        readonly WebApiFixture api;
        readonly UserInterface users = new UserInterface();

        public WebInterfaceTests(WebApiFixture api)
        {
            this.api = api;
        }

        string NewPatient(string name)
        {
            ReturnValue rv = users.UserRegister(name, "F", "1990-01-02", "139" + new Random().Next(10000000, 99999999));
            Assert.Equal(0, rv.ErrorCode);
            return rv.Returns.ToString();
        }

        WebApiData Stored()
        {
            return JsonConvert.DeserializeObject<WebApiData>(File.ReadAllText(api.DataFile));
        }

        [Fact]
        public void ARegisteredPatientIsReadBack()
        {
            string phone = "137" + new Random().Next(10000000, 99999999);
            string code = users.UserRegister("张三", "F", "1990-01-02", phone).Returns.ToString();

            ReturnUserIntf info = users.GetUserInfo(code);
            Assert.Equal(0, info.ErrorCode);
            Assert.Equal("张三", info.UserInfo.Name);
            Assert.Equal(phone, info.UserInfo.Phone);
            Assert.Equal("F", info.UserInfo.Sex);
            Assert.Equal(new DateTime(1990, 1, 2), info.UserInfo.BirthDate.Date);
        }

        [Fact]
        public void ARequestSentTwiceKeepsItsAddressAndGivesTheHeaderAskedFor()
        {
            var request = new HttpRequest("User/GetUserinfo");
            request.Params["userCode"] = "P001";
            string address = request.url;
            Assert.Contains("李四", request.Response());
            Assert.Contains("李四", request.Response());
            Assert.Equal(address + "?userCode=P001", request.url);

            Assert.Equal("text/plain; charset=utf-8", request.GetHeadres("Content-Type"));
            Assert.Null(request.GetHeadres("Error"));
        }

        [Fact]
        public void AnUnknownUserIsAnError()
        {
            ReturnUserIntf info = users.GetUserInfo("nobody");
            Assert.Equal(-1, info.ErrorCode);
            Assert.Equal("用户不存在", info.ErrorMsg);
        }

        [Fact]
        public void ThePatientsTemporaryQRCodeFindsThePatient()
        {
            ReturnValue qr = users.TempQRcode("P001", 60);
            Assert.Equal(0, qr.ErrorCode);
            Assert.True(Stored().Tickets.Last().Expire > DateTime.Now.AddSeconds(30));
            // 病人全部信息把整条链接做成二维码，患者建档扫到的也是整条链接
            Assert.Equal("李四", users.GetUserInfoByQR(qr.Returns.ToString()).UserInfo.Name);
            Assert.Equal(-1, users.GetUserInfoByQR("unknown").ErrorCode);
            // 挂号扫码失败时提示平台所答的原因
            Assert.Equal("二维码无效或已过期", users.GetUserInfoByQR("unknown").ErrorMsg);
        }

        [Fact]
        public void APlatformBookingIsFoundAndCancelledOnce()
        {
            string day = api.BookingDay.ToShortDateString();
            OuHosAllInfo booking = users.GetRegInfoByCondition(day, day, "D001", "").Single(b => b.Id == 501);
            Assert.Equal("李四", booking.PatName);
            Assert.Equal(api.BookingDay.AddHours(9), booking.RegTime);
            // 预约日历按日期段查
            Assert.Contains(users.GetRegInfoByCondition(api.BookingDay.AddDays(-1).ToShortDateString(), api.BookingDay.AddDays(1).ToShortDateString(), "D001", ""), b => b.Id == 501);
            // 预约日历按病人查时只列该病人的预约
            Assert.DoesNotContain(users.GetRegInfoByCondition(day, day, "D001", "P999"), b => b.Id == 501);
            var slots = (List<OuHosInfo>)users.GetOuRegHosInfo("P001", day).Returns;
            Assert.Equal(3, slots.Single().TimeSpanId);

            Assert.Equal(0, users.CancelReservation(501).ErrorCode);
            // 取消失败时提示平台所答的原因
            ReturnValue again = users.CancelReservation(501);
            Assert.Equal(-1, again.ErrorCode);
            Assert.Equal("预约不存在", again.ErrorMsg);
        }

        [Fact]
        public void ABlogIsPostedModifiedRepliedToAndDeleted()
        {
            var blogs = new BlogInterface();
            Assert.Equal(0, blogs.SaveBlogContent("D002", "拔牙后注意", "24小时内不要漱口").ErrorCode);
            BlogInfo blog = ((List<BlogInfo>)blogs.GetBlogList("D002", "1", "20").Returns).Single();
            Assert.Equal("拔牙后注意", blog.Title);
            Assert.Equal(0, blogs.ModifyBlog(blog.ID, "24小时内不要刷牙漱口", "拔牙后须知").ErrorCode);
            Assert.Equal("拔牙后须知", ((List<BlogInfo>)blogs.GetBlogList("D002", "1", "20").Returns).Single().Title);
            // 我的博客按一页 20 篇列出医生的博客
            Assert.Equal(0, blogs.SaveBlogContent("D002", "补牙后注意", "两小时内不要进食").ErrorCode);
            List<BlogInfo> page = (List<BlogInfo>)blogs.GetBlogList("D002", "1", "20").Returns;
            Assert.Equal(2, page.Count);
            Assert.Equal(0, blogs.DelBlog(page.Single(b => b.ID != blog.ID).ID).ErrorCode);

            Assert.Equal(0, blogs.ReplyComments(0, blog.ID, "P001", "谢谢医生").ErrorCode);
            BlogThread first = ((List<BlogThread>)blogs.GetBlogThread(blog.ID.ToString()).Returns).Single();
            Assert.Equal("李四", first.Name);
            Assert.Equal(0, blogs.ReplyComments(first.Id, blog.ID, "D001", "不客气").ErrorCode);
            Assert.Equal(first.Id, ((List<BlogThread>)blogs.GetBlogThread(blog.ID.ToString()).Returns).Last().SeedId);

            Assert.Equal(0, blogs.DelBlog(blog.ID).ErrorCode);
            Assert.Empty((List<BlogInfo>)blogs.GetBlogList("D002", "1", "20").Returns);
            Assert.Equal(-1, blogs.DelBlog(blog.ID).ErrorCode);
        }

        [Fact]
        public void AFollowUpPlanIsUploadedAndDeleted()
        {
            var cases = new CaseInterface();
            string patient = NewPatient("随访甲");
            DateTime planTime = DateTime.Today.AddDays(7).AddHours(15);
            Assert.Equal(0, cases.AddFollow("D001", planTime, "复查", 1, patient, 0, 9001, 1).ErrorCode);
            WebFollow plan = Stored().Follows.Single(f => f.WPFId == 9001);
            Assert.Equal(planTime, plan.PlanTime);
            Assert.Equal(1, plan.Type);
            Assert.Equal(0, plan.Isfeedback);
            Assert.Equal(-1, cases.AddFollow("D001", DateTime.Today, "复查", 1, "nobody", 0, 9002, 1).ErrorCode);

            Assert.Equal(0, cases.DeleteFollow(9001).ErrorCode);
            Assert.Equal(-1, cases.DeleteFollow(9001).ErrorCode);
        }

        [Fact]
        public void ACaseHistoryIsUploadedWithItsImage()
        {
            string image = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
            string patient = NewPatient("病历甲");

            ReturnValue rv = new CaseInterface().UploadEmr("[{\"主诉\":\"牙痛\"}]", "D001", patient, 2, "2024-05-06", "E1",
                new Dictionary<string, string> { { "img1", image } }, "img1.jpg");
            File.Delete(image);

            Assert.Equal(0, rv.ErrorCode);
            Assert.Contains("\"img1\"", File.ReadAllText(api.DataFile));
            Assert.Equal(patient, Stored().Emrs.Single(e => e.Emrcode == "E1").PatCode);
            Assert.Equal("2024-05-06", Stored().Emrs.Single(e => e.Emrcode == "E1").Emrtime);
        }

        [Fact]
        public void AnOfflineMessageReachesItsReceiverUntilRead()
        {
            string receiver = NewPatient("消息甲");
            Assert.True(users.SendOffMess(receiver, "pat", "D001", "doc", "[图片]", "王医生", "image", new byte[] { 7, 8 }));

            OfflineMess mess = users.GetOfflinemess(receiver).Single();
            Assert.Equal("D001", mess.UserCode);
            Assert.Equal(new byte[] { 7, 8 }, mess.OtherMess);
            Assert.Single(users.GetChats(receiver, "D001", DateTime.Today.ToShortDateString(), DateTime.Now.AddMinutes(1).ToString(), "pat", "doc"));
            Assert.Equal("[图片]", users.GetChatlist(receiver, DateTime.Today.ToShortDateString()).Single().Content);

            Assert.True(users.ReadOffmess(mess.MID.ToString()));
            Assert.Empty(users.GetOfflinemess(receiver));

            // 在线会话打开与某人的对话时把其发来的消息全部标为已读
            Assert.True(users.SendOffMess(receiver, "pat", "D001", "doc", "复查", "王医生", "text", null));
            Assert.True(users.ReadAllOffmess(receiver, "D001", "doc"));
            Assert.Empty(users.GetOfflinemess(receiver));
        }

        [Fact]
        public void TheOnlineListShowsDoctorsWithTheirState()
        {
            List<OfflineMess> online = users.GetOnLineList("doc");
            Assert.Equal("在线", online.Single(u => u.UserCode == "D001").Content);
            Assert.DoesNotContain(online, u => u.UserCode == "P001");
        }

        [Fact]
        public void AClinicsSlotsManagedByWeChatBookingAreKnownPerDoctor()
        {
            Assert.Equal(1, new ClinicInterface().WeiXinPreSubscribAdministrate(5, 1));
            Assert.Equal(0, new ClinicInterface().WeiXinPreSubscribAdministrate(1, 5));
        }

        [Fact]
        public void NoticesUseTheClinicsAccount()
        {
            // 预约短信先查余额，微信通知先查绑定；收费报表的二维码是本院的
            Assert.Equal("5", users.EnableSmgNum().Returns);
            Assert.Equal("0", users.WxIsBinding("P001").Returns);
            Assert.Equal(0, users.NoticeToWx("P001", "李四，您已预约").ErrorCode);
            // 未绑定微信的病人推送失败，群发时记为失败
            Assert.Equal(-1, users.NoticeToWx(NewPatient("通知甲"), "您已预约").ErrorCode);
            Assert.EndsWith("/" + Utils.GetSystemSetting("WebIntfHCode"), users.PermanentQRcode("0").Returns.ToString());
        }
    }
}
