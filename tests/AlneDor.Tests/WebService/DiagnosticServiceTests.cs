using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Services.WebServerInterface;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;
using static AlneDor.Tests.OuCharge.OuChargeData;

namespace AlneDor.Tests.WebService
{
    /// <summary>
    /// 网络服务的诊疗（DiagnosticService，网络方法直接创建并调用它）：建档挂号、保存诊疗方案、收费
    /// </summary>
    [Collection("Bridge")]
    public class DiagnosticServiceTests
    {
        readonly DiagnosticService diag = new DiagnosticService();
        readonly ProxyFor_IOuChargeService charge = new ProxyFor_IOuChargeService();

        PMTransmit AddPatient(string mobile, int locationId)
        {
            ReturnValue result = diag.SavePatAndHos(new PMAddPatient { Name = NewNo(), Sex = "M", Age = 30, Mobile = mobile, Locationid = locationId, UserID = 1 });
            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            return (PMTransmit)result.Returns;
        }

        /// <summary>
        /// 网络收费的参数：所给明细、一种支付方式付清
        /// </summary>
        PMSaveBalanceInfo WebBalance(OuHosInfo visit, List<OuInvoiceDtl> lines, double amount)
        {
            PMSaveBalanceInfo info = NewBalance(NewInvoice(visit, 1), charge.GetHisOuPatientByMzRegID(visit.ID), lines, NewPayWay(), amount);
            info.lstVipReckoningCharge = new List<VipReckoningCharge>();
            info.lstVipIntegralSave = new List<VipIntegral>();
            info.lstBsPatientSave = new List<BsPatient>();
            return info;
        }

        [Fact]
        public void AddedPatientGetsTheClinicsCardNumberAndIsFoundByTheMobileCheck()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            Db.Add(new SysSequenceConfig { SequenceName = "11", LocationId = locationId, CurrentValue = 0, ResetType = 1, SequenceLen = 8, DateFormat = "YY" });
            string mobile = ClinicServiceTests.NewPhone();

            PMTransmit added = AddPatient(mobile, locationId);

            Assert.Equal(DateTime.Today.ToString("yy") + "00000001", added.CardNo);
            Assert.Equal(mobile, Db.GetModelByID<OuHosInfo>(added.OuHosinfoID).BookingTel);
            Assert.Equal(true, diag.IsExistMobile(mobile, locationId).Returns);
            // 病人检索只查本科室未隐藏的病人
            Db.Add(new BsPatient { Name = NewNo(), Mobile = mobile, LocationId = locationId, IsActive = true, IsHide = true });
            Assert.Equal(added.PatID, ((List<BsPatientCache>)diag.GetPatient(locationId, mobile).Returns).Single().ID);
            Assert.Empty((List<BsPatientCache>)diag.GetPatient(1, mobile).Returns);
        }

        [Fact]
        public void WebRegistrationAndRecipeNumbersFollowTheDesks()
        {
            long desk = AlneDor.Config.Service.CommonServices.GetSequenceNum(AlneDor.Model.EnumDefine.EnumSequenceNumType.MzRegNo);

            PMTransmit added = AddPatient(ClinicServiceTests.NewPhone(), 1);

            Assert.Equal((desk + 1).ToString(), Db.GetModelByID<OuHosInfo>(added.OuHosinfoID).MzRegNo);
            // 网络开的处方与服务存的处方同一序列
            long recipe = AlneDor.Config.Service.CommonServices.GetSequenceNum(AlneDor.Model.EnumDefine.EnumSequenceNumType.OuRecipe);
            Assert.Equal((recipe + 1).ToString(), diag.GetRecipeNum().Returns);
        }

        [Fact]
        public void APatientFiledOnTheWebIsFoundByTheMobileCheck()
        {
            string mobile = ClinicServiceTests.NewPhone();

            ReturnValue result = diag.SavePatientEx(new BsPatient { Name = NewNo(), Mobile = mobile, LocationId = 1 }, new List<BsPatDisease>());

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            Assert.Equal(true, diag.IsExistMobile(mobile, 1).Returns);
            Assert.Equal(DateTime.Today, Db.GetModelByID<BsPatient>((int)result.Returns).OperTime.Date);
        }

        [Fact]
        public void InvoiceNumbersComeFromTheInvoiceRule()
        {
            string number = (string)diag.GetInvoiceNo().Returns;

            // 发票号规则 '14'（db/34_frontdesk.sql：年月日 + 4 位流水号；前台收费也用它，故只读不改）
            SysSequenceConfig rule = Db.GetList<SysSequenceConfig>(t => t.SequenceName == "14" && t.LocationId == 0).OrderBy(t => t.ID).First();
            Assert.Equal(DateTime.Today.ToString("yyMMdd") + rule.CurrentValue.ToString("D4"), number);
        }

        [Fact]
        public void RegisteringAKnownPatientAgainIsAReturnVisitAndKeepsHisFileWithPinyinCodes()
        {
            // 挂号的用户即接诊医生与咨询师：其今天的排班每挂一次号记一次预约
            int adviser = Db.Add(new BsUser { Code = NewNo(), Name = NewNo(), IsActive = true });
            int shift = Db.Add(new OuAdviserSchedule { AdviserId = adviser, ScheduleDate = DateTime.Today, SortNO = 1 });
            var patient = new PMAddPatient { Name = "张三", Sex = "M", Age = 30, Mobile = ClinicServiceTests.NewPhone(), Locationid = 1, UserID = adviser };
            PMTransmit first = (PMTransmit)diag.SavePatAndHos(patient).Returns;
            patient.ID = first.PatID;
            Db.Update<BsPatient>(new { AddressHome = "前台填的住址", IdCardNo = "110101198503021234", BirthDate = new DateTime(1985, 3, 2) }, t => t.ID == patient.ID);
            string mobile = patient.Mobile;
            patient.Mobile = "";
            patient.Name = "张思";

            PMTransmit again = (PMTransmit)diag.SavePatAndHos(patient).Returns;

            Assert.True(Db.GetModelByID<OuHosInfo>(again.OuHosinfoID).IsReturnVisit);
            Assert.Equal("zs", Db.GetModelByID<BsPatient>(again.PatID).PyCode);
            // 改过的姓名也带到他以前的就诊（前台的就诊列表列就诊上的姓名）
            Assert.Equal("张思", Db.GetModelByID<OuHosInfo>(first.OuHosinfoID).Name);
            Assert.Equal("前台填的住址", Db.GetModelByID<BsPatient>(again.PatID).AddressHome);
            Assert.Equal("110101198503021234", Db.GetModelByID<BsPatient>(again.PatID).IdCardNo);
            Assert.Equal(new DateTime(1985, 3, 2), Db.GetModelByID<BsPatient>(again.PatID).BirthDate);
            Assert.Equal(mobile, Db.GetModelByID<OuHosInfo>(again.OuHosinfoID).BookingTel);
            Assert.Equal(1, Db.GetModelByID<OuHosInfo>(again.OuHosinfoID).RegDept);
            Assert.Equal(adviser, Db.GetModelByID<OuHosInfo>(again.OuHosinfoID).DoctorId);
            Assert.Equal(2, Db.GetModelByID<OuAdviserSchedule>(shift).BookTotal);
        }

        [Fact]
        public void ACancelledVisitIsNotAmongThePatientsVisits()
        {
            BsPatient patient = NewPatient();
            OuHosInfo kept = NewVisit(patient, 1), earlier = NewVisit(patient, 1), cancelled = NewVisit(patient, 1);
            Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == cancelled.ID);
            Db.Update<OuHosInfo>(new { RegTime = DateTime.Now.AddDays(-1) }, t => t.ID == earlier.ID);

            // 新的就诊在前
            Assert.Equal(new[] { kept.ID, earlier.ID }, ((List<UspOuHosInfoQry>)diag.GetLstVistRecordByPatID(patient.ID).Returns).Select(t => t.ID));
        }

        [Fact]
        public void SavedCheckUpRecordsReplaceTheItemsOtherRecords()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            TjItemRecord stale = new TjItemRecord { MzRegId = visit.ID, TjItemCode = "TJ01", TjLocationID = 2, TjResult = "旧" };
            TjItemRecord kept = new TjItemRecord { MzRegId = visit.ID, TjItemCode = "TJ01", TjLocationID = 2, TjResult = "留" };
            stale.ID = Db.Add(stale);
            kept.ID = Db.Add(kept);
            TjItemRecord added = new TjItemRecord { MzRegId = visit.ID, TjItemCode = "TJ01", TjLocationID = 2, TjResult = "新" };

            ReturnValue result = diag.SaveTreatmentPlan(new PMTreatmentPlan
            {
                CurrentPatient = new uspHisOuPatientQry { ID = visit.ID, PatId = visit.PatId, AgeString = "30岁" },
                ademr = new AdEmr(),
                TjRecordList = new List<TjItemRecord> { kept, added }
            });

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            Assert.Equal(new[] { "新", "留" }, Db.GetList<TjItemRecord>(t => t.MzRegId == visit.ID).Select(t => t.TjResult).OrderBy(t => t));
        }

        [Fact]
        public void APlanSavedBackGivesNoOrdersToAChargeInfoLine()
        {
            // 收费信息所加的明细已完成、没有执行单；网络方案载入后连同它保存回来
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuRecipe recipe = NewRecipe(visit, 1);
            OuRecipe check = NewRecipe(visit, 3);
            int line = NewRecipeDtl(recipe, NewItem(1, 5), 2);
            int checkLine = NewRecipeDtl(check, NewItem(1, 5), 1);
            Db.Update<OuRecipeDtl>(new { IsAttach = true }, t => t.ID == line || t.ID == checkLine);

            ReturnValue result = diag.SaveTreatmentPlan(new PMTreatmentPlan
            {
                CurrentPatient = new uspHisOuPatientQry { ID = visit.ID, PatId = visit.PatId, AgeString = "30岁" },
                ademr = new AdEmr(),
                RecipeList = new List<OuRecipe> { recipe, check },
                RecipeDtlList = Db.GetList<OuRecipeDtl>(t => t.ID == line || t.ID == checkLine)
            });

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            Assert.Empty(Db.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == line || t.Ourecipedtlid == checkLine));
        }

        [Fact]
        public void ACheckUpPlanMarksTheVisitAsACheckUpAndKeepsItsDepartmentSummary()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);

            ReturnValue result = diag.SaveTreatmentPlan(new PMTreatmentPlan
            {
                CurrentPatient = new uspHisOuPatientQry { ID = visit.ID, PatId = visit.PatId, AgeString = "30岁" },
                ademr = new AdEmr(),
                RecipeList = new List<OuRecipe> { new OuRecipe { MzRegId = visit.ID, LsRepType = 3 } },
                TjSummaryList = new List<TjSummary> { new TjSummary { MzRegId = visit.ID, PatID = visit.PatId, TjLocationID = 2 } }
            });

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            // 体检人员查询与客人详情按 IsTj 列出，总检读科室小结
            Assert.True(Db.GetModelByID<OuHosInfo>(visit.ID).IsTj);
            Assert.Single(Db.GetList<TjSummary>(t => t.MzRegId == visit.ID));
        }

        [Fact]
        public void ChargeQueuesTheWesternRecipeForTheClinicsPharmacy()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuRecipe western = NewRecipe(visit, 5);
            NewRecipeDtl(western, NewItem(1, 5), 1);
            NewRecipeDtl(NewRecipe(visit, 1), NewItem(1, 5), 1);

            ReturnValue result = diag.SaveCharge(WebBalance(visit, charge.GetSaveLstOuInvoiceDtl(visit.ID), 10));

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            OuDrugDistribute queued = Db.GetList<OuDrugDistribute>(t => t.MzRegId == visit.ID).Single();
            Assert.Equal(western.ID, queued.RecipeId);
            Assert.Equal(1, queued.ExecDeptId);
        }

        [Fact]
        public void ChargeWithoutMedicineLinesQueuesNothingForThePharmacy()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            NewRecipeDtl(NewRecipe(visit, 5), NewItem(1, 5), 1);
            int lineId = NewRecipeDtl(NewRecipe(visit, 1), NewItem(1, 5), 1);

            ReturnValue result = diag.SaveCharge(WebBalance(visit, charge.GetSaveLstOuInvoiceDtl(visit.ID).Where(t => t.RecipeItemId == lineId).ToList(), 5));

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            Assert.Empty(Db.GetList<OuDrugDistribute>(t => t.MzRegId == visit.ID));
        }

        [Fact]
        public void PayingByMemberCardTakesTheAmountOffTheRechargeBalance()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            Db.Add(new OuRecharge { PatID = visit.PatId, Balance = 100, OperTime = DateTime.Now });
            PMSaveBalanceInfo info = WebBalance(visit, new List<OuInvoiceDtl>(), 30);
            // 网络收费可只带支付方式 ID：会员卡为 411，不带编码
            info.lstOuInvoicePay[0].PaywayId = 411;
            info.lstOuInvoicePay[0].Code = null;

            ReturnValue result = diag.SaveCharge(info);

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            Assert.Equal(70, new Proxy_AlneDor.IBusiness.OuSystem.ProxyFor_IOuPatientBusiness().GetRechargeBalance(visit.PatId));
        }

        [Fact]
        public void AVisitChargedPartlyOnTheWebIsChargedOnceTheDeskChargesTheRest()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuRecipe recipe = NewRecipe(visit, 1);
            NewRecipeDtl(recipe, NewItem(1, 5), 1);
            NewRecipeDtl(recipe, NewItem(1, 5), 1);

            Assert.Equal(0, diag.SaveCharge(WebBalance(visit, charge.GetSaveLstOuInvoiceDtl(visit.ID).Take(1).ToList(), 5)).ErrorCode);
            Assert.False(Db.GetModelByID<OuHosInfo>(visit.ID).IsCharge);
            Assert.Single(charge.GetSaveLstOuInvoiceDtl(visit.ID));
            Assert.Equal(0, charge.SaveCharge(NewBalance(NewInvoice(visit, 1), charge.GetHisOuPatientByMzRegID(visit.ID), charge.GetSaveLstOuInvoiceDtl(visit.ID), NewPayWay(), 5)).ErrorCode);

            Assert.True(Db.GetModelByID<OuHosInfo>(visit.ID).IsCharge);
        }
    }
}
