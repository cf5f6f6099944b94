using System;
using System.Linq;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Tests.OuClinic;
using Xunit;

namespace AlneDor.Tests.Main
{
    /// <summary>
    /// 网络预约挂号的处理（FrmDealWebPreReg）与确认（FrmConfirmWebPreReg）：待处理与已处理的列表、确认为预约挂号、拒绝。
    /// 经代理与桥，按视图模型的调用方式（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class WebPreRegTests
    {
        readonly OuClinicScene s = new OuClinicScene();

        OuWebPreReg NewWebPreReg(string webUserCode, DateTime preRegTime)
        {
            var web = new OuWebPreReg { Name = OuClinicScene.Tag("网约"), Sex = "F", Phone = "13900000000", WebUserCode = webUserCode, PreRegTime = preRegTime, Comments = "牙疼", Status = 0 };
            web.ID = DBClientService.Add(web);
            return web;
        }

        static bool IsPending(OuWebPreReg web)
        {
            return DBClientService.GetList<OuWebPreReg>("Status == @0", 0).Any(t => t.ID == web.ID);
        }

        static bool IsHandledOn(OuWebPreReg web, DateTime day)
        {
            return DBClientService.GetList<OuWebPreReg>("Status != @0 and PreRegTime >= @1 and PreRegTime < @2", 0, day, day.AddDays(1)).Any(t => t.ID == web.ID);
        }

        /// <summary>
        /// 确认窗口的保存：病人与预约挂号一起保存，网络预约置为已确认
        /// </summary>
        int Confirm(OuWebPreReg web, BsPatient patient)
        {
            var hosInfo = new OuHosInfo
            {
                Name = patient.Name, Sex = patient.Sex, BookingTel = patient.Mobile, DoctorId = s.Doctor.ID, RegDept = s.Location.ID, OperId = s.Doctor.ID,
                OperTime = DBClientService.GetServerTime(), IsPreReg = true, PRERegTime = web.PreRegTime, RegTime = DateTime.MinValue,
                TimeBegin = web.PreRegTime.ToString("HH:mm"), TimeEnd = web.PreRegTime.AddMinutes(30).ToString("HH:mm"), Comments = web.Comments
            };
            ReturnValue rv = OuPatientBusiness.SaveRegPatient(patient, hosInfo);
            Assert.Equal(0, rv.ErrorCode);
            string[] ids = (string[])rv.Returns;
            web.Status = 1;
            web.MzRegId = Convert.ToInt32(ids[2]);
            Assert.True(DBClientService.Update(web));
            return web.MzRegId;
        }

        [Fact]
        public void AConfirmedWebPreRegistrationBecomesABookingWithTheChosenDoctor()
        {
            DateTime day = DBClientService.GetServerTime().Date.AddDays(2);
            OuWebPreReg web = NewWebPreReg(OuClinicScene.Tag("W"), day.AddHours(10));
            Assert.True(IsPending(web));
            // 没有建档的网络用户：保存时建档
            Assert.Null(DBClientService.Get<BsPatient>("WebUserCode == @0 and IsActive", web.WebUserCode));
            var patient = new BsPatient { Name = web.Name, Sex = web.Sex, Mobile = web.Phone, Phone = web.Phone, WebUserCode = web.WebUserCode, IsActive = true };

            int hosId = Confirm(web, patient);

            var booking = OuClinicDiagnosis.GetPreRegInfoByDoctorIDTime(s.Doctor.ID, day, day.AddDays(1)).Single(t => t.ID == hosId);
            Assert.Equal(day.AddHours(10), booking.PreRegTime);
            Assert.Equal(web.WebUserCode, DBClientService.GetModelByID<BsPatient>(booking.PatID).WebUserCode);
            Assert.False(IsPending(web));
            Assert.True(IsHandledOn(web, day));
        }

        [Fact]
        public void AKnownWebUserIsBookedAsTheExistingPatient()
        {
            DateTime day = DBClientService.GetServerTime().Date.AddDays(3);
            string webUserCode = OuClinicScene.Tag("W");
            s.Patient.WebUserCode = webUserCode;
            Assert.True(DBClientService.Update(s.Patient));
            OuWebPreReg web = NewWebPreReg(webUserCode, day.AddHours(9));

            BsPatient patient = DBClientService.Get<BsPatient>("WebUserCode == @0 and IsActive", webUserCode);
            int hosId = Confirm(web, patient);

            OuHosInfo booked = DBClientService.GetModelByID<OuHosInfo>(hosId);
            Assert.Equal(s.Patient.ID, booked.PatId);
            Assert.True(booked.IsReturnVisit);
        }

        [Fact]
        public void RefusingAConfirmedWebPreRegistrationCancelsItsBooking()
        {
            DateTime day = DBClientService.GetServerTime().Date.AddDays(4);
            OuWebPreReg web = NewWebPreReg(OuClinicScene.Tag("W"), day.AddHours(11));
            int hosId = Confirm(web, new BsPatient { Name = web.Name, Sex = web.Sex, Mobile = web.Phone, IsActive = true });

            // 拒绝（mode 1）：网络预约置为已拒绝并记下原因，其预约挂号取消
            web.Status = 4;
            web.CancelReason = "医生出诊调整";
            Assert.True(DBClientService.Update(web));
            OuHosInfo hosInfo = DBClientService.GetModelByID<OuHosInfo>(hosId);
            hosInfo.IsCancel = 1;
            Assert.True(DBClientService.Update(hosInfo));

            Assert.DoesNotContain(OuClinicDiagnosis.GetPreRegInfoByDoctorIDTime(s.Doctor.ID, day, day.AddDays(1)), t => t.ID == hosId);
            Assert.Equal("医生出诊调整", DBClientService.GetModelByID<OuWebPreReg>(web.ID).CancelReason);
            Assert.True(IsHandledOn(web, day));
        }
    }
}
