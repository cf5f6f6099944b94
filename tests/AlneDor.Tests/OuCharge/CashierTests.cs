using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;
using static AlneDor.Tests.OuCharge.OuChargeData;

namespace AlneDor.Tests.OuCharge
{
    /// <summary>
    /// 收银台收费：取就诊未收费的处方明细，收费后写发票、明细、支付与项目汇总，处方明细记为已收
    /// </summary>
    [Collection("Bridge")]
    public class CashierTests
    {
        readonly ProxyFor_IOuChargeService proxy = new ProxyFor_IOuChargeService();

        [Fact]
        public void ChargingAVisitWritesTheInvoiceAndMarksItsRecipeLinesCharged()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            BsItem item = NewItem(1, 12.5);
            int dtlId = NewRecipeDtl(NewRecipe(visit, 1), item, 2);
            BsPayWay payWay = NewPayWay();
            // 明细的检查记录随之记为已收费
            int tjId = Db.Add(new TjItemRecord { MzRegId = visit.ID, OuRecipeDtlID = dtlId, OperTime = System.DateTime.Now });
            // 预约的就诊收费时才记挂号时间：当天的预约开始时间
            Db.Update<OuHosInfo>(new { IsPreReg = true, RegTime = System.DateTime.MinValue, TimeBegin = "08:30" }, t => t.ID == visit.ID);

            List<OuInvoiceDtl> lstDtl = proxy.GetSaveLstOuInvoiceDtl(visit.ID);
            uspHisOuPatientQry patient = proxy.GetHisOuPatientByMzRegID(visit.ID);
            OuInvoice invoice = NewInvoice(visit, 2);
            System.DateTime day = System.DateTime.Today;
            ReturnValue rv = proxy.SaveCharge(NewBalance(invoice, patient, lstDtl, payWay, 25));

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            int invoId = (int)rv.Returns;
            OuInvoiceDtl saved = Db.GetList<OuInvoiceDtl>(t => t.InvoId == invoId).Single();
            Assert.Equal(dtlId, saved.RecipeItemId);
            Assert.Equal(25, saved.AmountPay);
            Assert.Equal(25, Db.GetList<OuInvoicePay>(t => t.InvoId == invoId).Single().Amount);
            Assert.Equal(invoice.InvoNo, Db.ExSqlScalar<string>("select INVONO from OuRecipeDtl where ID = :ID", new { ID = dtlId }));
            Assert.Empty(proxy.GetSaveLstOuInvoiceDtl(visit.ID));
            Assert.True(Db.GetModelByID<TjItemRecord>(tjId).IsCharge);
            // 未记诊室的就诊记为收费的诊室
            OuHosInfo charged = Db.GetModelByID<OuHosInfo>(visit.ID);
            Assert.Equal(2, charged.DiagnDept);
            // 未记科室的费用记为收费的诊室
            Assert.Equal(2, saved.Otherdept);
            Assert.InRange(charged.RegTime, day.AddMinutes(510), System.DateTime.Today.AddMinutes(510));
        }

        [Fact]
        public void TheVisitIsChargedOnceItsLastLinesAreCharged()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuRecipe recipe = NewRecipe(visit, 1);
            NewRecipeDtl(recipe, NewItem(1, 5), 1);
            NewRecipeDtl(recipe, NewItem(1, 5), 1);
            uspHisOuPatientQry patient = proxy.GetHisOuPatientByMzRegID(visit.ID);

            Assert.Equal(0, proxy.SaveCharge(NewBalance(NewInvoice(visit, 1), patient, proxy.GetSaveLstOuInvoiceDtl(visit.ID).Take(1).ToList(), NewPayWay(), 5)).ErrorCode);
            Assert.False(Db.GetModelByID<OuHosInfo>(visit.ID).IsCharge);
            Assert.Equal(0, proxy.SaveCharge(NewBalance(NewInvoice(visit, 1), patient, proxy.GetSaveLstOuInvoiceDtl(visit.ID), NewPayWay(), 5)).ErrorCode);

            Assert.True(Db.GetModelByID<OuHosInfo>(visit.ID).IsCharge);
        }

        [Fact]
        public void AChargedChineseMedicineRecipeIsQueuedForTheClinicsPharmacy()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            Db.Add(new BsHouse { Code = NewNo(), Name = NewNo(), LocationID = locationId, IsActive = false });
            int houseId = Db.Add(new BsHouse { Code = NewNo(), Name = NewNo(), LocationID = locationId, IsActive = true });
            Db.Add(new BsHouse { Code = NewNo(), Name = NewNo(), LocationID = locationId, IsActive = true });
            OuHosInfo visit = NewVisit(NewPatient(), locationId);
            OuRecipe recipe = NewRecipe(visit, 4);
            NewRecipeDtl(recipe, NewItem(1, 6), 1);
            OuRecipe western = NewRecipe(visit, 5);
            NewRecipeDtl(western, NewItem(1, 4), 1);
            OuInvoice invoice = NewInvoice(visit, locationId);

            ReturnValue rv = proxy.SaveCharge(NewBalance(invoice, proxy.GetHisOuPatientByMzRegID(visit.ID), proxy.GetSaveLstOuInvoiceDtl(visit.ID), NewPayWay(), 10));

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            // 药房发药界面按本诊所列出待发药的处方（中药与西药处方各一行）
            List<OuDrugDistribute> queue = new ProxyFor_IServicesOuPatient().GetDrugDistributeAll(System.DateTime.Now, System.DateTime.Now, locationId).NoOuDrugDistribute;
            Assert.Equal(new[] { recipe.ID, western.ID }, queue.Select(t => t.RecipeId).OrderBy(t => t));
            OuDrugDistribute queued = queue.Single(t => t.RecipeId == recipe.ID);
            Assert.Equal(recipe.ID, queued.RecipeId);
            Assert.Equal((int)rv.Returns, queued.InvoId);
            Assert.Equal(invoice.InvoNo, queued.InvoNo);
            // 发药单据以发票 ID 为键，库房为诊所第一个启用的库房
            Assert.Equal(houseId, Db.GetModelByID<OulInstInvoice>(queued.InvoId)?.HouId);
            Assert.Equal(houseId, Db.GetModelByID<OulInstDetails>(queued.InvoId)?.HouId);
        }

        [Fact]
        public void AnInvoiceWithoutAMedicineLineQueuesNoDispensing()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            NewRecipeDtl(NewRecipe(visit, 4), NewItem(1, 6), 1);
            int fee = NewRecipeDtl(NewRecipe(visit, 1), NewItem(1, 5), 1);
            List<OuInvoiceDtl> lstDtl = proxy.GetSaveLstOuInvoiceDtl(visit.ID).FindAll(t => t.RecipeItemId == fee);

            ReturnValue rv = proxy.SaveCharge(NewBalance(NewInvoice(visit, 1), proxy.GetHisOuPatientByMzRegID(visit.ID), lstDtl, NewPayWay(), 5));

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            Assert.Empty(Db.GetList<OuDrugDistribute>(t => t.MzRegId == visit.ID));
        }

        [Fact]
        public void PayingByMemberCardTakesTheAmountOffTheRechargeBalance()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            Db.Add(new OuRecharge { PatID = visit.PatId, Balance = 100, OperTime = System.DateTime.Now });
            NewRecipeDtl(NewRecipe(visit, 1), NewItem(1, 30), 1);
            PMSaveBalanceInfo balance = NewBalance(NewInvoice(visit, 1), proxy.GetHisOuPatientByMzRegID(visit.ID), proxy.GetSaveLstOuInvoiceDtl(visit.ID), NewPayWay(), 30);
            balance.lstOuInvoicePay[0].Code = "F";

            ReturnValue rv = proxy.SaveCharge(balance);

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            Assert.Equal(70, new Proxy_AlneDor.IBusiness.OuSystem.ProxyFor_IOuPatientBusiness().GetRechargeBalance(visit.PatId));
            // 余额不足时收费被拒，收费单、明细与药房发药行都不留下，余额不扣
            int medicine = NewRecipeDtl(NewRecipe(visit, 4), NewItem(1, 80), 1);
            OuInvoice refused = NewInvoice(visit, 1);
            balance = NewBalance(refused, proxy.GetHisOuPatientByMzRegID(visit.ID), proxy.GetSaveLstOuInvoiceDtl(visit.ID), NewPayWay(), 80);
            balance.lstOuInvoicePay[0].Code = "F";
            rv = proxy.SaveCharge(balance);
            Assert.Equal(-1, rv.ErrorCode);
            Assert.Contains("充值余额不足", rv.ErrorMsg);
            Assert.Empty(Db.GetList<OuInvoice>(t => t.InvoNo == refused.InvoNo));
            Assert.Empty(Db.GetList<OuInvoiceDtl>(t => t.RecipeItemId == medicine));
            Assert.False(Db.GetModelByID<OuRecipeDtl>(medicine).IsCharged);
            Assert.Empty(Db.GetList<OuDrugDistribute>(t => t.MzRegId == visit.ID));
            Assert.Equal(70, new Proxy_AlneDor.IBusiness.OuSystem.ProxyFor_IOuPatientBusiness().GetRechargeBalance(visit.PatId));
        }

        [Fact]
        public void AnInvoiceNumberAlreadyUsedIsRefused()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuRecipe recipe = NewRecipe(visit, 1);
            NewRecipeDtl(recipe, NewItem(1, 10), 1);
            NewRecipeDtl(recipe, NewItem(1, 10), 1);
            uspHisOuPatientQry patient = proxy.GetHisOuPatientByMzRegID(visit.ID);
            OuInvoice first = NewInvoice(visit, 1);
            Assert.Equal(0, proxy.SaveCharge(NewBalance(first, patient, proxy.GetSaveLstOuInvoiceDtl(visit.ID).Take(1).ToList(), NewPayWay(), 10)).ErrorCode);

            OuInvoice second = NewInvoice(visit, 1);
            second.InvoNo = first.InvoNo;
            ReturnValue rv = proxy.SaveCharge(NewBalance(second, patient, proxy.GetSaveLstOuInvoiceDtl(visit.ID), NewPayWay(), 10));

            Assert.Equal(-1, rv.ErrorCode);
            Assert.Equal("发票号已经存在！", rv.ErrorMsg);
            Assert.Single(Db.GetList<OuInvoice>(t => t.InvoNo == first.InvoNo));
        }

        [Fact]
        public void TheLinesToChargeLeaveOutVoidedAndChargedLinesAndPriceByRecipe()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuRecipe recipe = NewRecipe(visit, 3);
            BsItem item = NewItem(5540, 8);
            int open = NewRecipeDtl(recipe, item, 3);
            int charged = NewRecipeDtl(recipe, item, 1);
            int voided = NewRecipeDtl(recipe, item, 1);
            // 作废的处方上的明细不收
            OuRecipe voidedRecipe = NewRecipe(visit, 3);
            NewRecipeDtl(voidedRecipe, item, 1);
            Db.Update<OuRecipe>(new { IsVoid = true }, t => t.ID == voidedRecipe.ID);
            Db.Update<OuRecipeDtl>(new { IsCharged = true }, t => t.ID == charged);
            Db.Update<OuRecipeDtl>(new { IsVoid = true }, t => t.ID == voided);
            Db.Update<OuRecipeDtl>(new { VipPriceDiag = 6 }, t => t.ID == open);

            OuInvoiceDtl dtl = proxy.GetSaveLstOuInvoiceDtl(visit.ID, 0).Single();
            // 有会员卡时按明细的会员价
            OuInvoiceDtl member = proxy.GetSaveLstOuInvoiceDtl(visit.ID, 7).Single();

            Assert.Equal(open, dtl.RecipeItemId);
            Assert.Equal(item.ID, dtl.ItemId);
            Assert.Equal(24, dtl.Amount);
            Assert.Equal(3, dtl.ChargeType);
            // 体检处方（类型 3）的收费明细为发票类别 5
            Assert.Equal(5, dtl.InvoiceClass);
            Assert.Equal(6, member.Price);
            Assert.Equal(18, member.AmountPay);
            Assert.Equal(18, member.Amount);
        }

        [Fact]
        public void AMemberTopUpIsPaidOnlyWithMoney()
        {
            // 会员管理的充值支付方式框的条件（MemberManagement.xaml.cs）
            List<int> offered = AlneDor.Config.Service.DBClientService.GetList<BsPayWay>("IsActive and Code !=@0 and !IsNotModified", "F").Select(t => t.ID).ToList();

            Assert.Contains(1, offered);
            Assert.DoesNotContain(411, offered);
            Assert.DoesNotContain(412, offered);
            Assert.DoesNotContain(413, offered);
        }

        [Fact]
        public void EveryFeeTypeOfTheTreatmentScreensIsChargedUnderACategory()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuRecipe recipe = NewRecipe(visit, 3);
            foreach (int feeMzId in new[] { 1, 2, 5540, 21, 5521, 5400 })
                NewRecipeDtl(recipe, NewItem(feeMzId, 1), 1);
            List<int> categories = Db.GetList<BsInvMzItem>(t => t.IsActive).Select(t => t.ID).ToList();

            List<OuInvoiceDtl> lines = proxy.GetSaveLstOuInvoiceDtl(visit.ID, 0);

            // 收费窗口按计价大类汇总明细：不属任何大类的明细不计入发票的项目汇总
            Assert.Equal(6, lines.Count);
            Assert.All(lines, d => Assert.Contains(d.InvItemId, categories));
        }

        [Fact]
        public void ChargedAndUnchargedVisitsAreListedApart()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            OuHosInfo open = NewVisit(NewPatient(), locationId);
            OuHosInfo done = NewVisit(NewPatient(), locationId);
            Db.Update<OuHosInfo>(new { IsCharge = true }, t => t.ID == done.ID);
            System.DateTime today = System.DateTime.Today;
            // 退号的就诊与时段之后挂号的就诊不列出
            OuHosInfo cancelled = NewVisit(NewPatient(), locationId);
            Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == cancelled.ID);
            OuHosInfo tomorrow = NewVisit(NewPatient(), locationId);
            Db.Update<OuHosInfo>(new { RegTime = today.AddDays(1).AddHours(9) }, t => t.ID == tomorrow.ID);
            // 删除的就诊与时段之前挂号的就诊也不列出
            OuHosInfo deleted = NewVisit(NewPatient(), locationId);
            Db.Update<OuHosInfo>(new { IsHide = true }, t => t.ID == deleted.ID);
            OuHosInfo yesterday = NewVisit(NewPatient(), locationId);
            Db.Update<OuHosInfo>(new { RegTime = today.AddDays(-1).AddHours(9) }, t => t.ID == yesterday.ID);

            List<uspHisOuPatientQry> uncharged = proxy.LoadAllChargePatient(locationId, false, today, today.AddDays(1));
            List<uspHisOuPatientQry> charged = proxy.LoadAllChargePatient(locationId, true, today, today.AddDays(1));

            Assert.Equal(new[] { open.ID }, uncharged.Select(t => t.ID));
            Assert.Equal(new[] { done.ID }, charged.Select(t => t.ID));
            Assert.Equal(open.Name, uncharged[0].PatientName);
            // 按拼音码查找病人的就诊
            string pyCode = NewNo();
            Db.Update<BsPatient>(new { PyCode = pyCode }, t => t.ID == open.PatId);
            Assert.Equal(new[] { open.ID }, proxy.GetPatientByName(pyCode).Select(t => t.ID));
            // 按姓名查找病人的就诊
            Assert.Contains(open.ID, proxy.GetPatientByName(open.Name).Select(t => t.ID));
        }
    }
}
