using System;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Tests.OuClinic;
using Proxy_AlneDor.IBusiness.OuSystem;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;

namespace AlneDor.Tests.FrontDesk
{
    /// <summary>
    /// 前台各项工作中尚无服务端测试的：客户服务表、短信关怀的发送记录、客人查询。经代理与桥，按界面的调用方式调用（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class FrontDeskJobTests
    {
        /// <summary>
        /// 客户服务表在病历文书中的目录
        /// </summary>
        const int VisitServiceCatalog = 4;

        readonly ProxyFor_IOuPatientBusiness business = new ProxyFor_IOuPatientBusiness();
        readonly OuClinicScene s = new OuClinicScene();

        [Fact]
        public void TheVisitServiceTableIsStoredWithTheVisitAndSavedAgainInPlace()
        {
            OuHosInfo visit = s.NewVisit(s.Patient, DateTime.Now);
            Assert.Empty(DBClientService.GetList<InEMR>("HospId = @0 && CatalogId = @1", visit.ID, VisitServiceCatalog));

            int id = DBClientService.Add(new InEMR
            {
                CatalogId = VisitServiceCatalog,
                HospId = visit.ID,
                OperId = s.Doctor.ID,
                OperTime = DBClientService.GetServerTime(),
                Content = new byte[] { 1, 2, 3 },
                LocationId = s.Location.ID,
                IsAuth = false
            });

            InEMR stored = DBClientService.GetList<InEMR>("HospId = @0 && CatalogId = @1", visit.ID, VisitServiceCatalog).Single();
            Assert.Equal(id, stored.ID);
            Assert.Equal(new byte[] { 1, 2, 3 }, stored.Content);

            InEMR again = DBClientService.GetModelByID<InEMR>(id);
            again.Content = new byte[] { 4, 5 };
            again.OperTime = DBClientService.GetServerTime();
            Assert.True(DBClientService.Update(again));

            InEMR saved = DBClientService.GetList<InEMR>("HospId = @0 && CatalogId = @1", visit.ID, VisitServiceCatalog).Single();
            Assert.Equal(id, saved.ID);
            Assert.Equal(new byte[] { 4, 5 }, saved.Content);
        }

        [Fact]
        public void ASentSmsIsLoggedForThePatientAtTheServerTime()
        {
            OuCommunicateLog log = new OuCommunicateLog
            {
                PatID = s.Patient.ID,
                Name = s.Patient.Name,
                Phone = s.Patient.Mobile,
                Comments = OuClinicScene.Tag("复诊提醒"),
                NotifyType = 1,
                OperId = s.Doctor.ID
            };

            ReturnValue rv = business.SaveSmsOuCommunicateLogToDatabase(log);

            Assert.Equal(0, rv.ErrorCode);
            OuCommunicateLog saved = OuClinicScene.Reload<OuCommunicateLog>(Convert.ToInt32(rv.Returns));
            Assert.Equal(log.Comments, saved.Comments);
            Assert.Equal(s.Patient.ID, saved.PatID);
            Assert.True(Math.Abs((saved.OperTime - DBClientService.GetServerTime()).TotalMinutes) < 5);
            // 病人的沟通记录（客人详情、回访）只列他本人的
            Assert.Equal(new[] { saved.ID }, new ProxyFor_IOuChargeService().GetPatientCommunicateLog(s.Patient.ID).Select(t => t.ID));
        }

        [Fact]
        public void AMessageLogKeepsTheTimeItWasGiven()
        {
            DateTime sent = new DateTime(2020, 5, 6, 7, 8, 9);
            OuCommunicateLog log = new OuCommunicateLog { PatID = s.Patient.ID, Phone = s.Patient.Mobile, Comments = OuClinicScene.Tag("微信"), NotifyType = 2, OperTime = sent };

            ReturnValue rv = business.SaveSmsOuCommunicateLogToDatabase(log);

            Assert.Equal(0, rv.ErrorCode);
            Assert.Equal(sent, OuClinicScene.Reload<OuCommunicateLog>(Convert.ToInt32(rv.Returns)).OperTime);
        }

        [Fact]
        public void APatientIsFoundByCardAndBySexAndAgeRangeAtHisClinic()
        {
            BsPatient woman = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("客人"), CardNo = OuClinicScene.Tag("C"), Sex = "F", Age = 30, IsActive = true, LocationId = s.Location.ID, OperTime = DateTime.Now });
            BsPatient man = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("客人"), CardNo = OuClinicScene.Tag("C"), Sex = "M", Age = 50, IsActive = true, LocationId = s.Location.ID, OperTime = DateTime.Now });
            // 别的诊所的同样条件的客人
            BsLocation other = OuClinicScene.Add(new BsLocation { Code = OuClinicScene.Tag("L"), Name = OuClinicScene.Tag("别的诊室"), IsActive = true });
            BsPatient elsewhere = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("客人"), CardNo = OuClinicScene.Tag("C"), Sex = "F", Age = 30, IsActive = true, LocationId = other.ID, OperTime = DateTime.Now });

            Assert.Equal(new[] { woman.ID }, business.GetPatientList(new PMPatientQuery { CardNo = woman.CardNo, LocationId = s.Location.ID }).Select(t => t.ID).ToArray());
            var bySexAndAge = business.GetPatientList(new PMPatientQuery { Sex = "F", StartAge = 25, EndAge = 35, LocationId = s.Location.ID });
            Assert.Equal(woman.Name, bySexAndAge.Single(t => t.ID == woman.ID).Name);
            Assert.DoesNotContain(bySexAndAge, t => t.ID == man.ID);
            Assert.DoesNotContain(bySexAndAge, t => t.ID == elsewhere.ID);
            Assert.DoesNotContain(business.GetPatientList(new PMPatientQuery { StartAge = 25, EndAge = 35, LocationId = s.Location.ID }), t => t.ID == man.ID);
            // 只按性别查：男客人里没有她
            Assert.DoesNotContain(business.GetPatientList(new PMPatientQuery { Sex = "M", LocationId = s.Location.ID }), t => t.ID == woman.ID);
            // 只给起始年龄：该岁数及以上
            var fromForty = business.GetPatientList(new PMPatientQuery { StartAge = 40, LocationId = s.Location.ID });
            Assert.Contains(fromForty, t => t.ID == man.ID);
            Assert.DoesNotContain(fromForty, t => t.ID == woman.ID);
            // 按时间查：建档在时段外、又没有就诊的不列
            Assert.Empty(business.GetPatientList(new PMPatientQuery { CardNo = woman.CardNo, LocationId = s.Location.ID, StartTime = woman.OperTime.Date.AddDays(-10), EndTime = woman.OperTime.Date.AddDays(-1) }));
            // 时段从她建档的次日起：也不列
            Assert.Empty(business.GetPatientList(new PMPatientQuery { CardNo = woman.CardNo, LocationId = s.Location.ID, StartTime = woman.OperTime.Date.AddDays(1), EndTime = woman.OperTime.Date.AddDays(1) }));
            // 建档在时段外、在时段内到过诊的列出
            OuClinicScene.Db.Update<BsPatient>(new { OperTime = s.Visit.RegTime.Date.AddDays(-20), LocationId = s.Location.ID }, t => t.ID == s.Patient.ID);
            Assert.Equal(new[] { s.Patient.ID }, business.GetPatientList(new PMPatientQuery { CardNo = s.Patient.CardNo, LocationId = s.Location.ID, StartTime = s.Visit.RegTime.Date, EndTime = s.Visit.RegTime.Date }).Select(t => t.ID).ToArray());
            // 按医生查：只列在他那里到过诊的
            Assert.Equal(new[] { s.Patient.ID }, business.GetPatientList(new PMPatientQuery { CardNo = s.Patient.CardNo, LocationId = s.Location.ID, DoctorId = s.Doctor.ID }).Select(t => t.ID).ToArray());
            Assert.Empty(business.GetPatientList(new PMPatientQuery { CardNo = woman.CardNo, LocationId = s.Location.ID, DoctorId = s.Doctor.ID }));
            // 电话框也按固话查
            string landline = "0571" + new Random().Next(10000000, 99999999);
            OuClinicScene.Db.Update<BsPatient>(new { Phone = landline }, t => t.ID == man.ID);
            Assert.Equal(new[] { man.ID }, business.GetPatientList(new PMPatientQuery { Phone = landline, LocationId = s.Location.ID }).Select(t => t.ID).ToArray());
            // 姓名框也按卡号、按手机查
            Assert.Equal(new[] { man.ID }, business.GetPatientList(new PMPatientQuery { Name = man.CardNo, LocationId = s.Location.ID }).Select(t => t.ID).ToArray());
            string mobile = "139" + new Random().Next(10000000, 99999999);
            OuClinicScene.Db.Update<BsPatient>(new { Mobile = mobile }, t => t.ID == man.ID);
            Assert.Equal(new[] { man.ID }, business.GetPatientList(new PMPatientQuery { Name = mobile, LocationId = s.Location.ID }).Select(t => t.ID).ToArray());
            // 最近建档的在前
            Assert.Equal(new[] { man.ID, woman.ID, s.Patient.ID }, business.GetPatientList(new PMPatientQuery { LocationId = s.Location.ID }).Select(t => t.ID).ToArray());
            // 删进回收站的客人不列
            OuClinicScene.Db.Update<BsPatient>(new { IsHide = true }, t => t.ID == woman.ID);
            Assert.Empty(business.GetPatientList(new PMPatientQuery { CardNo = woman.CardNo, LocationId = s.Location.ID }));
        }
    }
}
