using System;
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
    /// 发票打印与单据查询：按发票号取明细与发票项目汇总、结算单、按支付方式的金额
    /// </summary>
    [Collection("Bridge")]
    public class InvoicePrintTests
    {
        readonly ProxyFor_IOuChargeService proxy = new ProxyFor_IOuChargeService();

        /// <summary>
        /// 收费一张单：一个项目、两种支付方式各付一部分
        /// </summary>
        OuInvoice Charge(OuHosInfo visit, BsItem item, BsPayWay cash, BsPayWay card, int invItemId)
        {
            int dtlId = NewRecipeDtl(NewRecipe(visit, 1), item, 2);
            OuInvoice invoice = NewInvoice(visit, visit.RegDept);
            PMSaveBalanceInfo info = NewBalance(invoice, proxy.GetHisOuPatientByMzRegID(visit.ID), proxy.GetSaveLstOuInvoiceDtl(visit.ID), cash, 15);
            info.lstOuInvoicePay.Add(new OuInvoicePay { PaywayId = card.ID, Amount = 5 });
            info.lstAssortmentSum[0].InvItemId = invItemId;
            info.lstAssortmentSum[0].Amount = 20;
            info.lstAssortmentSum[0].AmountPay = 20;
            ReturnValue rv = proxy.SaveCharge(info);
            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            invoice.ID = (int)rv.Returns;
            return invoice;
        }

        [Fact]
        public void AChargedInvoiceIsFoundByNumberWithItsLinesAndItemSums()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            BsItem item = NewItem(1, 10);
            int invItemId = Db.Add(new BsInvMzItem { Name = NewNo(), IsActive = true });
            OuInvoice invoice = Charge(visit, item, NewPayWay(), NewPayWay(), invItemId);

            // 补打发票按收费时的单价，不随项目调价
            Db.Update<BsItem>(new { PriceDiag = 99.0 }, t => t.ID == item.ID);

            PMFindInvoiceByInvoNo found = proxy.FindInvoiceByInvoNo(invoice.InvoNo);

            uspOuInvoiceDtlQry line = found.LstUspOuInvoiceDtl.Single();
            Assert.Equal(item.Name, line.Name);
            Assert.Equal(10, line.Price);
            Assert.Equal(2, line.Totality);
            Assert.Equal(20, line.AmountPay);
            uspOuInvoiceInvItemGoupSumQry sum = found.LstInvItemGoupSum.Single();
            Assert.Equal(invItemId, sum.InvItemId);
            Assert.Equal(20, sum.AmountPay);
            Assert.Equal(visit.ID, proxy.LoaduspHisOuPatientByInvoice(invoice.InvoNo).ID);
            uspOuInvoiceDtlQry charged = proxy.LoadRecipeChargeInfo2(invoice.ID).Single();
            Assert.Equal(item.ID, charged.ItemId);
            // 客人详情按计价大类汇总单据明细
            Assert.Equal(Db.GetModelByID<BsInvMzItem>(charged.FeeHsId).Name, charged.FeeName);
            // 套打只列本单收取的处方明细，同一就诊后开的未收费明细不在其中
            NewRecipeDtl(NewRecipe(visit, 1), NewItem(1, 10), 1);
            Assert.Equal(item.ID, proxy.LoadRecipeByInvoceId(invoice.ID).Single().ItemId);
        }

        [Fact]
        public void TheSettlementBillHasOneRowPerPayWayAndTheCashAmountIsThatWaysOnly()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            BsPayWay cash = NewPayWay();
            BsPayWay card = NewPayWay();
            OuInvoice invoice = Charge(visit, NewItem(1, 10), cash, card, 1);
            // 同一支付方式的另一张单不计入本单的现金
            Charge(visit, NewItem(1, 10), cash, card, 1);

            List<uspSettlementBill> bill = proxy.GetSettlementBill(invoice.ID);

            Assert.Equal(new[] { card.Name, cash.Name }.OrderBy(t => t), bill.Select(t => t.PayWayName).OrderBy(t => t));
            Assert.Equal(15, double.Parse(bill.Single(t => t.PayWayName == cash.Name).PayWayAmount));
            Assert.Equal(bill.Count, proxy.GetSettlementBill(invoice.ID, true, visit.PatId, 1).Count);
            Assert.Equal(15, proxy.GetAmountByInvoIDPayWayName(invoice.ID, cash.Name));
            Assert.Equal(0, proxy.GetAmountByInvoIDPayWayName(invoice.ID, NewNo()));
        }

        [Fact]
        public void AnInvoiceWithoutPaymentsStillHasAnAccountRow()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuInvoice invoice = NewInvoice(visit, 1);
            invoice.AccountAmount = 70;
            invoice.ID = Db.Add(invoice);

            uspSettlementBill row = proxy.GetSettlementBill(invoice.ID, false, visit.PatId).Single();

            Assert.Equal(invoice.ID, row.InvoID);
            Assert.Equal(70, row.AccountAmount);
            Assert.Equal(0, double.Parse(row.PayWayAmount));
        }

        [Fact]
        public void TheDocumentQueryKeepsCancelledInvoicesApart()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            OuHosInfo visit = NewVisit(NewPatient(), locationId);
            OuInvoice live = NewInvoice(visit, locationId);
            live.AmountPay = 50;
            live.FactGet = 100;
            live.ID = Db.Add(live);
            OuInvoice cancelled = NewInvoice(visit, locationId);
            cancelled.IsCancel = true;
            cancelled.ID = Db.Add(cancelled);
            // 查询时段之前的单据不列出
            OuInvoice earlier = NewInvoice(visit, locationId);
            earlier.OperTime = DateTime.Today.AddDays(-3);
            Db.Add(earlier);
            var query = new PMDocumentQuery { StartTime = DateTime.Today, EndTime = DateTime.Today, LocationID = locationId, InvoNo = "", PatName = "" };

            Assert.Equal(live.ID, proxy.GetOuInvoiceList(query, true, false, false, false).Single().ID);
            Assert.Equal(cancelled.ID, proxy.GetOuInvoiceList(query, true, true, false, false).Single().ID);
            Assert.Equal(visit.Name, proxy.GetOuInvoiceList(query, true, false, false, false).Single().PatientName);
            // 单据金额为应收金额，不是病人递来的钱
            Assert.Equal(50, proxy.GetOuInvoiceList(query, true, false, false, false).Single().AmountPay);
            // 单据明细带出所属单据已作废（界面按作废与否筛选明细）
            Db.Add(new OuInvoiceDtl { InvoId = cancelled.ID, ItemId = NewItem(1, 5).ID, Totality = 1 });
            Assert.True(proxy.LoadOuInvoiceDtl(query).Single().IsCancel);
            // 客人详情里点作废的单据仍看得到它的明细
            Assert.True(proxy.LoadRecipeChargeInfo2(cancelled.ID).Single().IsCancel);

            BsPatient hidden = NewPatient();
            Db.Update<BsPatient>(new { IsHideIllness = true }, t => t.ID == hidden.ID);
            Db.Add(NewInvoice(NewVisit(hidden, locationId), locationId));
            Assert.Equal(2, proxy.GetOuInvoiceList(query, true, false, false, false).Count);
            Assert.Equal(live.ID, proxy.GetOuInvoiceList(query, false, false, false, false).Single().ID);
            OuInvoice doctors = NewInvoice(visit, locationId);
            doctors.DoctorId = 7;
            doctors.ID = Db.Add(doctors);
            query.DoctorId = 7;
            Assert.Equal(doctors.ID, proxy.GetOuInvoiceList(query, true, false, false, false).Single().ID);
            query.DoctorId = 0;
            // 收费员、病人姓名、支付方式与审核的条件
            query.OperId = 9;
            Assert.Empty(proxy.GetOuInvoiceList(query, true, false, false, false));
            query.OperId = 0;
            query.PatName = NewNo();
            Assert.Empty(proxy.GetOuInvoiceList(query, true, false, false, false));
            query.PatName = "";
            query.PayWay = NewPayWay().ID;
            Assert.Empty(proxy.GetOuInvoiceList(query, true, false, false, false));
            query.PayWay = 0;
            query.InvoNo = live.InvoNo;
            Assert.Equal(live.ID, proxy.GetOuInvoiceList(query, true, false, false, false).Single().ID);
            query.InvoNo = "";
            Db.Update<OuInvoice>(new { IsVerify = true }, t => t.ID == live.ID);
            Assert.Equal(new[] { live.ID }, proxy.GetOuInvoiceList(query, true, false, true, false).Select(t => t.ID));
            Assert.DoesNotContain(live.ID, proxy.GetOuInvoiceList(query, true, false, false, true).Select(t => t.ID));
        }
    }
}
