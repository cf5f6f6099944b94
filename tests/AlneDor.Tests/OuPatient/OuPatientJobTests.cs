using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Tests.OuClinic;
using Proxy_AlneDor.IBusiness.OuSystem;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;

namespace AlneDor.Tests.OuPatient
{
    /// <summary>
    /// 门诊医生站（066 的视图模型所做的工作）：经代理与桥，按视图模型的调用方式调用服务（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class OuPatientJobTests
    {
        readonly ProxyFor_IOuChargeService charge = new ProxyFor_IOuChargeService();
        readonly ProxyFor_IOuClinicDiagnosisService clinic = new ProxyFor_IOuClinicDiagnosisService();
        readonly ProxyFor_IOuPatientBusiness business = new ProxyFor_IOuPatientBusiness();
        readonly OuClinicScene s = new OuClinicScene();

        /// <summary>
        /// 电子病历（FrmElereCordViewModel）：新病历连同影像存入，本次就诊写上医生护士；历次病历能按就诊取回；再存为修改
        /// </summary>
        [Fact]
        public void AToothCaseHistoryIsSavedForTheVisitAndEditedAgain()
        {
            BsUser nurse = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("N"), Name = OuClinicScene.Tag("护士"), IsActive = true });
            OuHosInfo visit = OuClinicScene.Reload<OuHosInfo>(s.Visit.ID);
            visit.NurseID = nurse.ID;
            visit.IsModify = true;
            var history = new ToothCaseHistory { PatId = s.Patient.ID, MzRegId = s.Visit.ID, VisitDate = DateTime.Today, OperTime = DateTime.Now, MedicalHistory = "左下后牙疼痛三天", ToothPosition = "36,37" };
            var images = new List<ToothImage> { new ToothImage { ImgName = "a.jpg", ImageTypePath = "a.jpg", BitmapImageSource = new byte[] { 1, 2, 3 }, PatId = s.Patient.ID, ImageDate = DateTime.Now, IsNew = true } };

            ReturnValue rv = charge.SaveToothCase(true, history, images, null, false, visit);

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            int id = Convert.ToInt32(rv.Returns);
            ToothCaseHistory saved = charge.GetBeforePatHistory(s.Patient.ID).Single();
            Assert.Equal(id, saved.ID);
            Assert.Equal(s.Visit.ID, saved.MzRegId);
            Assert.Equal("36,37", saved.ToothPosition);
            Assert.Equal(id, OuClinicScene.Db.GetList<ToothImage>(t => t.PatId == s.Patient.ID).Single().CaseID);
            Assert.Equal(nurse.ID, OuClinicScene.Reload<OuHosInfo>(s.Visit.ID).NurseID);

            saved.SpecialistCheck = "36 叩痛（+）";
            saved.IsModify = true;
            // 修改时（视图模型所送）：新加的影像挂到这份病历下，本次就诊换上这次的护士，返回的仍是这份病历
            BsUser nurse2 = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("N"), Name = OuClinicScene.Tag("护士"), IsActive = true });
            OuHosInfo visit2 = OuClinicScene.Reload<OuHosInfo>(s.Visit.ID);
            visit2.NurseID = nurse2.ID;
            visit2.IsModify = true;
            var images2 = new List<ToothImage> { new ToothImage { ImgName = "b.jpg", ImageTypePath = "b.jpg", BitmapImageSource = new byte[] { 4, 5, 6 }, PatId = s.Patient.ID, ImageDate = DateTime.Now, IsNew = true } };
            ReturnValue rv2 = charge.SaveToothCase(false, saved, images2, null, false, visit2);
            Assert.Equal(0, rv2.ErrorCode);
            Assert.Equal(id, Convert.ToInt32(rv2.Returns));
            ToothCaseHistory edited = charge.GetBeforePatHistory(s.Patient.ID).Single();
            Assert.Equal("36 叩痛（+）", edited.SpecialistCheck);
            Assert.Equal("左下后牙疼痛三天", edited.MedicalHistory);
            Assert.Equal(id, OuClinicScene.Db.GetList<ToothImage>(t => t.PatId == s.Patient.ID && t.ImgName == "b.jpg").Single().CaseID);
            Assert.Equal(nurse2.ID, OuClinicScene.Reload<OuHosInfo>(s.Visit.ID).NurseID);
        }

        /// <summary>
        /// 电子病历的录入提示：只给本人该栏目的录入记忆，并带拼音码
        /// </summary>
        [Fact]
        public void EnterMemorysAreTheUsersOwnForTheSection()
        {
            string content = "牙痛" + OuClinicScene.Tag("");
            OuClinicScene.Add(new UserEnterMemory { OwnerID = s.Doctor.ID, Source = "Info", Content = content });
            OuClinicScene.Add(new UserEnterMemory { OwnerID = s.Doctor.ID, Source = "Advice", Content = "洁治" });

            List<UserEnterMemory> memorys = clinic.GetUserEnterMemory(s.Doctor.ID, "Info");

            Assert.Equal(content, memorys.Single().Content);
            Assert.StartsWith("yt", memorys.Single().FirstPYCode);
        }

        /// <summary>
        /// 我的周报（FrmMyWeekSummaryViewModel）：日期段内本人发布的周报类病历
        /// </summary>
        [Fact]
        public void TheWeeklyListHoldsTheUsersWeekSummariesInTheRange()
        {
            DateTime day = DateTime.Today.AddDays(-3);
            InEMR mine = OuClinicScene.Add(new InEMR { CatalogId = 3, OperId = s.Doctor.ID, RealeaseTime = day.AddHours(10), IsAuth = true });
            OuClinicScene.Add(new InEMR { CatalogId = 3, OperId = s.Doctor.ID, RealeaseTime = day.AddDays(-10) });
            OuClinicScene.Add(new InEMR { CatalogId = 1, OperId = s.Doctor.ID, RealeaseTime = day.AddHours(11) });

            uspWeeklyEmrQry row = business.GetWeeklyList(day, day.AddDays(1), s.Doctor.ID).Single();

            Assert.Equal(mine.ID, row.ID);
            Assert.True(row.IsAuth);
        }

        [Fact]
        public void AnAffairSetToRemindTheUserIsListedForHim()
        {
            // 别人记下、提醒本人的事务也列给本人
            BsUser other = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("D"), Name = OuClinicScene.Tag("医生"), IsActive = true });
            MyAffairs affair = OuClinicScene.Add(new MyAffairs { OperID = other.ID, RemindUserID = s.Doctor.ID, AffairTime = DateTime.Today.AddHours(9), LastUpdateTime = DateTime.Now });
            // 次日零点的事务不在今天里
            OuClinicScene.Add(new MyAffairs { OperID = s.Doctor.ID, AffairTime = DateTime.Today.AddDays(1), LastUpdateTime = DateTime.Now });

            Assert.Equal(affair.ID, business.GetLstMyAffairsByDateAndOperID(s.Doctor.ID, DateTime.Today, DateTime.Today).Single().ID);
        }

        [Fact]
        public void OnlyThePatientsOwnFollowUpsAreListed()
        {
            // 别的病人的回访不列出
            FollowPatient mine = OuClinicScene.Add(new FollowPatient { PatID = s.Patient.ID, MzRegID = s.Visit.ID, FollowTime = DateTime.Now });
            BsPatient another = s.NewPatient();
            OuClinicScene.Add(new FollowPatient { PatID = another.ID, MzRegID = s.NewVisit(another, DateTime.Now).ID, FollowTime = DateTime.Now });

            Assert.Equal(mine.ID, business.GetLstFollowPatient(s.Patient.ID).Single().ID);
        }

        /// <summary>
        /// 病人全部信息的收费页（FrmPatientAllInfoViewModel）：发票带收费时间与所收项目名称
        /// </summary>
        [Fact]
        public void ThePatientsInvoicesCarryTheirTimeAndItemNames()
        {
            BsItem tooth = OuClinicScene.Add(new BsItem { Code = OuClinicScene.Tag("I"), Name = "补牙" + OuClinicScene.Tag(""), IsActive = true });
            BsItem clean = OuClinicScene.Add(new BsItem { Code = OuClinicScene.Tag("I"), Name = "洁牙" + OuClinicScene.Tag(""), IsActive = true });
            DateTime charged = DateTime.Today.AddHours(15);
            OuInvoice invoice = OuClinicScene.Add(new OuInvoice { InvoNo = OuClinicScene.Tag("F"), PatId = s.Patient.ID, MzRegId = s.Visit.ID, LocationId = s.Location.ID, OperTime = charged });
            OuClinicScene.Add(new OuInvoiceDtl { InvoId = invoice.ID, ItemId = tooth.ID });
            OuClinicScene.Add(new OuInvoiceDtl { InvoId = invoice.ID, ItemId = clean.ID });
            // 病人在别的诊所的发票不列出
            BsLocation other = OuClinicScene.Add(new BsLocation { Code = OuClinicScene.Tag("L"), Name = OuClinicScene.Tag("别的诊室"), IsActive = true });
            OuClinicScene.Add(new OuInvoice { InvoNo = OuClinicScene.Tag("F"), PatId = s.Patient.ID, LocationId = other.ID, OperTime = charged });

            UspPatInvoiceInfo row = charge.GetPatInvoiceInfoByPatId(s.Patient.ID, s.Location.ID).Single();

            Assert.Equal(invoice.ID, row.InvoId);
            Assert.Equal(charged, row.InvoiceOperTime);
            Assert.Contains(tooth.Name, row.ItemName);
            Assert.Contains(clean.Name, row.ItemName);
        }
    }
}
