using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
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
            int otherClinic = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            Db.Add(new SysSequenceConfig { SequenceName = "11", LocationId = otherClinic, CurrentValue = 0, ResetType = 1, SequenceLen = 8, DateFormat = "YY" });
            string mobile = ClinicServiceTests.NewPhone();

            PMTransmit added = AddPatient(mobile, locationId);

            Assert.Equal(DateTime.Today.ToString("yy") + "00000001", added.CardNo);
            // 别的诊所的卡号按它自己的规则接着编，不因本诊所取号而跳号
            Assert.Equal(DateTime.Today.ToString("yy") + "00000001", AddPatient(ClinicServiceTests.NewPhone(), otherClinic).CardNo);
            // 没有卡号规则的诊所（网上新入驻的）也给病人编卡号
            Assert.NotEmpty(AddPatient(ClinicServiceTests.NewPhone(), Db.Add(new BsLocation { Name = NewNo(), IsActive = true })).CardNo);
            OuHosInfo firstVisit = Db.GetModelByID<OuHosInfo>(added.OuHosinfoID);
            Assert.Equal(mobile, firstVisit.BookingTel);
            Assert.Equal("M", firstVisit.Sex);
            // 新病人的第一次就诊是初诊（门诊，非体检），就诊上带他的年龄
            Assert.False(firstVisit.IsReturnVisit);
            Assert.Equal("30岁", firstVisit.AgeString);
            Assert.False(firstVisit.IsTj, "网络挂号不是体检");
            Assert.Equal(true, diag.IsExistMobile(mobile, locationId).Returns);
            Assert.Equal(false, diag.IsExistMobile(mobile, 1).Returns);
            // 网络建档缺姓名则不建
            string nameless = ClinicServiceTests.NewPhone();
            Assert.Equal("存在空值", diag.AddPatient(new PMAddPatient { Name = " ", Sex = "M", Mobile = nameless, Locationid = locationId, UserID = 1, HostName = "web", Ip = "10.0.0.1" }).WarningMsg);
            Assert.Equal(false, diag.IsExistMobile(nameless, locationId).Returns);
            // 缺性别也不建
            string sexless = ClinicServiceTests.NewPhone();
            Assert.Equal("存在空值", diag.AddPatient(new PMAddPatient { Name = NewNo(), Sex = " ", Mobile = sexless, Locationid = locationId, UserID = 1, HostName = "web", Ip = "10.0.0.1" }).WarningMsg);
            // 病人检索只查本科室未隐藏的有效病人
            Db.Add(new BsPatient { Name = NewNo(), Mobile = mobile, LocationId = locationId, IsActive = true, IsHide = true });
            Db.Add(new BsPatient { Name = NewNo(), Mobile = mobile, LocationId = locationId, IsActive = false });
            BsPatientCache found = ((List<BsPatientCache>)diag.GetPatient(locationId, mobile).Returns).Single();
            Assert.Equal(added.PatID, found.ID);
            Assert.Equal(added.CardNo, found.CardNo);
            Assert.Equal("M", found.Sex);
            Assert.Empty((List<BsPatientCache>)diag.GetPatient(1, mobile).Returns);
            // 作废（无效）的档案不算已建档：网页可用其手机号再建
            string voided = ClinicServiceTests.NewPhone();
            Db.Add(new BsPatient { Name = NewNo(), Mobile = voided, LocationId = locationId, IsActive = false });
            Assert.Equal(false, diag.IsExistMobile(voided, locationId).Returns);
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

            ReturnValue result = diag.SavePatientEx(new BsPatient { Name = NewNo(), Mobile = mobile, LocationId = 1 }, new List<BsPatDisease> { new BsPatDisease { DhName = "高血压", DhType = 1, DhDate = DateTime.Today } });

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            Assert.Equal(true, diag.IsExistMobile(mobile, 1).Returns);
            Assert.Equal(DateTime.Today, Db.GetModelByID<BsPatient>((int)result.Returns).OperTime.Date);
            // 建档时填的既往病史归这个病人
            Assert.Equal(new[] { "高血压" }, ((diag.GetBsPatDisease((int)result.Returns).Returns as List<BsPatDisease>) ?? new List<BsPatDisease>()).Select(t => t.DhName));
            // 改名也带到他的就诊
            BsPatient filed = Db.GetModelByID<BsPatient>((int)result.Returns);
            OuHosInfo visit = NewVisit(filed, 1);
            filed.Name = NewNo();
            Assert.Equal(0, diag.SavePatientEx(filed, new List<BsPatDisease>()).ErrorCode);
            Assert.Equal(filed.Name, Db.GetModelByID<OuHosInfo>(visit.ID).Name);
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
            patient.Sex = "F";
            patient.Age = 31;

            PMTransmit again = (PMTransmit)diag.SavePatAndHos(patient).Returns;

            Assert.True(Db.GetModelByID<OuHosInfo>(again.OuHosinfoID).IsReturnVisit);
            Assert.Equal(first.CardNo, Db.GetModelByID<OuHosInfo>(again.OuHosinfoID).CardNo);
            Assert.Equal("zs", Db.GetModelByID<BsPatient>(again.PatID).PyCode);
            // 改过的姓名也带到他以前的就诊（前台的就诊列表列就诊上的姓名）
            Assert.Equal("张思", Db.GetModelByID<OuHosInfo>(first.OuHosinfoID).Name);
            Assert.Equal("F", Db.GetModelByID<OuHosInfo>(first.OuHosinfoID).Sex);
            Assert.Equal("31岁", Db.GetModelByID<BsPatient>(again.PatID).AgeString);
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
            // 隐藏的就诊、预约了还没来的就诊也不列
            OuHosInfo hidden = NewVisit(patient, 1), booked = NewVisit(patient, 1);
            Db.Update<OuHosInfo>(new { IsHide = true }, t => t.ID == hidden.ID);
            Db.Update<OuHosInfo>(new { IsPreReg = true, RegTime = DateTime.MinValue }, t => t.ID == booked.ID);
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
            Db.Update<OuHosInfo>(new { IsCharge = true }, t => t.ID == visit.ID);

            ReturnValue result = diag.SaveTreatmentPlan(new PMTreatmentPlan
            {
                CurrentPatient = new uspHisOuPatientQry { ID = visit.ID, PatId = visit.PatId, AgeString = "30岁" },
                ademr = new AdEmr(),
                RecipeList = new List<OuRecipe> { recipe, check },
                RecipeDtlList = Db.GetList<OuRecipeDtl>(t => t.ID == line || t.ID == checkLine)
            });

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            Assert.Empty(Db.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == line || t.Ourecipedtlid == checkLine));
            // 方案中有未收费的明细：就诊回到未收费，收银台再列出它
            Assert.False(Db.GetModelByID<OuHosInfo>(visit.ID).IsCharge);

            // 治疗费（类型 1）明细按数量各一张执行单，再次保存不重复开；删去明细时其执行单一并删去
            int drug = NewRecipeDtl(recipe, NewItem(1, 5), 2);
            // 检查明细（非治疗费）一张执行单，再次保存也只一张
            int exam = NewRecipeDtl(check, NewItem(1, 5), 1);
            for (int i = 0; i < 2; i++)
                Assert.Equal(0, diag.SaveTreatmentPlan(new PMTreatmentPlan
                {
                    CurrentPatient = new uspHisOuPatientQry { ID = visit.ID, PatId = visit.PatId, AgeString = "30岁" },
                    ademr = new AdEmr(),
                    RecipeList = new List<OuRecipe> { recipe },
                    RecipeDtlList = Db.GetList<OuRecipeDtl>(t => t.ID == drug || t.ID == exam)
                }).ErrorCode);
            Assert.Equal(2, Db.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == drug).Count);
            Assert.Single(Db.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == exam));
            // 删去的处方一并删去
            OuRecipe dropped = NewRecipe(visit, 1);
            Assert.Equal(0, diag.SaveTreatmentPlan(new PMTreatmentPlan
            {
                CurrentPatient = new uspHisOuPatientQry { ID = visit.ID, PatId = visit.PatId, AgeString = "30岁" },
                ademr = new AdEmr(),
                DelRecipeDtlIDs = new List<int> { drug },
                DelRecipeIDs = new List<int> { dropped.ID }
            }).ErrorCode);
            Assert.Empty(Db.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == drug));
            Assert.Empty(Db.GetList<OuRecipe>(t => t.ID == dropped.ID));
        }

        [Fact]
        public void ACheckUpPlanMarksTheVisitAsACheckUpAndKeepsItsDepartmentSummary()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            // 预约的病人：接诊时就诊时间取今天的预约开始时间
            Db.Update<OuHosInfo>(new { IsPreReg = true, RegTime = DateTime.MinValue, TimeBegin = "09:30" }, t => t.ID == visit.ID);
            DateTime day = DateTime.Today;
            string herbNum = NewNo();

            ReturnValue result = diag.SaveTreatmentPlan(new PMTreatmentPlan
            {
                CurrentPatient = new uspHisOuPatientQry { ID = visit.ID, PatId = visit.PatId, AgeString = "30岁" },
                ademr = new AdEmr { MzRegId = visit.ID, PatID = visit.PatId },
                RecipeList = new List<OuRecipe> { new OuRecipe { MzRegId = visit.ID, LsRepType = (int)EnumOuPatType.TeJin }, new OuRecipe { MzRegId = visit.ID, PatId = visit.PatId, LsRepType = (int)EnumOuPatType.ChineseMedicine, RecipeNum = herbNum } },
                RecipeDtlList = new List<OuRecipeDtl> { new OuRecipeDtl { LsRepType = (int)EnumOuPatType.ChineseMedicine, RecipeNum = herbNum, ItemId = NewItem(1, 5).ID, Totality = 1 } },
                RecipeChinList = new List<OuRecipeChin> { new OuRecipeChin { RecipeNum = herbNum } },
                TjSummaryList = new List<TjSummary> { new TjSummary { MzRegId = visit.ID, PatID = visit.PatId, TjLocationID = 2 } }
            });

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            // 体检人员查询与客人详情按 IsTj 列出，总检读科室小结
            Assert.True(Db.GetModelByID<OuHosInfo>(visit.ID).IsTj);
            Assert.Single(Db.GetList<TjSummary>(t => t.MzRegId == visit.ID));
            Assert.InRange(Db.GetModelByID<OuHosInfo>(visit.ID).RegTime, day.AddHours(9.5), DateTime.Today.AddHours(9.5));
            Assert.Equal(1, Db.GetModelByID<OuHosInfo>(visit.ID).DiagnDept);
            // 就诊的年龄取方案中的年龄（客人详情显示）
            Assert.Equal("30岁", Db.GetModelByID<OuHosInfo>(visit.ID).AgeString);
            // 就诊的新病历随方案存下
            Assert.Single(Db.GetList<AdEmr>(t => t.MzRegId == visit.ID));
            // 草药处方的煎药信息挂在存下的处方上（药房发药按处方 ID 找它）
            int herbId = Db.Get<OuRecipe>(t => t.RecipeNum == herbNum).ID;
            Assert.Single(Db.GetList<OuRecipeChin>(t => t.RecipeId == herbId));
        }

        [Fact]
        public void ChargeQueuesTheWesternRecipeForTheClinicsPharmacy()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuRecipe western = NewRecipe(visit, 5), herbal = NewRecipe(visit, 4);
            NewRecipeDtl(western, NewItem(1, 5), 1);
            NewRecipeDtl(herbal, NewItem(1, 5), 1);
            NewRecipeDtl(NewRecipe(visit, 1), NewItem(1, 5), 1);

            PMSaveBalanceInfo info = WebBalance(visit, charge.GetSaveLstOuInvoiceDtl(visit.ID), 15);
            ReturnValue result = diag.SaveCharge(info);

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            // 西药处方与草药处方都进药房待发
            Assert.Equal(new[] { western.ID, herbal.ID }, Db.GetList<OuDrugDistribute>(t => t.MzRegId == visit.ID).Select(t => t.RecipeId).OrderBy(t => t));
            OuDrugDistribute queued = Db.GetList<OuDrugDistribute>(t => t.MzRegId == visit.ID && t.RecipeId == western.ID).Single();
            Assert.Equal(1, queued.ExecDeptId);
            // 待发（未发）、带收费单号；收费单的支付记在这张收费单上
            Assert.False(queued.IsDistributed);
            Assert.Equal(info.ouinvoice.InvoNo, queued.InvoNo);
            Assert.Single(Db.GetList<OuInvoicePay>(t => t.InvoId == (int)result.Returns));
            // 收费单的发票项目汇总只是这张收费单的
            Assert.Equal(15, ((List<uspOuInvoiceInvItemGoupSumQry>)diag.GetOuInvoiceInvItemGoupSum((int)result.Returns).Returns).Single().Amount);
        }

        [Fact]
        public void ChargeWithoutMedicineLinesQueuesNothingForThePharmacy()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            NewRecipeDtl(NewRecipe(visit, 5), NewItem(1, 5), 1);
            int lineId = NewRecipeDtl(NewRecipe(visit, 1), NewItem(1, 5), 1);
            int record = Db.Add(new TjItemRecord { MzRegId = visit.ID, PatID = visit.PatId, OuRecipeDtlID = lineId, TjItemCode = "TJ01" });
            // 预约的病人在网上收费：就诊时间取今天的预约开始时间
            Db.Update<OuHosInfo>(new { IsPreReg = true, RegTime = DateTime.MinValue, TimeBegin = "09:30" }, t => t.ID == visit.ID);
            DateTime day = DateTime.Today;

            ReturnValue result = diag.SaveCharge(WebBalance(visit, charge.GetSaveLstOuInvoiceDtl(visit.ID).Where(t => t.RecipeItemId == lineId).ToList(), 5));

            Assert.True(result.ErrorCode == 0, result.ErrorMsg);
            Assert.Empty(Db.GetList<OuDrugDistribute>(t => t.MzRegId == visit.ID));
            // 收了费的明细的体检项目记为已收费
            Assert.True(Db.GetModelByID<TjItemRecord>(record).IsCharge);
            Assert.InRange(Db.GetModelByID<OuHosInfo>(visit.ID).RegTime, day.AddHours(9.5), DateTime.Today.AddHours(9.5));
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

            PMSaveBalanceInfo first = WebBalance(visit, charge.GetSaveLstOuInvoiceDtl(visit.ID).Take(1).ToList(), 5);
            Assert.Equal(0, diag.SaveCharge(first).ErrorCode);
            Assert.False(Db.GetModelByID<OuHosInfo>(visit.ID).IsCharge);
            Assert.Single(charge.GetSaveLstOuInvoiceDtl(visit.ID));
            // 网页的治疗方案记录里收了费的那条明细显示已收费
            Assert.Single(((List<UspOuRecipeDtl>)diag.GetLstVistRecordByPatID2(visit.PatId).Returns).Where(t => t.IsCharge));
            // 发票号已用过的收费被拒，余下的明细仍未收费
            PMSaveBalanceInfo sameNo = WebBalance(visit, charge.GetSaveLstOuInvoiceDtl(visit.ID), 5);
            sameNo.ouinvoice.InvoNo = first.ouinvoice.InvoNo;
            Assert.Equal("发票号已经存在！", diag.SaveCharge(sameNo).ErrorMsg);
            Assert.Single(charge.GetSaveLstOuInvoiceDtl(visit.ID));
            Assert.Equal(0, charge.SaveCharge(NewBalance(NewInvoice(visit, 1), charge.GetHisOuPatientByMzRegID(visit.ID), charge.GetSaveLstOuInvoiceDtl(visit.ID), NewPayWay(), 5)).ErrorCode);

            Assert.True(Db.GetModelByID<OuHosInfo>(visit.ID).IsCharge);
        }

        [Fact]
        public void AnEnteredHistoryIsSavedWithoutAllergiesAndABlankOneKeepsIt()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            foreach (string[] entered in new[] { new[] { "吸烟", "" }, new[] { "", "青霉素" } })
            {
                ReturnValue result = diag.SaveTreatmentPlan(new PMTreatmentPlan
                {
                    CurrentPatient = new uspHisOuPatientQry { ID = visit.ID, PatId = visit.PatId, AgeString = "30岁", PersonHistory = entered[0], Sensitive = entered[1] },
                    ademr = new AdEmr()
                });

                Assert.True(result.ErrorCode == 0, result.ErrorMsg);
                Assert.Equal("吸烟", Db.GetModelByID<BsPatient>(visit.PatId).PersonHistory);
            }
        }
    }
}
