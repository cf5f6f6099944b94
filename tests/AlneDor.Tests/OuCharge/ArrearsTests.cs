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
    /// 欠费与记账：欠费病人按最近一张收费单的本次欠费，还款写新收费单；记账单结账
    /// </summary>
    [Collection("Bridge")]
    public class ArrearsTests
    {
        readonly ProxyFor_IOuChargeService proxy = new ProxyFor_IOuChargeService();

        /// <summary>
        /// 一张已存的收费单
        /// </summary>
        static OuInvoice SavedInvoice(OuHosInfo visit, int locationId, double currentArrears, double accountAmount)
        {
            OuInvoice invoice = NewInvoice(visit, locationId);
            invoice.CurrentArrears = currentArrears;
            invoice.AccountAmount = accountAmount;
            invoice.IsTally = accountAmount > 0;
            invoice.ID = Db.Add(invoice);
            return invoice;
        }

        static PMArrearageInvoice Today(int locationId)
        {
            return new PMArrearageInvoice { LocationId = locationId, StartTime = DateTime.Today, EndTime = DateTime.Today };
        }

        [Fact]
        public void PayingOffADebtWritesAnInvoiceThatClearsIt()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            OuHosInfo visit = NewVisit(NewPatient(), locationId);
            SavedInvoice(visit, locationId, 80, 0);
            uspHisOuPatientQry debtor = proxy.GetChargeInvoiceOfArrearage(Today(locationId)).Single();
            Assert.Equal(80, debtor.CurrentArrears);
            Assert.Equal(80, proxy.GetOuInvoiceMax(visit.PatId, locationId).CurrentArrears);

            OuInvoice repay = NewInvoice(visit, locationId);
            repay.PreviousArrears = 80;
            repay.CurrentPay = 80;
            repay.CurrentArrears = 0;
            ReturnValue rv = proxy.SaveOuBalance(NewBalance(repay, debtor, new List<OuInvoiceDtl>(), NewPayWay(), 80));

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            Assert.Equal(repay.InvoNo, rv.Returns);
            // 还款单的支付与项目汇总记在该单上
            int repayId = Db.Get<OuInvoice>(t => t.InvoNo == repay.InvoNo).ID;
            Assert.Equal(80, Db.GetList<OuInvoicePay>(t => t.InvoId == repayId).Single().Amount);
            Assert.Equal(80, Db.GetList<OuInvoiceInvItemSum>(t => t.InvoId == repayId).Single().AmountPay);
            Assert.Empty(proxy.GetChargeInvoiceOfArrearage(Today(locationId)));
            Assert.Equal(0, proxy.GetOuInvoiceMax(visit.PatId, locationId).CurrentArrears);
        }

        /// <summary>
        /// 收银台的收费窗口（FrmChargeInvoiceViewModel.ChargeExecute）少收：少收的部分连同原有欠费记为本次欠费，病人列入欠款管理
        /// </summary>
        [Fact]
        public void AChargePaidShortLeavesTheRestAsDebt()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            OuHosInfo visit = NewVisit(NewPatient(), locationId);
            SavedInvoice(visit, locationId, 30, 0);
            NewRecipeDtl(NewRecipe(visit, 1), NewItem(1, 50), 1);
            List<OuInvoiceDtl> lstDtl = proxy.GetSaveLstOuInvoiceDtl(visit.ID);
            uspHisOuPatientQry patient = proxy.GetHisOuPatientByMzRegID(visit.ID);
            double receivable = lstDtl.Sum(t => t.AmountPay);
            double arrears = proxy.GetOuInvoiceMax(patient.PatId, patient.RegDept).CurrentArrears;
            // 应收 50，现金改为 10
            OuInvoice invoice = NewInvoice(visit, locationId);
            invoice.Beprice = receivable;
            invoice.PaySelf = receivable;
            invoice.CurrentPay = receivable;
            invoice.PreviousArrears = arrears;
            invoice.CurrentArrears = arrears + Math.Round(receivable - 10, 2);

            ReturnValue rv = proxy.SaveCharge(NewBalance(invoice, patient, lstDtl, NewPayWay(), 10));

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            Assert.Equal(70, proxy.GetChargeInvoiceOfArrearage(Today(locationId)).Single().CurrentArrears);
        }

        [Fact]
        public void ARepaymentWithAnInvoiceNumberAlreadyUsedIsRefused()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            OuInvoice used = SavedInvoice(visit, 1, 50, 0);
            OuInvoice repay = NewInvoice(visit, 1);
            repay.InvoNo = used.InvoNo;

            ReturnValue rv = proxy.SaveOuBalance(NewBalance(repay, proxy.GetHisOuPatientByMzRegID(visit.ID), new List<OuInvoiceDtl>(), NewPayWay(), 50));

            Assert.Equal(-1, rv.ErrorCode);
            Assert.Equal("发票号已经存在！", rv.ErrorMsg);
        }

        [Fact]
        public void ACancelledInvoiceNeitherOwesNorCounts()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            OuHosInfo visit = NewVisit(NewPatient(), locationId);
            SavedInvoice(visit, locationId, 30, 0);
            OuInvoice later = SavedInvoice(visit, locationId, 60, 0);
            Db.Update<OuInvoice>(new { IsCancel = true }, t => t.ID == later.ID);

            Assert.Equal(30, proxy.GetChargeInvoiceOfArrearage(Today(locationId)).Single().CurrentArrears);
            Assert.Equal(30, proxy.GetOuInvoiceMax(visit.PatId, locationId).CurrentArrears);
        }

        [Fact]
        public void ADebtStaysListedAtItsClinicAfterAChargeAtAnother()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            OuHosInfo visit = NewVisit(NewPatient(), locationId);
            SavedInvoice(visit, locationId, 40, 0);
            SavedInvoice(visit, 1, 0, 0);
            // 另一病人在查询日之前的欠费不列出
            OuInvoice earlier = NewInvoice(NewVisit(NewPatient(), locationId), locationId);
            earlier.CurrentArrears = 20;
            earlier.OperTime = DateTime.Today.AddDays(-3);
            Db.Add(earlier);

            Assert.Equal(40, proxy.GetChargeInvoiceOfArrearage(Today(locationId)).Single().CurrentArrears);
            // 收费窗口带下的欠费按诊所：本诊所 40，另一诊所的收费单无欠费
            Assert.Equal(40, proxy.GetOuInvoiceMax(visit.PatId, locationId).CurrentArrears);
            Assert.Equal(0, proxy.GetOuInvoiceMax(visit.PatId, 1).CurrentArrears);
            // 按病人姓名查询
            PMArrearageInvoice byName = Today(locationId);
            byName.PatientName = NewNo();
            Assert.Empty(proxy.GetChargeInvoiceOfArrearage(byName));
        }

        [Fact]
        public void SettlingATallyMovesItToTheSettledListOnce()
        {
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            OuHosInfo visit = NewVisit(NewPatient(), locationId);
            OuInvoice tally = SavedInvoice(visit, locationId, 0, 45);
            SavedInvoice(visit, locationId, 0, 0);

            uspHisOuPatientQry open = proxy.GetChargeInvoiceOftally(Today(locationId), false).Single();
            Assert.Equal(tally.ID, open.InvoceID);
            Assert.Equal(45, open.AccountAmount);

            Assert.True(proxy.UpdateOuInvoice(tally.ID, 1));
            Assert.False(proxy.UpdateOuInvoice(tally.ID, 1));
            Assert.Empty(proxy.GetChargeInvoiceOftally(Today(locationId), false));
            Assert.Equal(tally.ID, proxy.GetChargeInvoiceOftally(Today(locationId), true).Single().InvoceID);
            Assert.Equal(1, Db.GetModelByID<OuInvoice>(tally.ID).TallyCancelOperId);

            OuInvoice voided = SavedInvoice(visit, locationId, 0, 30);
            Db.Update<OuInvoice>(new { IsCancel = true }, t => t.ID == voided.ID);
            Assert.False(proxy.UpdateOuInvoice(voided.ID, 1));
            Assert.Equal(0, Db.GetModelByID<OuInvoice>(voided.ID).TallyCancelOperId);
            // 作废的记账单不在未结账列表中
            Assert.Empty(proxy.GetChargeInvoiceOftally(Today(locationId), false));
        }
    }
}
