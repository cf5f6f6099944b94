using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IBusiness.OuSystem;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;

namespace AlneDor.Tests.OuClinic
{
    /// <summary>
    /// 门诊诊疗各项工作所依的规则与出错的情形（经代理与桥）
    /// </summary>
    [Collection("Bridge")]
    public class OuClinicRuleTests
    {
        readonly ProxyFor_IOuClinicDiagnosisService clinic = new ProxyFor_IOuClinicDiagnosisService();
        readonly ProxyFor_IServicesOuPatient patient = new ProxyFor_IServicesOuPatient();
        readonly ProxyFor_IOuPatientBusiness business = new ProxyFor_IOuPatientBusiness();
        readonly OuClinicScene s = new OuClinicScene();

        [Fact]
        public void RechargePaymentIsRefusedWhenTheBalanceIsShort()
        {
            OuClinicScene.Add(new OuRecharge { PatID = s.Patient.ID, Amount = 20, Balance = 20, OperTime = DateTime.Now });

            var result = business.PayByRecharge(s.Patient.ID, s.Patient.CardNo, 30, s.Doctor.ID);

            Assert.Equal(-1, result.ErrorCode);
            Assert.Equal(20, business.GetRechargeBalance(s.Patient.ID));
            Assert.Single(patient.GetOuRechargeListByPatID(s.Patient.ID));
        }

        [Fact]
        public void WorkloadQueryLeavesOutThePhysiotherapyOfAVoidedVisit()
        {
            OuRecipe recipe = OuCharge.OuChargeData.NewRecipe(s.Visit, (int)EnumOuPatType.BCTreatment);
            int line = OuCharge.OuChargeData.NewRecipeDtl(recipe, OuCharge.OuChargeData.NewItem(1, 30), 1);
            // 界面没有医生框与完成情况框：医生为 0，完成情况为默认的 2
            var query = new PMPatientQuery { StartTime = DateTime.Today, EndTime = DateTime.Today, DoctorId = 0, SelectedAttachType = 2 };
            Assert.Contains(clinic.SearchLLOuRecipeDtl(query), t => t.ID == line);
            // 按别的项目名查不到这条理疗
            Assert.DoesNotContain(clinic.SearchLLOuRecipeDtl(new PMPatientQuery { StartTime = DateTime.Today, EndTime = DateTime.Today, SelectedAttachType = 2, ItemName = "不符" }), t => t.ID == line);
            // 按别的日子、按别的姓名也查不到
            Assert.DoesNotContain(clinic.SearchLLOuRecipeDtl(new PMPatientQuery { StartTime = DateTime.Today.AddDays(-3), EndTime = DateTime.Today.AddDays(-2), SelectedAttachType = 2 }), t => t.ID == line);
            Assert.DoesNotContain(clinic.SearchLLOuRecipeDtl(new PMPatientQuery { StartTime = DateTime.Today, EndTime = DateTime.Today, SelectedAttachType = 2, Name = "不符" }), t => t.ID == line);

            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == s.Visit.ID);

            Assert.DoesNotContain(clinic.SearchLLOuRecipeDtl(query), t => t.ID == line);
            // 放入回收站的就诊也不算
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 0, IsHide = true }, t => t.ID == s.Visit.ID);
            Assert.DoesNotContain(clinic.SearchLLOuRecipeDtl(query), t => t.ID == line);
        }

        [Fact]
        public void PatientsWithHiddenIllnessAreLeftOutWithoutThePermission()
        {
            BsPatient hidden = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("隐私"), IsActive = true, IsHideIllness = true });
            OuHosInfo visit = s.NewVisit(hidden, DateTime.Now);

            Assert.Contains(clinic.GetAllRegisterList(s.Location.ID, 0, true, ""), t => t.ID == visit.ID);
            Assert.DoesNotContain(clinic.GetAllRegisterList(s.Location.ID, 0, false, ""), t => t.ID == visit.ID);
            Assert.True(business.GetOuHosInfoLstByPatID(hidden.ID, DateTime.Today).Single().IsHideIllness);
        }

        [Fact]
        public void TodaysLatestVisitComesFirst()
        {
            BsPatient pat = s.NewPatient();
            s.NewVisit(pat, DateTime.Now);
            OuHosInfo later = s.NewVisit(pat, DateTime.Now);

            // 简易挂号“调阅最近一次挂号信息”取第一条
            Assert.Equal(later.ID, business.GetOuHosInfoLstByPatID(pat.ID, DateTime.Today)[0].ID);
        }

        [Fact]
        public void ThePatientSearchListsTodaysVisitBeforeHisLaterBookingAndNoBookingMissed()
        {
            BsPatient pat = s.NewPatient();
            OuHosInfo earlier = s.NewVisit(pat, DateTime.Today.AddDays(-10));
            s.NewBooking(pat, DateTime.Today.AddDays(-3).AddHours(9), 1);
            OuHosInfo next = s.NewBooking(pat, DateTime.Today.AddDays(7).AddHours(9), 1);
            OuHosInfo today = s.NewVisit(pat, DateTime.Now);
            // 作废了的就诊不列
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == s.NewVisit(pat, DateTime.Today.AddDays(-5)).ID);

            // 查询病人双击的首行是今天这次：以后的预约排在最后，以前没来的预约不列
            Assert.Equal(new[] { today.ID, earlier.ID, next.ID }, clinic.GetAllRegisterListByPatID(pat.ID).Select(t => t.ID).ToArray());
        }

        [Fact]
        public void ARegistrationGivenOnlyTodaysDateWaitsAfterEarlierArrivals()
        {
            // 患者建档只给挂号日期；本医生今天已有一位先到的病人
            OuClinicScene.Db.Update<OuHosInfo>(new { RegTime = DateTime.Today }, t => t.ID == s.Visit.ID);
            var result = business.SaveRegPatient(new BsPatient { Name = OuClinicScene.Tag("建档"), Sex = "F" }, new OuHosInfo { RegDept = s.Location.ID, DoctorId = s.Doctor.ID, RegTime = DateTime.Today });
            int id = int.Parse(((string[])result.Returns)[2]);
            // 保存后窗口的今日挂号列表列出新挂号，按到诊时刻先到的在前
            Assert.Equal(new[] { s.Visit.ID, id }, business.GetOuHosInfo(DateTime.Today).Select(t => t.ID).Where(t => t == s.Visit.ID || t == id));

            Assert.Equal(new[] { s.Visit.ID, id }, clinic.GetRegisterList(s.Location.ID, s.Doctor.ID, false, false, DateTime.Today, DateTime.Today.AddDays(1)).Select(t => t.ID).ToArray());
            // 到诊时刻起的半小时为其时段（有起有止）
            OuHosInfo saved = OuClinicScene.Reload<OuHosInfo>(id);
            Assert.Equal(saved.RegTime.ToString("HH:mm"), saved.TimeBegin);
            Assert.Equal(saved.RegTime.AddMinutes(30).ToString("HH:mm"), saved.TimeEnd);

            // 再存（改资料）时仍记原来到诊的时刻
            OuClinicScene.Db.Update<OuHosInfo>(new { RegTime = DateTime.Today.AddSeconds(2) }, t => t.ID == id);
            OuHosInfo visit = OuClinicScene.Reload<OuHosInfo>(id);
            visit.RegTime = DateTime.Today;
            business.SaveRegPatient(OuClinicScene.Reload<BsPatient>(visit.PatId), visit);
            Assert.Equal(DateTime.Today.AddSeconds(2), OuClinicScene.Reload<OuHosInfo>(id).RegTime);

            // 挂号界面手里的是看诊、收费之前读的就诊：再存不把接诊与收费改回
            OuClinicScene.Db.Update<OuHosInfo>(new { DiagnDept = s.Location.ID, IsCharge = true }, t => t.ID == id);
            business.SaveRegPatient(OuClinicScene.Reload<BsPatient>(visit.PatId), visit);
            OuHosInfo after = OuClinicScene.Reload<OuHosInfo>(id);
            Assert.True(after.IsCharge);
            Assert.Equal(s.Location.ID, after.DiagnDept);

            // 手里的是到诊前读的预约：昨天到诊了，改到今天再存也不变回未到
            OuHosInfo booking = s.NewBooking(s.Patient, DateTime.Today.AddHours(15), 1);
            OuHosInfo held = OuClinicScene.Reload<OuHosInfo>(booking.ID);
            OuClinicScene.Db.Update<OuHosInfo>(new { RegTime = DateTime.Today.AddDays(-1), AdviserStatus = (int)AdviserStatus.Registerd }, t => t.ID == booking.ID);
            held.PRERegTime = DateTime.Today.AddHours(9);
            held.AdviserStatus = (int)AdviserStatus.Prebooking;
            business.SaveRegPatient(OuClinicScene.Reload<BsPatient>(s.Patient.ID), held);
            Assert.Equal(DateTime.Today.AddDays(-1), OuClinicScene.Reload<OuHosInfo>(booking.ID).RegTime);
            // 顾问状态也不变回已预约
            Assert.Equal((int)AdviserStatus.Registerd, OuClinicScene.Reload<OuHosInfo>(booking.ID).AdviserStatus);
            // 改到今天以后的日期再存：是那天的预约，未到
            held.RegTime = DateTime.MinValue;
            held.AdviserStatus = (int)AdviserStatus.Prebooking;
            held.PRERegTime = DateTime.Today.AddDays(1).AddHours(9);
            business.SaveRegPatient(OuClinicScene.Reload<BsPatient>(s.Patient.ID), held);
            Assert.Equal(DateTime.MinValue, OuClinicScene.Reload<OuHosInfo>(booking.ID).RegTime);
        }

        [Fact]
        public void VisitRecordSearchOverTodayFindsTodaysVisits()
        {
            BsPatient patient = s.NewPatient();
            OuHosInfo visit = s.NewVisit(patient, DateTime.Now);
            // 回访管理“病历记录”的默认条件：今天到今天；列表按病人姓名列出
            var query = new PMPatientQuery { StartTime = DateTime.Today, EndTime = DateTime.Today, LocationId = s.Location.ID };

            Assert.Equal(patient.Name, business.GetVisitRecordList(query, true).Single(t => t.ID == visit.ID).PatName);
            // 最近到诊的在前
            OuHosInfo midnight = s.NewVisit(patient, query.StartTime);
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == s.NewVisit(patient, query.StartTime.AddSeconds(1)).ID); // 作废的不列
            s.NewVisit(patient, query.StartTime.AddDays(-1).AddHours(10)); // 昨天的就诊不在今天的时段里
            Assert.Equal(new[] { visit.ID, midnight.ID }, business.GetVisitRecordList(new PMPatientQuery { CardNo = patient.CardNo, StartTime = query.StartTime, EndTime = query.EndTime, LocationId = s.Location.ID }, true).Select(t => t.ID));
            // 按别的医生查不到本医生的就诊
            Assert.DoesNotContain(business.GetVisitRecordList(new PMPatientQuery { StartTime = DateTime.Today, EndTime = DateTime.Today, LocationId = s.Location.ID, DoctorId = s.Doctor.ID + 100000 }, true), t => t.ID == visit.ID);
            // 别的诊室也查不到
            Assert.DoesNotContain(business.GetVisitRecordList(new PMPatientQuery { StartTime = DateTime.Today, EndTime = DateTime.Today, LocationId = s.Location.ID + 100000 }, true), t => t.ID == visit.ID);
            // 客人查询不按时间查询时不给时段：未到的预约不是就诊
            OuHosInfo booking = s.NewBooking(patient, DateTime.Today.AddDays(1), 1);
            Assert.DoesNotContain(business.GetVisitRecordList(new PMPatientQuery { LocationId = s.Location.ID }, true), t => t.ID == booking.ID);
            // 客人查询的姓名框也收拼音码，同其病人列表
            OuClinicScene.Db.Update<BsPatient>(new { PyCode = "zs" + patient.ID }, t => t.ID == patient.ID);
            Assert.Contains(business.GetVisitRecordList(new PMPatientQuery { Name = "ZS" + patient.ID, LocationId = s.Location.ID }, true), t => t.ID == visit.ID);
            // 不能查看隐私病情时去掉隐私病人的就诊
            BsPatient hidden = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("隐私"), IsActive = true, IsHideIllness = true });
            OuHosInfo hiddenVisit = s.NewVisit(hidden, visit.RegTime);
            var withoutPermission = business.GetVisitRecordList(query, false);
            Assert.Contains(withoutPermission, t => t.ID == visit.ID);
            Assert.DoesNotContain(withoutPermission, t => t.ID == hiddenVisit.ID);
        }

        [Fact]
        public void AnotherDoctorTakingTheVisitGetsTheFeesOfHisRegistrationType()
        {
            int regType = OuClinicScene.Add(new BsRegType { Name = OuClinicScene.Tag("号"), IsActive = true }).ID;
            BsUser other = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("D"), Name = "接诊医生", IsActive = true, IsRecipe = true, RegTypeId = regType });
            // 同一号别别的病人类型的费用不算
            OuClinicScene.Add(new BsRegPatAmount { RegTypeID = regType, PatTypeID = 99, RegFee = 7, DiagnoFee = 7 });
            OuClinicScene.Add(new BsRegPatAmount { RegTypeID = regType, PatTypeID = 0, RegFee = 5, DiagnoFee = 10 });
            var lines = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "拍片", ItemID = 3, Amount = 1 } };

            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, other.ID, false).ErrorCode);

            OuHosInfo visit = OuClinicScene.Reload<OuHosInfo>(s.Visit.ID);
            Assert.Equal(other.ID, visit.DoctorId);
            Assert.Equal(regType, visit.RegTypeId);
            Assert.Equal(5, visit.RegFee);
            Assert.Equal(10, visit.DiagnoFee);
            // 开单医生是保存的医生
            Assert.Equal(other.ID, OuClinicScene.Db.GetList<OuRecipe>(t => t.MzRegId == s.Visit.ID).Single().DoctorId);

            // 又一位医生在载入的明细上保存：他的号别没有挂号费，费用都为 0
            BsUser third = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("D"), Name = "复诊医生", IsActive = true, IsRecipe = true, RegTypeId = OuClinicScene.Add(new BsRegType { Name = OuClinicScene.Tag("号"), IsActive = true }).ID });
            UspOuRecipeDtl loaded = clinic.GetTreatmentPlanByHosID(s.Visit.ID).Single();
            lines[0].RecipeId = loaded.RecipeId;
            lines[0].RecipeDtlId = loaded.ID;
            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, third.ID, false).ErrorCode);
            visit = OuClinicScene.Reload<OuHosInfo>(s.Visit.ID);
            Assert.Equal(third.ID, visit.DoctorId);
            Assert.Equal(0, visit.RegFee);
            Assert.Equal(0, visit.DiagnoFee);
        }

        [Fact]
        public void EachWesternPrescriptionOfAVisitLoadsAsItsOwnGroup()
        {
            OuRecipe first = OuCharge.OuChargeData.NewRecipe(s.Visit, 5);
            OuRecipe second = OuCharge.OuChargeData.NewRecipe(s.Visit, 5);
            OuCharge.OuChargeData.NewRecipeDtl(first, OuCharge.OuChargeData.NewItem(1, 5), 1);
            OuCharge.OuChargeData.NewRecipeDtl(first, OuCharge.OuChargeData.NewItem(1, 5), 1);
            OuCharge.OuChargeData.NewRecipeDtl(second, OuCharge.OuChargeData.NewItem(1, 5), 1);

            List<UspOuRecipeDtl> plan = clinic.GetTreatmentPlanByHosID(s.Visit.ID);

            // 诊疗界面按组号组成西药处方，新加的药归入所在处方
            Assert.Equal(2, plan.Select(t => t.RecipeGroupNo).Distinct().Count());
        }

        [Fact]
        public void TheChargeInfoSaveRemovesTheLinesTakenOffItsList()
        {
            // 收费信息自加的明细（记为完成、没有执行单）与另一张处方的未收费明细，从列表去掉后保存即删去
            var lines = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "拍片", ItemID = 3, Amount = 1 }, new UspToothChargeRecipeDtl { Name = "补牙", ItemID = 1, Amount = 1 } };
            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);
            OuCharge.OuChargeData.NewRecipeDtl(OuCharge.OuChargeData.NewRecipe(s.Visit, 3), OuCharge.OuChargeData.NewItem(1, 5), 1);
            UspOuRecipeDtl kept = clinic.GetTreatmentPlanByHosID(s.Visit.ID).Single(t => t.ItemName == "补牙");
            var left = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "补牙", ItemID = 1, Amount = 1, RecipeId = kept.RecipeId, RecipeDtlId = kept.ID } };
            // 同一病人另一次就诊的未收费明细不在这张单上，不删
            int elsewhere = OuCharge.OuChargeData.NewRecipeDtl(OuCharge.OuChargeData.NewRecipe(s.NewVisit(s.Patient, DateTime.Now.AddDays(-1)), 3), OuCharge.OuChargeData.NewItem(1, 5), 1);

            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(left, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);

            Assert.Equal(new[] { "补牙" }, clinic.GetTreatmentPlanByHosID(s.Visit.ID).Select(t => t.ItemName));
            Assert.NotNull(OuClinicScene.Reload<OuRecipeDtl>(elsewhere));
        }

        [Fact]
        public void SavingTheChargeInfoAgainLeavesTheChargedLinesAlone()
        {
            var lines = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "补牙", ItemID = 1, Amount = 1 } };
            clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false);
            UspOuRecipeDtl dtl = clinic.GetTreatmentPlanByHosID(s.Visit.ID).Single();
            OuClinicScene.Db.Update<OuRecipeDtl>(new { IsCharged = true }, t => t.ID == dtl.ID);
            // 收费信息界面载入全部明细（含已收费的）后再保存
            lines[0].RecipeId = dtl.RecipeId;
            lines[0].IsCharged = true;

            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);

            Assert.Single(OuClinicScene.Db.GetList<OuRecipeDtl>(t => t.RecipeId == dtl.RecipeId));

            // 已执行完成（未收费）的明细不在列表里也不删
            OuClinicScene.Db.Update<OuRecipeDtl>(new { IsCharged = false, IsAttach = true }, t => t.ID == dtl.ID);
            OuClinicScene.Add(new BsExecutiveorder { Ourecipedtlid = dtl.ID, IsExecutive = true });
            // 疗程（IsDisposal）明细不在列表里也不删（收费信息删除时也留着它的处方）
            int course = OuCharge.OuChargeData.NewRecipeDtl(OuClinicScene.Reload<OuRecipe>(dtl.RecipeId), OuCharge.OuChargeData.NewItem(1, 5), 1);
            OuClinicScene.Db.Update<OuRecipeDtl>(new { IsDisposal = true }, t => t.ID == course);
            var other = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "拍片", ItemID = 3, Amount = 1, RecipeId = dtl.RecipeId } };
            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(other, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);
            Assert.Contains(OuClinicScene.Db.GetList<OuRecipeDtl>(t => t.RecipeId == dtl.RecipeId), t => t.ID == dtl.ID);
            Assert.NotNull(OuClinicScene.Reload<OuRecipeDtl>(course));
        }

        [Fact]
        public void SavingTheChargeInfoOfABookingStampsItsArrivalOnce()
        {
            // 以后某天的预约今天来了：到诊记在今天，再次保存不再改
            OuHosInfo booking = s.NewBooking(s.Patient, DateTime.Today.AddDays(3).AddHours(9), 1);
            var lines = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "补牙", ItemID = 1, Amount = 1 } };

            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(booking.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);
            OuHosInfo arrived = OuClinicScene.Reload<OuHosInfo>(booking.ID);
            Assert.Equal(DateTime.Today, arrived.RegTime.Date);
            Assert.Equal(arrived.RegTime, arrived.PRERegTime);

            OuClinicScene.Db.Update<OuHosInfo>(new { RegTime = arrived.RegTime.AddMinutes(-30) }, t => t.ID == booking.ID);
            // 保存后界面重新载入明细（带处方与明细 ID）再保存
            UspOuRecipeDtl saved = clinic.GetTreatmentPlanByHosID(booking.ID).Single();
            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "补牙", ItemID = 1, Amount = 1, RecipeId = saved.RecipeId, RecipeDtlId = saved.ID } }, clinic.GetOuPatientQry(booking.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);
            Assert.Equal(arrived.RegTime.AddMinutes(-30), OuClinicScene.Reload<OuHosInfo>(booking.ID).RegTime);

            // 当天的预约到诊：预约时间不变
            DateTime booked = DateTime.Today.AddHours(DateTime.Now.Hour < 12 ? 15 : 8);
            OuHosInfo today = s.NewBooking(s.Patient, booked, 1);
            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(today.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);
            Assert.Equal(booked, OuClinicScene.Reload<OuHosInfo>(today.ID).PRERegTime);
        }

        [Fact]
        public void AnUsedInvoiceNumberIsReported()
        {
            string invoNo = OuClinicScene.Tag("F");
            OuClinicScene.Add(new OuInvoice { InvoNo = invoNo, PatId = s.Patient.ID, MzRegId = s.Visit.ID });

            Assert.Equal(-1, patient.CheckInvoNoHasBeenUse(GblInvTypeEnum.Fee, invoNo).ErrorCode);
            Assert.Equal(0, patient.CheckInvoNoHasBeenUse(GblInvTypeEnum.Fee, OuClinicScene.Tag("F")).ErrorCode);
        }

        [Fact]
        public void LifestyleRegistrationIsKeptOnePerPatient()
        {
            Assert.Equal(1, business.SaveFirstHmdDeng(new HmDeng { PatId = s.Patient.ID, OperName = "甲" }).ErrorCode);
            Assert.Equal(1, business.SaveFirstHmdDeng(new HmDeng { PatId = s.Patient.ID, OperName = "乙" }).ErrorCode);

            HmDeng saved = OuClinicScene.Db.GetList<HmDeng>(t => t.PatId == s.Patient.ID).Single();
            Assert.Equal("乙", saved.OperName);
        }

        [Fact]
        public void FoodRegistrationIsKeptOnePerPatient()
        {
            // 饮食登记每人一份，再存为改写
            Assert.Equal(1, business.SaveFirstHmFoodDeng(new HmFoodDeng { PatId = s.Patient.ID, OperName = "甲", LastOperDate = DateTime.Now }).ErrorCode);
            Assert.Equal(1, business.SaveFirstHmFoodDeng(new HmFoodDeng { PatId = s.Patient.ID, OperName = "乙", LastOperDate = DateTime.Now }).ErrorCode);

            Assert.Equal("乙", OuClinicScene.Db.GetList<HmFoodDeng>(t => t.PatId == s.Patient.ID).Single().OperName);
        }

        [Fact]
        public void DoctorLimitAndTheNumbersAlreadyTakenAreCountedPerSlot()
        {
            OuClinicScene.Add(new BsDocRegType { DoctorId = s.Doctor.ID, TimeSpanId = 4, WeekDay = 2, LimitNum = 10, IsActive = true });
            // 停用的限号设置不算
            OuClinicScene.Add(new BsDocRegType { DoctorId = s.Doctor.ID, TimeSpanId = 4, WeekDay = 3, LimitNum = 6, IsActive = false });
            // 同一天别的时段的限号不算这个时段的
            OuClinicScene.Add(new BsDocRegType { DoctorId = s.Doctor.ID, TimeSpanId = 5, WeekDay = 2, LimitNum = 4, IsActive = true });
            // 别的医生同一时段的限号不算他的
            OuClinicScene.Add(new BsDocRegType { DoctorId = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("D"), Name = OuClinicScene.Tag("医生"), IsActive = true }).ID, TimeSpanId = 4, WeekDay = 2, LimitNum = 7, IsActive = true });
            OuHosInfo first = OuClinicScene.Reload<OuHosInfo>(s.Visit.ID);
            first.TimeSpanId = 4;
            OuClinicScene.Db.Update(first);
            OuHosInfo cancelled = s.NewVisit(s.Patient, DateTime.Now);
            cancelled.TimeSpanId = 4;
            cancelled.IsCancel = 1;
            OuClinicScene.Db.Update(cancelled);
            // 今天未到的预约占号；回收站里的就诊不占
            OuHosInfo booking = s.NewBooking(s.Patient, DateTime.Today.AddHours(15), 4);
            OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, RegDept = s.Location.ID, DoctorId = s.Doctor.ID, TimeSpanId = 4, RegTime = DateTime.Now, OperTime = DateTime.Now, IsHide = true });

            Assert.Equal(10, business.GetDocLimitNum(s.Doctor.ID, 4, 2).Single().LimitNum);
            Assert.Empty(business.GetDocLimitNum(s.Doctor.ID, 4, 3));
            Assert.Equal(new[] { first.ID, booking.ID }, business.GetRegOuHosInfoLst(DateTime.Now, 4, s.Location.ID, s.Doctor.ID).Select(t => t.ID).OrderBy(t => t));
        }

        [Fact]
        public void ASundayLimitSavedAsWeekDay7IsFoundForSunday()
        {
            OuClinicScene.Add(new BsDocRegType { DoctorId = s.Doctor.ID, TimeSpanId = 4, WeekDay = 7, LimitNum = 10, IsActive = true });

            Assert.Equal(10, business.GetDocLimitNum(s.Doctor.ID, 4, 0).Single().LimitNum);
        }

        [Fact]
        public void TheRegistrationFeeTotalKeepsItsFraction()
        {
            int id = OuClinicScene.Add(new BsRegPatAmount { RegFee = 0.5, DiagnoFee = 12 }).ID;

            Assert.Equal(12.5, patient.GetBsRegPatAmount().Single(t => t.ID == id).TotalDiagnoFee);
        }

        [Fact]
        public void ClearingTheBookingBinCancelsOnlyTheUsersHiddenBookings()
        {
            DateTime yesterday = DateTime.Today.AddDays(-1).AddHours(9);
            OuHosInfo mine = s.NewBooking(s.Patient, yesterday, 1);
            OuHosInfo others = s.NewBooking(s.Patient, DateTime.Today.AddDays(1).AddHours(9), 2);
            OuClinicScene.Db.Update<OuHosInfo>(new { IsHide = true, HideOperID = s.Doctor.ID, HideOperTime = DateTime.Now }, t => t.ID == mine.ID);
            OuClinicScene.Db.Update<OuHosInfo>(new { IsHide = true, HideOperID = s.Doctor.ID + 100000, HideOperTime = DateTime.Now }, t => t.ID == others.ID);
            Assert.Equal(2, clinic.GetOutPreRegInfoByDoctorIDTime(s.Doctor.ID, DateTime.MinValue, DateTime.Today).Count);
            // 回收站还原的预约不再隐藏，但还记着放入人
            OuHosInfo restored = s.NewBooking(s.Patient, DateTime.Today.AddDays(2).AddHours(9), 1);
            OuClinicScene.Db.Update<OuHosInfo>(new { HideOperID = s.Doctor.ID }, t => t.ID == restored.ID);

            Assert.True(clinic.ClearOutPreRegInfo(s.Doctor.ID));

            Assert.Equal(0, OuClinicScene.Reload<OuHosInfo>(restored.ID).IsCancel);

            Assert.Equal(others.ID, clinic.GetOutPreRegInfoByDoctorIDTime(s.Doctor.ID, DateTime.MinValue, DateTime.Today).Single().ID);
            Assert.Equal(1, OuClinicScene.Reload<OuHosInfo>(mine.ID).IsCancel);
        }

        [Fact]
        public void ABookingDeletedFromTheBookingBinIsNoLongerInTheRecycleBin()
        {
            OuHosInfo booking = s.NewBooking(s.Patient, DateTime.Today.AddHours(9), 1);
            OuClinicScene.Db.Update<OuHosInfo>(new { IsHide = true, HideOperTime = DateTime.Now, IsCancel = 1 }, t => t.ID == booking.ID);
            // 只删进预约回收站、未清空的仍列着
            OuHosInfo kept = s.NewBooking(s.Patient, DateTime.Today.AddHours(10), 1);
            OuClinicScene.Db.Update<OuHosInfo>(new { IsHide = true, HideOperTime = DateTime.Now }, t => t.ID == kept.ID);

            Assert.Equal(new[] { kept.ID }, patient.GetUspRecycleItem(DateTime.Today, DateTime.Now.AddMinutes(1), s.Patient.Name, 0, "").Select(t => t.ID));
        }

        [Fact]
        public void PatientExecutionIsSetOnAnExistingDetailAndFailsOnAnUnknownOne()
        {
            int line = OuCharge.OuChargeData.NewRecipeDtl(OuCharge.OuChargeData.NewRecipe(s.Visit, 1), OuCharge.OuChargeData.NewItem(1, 5), 1);

            Assert.Equal(0, clinic.DealPatExecute(line, true, DateTime.Now).ErrorCode);
            Assert.True(OuClinicScene.Reload<OuRecipeDtl>(line).IsPatExecute);

            var result = clinic.DealPatExecute(-1, true, DateTime.Now);

            Assert.Equal(-1, result.ErrorCode);
            Assert.Equal("修改失败！", result.ErrorMsg);
        }

        [Fact]
        public void BookingPastItsTimeIsMarkedOutOfTimeAndDiagnosedVisitAsSeen()
        {
            OuHosInfo late = s.NewBooking(s.NewPatient(), DateTime.Today, 1);
            OuClinicScene.Db.Update<OuHosInfo>(new { TimeEnd = "00:00" }, t => t.ID == late.ID);
            OuClinicScene.Db.Update<OuHosInfo>(new { DiagnDept = s.Location.ID }, t => t.ID == s.Visit.ID);

            List<uspHisOuPatientQry> list = clinic.GetAllRegisterList(s.Location.ID, s.Doctor.ID, true, "");

            Assert.Equal((int)BookedPatientStatusEnum.OutOfTime, list.Single(t => t.ID == late.ID).BookedPatientStatus);
            Assert.Equal(4, list.Single(t => t.ID == s.Visit.ID).PatientStatus);
            // 看过又收了费的是“已收费”（3）：诊室与收费的“已收费的病人不能在收费”按它拦
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCharge = true }, t => t.ID == s.Visit.ID);
            uspHisOuPatientQry paid = clinic.GetOuPatientQry(s.Visit.ID);
            Assert.Equal(3, paid.PatientStatus);
            Assert.True(paid.IsCharge);
            Assert.Equal(s.Visit.ID, clinic.GetRegisterList(s.Location.ID, s.Doctor.ID, true, false, DateTime.Today, DateTime.Today.AddDays(1)).Single().ID);
            Assert.Empty(clinic.GetRegisterList(s.Location.ID, s.Doctor.ID, false, false, DateTime.Today, DateTime.Today.AddDays(1)));
            // 时段过了才到的预约已到，不再超时
            OuClinicScene.Db.Update<OuHosInfo>(new { RegTime = DateTime.Now }, t => t.ID == late.ID);
            Assert.Equal(0, clinic.GetOuPatientQry(late.ID).BookedPatientStatus);
        }

        [Fact]
        public void TodaysBookingCarriesItsSlotStartAsBeginTime()
        {
            OuHosInfo booking = s.NewBooking(s.NewPatient(), DateTime.Today, 1);
            OuClinicScene.Db.Update<OuHosInfo>(new { TimeBegin = "10:30" }, t => t.ID == booking.ID);

            Assert.Equal(DateTime.Today.AddHours(10.5), clinic.GetAllRegisterList(s.Location.ID, s.Doctor.ID, true, "").Single(t => t.ID == booking.ID).BeginTime);
            // 挂号来的按到诊那天的时段起点排
            OuClinicScene.Db.Update<OuHosInfo>(new { TimeBegin = "11:00" }, t => t.ID == s.Visit.ID);
            Assert.Equal(s.Visit.RegTime.Date.AddHours(11), clinic.GetOuPatientQry(s.Visit.ID).BeginTime);
        }

        [Fact]
        public void AnArrivedBookingIsAmongTheWaitingPatients()
        {
            OuHosInfo arrived = OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, RegDept = s.Location.ID, DoctorId = s.Doctor.ID, IsPreReg = true, PRERegTime = DateTime.Now, RegTime = DateTime.Now });

            Assert.Contains(clinic.GetRegisterList(s.Location.ID, s.Doctor.ID, false, false, DateTime.Today, DateTime.Today.AddDays(1)), t => t.ID == arrived.ID);
            // 取消了的不在候诊病人里
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == arrived.ID);
            Assert.DoesNotContain(clinic.GetRegisterList(s.Location.ID, s.Doctor.ID, false, false, DateTime.Today, DateTime.Today.AddDays(1)), t => t.ID == arrived.ID);
        }

        [Fact]
        public void DeletingAPatientHidesHisVisitsAndDeletingFromTheBinRemovesThem()
        {
            OuInvoice invoice = OuClinicScene.Add(new OuInvoice { InvoNo = OuClinicScene.Tag("I"), PatId = s.Patient.ID, MzRegId = s.Visit.ID });
            Assert.Equal(0, patient.DelectBsPatient(s.Patient.ID, s.Doctor.ID).ErrorCode);
            Assert.True(OuClinicScene.Reload<OuHosInfo>(s.Visit.ID).IsHide);
            Assert.True(OuClinicScene.Reload<OuInvoice>(invoice.ID).IsHide);
            // 他的就诊随他列在“基本信息”下，不另列在“就诊信息”里
            Assert.Empty(patient.GetUspRecycleItem(DateTime.Now.AddDays(-1), DateTime.Now.AddMinutes(1), s.Patient.Name, 0, "病人就诊信息"));
            UspRecycleItem item = patient.GetUspRecycleItem(DateTime.Today, DateTime.Now.AddMinutes(1), s.Patient.Name, 0, "病人基本信息").Single();

            Assert.Equal(0, patient.DelectRecycle(new List<UspRecycleItem> { item }).ErrorCode);

            Assert.Null(OuClinicScene.Reload<BsPatient>(s.Patient.ID));
            Assert.Null(OuClinicScene.Reload<OuHosInfo>(s.Visit.ID));

            // 还原删去的病人：他的就诊一并还原
            BsPatient other = s.NewPatient();
            OuHosInfo otherVisit = s.NewVisit(other, DateTime.Now);
            Assert.Equal(0, patient.DelectBsPatient(other.ID, s.Doctor.ID).ErrorCode);
            UspRecycleItem otherItem = patient.GetUspRecycleItem(DateTime.Now.AddDays(-1), DateTime.Now.AddMinutes(1), other.Name, 0, "病人基本信息").Single();
            Assert.Equal(0, patient.ReductionRecycle(new List<UspRecycleItem> { otherItem }).ErrorCode);
            Assert.False(OuClinicScene.Reload<OuHosInfo>(otherVisit.ID).IsHide);
            // 十天前删的病人不在最近一天的回收站里
            Assert.Equal(0, patient.DelectBsPatient(other.ID, s.Doctor.ID).ErrorCode);
            OuClinicScene.Db.Update<BsPatient>(new { HideOperTime = DateTime.Now.AddDays(-10) }, t => t.ID == other.ID);
            Assert.Empty(patient.GetUspRecycleItem(DateTime.Now.AddDays(-1), DateTime.Now.AddMinutes(1), other.Name, 0, "病人基本信息"));
        }
    }
}
