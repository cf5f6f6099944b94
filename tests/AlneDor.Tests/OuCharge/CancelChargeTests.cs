using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;
using static AlneDor.Tests.OuCharge.OuChargeData;

namespace AlneDor.Tests.OuCharge
{
    /// <summary>
    /// 作废收费单（退费）：单据记为作废，收取的处方明细回到未收费；有记账的旧单须先作废最新的单
    /// </summary>
    [Collection("Bridge")]
    public class CancelChargeTests
    {
        readonly ProxyFor_IOuChargeService proxy = new ProxyFor_IOuChargeService();

        OuInvoice Charge(OuHosInfo visit)
        {
            NewRecipeDtl(NewRecipe(visit, 1), NewItem(1, 6), 1);
            OuInvoice invoice = NewInvoice(visit, visit.RegDept);
            ReturnValue rv = proxy.SaveCharge(NewBalance(invoice, proxy.GetHisOuPatientByMzRegID(visit.ID), proxy.GetSaveLstOuInvoiceDtl(visit.ID), NewPayWay(), 6));
            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            return Db.GetModelByID<OuInvoice>((int)rv.Returns);
        }

        static PMCancelCharge Cancel(OuInvoice invoice)
        {
            return new PMCancelCharge { OuInvoiceInfo = invoice, CancelOperID = 1, CancelMemo = "退费", HospitalID = 1, LocationID = invoice.LocationId };
        }

        [Fact]
        public void CancellingAnInvoiceVoidsItAndFreesItsRecipeLines()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuInvoice invoice = Charge(visit);
            Assert.Empty(proxy.GetSaveLstOuInvoiceDtl(visit.ID));
            Assert.True(Db.GetModelByID<OuHosInfo>(visit.ID).IsCharge);
            // 收费明细的检查记录（已收费）：作废后回到未收费
            int tjId = Db.Add(new TjItemRecord { MzRegId = visit.ID, OuRecipeDtlID = Db.GetList<OuInvoiceDtl>(t => t.InvoId == invoice.ID).Single().RecipeItemId, IsCharge = true, OperTime = System.DateTime.Now });
            // 会员单据所得的积分：作废后不再计入会员的积分记录
            int cardId = Db.Add(new VipCard { PatID = visit.PatId, Name = visit.Name });
            Db.Update<OuInvoice>(new { VipCardID = cardId }, t => t.ID == invoice.ID);
            invoice.VipCardID = cardId;
            Db.Add(new VipIntegral { VipCardID = cardId, PatID = visit.PatId, InvoID = invoice.ID, Integral = 6, IsActive = true, OperTime = System.DateTime.Now });

            ReturnValue rv = proxy.CancelChargeNew(Cancel(invoice));

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            OuInvoice saved = Db.GetModelByID<OuInvoice>(invoice.ID);
            Assert.True(saved.IsCancel);
            Assert.Equal("退费", saved.CancelMemo);
            Assert.Equal(2, Db.GetList<OuInvoiceDtl>(t => t.InvoId == invoice.ID).Single().LsPerform);
            Assert.Single(proxy.GetSaveLstOuInvoiceDtl(visit.ID));
            Assert.Null(proxy.GetOuInvoiceMax(visit.PatId, visit.RegDept));
            // 作废的单据不在补打发票与今天收费的病人列表中
            Assert.Empty(proxy.LoadChargePatientPrintInvoce(visit.PatId));
            Assert.DoesNotContain(invoice.ID, proxy.LoadChargePatientInvoce().Select(t => t.InvoceID));
            Assert.False(Db.GetModelByID<OuHosInfo>(visit.ID).IsCharge);
            Assert.False(Db.GetModelByID<TjItemRecord>(tjId).IsCharge);
            Assert.Empty(new ProxyFor_IServicesOuPatient().GetLstVipIntegralListByCardID(cardId));
            // 今天收费的病人不列出以前各天的单据
            OuInvoice earlier = NewInvoice(NewVisit(NewPatient(), 1), 1);
            earlier.OperTime = System.DateTime.Today.AddDays(-2);
            earlier.ID = Db.Add(earlier);
            Assert.DoesNotContain(earlier.ID, proxy.LoadChargePatientInvoce().Select(t => t.InvoceID));
            // 病人在别的诊所的单据不是本诊所最新的单据
            Db.Add(NewInvoice(visit, 2));
            Assert.Null(proxy.GetOuInvoiceMax(visit.PatId, visit.RegDept));
        }

        [Fact]
        public void ACancelledInvoiceLeavesThePharmacysWaitingList()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            OuHosInfo visit = NewVisit(NewPatient(), locationId);
            NewRecipeDtl(NewRecipe(visit, 4), NewItem(1, 6), 1);
            OuInvoice invoice = Charge(visit);
            var ouPatient = new ProxyFor_IServicesOuPatient();
            Assert.Single(ouPatient.GetDrugDistributeAll(System.DateTime.Now, System.DateTime.Now, locationId).NoOuDrugDistribute);
            // 已发药的记录留在已发药列表中
            int dispensed = Db.Add(new OuDrugDistribute { PatID = visit.PatId, MzRegId = visit.ID, InvoId = invoice.ID, ExecDeptId = locationId, IsDistributed = true, ChargeTime = System.DateTime.Now, IsActive = true });

            Assert.Equal(0, proxy.CancelChargeNew(Cancel(invoice)).ErrorCode);

            Assert.Empty(ouPatient.GetDrugDistributeAll(System.DateTime.Now, System.DateTime.Now, locationId).NoOuDrugDistribute);
            Assert.Equal(dispensed, ouPatient.GetDrugDistributeAll(System.DateTime.Now, System.DateTime.Now, locationId).OuDrugDistribute.Single().ID);
        }

        [Fact]
        public void CancellingAMemberCardChargeGivesTheAmountBackToTheRechargeBalance()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            Db.Add(new OuRecharge { PatID = visit.PatId, Balance = 100, OperTime = System.DateTime.Now });
            NewRecipeDtl(NewRecipe(visit, 1), NewItem(1, 30), 1);
            PMSaveBalanceInfo balance = NewBalance(NewInvoice(visit, 1), proxy.GetHisOuPatientByMzRegID(visit.ID), proxy.GetSaveLstOuInvoiceDtl(visit.ID), NewPayWay(), 30);
            balance.lstOuInvoicePay[0].PaywayId = 411;
            balance.lstOuInvoicePay[0].Code = "F";
            ReturnValue rv = proxy.SaveCharge(balance);
            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            // 会员的计次项目：单据明细抵扣了 2 次，作废时消费次数由 5 还原为 3
            BsItem item = NewItem(1, 10);
            int cardId = Db.Add(new VipCard { PatID = visit.PatId, Name = visit.Name });
            int reckoning = Db.Add(new VipReckoningCharge { VipCardID = cardId, PatID = visit.PatId, ItemId = item.ID, TotalCount = 10, ConsumeCount = 5, IsActive = true });
            Db.Add(new OuInvoiceDtl { InvoId = (int)rv.Returns, ItemId = item.ID, Totality = 1, VipDeductionCount = 2 });

            Assert.Equal(0, proxy.CancelChargeNew(Cancel(Db.GetModelByID<OuInvoice>((int)rv.Returns))).ErrorCode);

            Assert.Equal(100, new Proxy_AlneDor.IBusiness.OuSystem.ProxyFor_IOuPatientBusiness().GetRechargeBalance(visit.PatId));
            Assert.Equal(3, Db.GetModelByID<VipReckoningCharge>(reckoning).ConsumeCount);
        }

        [Fact]
        public void CancellingAMemberCardPaymentWithoutItsOwnRechargeRecordKeepsTheCardsBalance()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuInvoice invoice = Charge(visit);
            // 会员卡付了 6：卡上有充值记录（余额 100），但没有记到本单的扣款记录
            int cardId = Db.Add(new VipCard { PatID = visit.PatId, Name = visit.Name });
            Db.Update<OuInvoice>(new { VipCardID = cardId }, t => t.ID == invoice.ID);
            invoice.VipCardID = cardId;
            Db.Add(new OuRecharge { PatID = visit.PatId, VipCardID = cardId, Balance = 100, IndividualPay = 100, OperTime = System.DateTime.Now });
            Db.Add(new OuInvoicePay { InvoId = invoice.ID, PaywayId = 411, Amount = 6 });

            Assert.Equal(0, proxy.CancelChargeNew(Cancel(invoice)).ErrorCode);

            OuRecharge refund = Db.GetList<OuRecharge>(t => t.InvoID == invoice.ID).Single();
            Assert.Equal(new[] { 106d, 100d }, new[] { refund.Balance, refund.IndividualPay }); // 余额 100 加回 6，个人账户累计照旧
        }

        [Fact]
        public void AnOlderInvoiceWithATallyIsRefusedWhileANewerOneStands()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            OuHosInfo visit = NewVisit(NewPatient(), locationId);
            OuInvoice older = Charge(visit);
            Db.Update<OuInvoice>(new { AccountAmount = 6.0 }, t => t.ID == older.ID);
            older.AccountAmount = 6;
            OuInvoice newer = Charge(visit);
            Assert.Equal(newer.ID, proxy.GetOuInvoiceMax(visit.PatId, locationId).ID);

            ReturnValue rv = proxy.CancelChargeNew(Cancel(older));

            Assert.Equal(-1, rv.ErrorCode);
            Assert.Equal("该单据有记账记录，请先作废最新收费单据", rv.ErrorMsg);
            Assert.False(Db.GetModelByID<OuInvoice>(older.ID).IsCancel);
            // 最新的单据即使有记账也可作废
            Db.Update<OuInvoice>(new { AccountAmount = 6.0 }, t => t.ID == newer.ID);
            newer.AccountAmount = 6;
            Assert.Equal(0, proxy.CancelChargeNew(Cancel(newer)).ErrorCode);
            Assert.True(Db.GetModelByID<OuInvoice>(newer.ID).IsCancel);
        }

        [Fact]
        public void AnOlderInvoiceWithoutTallyMayBeCancelled()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            OuHosInfo visit = NewVisit(NewPatient(), locationId);
            OuInvoice older = Charge(visit);
            OuInvoice newer = Charge(visit);

            Assert.Equal(0, proxy.CancelChargeNew(Cancel(older)).ErrorCode);
            Assert.True(Db.GetModelByID<OuInvoice>(older.ID).IsCancel);
            Assert.Equal(newer.ID, proxy.GetOuInvoiceMax(visit.PatId, locationId).ID);
            // 删除就诊时隐藏的单据不再算作最新的单据
            Db.Update<OuInvoice>(new { IsHide = true }, t => t.ID == newer.ID);
            Assert.Null(proxy.GetOuInvoiceMax(visit.PatId, locationId));
        }

        [Fact]
        public void CancellingWithoutAMemberCardPaymentAddsNoRefundRecord()
        {
            OuInvoice invoice = Charge(NewVisit(NewPatient(), 1));

            Assert.Equal(0, proxy.CancelChargeNew(Cancel(invoice)).ErrorCode);

            Assert.Empty(Db.GetList<OuRecharge>(t => t.InvoID == invoice.ID));
        }
    }
}
