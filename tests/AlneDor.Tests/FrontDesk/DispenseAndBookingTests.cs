using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Tests.OuCharge;
using AlneDor.Tests.OuClinic;
using Proxy_AlneDor.IBusiness.OuSystem;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;

namespace AlneDor.Tests.FrontDesk
{
    /// <summary>
    /// 前台的药房发药与预约修改：经代理与桥，按视图模型的参数调用（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class DispenseAndBookingTests
    {
        readonly ProxyFor_IServicesOuPatient ouPatient = new ProxyFor_IServicesOuPatient();
        readonly ProxyFor_IOuPatientBusiness business = new ProxyFor_IOuPatientBusiness();
        readonly OuClinicScene s = new OuClinicScene();

        /// <summary>
        /// 以语句执行（带参数）
        /// </summary>
        static void Exec(string sql, params object[] nameValues)
        {
            ISqlHelper helper = OuClinicScene.Db.DataRepository.SqlHelper;
            for (int i = 0; i < nameValues.Length; i += 2)
                helper.AddParameter((string)nameValues[i], nameValues[i + 1]);
            helper.ExecuteNonQuery(sql, helper.Parameters);
        }

        [Fact]
        public void APrescriptionChargedEarlierTodayIsListedDispensedAndThenListedAsDispensed()
        {
            // 界面的起止日期都是服务器当前时间；处方在今天早些时候收费
            DateTime now = DBClientService.GetServerTime();
            BsHouse house = OuClinicScene.Add(new BsHouse { Code = OuClinicScene.Tag("H"), Name = OuClinicScene.Tag("药房"), LocationID = s.Location.ID, IsActive = true });
            OuRecipe recipe = OuClinicScene.Add(new OuRecipe { MzRegId = s.Visit.ID, PatId = s.Patient.ID, LsRepType = (int)EnumOuPatType.WesternMedicine, LocationId = s.Location.ID, DoctorId = s.Doctor.ID, RecipeTime = DateTime.Now });
            OuInvoice invoice = OuClinicScene.Add(new OuInvoice { InvoNo = OuClinicScene.Tag("I"), PatId = s.Patient.ID, MzRegId = s.Visit.ID, LocationId = s.Location.ID, OperId = s.Doctor.ID, OperTime = DateTime.Now, InvoTime = DateTime.Now });
            int dtlId = OuChargeData.NewRecipeDtl(recipe, OuClinicScene.Add(new BsItem { Code = OuClinicScene.Tag("M"), Name = OuClinicScene.Tag("药"), IsActive = true }), 2);
            // 医生界面只存用法 ID
            BsUsage usage = OuClinicScene.Add(new BsUsage { Name = OuClinicScene.Tag("口服") });
            Exec("update OuRecipeDtl set IsCharged = 1, INVONO = :InvoNo, UsageId = :UsageId where ID = :ID", "InvoNo", invoice.InvoNo, "UsageId", usage.ID, "ID", dtlId);
            // 发药按单据 ID 读单据与明细（在本药房，不需调拨兑换）
            Exec("insert into OulInstInvoice (ID, HouId, IsDistributed, OpRate, RgRtPresTag) values (:ID, :HouId, 0, '0', '0')", "ID", invoice.ID, "HouId", house.ID);
            Exec("insert into OulInstDetails (ID, HouId, ItemId, Quantity) values (:ID, :HouId, 0, 2)", "ID", invoice.ID, "HouId", house.ID);
            OuClinicScene.Add(new OuDrugDistribute { PatID = s.Patient.ID, MzRegId = s.Visit.ID, PatName = s.Patient.Name, RecipeId = recipe.ID, InvoId = invoice.ID, InvoNo = invoice.InvoNo, ExecDeptId = s.Location.ID, ChargeTime = now.Date, IsActive = true });
            // 同一张单据收了两张处方：收费为每张处方各排一行发药，发药与取消发药都按单据号带上全部行
            OuRecipe recipe2 = OuClinicScene.Add(new OuRecipe { MzRegId = s.Visit.ID, PatId = s.Patient.ID, LsRepType = (int)EnumOuPatType.WesternMedicine, LocationId = s.Location.ID, DoctorId = s.Doctor.ID, RecipeTime = DateTime.Now });
            OuClinicScene.Add(new OuDrugDistribute { PatID = s.Patient.ID, MzRegId = s.Visit.ID, PatName = s.Patient.Name, RecipeId = recipe2.ID, InvoId = invoice.ID, InvoNo = invoice.InvoNo, ExecDeptId = s.Location.ID, ChargeTime = now.Date, IsActive = true });
            // 同一处方中别的单据收的明细，不在这张单据的发药明细里
            int otherDtl = OuChargeData.NewRecipeDtl(recipe, OuClinicScene.Add(new BsItem { Code = OuClinicScene.Tag("M"), Name = OuClinicScene.Tag("药"), IsActive = true }), 1);
            Exec("update OuRecipeDtl set IsCharged = 1, INVONO = :InvoNo where ID = :ID", "InvoNo", OuClinicScene.Tag("I"), "ID", otherDtl);

            DrugDistributeAll all = ouPatient.GetDrugDistributeAll(now, now, s.Location.ID);
            OuDrugDistribute waiting = all.NoOuDrugDistribute.Single(t => t.RecipeId == recipe.ID);
            Assert.Empty(all.OuDrugDistribute);
            // 西药处方没有煎法，不在中药处方列表中；其明细由 GetByRecipeId 给出
            Assert.Empty(ouPatient.GetMedicineDetailsByRecipeIdlist(waiting.MzRegId, waiting.InvoId));
            OuRecipeDtl line = ouPatient.GetByRecipeId(waiting.MzRegId).FindAll(t => t.INVONO == waiting.InvoNo).Single();
            Assert.Equal(dtlId, line.ID);
            Assert.Equal(usage.Name, line.UsageName);

            List<OuDrugDistribute> saveList = all.NoOuDrugDistribute.Union(all.OuDrugDistribute).Where(t => t.InvoNo == waiting.InvoNo).ToList();
            ReturnValue rv = ouPatient.DealOuDrugDistribute(true, saveList, s.Doctor.ID, s.Location.ID);

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            all = ouPatient.GetDrugDistributeAll(now, now, s.Location.ID);
            Assert.Empty(all.NoOuDrugDistribute);
            Assert.Equal(2, all.OuDrugDistribute.Count);
            OuDrugDistribute done = all.OuDrugDistribute.Single(t => t.RecipeId == recipe.ID);
            Assert.Equal(waiting.ID, done.ID);
            Assert.Equal(s.Doctor.ID, done.DistributetOpId);
            Assert.Equal(now.Date, OuClinicScene.Reload<OuDrugDistribute>(done.ID).DistributetTime.Date);

            // 取消发药：记为未发
            Assert.Equal(0, ouPatient.DealOuDrugDistribute(false, all.OuDrugDistribute.Where(t => t.InvoNo == done.InvoNo).ToList(), s.Doctor.ID, s.Location.ID).ErrorCode);
            Assert.False(OuClinicScene.Reload<OuDrugDistribute>(done.ID).IsDistributed);
            Assert.All(all.OuDrugDistribute, t => Assert.False(OuClinicScene.Reload<OuDrugDistribute>(t.ID).IsDistributed));
        }

        [Fact]
        public void TodaysBookingIsFoundByCardWithItsScheduledDoctorAndShownOnItsDay()
        {
            DateTime now = DBClientService.GetServerTime();
            const int timeSpanId = 2;
            OuHosInfo booking = s.NewBooking(s.Patient, now.Date.AddHours(9), timeSpanId);
            // 他今天取消了的预约不再找出
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == s.NewBooking(s.Patient, now.Date.AddHours(8), timeSpanId).ID);
            // 他明天的预约不是今天的；放入回收站的预约也不找出
            OuHosInfo tomorrows = s.NewBooking(s.Patient, now.Date.AddDays(1).AddHours(9), timeSpanId);
            OuClinicScene.Db.Update<OuHosInfo>(new { IsHide = true, HideOperTime = now }, t => t.ID == s.NewBooking(s.Patient, now.Date.AddHours(7), timeSpanId).ID);
            OuClinicScene.Add(new OuDaySchedule { DoctorId = s.Doctor.ID, LocationId = s.Location.ID, ScheduleDate = now.Date, TimeSpanId = timeSpanId, RegTypeId = 1, IsActive = true, OperTime = now });
            OuClinicScene.Add(new OuDaySchedule { DoctorId = s.Doctor.ID, LocationId = s.Location.ID, ScheduleDate = now.Date, TimeSpanId = timeSpanId + 1, RegTypeId = 1, IsActive = true, IsStop = true, OperTime = now });
            // 删去的排班（IsActive 为 false）不给预约
            OuClinicScene.Add(new OuDaySchedule { DoctorId = s.Doctor.ID, LocationId = s.Location.ID, ScheduleDate = now.Date, TimeSpanId = timeSpanId + 2, RegTypeId = 1, IsActive = false, OperTime = now });

            OuClinicScene.Db.Update<BsUser>(new { DepartmentID = 31 }, t => t.ID == s.Doctor.ID);
            OuHosInfo found = business.GetPreOuHosInfoList(now.Date, s.Patient.CardNo).Single();
            Assert.Equal(booking.ID, found.ID);
            Assert.Equal(s.Location.ID, found.RegDept);

            // 预约窗口取当天全部排班，再按时段与诊室选出医生
            List<uspOuDoctorQry> doctors = ouPatient.GetOuDoctorList(0, found.PRERegTime, 0);
            Assert.Single(doctors.FindAll(t => t.TimeSpanId == timeSpanId && t.OuLocationId == found.RegDept && t.ID == found.DoctorId));
            // 调阅上次挂号时按 OperId 认出医生，并记下他的科室
            Assert.Equal(s.Doctor.ID, doctors.First(t => t.ID == s.Doctor.ID).OperId);
            Assert.Equal(31, doctors.First(t => t.ID == s.Doctor.ID).DepartmentID);
            Assert.True(doctors.Single(t => t.TimeSpanId == timeSpanId + 1 && t.ID == s.Doctor.ID).IsCancel); // 停诊的班次由患者建档、简易挂号滤去
            Assert.DoesNotContain(doctors, t => t.TimeSpanId == timeSpanId + 2 && t.ID == s.Doctor.ID);
            // 停用了的医生（离职）的排班不给预约
            BsUser gone = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("D"), Name = OuClinicScene.Tag("医生"), IsActive = false });
            OuClinicScene.Add(new OuDaySchedule { DoctorId = gone.ID, LocationId = s.Location.ID, ScheduleDate = now.Date, TimeSpanId = timeSpanId, RegTypeId = 1, IsActive = true, OperTime = now });
            Assert.DoesNotContain(ouPatient.GetOuDoctorList(0, found.PRERegTime, 0), t => t.ID == gone.ID);
            // 挂号按所选时段取医生时只给这个时段的班
            Assert.Equal(new[] { timeSpanId }, ouPatient.GetOuDoctorList(0, found.PRERegTime, timeSpanId).Where(t => t.ID == s.Doctor.ID).Select(t => t.TimeSpanId));

            List<uspOuHosInfoEx> day = business.GetLstOuHosInfoEx(found.RegDept, found.DoctorId, found.PRERegTime.Date, found.PRERegTime.Date);
            Assert.Contains(day, t => t.MzRegID == booking.ID);
            // 明天的预约不在今天的日历里
            Assert.DoesNotContain(day, t => t.MzRegID == tomorrows.ID);
            // 前一天的列表里没有今天到诊的病人
            OuHosInfo arrived = s.NewVisit(s.Patient, now);
            Assert.DoesNotContain(business.GetLstOuHosInfoEx(found.RegDept, found.DoctorId, now.Date.AddDays(-1), now.Date.AddDays(-1)), t => t.MzRegID == arrived.ID);
        }

        [Fact]
        public void AnArrivedBookingStaysInTheDaysBookingsBehindTheOnesStillToCome()
        {
            // 患者建档以首条的 RegTime 分辨“该预约病人已挂号”
            DateTime now = DBClientService.GetServerTime();
            OuHosInfo arrived = s.NewBooking(s.Patient, now.Date.AddHours(8), 1);
            arrived.RegTime = now;
            OuClinicScene.Db.Update(arrived);
            Assert.Equal(arrived.ID, business.GetPreOuHosInfoList(now.Date, s.Patient.CardNo).Single().ID);

            OuHosInfo waiting = s.NewBooking(s.Patient, now.Date.AddHours(10), 1);
            Assert.Equal(new[] { waiting.ID, arrived.ID }, business.GetPreOuHosInfoList(now.Date, s.Patient.CardNo).Select(t => t.ID));
        }

        [Fact]
        public void ABookingIsFoundByThePatientsNewCardNumber()
        {
            DateTime now = DBClientService.GetServerTime();
            OuHosInfo booking = s.NewBooking(s.Patient, now.Date.AddHours(10), 1);
            s.Patient.CardNo = OuClinicScene.Tag("N");
            s.Patient.Name = OuClinicScene.Tag("改名");
            s.Patient.Sex = s.Patient.Sex == "M" ? "F" : "M";
            Assert.Equal(0, business.SaveBsPatient(s.Patient).ErrorCode);

            OuHosInfo found = business.GetPreOuHosInfoList(now.Date, s.Patient.CardNo).Single();
            Assert.Equal(booking.ID, found.ID);
            // 改了的姓名也带到他的预约
            Assert.Equal(s.Patient.Name, found.Name);
            // 改了的性别也带到（短信的【客人性别】取就诊的）
            Assert.Equal(s.Patient.Sex, OuClinicScene.Reload<OuHosInfo>(booking.ID).Sex);
        }
    }
}
