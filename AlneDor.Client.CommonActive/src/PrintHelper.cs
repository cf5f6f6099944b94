/*
 * Builds the data rows and report parameters for the program's printouts and passes each set to
 * ReportHelper.PrintPreview. The printouts are cashier invoices, Western and herbal prescriptions,
 * medical records, nursing execution sheets and infusion cards, bottle and sample labels,
 * dispensing lists and settlement bills. Each public method checks its inputs, gathers rows
 * through DBClientService, OuCharge or UtilsLocCache, and reads site values such as location name,
 * address, telephone and logo from UserProfiles. The two invoice printers choose a layout by name,
 * then either fill a fixed-form object through CashierHelper or fold grouped fee items into rows
 * of two items each. The static fee item list is loaded once and shared by both invoice printers.
 * Several methods write looked-up values back into the patient or recipe objects their callers
 * pass in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using Microsoft.Reporting.WinForms;
using AlneDor.Model.Custom;
using System.IO;
using AlneDor.Config;
using AlneDor.Client.Base;
using AlneDor.Reports;
using AlneDor.Config.Common;
using AlneDor.Config.Business;
using AlneDor.Utilities;
using AlneDor.Model.Custom.UspModel.Ou;
using AlneDor.Model.Parameter;
using AlneDor.Config.Service;
namespace AlneDor.Client.CommonActive
{
    /// <summary>
    /// Holds no per-call state; the only field shared between calls is the fee item list below, and
    /// every method builds its own parameter and data lists from scratch.
    /// </summary>
    public static class PrintHelper
    {
        /// <summary>
        /// Active fee item definitions, ordered by their OrderBy column, read once by the static
        /// initializer the first time the class is used. The CashierNewAll120x93 layout walks this
        /// list so that every configured item gets a cell even when the invoice has no charge for
        /// it. Nothing in this class reloads it, so item changes made later are not seen by this
        /// process. A failing query here surfaces as a type initialization error on the first call
        /// into the class.
        /// </summary>
        private static List<BsInvMzItem> _lstBsInvMzItem = DBClientService.GetList<BsInvMzItem>("IsActive").OrderBy(t => t.OrderBy).ToList();
        /// <summary>
        /// 打印发票
        /// </summary>
        /// <param name="invoceNo">发票号</param>
        public static void ButtonPrintExecute(string invoceNo, uspHisOuPatientQry currentPatient)
        {
            // A null or empty invoice number falls through to the select-invoice message at the
            // end; with a number, a patient must also be selected before anything is queried.
            if (invoceNo != null && invoceNo != string.Empty)
            {
                if (currentPatient == null)
                {
                    FrmMessageRemind.Show("请选择病人，再打印！");
                    return;
                }

                //Save report param to the list
                List<ReportParameter> reportParameterList = new List<ReportParameter>();

                // Fill local report
                uspOuInvoiceInvItemGoupSumQryTwoPoints uspOuInvoiceInvItemGoupSum = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                // Output rows for the generic cashier layouts: each row holds up to two fee items,
                // in its First and Second slots, plus invoice-wide totals, patient and cashier
                // fields.
                List<uspOuInvoiceInvItemGoupSumQryTwoPoints> lstuspOuInvoiceInvItemGoupSumQryTwoPoints = new List<uspOuInvoiceInvItemGoupSumQryTwoPoints>();
                lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Clear();
                List<uspOuInvoiceInvItemGoupSumQry> lstInvItemGoupSum = new List<uspOuInvoiceInvItemGoupSumQry>();
                // The invoice lookup supplies the grouped fee sums used by every layout and the
                // detail lines read by CashierNew186x102. The OuInvoice query must return at least
                // one row, because lstInvoice[0] is read in every branch below without a count
                // check.
                PMFindInvoiceByInvoNo guHuaInvoice = OuCharge.FindInvoiceByInvoNo(invoceNo);
                lstInvItemGoupSum = guHuaInvoice.LstInvItemGoupSum;
                List<OuInvoice> lstInvoice = DBClientService.GetList<OuInvoice>("InvoNo=@0", invoceNo);

                //SettlementBill report
                BsLocation bsLocation = DBClientService.GetModelByID<BsLocation>(UserProfiles.LocationID);
                // The layout name comes from the current location's CashierReport setting, so the
                // form can differ by location; the branches below compare it against fixed layout
                // names.
                string reportFileName = bsLocation.CashierReport;

                // OuHosInfo is fetched by the patient record's ID; only the TaoDa1 and TaoDa2/3
                // forms read its RegTime.
                OuHosInfo ouHosInfo = DBClientService.GetModelByID<OuHosInfo>(currentPatient.ID);

                // Fills in doctor code and name when the visit has a doctor id but either text is
                // an empty string. Both values are written back into currentPatient, so the caller
                // sees them after the call. A null code or name does not equal an empty string and
                // does not trigger the lookup.
                if (currentPatient.DoctorId > 0 && (currentPatient.DoctorCode == "" || currentPatient.DoctorName == ""))
                {
                  
                    BsUser doctor = DBClientService.GetModelByID<BsUser>(currentPatient.DoctorId);
                    currentPatient.DoctorCode = doctor.Code;
                    currentPatient.DoctorName = doctor.Name;
                }
                // TaoDaDataSource1: CashierHelper maps the grouped sums onto the form's fixed
                // fields, then adds the written-out form of AmountPay. ZongJi takes CurrentPay,
                // not AmountPay, and the doctor is shown by code.
                if (reportFileName == "TaoDaDataSource1")
                {

                    // ProduceCapitalAmount1 receives the helper's result and its return value is
                    // the object used from here on, so the two calls must stay in this order.
                    uspOuCashierTaoDa1 taodaData = CashierHelper.ProduceTaodaData1(lstInvItemGoupSum);
                    taodaData = CashierHelper.ProduceCapitalAmount1(taodaData, lstInvoice[0].AmountPay);

                    taodaData.Doctor = currentPatient.DoctorCode;
                    taodaData.InvoceNo = invoceNo;
                    taodaData.MzRegNo = currentPatient.CardNo;
                    taodaData.OperMan = UserProfiles.UserCode;
                    taodaData.PatientName = currentPatient.PatientName;
                    // The pay way text is looked up again through CashierHelper by invoice number
                    // rather than from the payment rows.
                    taodaData.Payment = CashierHelper.GetCurrentPayWay(invoceNo);
                    taodaData.RegTime = ouHosInfo.RegTime;
                    taodaData.ZongJi = lstInvoice[0].CurrentPay;

                    List<uspOuCashierTaoDa1> taodaData1List = new List<uspOuCashierTaoDa1>();
                    taodaData1List.Add(taodaData);
                    // The form is bound as a one-row data set with no parameters.
                    ReportHelper.PrintPreview("TaoDaDataSource1", taodaData1List);
                }
                else if (reportFileName == "TaoDaDataSource2" || reportFileName == "TaoDaDataSource3")
                {
                    // TaoDaDataSource2 and TaoDaDataSource3 share one data type; the layout name
                    // passed to the preview decides which form is drawn.
                    uspOuCashierTaoDa2 taodaData = CashierHelper.ProduceTaodaData2(lstInvItemGoupSum);
                    taodaData = CashierHelper.ProduceCapitalAmount2(taodaData, lstInvoice[0].AmountPay);
                    taodaData.Doctor = currentPatient.DoctorCode;
                    // With a nurse assigned, the form shows the nurse's code and the nurse's name
                    // is stored on currentPatient; without one, the logged-in user's code fills
                    // the nurse slot.
                    if (currentPatient.NurseId > 0)
                    {
                        BsUser nurse = DBClientService.GetModelByID<BsUser>(currentPatient.NurseId);
                        taodaData.Nurse = nurse.Code;
                        currentPatient.NurseName = nurse.Name;
                    }
                    else
                    {
                        taodaData.Nurse = UserProfiles.UserCode;
                    }
                    taodaData.MzRegNo = currentPatient.CardNo;
                    taodaData.PatientName = currentPatient.PatientName;
                    taodaData.Payment = CashierHelper.GetCurrentPayWay(invoceNo);
                    taodaData.RegTime = ouHosInfo.RegTime;
                    taodaData.ZongJi = lstInvoice[0].CurrentPay;

                    List<uspOuCashierTaoDa2> taodaData2List = new List<uspOuCashierTaoDa2>();
                    taodaData2List.Add(taodaData);
                    ReportHelper.PrintPreview(reportFileName, taodaData2List);
                }
                else if (reportFileName == "TaoDaDataSource4")
                {
                    // TaoDaDataSource4 prints doctor and nurse names instead of codes. NurseName
                    // is whatever currentPatient already holds, since this branch does no nurse
                    // lookup of its own.
                    uspOuCashierTaoDa4 taodaData = CashierHelper.ProduceTaodaData4(lstInvItemGoupSum);
                    taodaData = CashierHelper.ProduceCapitalAmount4(taodaData, lstInvoice[0].AmountPay);
                    taodaData.Doctor = currentPatient.DoctorName;
                    taodaData.Nurse = currentPatient.NurseName;
                    taodaData.BiillNo = invoceNo;
                    // Sex codes are mapped to labels: F to 女, M to 男, O or 未填 to an empty cell;
                    // any other value is printed unchanged.
                    if (currentPatient.Sex == "F")
                        taodaData.Sex = "女";
                    else if (currentPatient.Sex == "M")
                        taodaData.Sex = "男";
                    else if (currentPatient.Sex == "O" || currentPatient.Sex == "未填")
                        taodaData.Sex = "";
                    else
                        taodaData.Sex = currentPatient.Sex;
                    taodaData.Age = currentPatient.Age;
                    taodaData.Oper = UserProfiles.UserName;
                    taodaData.PatName = currentPatient.PatientName;
                    taodaData.PayWay = CashierHelper.GetCurrentPayWay(invoceNo);
                    // The print time is the local machine clock, unlike the 186x102 form, which
                    // takes its date from the server.
                    taodaData.InvoTime =DateTime.Now;
                    // The printed amount is Beprice less CurrentArrears; for example Beprice 300
                    // and CurrentArrears 50 give 250.
                    taodaData.Amount = lstInvoice[0].Beprice - lstInvoice[0].CurrentArrears;
                    taodaData.ClinicName = UserProfiles.LocationName;
                    taodaData.Phone = UserProfiles.HospitalTelephone;
                    List<uspOuCashierTaoDa4> taodaData2List = new List<uspOuCashierTaoDa4>();
                    taodaData2List.Add(taodaData);
                    ReportHelper.PrintPreview("TaoDaDataSource4", taodaData2List);
                }
                else
                {
                    // CashierNew186x102 builds a single summary row instead of item pairs, and
                    // returns before the shared pairing and parameter code below.
                    if (reportFileName == "CashierNew186x102")
                    {
                        List<uspOuCashierInfo> lstUspOuCashierInfo = new List<uspOuCashierInfo>();
                        uspOuCashierInfo cashierInfo = new uspOuCashierInfo();
                        // Each grouped item whose name contains one of the category words is
                        // written to that category's field. A later match overwrites an earlier
                        // one instead of adding to it, and a name holding two of the words fills
                        // both fields. Items matching none of the words are left out of the
                        // summary.
                        for (int i = 0; i < lstInvItemGoupSum.Count; i++)
                        {
                            if (lstInvItemGoupSum[i].Name.Contains("治疗"))
                            {
                                cashierInfo.CureCost = lstInvItemGoupSum[i].Amount;
                            }
                            if (lstInvItemGoupSum[i].Name.Contains("其他"))
                            {
                                cashierInfo.OtherCost = lstInvItemGoupSum[i].Amount;
                            }
                            if (lstInvItemGoupSum[i].Name.Contains("中药"))
                            {
                                cashierInfo.HerbalMedicineCost = lstInvItemGoupSum[i].Amount;
                            }
                            if (lstInvItemGoupSum[i].Name.Contains("西药"))
                            {
                                cashierInfo.MedicineCost = lstInvItemGoupSum[i].Amount;
                            }
                            if (lstInvItemGoupSum[i].Name.Contains("体检"))
                            {
                                cashierInfo.ExaminationFee = lstInvItemGoupSum[i].Amount;
                            }
                        }
                        // Detail lines are summed by TjLocationID: 1 adds into CheckCost and 2
                        // into SurveyorFee, while other ids are ignored. For example, two lines at
                        // location 1 paying 40 and 60 give a CheckCost of 100.
                        foreach (uspOuInvoiceDtlQry invoiceDtl in guHuaInvoice.LstUspOuInvoiceDtl)
                        {
                            if (invoiceDtl.TjLocationID == 1)
                                cashierInfo.CheckCost = cashierInfo.CheckCost + invoiceDtl.AmountPay;
                            if (invoiceDtl.TjLocationID == 2)
                                cashierInfo.SurveyorFee = cashierInfo.SurveyorFee + invoiceDtl.AmountPay;
                        }
                        cashierInfo.PatName = currentPatient.PatientName;
                        cashierInfo.SerialNumber = currentPatient.CardNo;
                        // TollCollector is the logged-in user's name, not the invoice's operator.
                        cashierInfo.TollCollector = UserProfiles.UserName;
                        // Year, month and day come from three separate server-time calls and are
                        // stored as plain number text, so the fifth month prints as 5, not 05.
                        cashierInfo.Year = DBClientService.GetServerTime().Year.ToString();
                        cashierInfo.Month = DBClientService.GetServerTime().Month.ToString();
                        cashierInfo.Day = DBClientService.GetServerTime().Day.ToString();
                        // Splits AmountPay into one character per money unit for the boxed amount
                        // fields; see CapitalAmount for how each character is picked.
                        cashierInfo = CapitalAmount(cashierInfo, Convert.ToDecimal(lstInvoice[0].AmountPay).ToString());
                        cashierInfo.TotalMoney = lstInvoice[0].AmountPay.ToString();
                        // Only the first payment record's pay way is printed; with no payment rows
                        // PayWay stays unset.
                        List<OuInvoicePay> lstInvoicePay = DBClientService.GetList<OuInvoicePay>("INVOID=@0", lstInvoice[0].ID);
                        if (lstInvoicePay.Count > 0)
                        {
                            // The pay way is fetched by the first payment row's PaywayId, and its
                            // Name is read directly from the result.
                            BsPayWay payWay = DBClientService.GetModelByID<BsPayWay>(lstInvoicePay[0].PaywayId);
                            cashierInfo.PayWay = payWay.Name;
                        }
                        lstUspOuCashierInfo.Add(cashierInfo);
                        // reportParameterList is still the empty list created at the top when it
                        // reaches this preview.
                        ReportHelper.PrintPreview(reportFileName, lstUspOuCashierInfo, null, reportParameterList);
                        return;
                    }
                    // Invoice totals are converted once to decimal and reused by every row:
                    // TotalMoney from CurrentPay, TotalAmount from CurrentArrears and AmountPay
                    // from the paid amount. The rows read PreviousArrears straight from the
                    // invoice rather than from this local.
                    decimal TotalMoney = Convert.ToDecimal(lstInvoice[0].CurrentPay);
                    decimal TotalAmount = Convert.ToDecimal(lstInvoice[0].CurrentArrears);
                    decimal AmountPay = Convert.ToDecimal(lstInvoice[0].AmountPay);
                    decimal PreviousArrears = Convert.ToDecimal(lstInvoice[0].PreviousArrears);
                    // CashierNewAll120x93 lays out every configured item from _lstBsInvMzItem in
                    // order, two per row. Each item's amount comes from the invoice item of the
                    // same name, or is 0 when there is no charge. For example, configured items A,
                    // B, C with only B charged 50 give rows (A 0, B 50) and (C 0, blank). Only the
                    // row started at j == 0 carries patient, totals and cashier data.
                    if (reportFileName == "CashierNewAll120x93")
                    {
                        for (int j = 0; j < _lstBsInvMzItem.Count; j++)
                        {
                            // fla records that item j was already placed by a name match, so the
                            // zero-amount fallback below does not place it a second time.
                            bool fla = false;
                            for (int i = 0; i < lstInvItemGoupSum.Count; i++)
                            {
                                if (_lstBsInvMzItem[j].Name == lstInvItemGoupSum[i].Name)
                                {
                                    // The first configured item starts a fresh row object and sets
                                    // all invoice-wide fields on it.
                                    if (j == 0)
                                    {
                                        uspOuInvoiceInvItemGoupSum = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                                        uspOuInvoiceInvItemGoupSum.FirstName = lstInvItemGoupSum[i].Name;
                                        uspOuInvoiceInvItemGoupSum.FirstAmount = lstInvItemGoupSum[i].AmountPay;
                                        uspOuInvoiceInvItemGoupSum.PatientName = currentPatient.PatientName;
                                        uspOuInvoiceInvItemGoupSum.MedicalRecordNo = currentPatient.CardNo;
                                        uspOuInvoiceInvItemGoupSum.InvoNo = invoceNo;
                                        uspOuInvoiceInvItemGoupSum.SumAmount = Convert.ToDouble(TotalMoney);
                                        uspOuInvoiceInvItemGoupSum.AmountTally = Convert.ToDouble(TotalAmount);
                                        uspOuInvoiceInvItemGoupSum.AmountPay = Convert.ToDouble(AmountPay);
                                        uspOuInvoiceInvItemGoupSum.Doctor = currentPatient.DoctorName;
                                        // CapitalAmout is the written-out form of AmountPay
                                        // produced by Utilities.Common.ConvertToCn.
                                        uspOuInvoiceInvItemGoupSum.CapitalAmout = Utilities.Common.ConvertToCn(AmountPay);
                                        // The cashier name comes from the local user cache by the
                                        // invoice's OperId; the nurse name is looked up only when
                                        // NurseId is above 0 and is empty otherwise.
                                        uspOuInvoiceInvItemGoupSum.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstInvoice[0].OperId).Name;//收费员
                                        uspOuInvoiceInvItemGoupSum.Nurse = currentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(currentPatient.NurseId).Name : "";
                                        uspOuInvoiceInvItemGoupSum.PreviousArrears = lstInvoice[0].PreviousArrears;
                                        // DiscountNum is divided by 100 before it is printed.
                                        uspOuInvoiceInvItemGoupSum.DiscountNum = lstInvoice[0].DiscountNum / 100;
                                        //找零
                                        double change = uspOuInvoiceInvItemGoupSum.AmountPay - uspOuInvoiceInvItemGoupSum.SumAmount - uspOuInvoiceInvItemGoupSum.PreviousArrears;
                                        // Change is the amount paid minus this invoice's total
                                        // minus previous arrears, floored at 0. Paid 200, total
                                        // 150 and arrears 20 give 30; paid 100 gives -70, which is
                                        // stored as 0.
                                        uspOuInvoiceInvItemGoupSum.BackAmout = change > 0 ? change : 0;

                                        // A list of one configured item ends here, so the
                                        // half-filled row must be added at once.
                                        if (j == _lstBsInvMzItem.Count - 1)
                                        {
                                            lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                            fla = true;
                                        }
                                    }
                                    else
                                    {
                                        // Even positions open a row in the First slot. The row is
                                        // added only when this is the last item; otherwise the
                                        // next odd item completes and adds it.
                                        if (j % 2 == 0)
                                        {
                                            // Unlike j == 0, the name here is taken from the
                                            // configured list; both texts are equal because of the
                                            // name match above.
                                            uspOuInvoiceInvItemGoupSum.FirstName = _lstBsInvMzItem[j].Name;
                                            uspOuInvoiceInvItemGoupSum.FirstAmount = lstInvItemGoupSum[i].AmountPay;
                                            if (j == _lstBsInvMzItem.Count - 1)
                                            {
                                                lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                                fla = true;
                                            }
                                        }
                                        // Odd positions fill the Second slot, add the row and
                                        // start a new empty one, which carries no header fields.
                                        if (j % 2 == 1)
                                        {
                                            uspOuInvoiceInvItemGoupSum.SecondName = lstInvItemGoupSum[i].Name;
                                            uspOuInvoiceInvItemGoupSum.SecondAmount = lstInvItemGoupSum[i].AmountPay;
                                            lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                            uspOuInvoiceInvItemGoupSum = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                                            fla = true;
                                        }
                                    }
                                }
                            }
                            // Fallback for a configured item with no charge on this invoice: it is
                            // placed with amount 0 in the slot its position selects. The name
                            // checks skip it when the current row already shows this name in
                            // either slot.
                            if (uspOuInvoiceInvItemGoupSum.FirstName != _lstBsInvMzItem[j].Name && uspOuInvoiceInvItemGoupSum.SecondName != _lstBsInvMzItem[j].Name && !fla)
                            {
                                if (j == 0)
                                {
                                    // A first item with no charge still sets every header field on
                                    // the row, only with a zero amount.
                                    uspOuInvoiceInvItemGoupSum.FirstName = _lstBsInvMzItem[j].Name;
                                    uspOuInvoiceInvItemGoupSum.FirstAmount = 0;
                                    uspOuInvoiceInvItemGoupSum.PatientName = currentPatient.PatientName;
                                    uspOuInvoiceInvItemGoupSum.MedicalRecordNo = currentPatient.CardNo;
                                    uspOuInvoiceInvItemGoupSum.InvoNo = invoceNo;
                                    uspOuInvoiceInvItemGoupSum.SumAmount = Convert.ToDouble(TotalMoney);
                                    uspOuInvoiceInvItemGoupSum.AmountTally = Convert.ToDouble(TotalAmount);
                                    uspOuInvoiceInvItemGoupSum.AmountPay = Convert.ToDouble(AmountPay);
                                    uspOuInvoiceInvItemGoupSum.Doctor = currentPatient.DoctorName;
                                    uspOuInvoiceInvItemGoupSum.CapitalAmout = Utilities.Common.ConvertToCn(AmountPay);
                                    uspOuInvoiceInvItemGoupSum.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstInvoice[0].OperId).Name;//收费员
                                    uspOuInvoiceInvItemGoupSum.Nurse = currentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(currentPatient.NurseId).Name : "";
                                    uspOuInvoiceInvItemGoupSum.PreviousArrears = lstInvoice[0].PreviousArrears;
                                    uspOuInvoiceInvItemGoupSum.DiscountNum = lstInvoice[0].DiscountNum / 100;
                                    //找零
                                    double change = uspOuInvoiceInvItemGoupSum.AmountPay - uspOuInvoiceInvItemGoupSum.SumAmount - uspOuInvoiceInvItemGoupSum.PreviousArrears;
                                    uspOuInvoiceInvItemGoupSum.BackAmout = change > 0 ? change : 0;

                                    if (j == _lstBsInvMzItem.Count - 1)
                                    {
                                        lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                    }

                                }
                                else
                                {
                                    if (j % 2 == 0)
                                    {
                                        uspOuInvoiceInvItemGoupSum.FirstName = _lstBsInvMzItem[j].Name;
                                        uspOuInvoiceInvItemGoupSum.FirstAmount = 0;
                                        // An uncharged last item at an even position closes the
                                        // list with a half-filled row.
                                        if (j == _lstBsInvMzItem.Count - 1)
                                        {
                                            lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                        }
                                    }
                                    if (j % 2 == 1)
                                    {
                                        // The name comes from the configured list because no
                                        // invoice item matched it.
                                        uspOuInvoiceInvItemGoupSum.SecondName = _lstBsInvMzItem[j].Name;
                                        uspOuInvoiceInvItemGoupSum.SecondAmount = 0;
                                        lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                        uspOuInvoiceInvItemGoupSum = new uspOuInvoiceInvItemGoupSumQryTwoPoints();

                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Other layouts pair the invoice's own grouped items in their returned
                        // order, two per row, using Amount. Even indexes start a row and set all
                        // shared fields, and odd indexes finish it. Items A, B, C give rows (A, B)
                        // and (C, blank), so here every row carries the header fields.
                        for (int i = 0; i < lstInvItemGoupSum.Count; i++)
                        {
                            if (i % 2 == 0)
                            {
                                uspOuInvoiceInvItemGoupSum.FirstName = lstInvItemGoupSum[i].Name;
                                uspOuInvoiceInvItemGoupSum.FirstAmount = lstInvItemGoupSum[i].Amount;
                                uspOuInvoiceInvItemGoupSum.PatientName = currentPatient.PatientName;
                                uspOuInvoiceInvItemGoupSum.MedicalRecordNo = currentPatient.CardNo;
                                uspOuInvoiceInvItemGoupSum.InvoNo = invoceNo;
                                uspOuInvoiceInvItemGoupSum.SumAmount = Convert.ToDouble(TotalMoney);
                                uspOuInvoiceInvItemGoupSum.AmountTally = Convert.ToDouble(TotalAmount);
                                uspOuInvoiceInvItemGoupSum.AmountPay = Convert.ToDouble(AmountPay);
                                uspOuInvoiceInvItemGoupSum.Doctor = currentPatient.DoctorName;
                                uspOuInvoiceInvItemGoupSum.CapitalAmout = Utilities.Common.ConvertToCn(AmountPay);
                                uspOuInvoiceInvItemGoupSum.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstInvoice[0].OperId).Name;//收费员
                                uspOuInvoiceInvItemGoupSum.Nurse = currentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(currentPatient.NurseId).Name : "";
                                uspOuInvoiceInvItemGoupSum.PreviousArrears = lstInvoice[0].PreviousArrears;
                                uspOuInvoiceInvItemGoupSum.DiscountNum = lstInvoice[0].DiscountNum / 100;
                                // IsVip is true when the invoice has a VipCardID above 0.
                                uspOuInvoiceInvItemGoupSum.IsVip = lstInvoice[0].VipCardID > 0;
                                //找零
                                double change = uspOuInvoiceInvItemGoupSum.AmountPay - uspOuInvoiceInvItemGoupSum.SumAmount - uspOuInvoiceInvItemGoupSum.PreviousArrears;
                                // Change follows the same rule as in the configured-item layout:
                                // paid minus total minus previous arrears, never below 0.
                                uspOuInvoiceInvItemGoupSum.BackAmout = change > 0 ? change : 0;

                                // An odd item count leaves the last row half full; it is added
                                // here because no odd index will follow to complete it.
                                if (i == lstInvItemGoupSum.Count - 1)
                                {
                                    lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                }
                            }
                            if (i % 2 == 1)
                            {
                                uspOuInvoiceInvItemGoupSum.SecondName = lstInvItemGoupSum[i].Name;
                                uspOuInvoiceInvItemGoupSum.SecondAmount = lstInvItemGoupSum[i].Amount;

                                // After the row is added a new object takes its place, so rows
                                // never share one instance.
                                lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                uspOuInvoiceInvItemGoupSum = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                            }
                        }
                        // An invoice with no grouped items still prints: one row labelled 欠费
                        // carries the previous arrears as its amount, with no doctor, nurse,
                        // record number or discount.
                        if (lstInvItemGoupSum.Count == 0)
                        {
                            uspOuInvoiceInvItemGoupSum.FirstName = "欠费";
                            uspOuInvoiceInvItemGoupSum.FirstAmount = lstInvoice[0].PreviousArrears;
                            uspOuInvoiceInvItemGoupSum.PatientName = currentPatient.PatientName;
                            uspOuInvoiceInvItemGoupSum.InvoNo = invoceNo;
                            uspOuInvoiceInvItemGoupSum.SumAmount = Convert.ToDouble(TotalMoney);
                            uspOuInvoiceInvItemGoupSum.AmountTally = Convert.ToDouble(TotalAmount);
                            uspOuInvoiceInvItemGoupSum.AmountPay = Convert.ToDouble(AmountPay);
                            uspOuInvoiceInvItemGoupSum.CapitalAmout = Utilities.Common.ConvertToCn(AmountPay);
                            uspOuInvoiceInvItemGoupSum.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstInvoice[0].OperId).Name;//收费员
                            uspOuInvoiceInvItemGoupSum.PreviousArrears = lstInvoice[0].PreviousArrears;

                            //找零
                            double change = uspOuInvoiceInvItemGoupSum.AmountPay - uspOuInvoiceInvItemGoupSum.SumAmount - uspOuInvoiceInvItemGoupSum.PreviousArrears;
                            uspOuInvoiceInvItemGoupSum.BackAmout = change > 0 ? change : 0;

                            lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                        }
                    }
                    // Parameters by layout: 130x100 gets the basic set from GetReportParameter1;
                    // A4 builds its own set with logo, health adviser and pay ways; every other
                    // layout also gets GetReportParameter1 here, not GetReportParameter.
                    if (reportFileName == "CashierNew130x100")
                    {
                        reportParameterList = GetReportParameter1(lstInvoice[0], currentPatient);
                    }
                    else if (reportFileName == "CashierNewA4")
                    {
                        // These parameters are added to the still empty list created at the top of
                        // the method.
                        reportParameterList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                       
                        // Inside this branch the layout test is already true, so the logo is sent
                        // whenever one is configured, encoded as Base64 text.
                        if(UserProfiles.HospitalLogo!=null&& (reportFileName=="CashierNewA4"|| reportFileName.Contains("CashierNew241x")))
                        {
                             reportParameterList.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                        }
                        // Memo takes Remark as stored, while GetReportParameter1 trims it.
                        reportParameterList.Add(new ReportParameter("Memo", lstInvoice[0].Remark));
                        // RegTime is the invoice time formatted with the default ToString of the
                        // current culture.
                        reportParameterList.Add(new ReportParameter("RegTime", lstInvoice[0].InvoTime.ToString()));
                        reportParameterList.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
                        reportParameterList.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));

                        // HealthDoctor is the name of the user stored as the patient's AdviserID;
                        // both lookups have their results read directly.
                        int adviserId = DBClientService.GetModelByID<BsPatient>(currentPatient.PatId).AdviserID;

                        string adviserName = DBClientService.GetModelByID<BsUser>(adviserId).Name;
                        reportParameterList.Add(new ReportParameter("HealthDoctor", adviserName));

                        List<uspSettlementBill> lstuspSettlementBill = OuCharge.GetSettlementBill(lstInvoice[0].ID);
                        string SelectHerbal = "";
                        // Collects the names of pay ways with a positive amount, joined by " ,".
                        // For example, rows Cash 100, Card 0 and Vip 50 give "Cash ,Vip".
                        // PayWayAmount must parse as a number, and payWay is sent only when the
                        // settlement bill has rows.
                        if (lstuspSettlementBill.Count > 0)
                        {
                            foreach (var update in lstuspSettlementBill)
                            {
                                if (double.Parse(update.PayWayAmount) > 0)
                                {
                                    if (SelectHerbal != "")
                                        SelectHerbal = SelectHerbal + " ," + update.PayWayName;
                                    else
                                        SelectHerbal = update.PayWayName;
                                }
                            }

                            reportParameterList.Add(new ReportParameter("payWay", SelectHerbal));
                        }
                    }
                    else
                    {
                        reportParameterList = GetReportParameter1(lstInvoice[0], currentPatient, reportFileName);
                    }
                    // The companion layout name is formed by putting EMP after the ten-character
                    // CashierNew prefix, so CashierNew130x100 becomes CashierNewEMP130x100. A name
                    // shorter than ten characters makes Substring throw.
                    string ReportFileNameCN = "CashierNewEMP" + reportFileName.Substring(10, reportFileName.Length - 10);
                    // The companion .rdlc file is looked for under ReportFiles in the application
                    // folder; whether it exists decides whether detail lines are attached.
                    string ReportFileNameFilePathCN = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportFiles\\" + ReportFileNameCN + ".rdlc");
                    if (File.Exists(ReportFileNameFilePathCN))
                    {
                        // Detail lines are reloaded here by invoice id, whereas the
                        // settings-driven invoice overload takes them from its caller.
                        List<uspOuInvoiceDtlQry> lstInvoiceTj = OuCharge.LoadRecipeByInvoceId(lstInvoice[0].ID);
                        if (reportFileName == "CashierNewA4")
                        {
                            // The A4 layout binds both sets as main data sources: the detail lines
                            // as tjseef and the item pairs as CashierNewA4.
                            List<ReportDataSource> dses = new List<ReportDataSource>();
                            dses.Add(new ReportDataSource("tjseef", lstInvoiceTj));
                            dses.Add(new ReportDataSource("CashierNewA4", lstuspOuInvoiceInvItemGoupSumQryTwoPoints));
                            ReportHelper.PrintPreview("CashierNewA4", dses, null, reportParameterList);
                        }
                        else
                        {
                            // Other layouts take the pair rows as main data and the detail lines
                            // as a second data source named after the companion layout.
                            List<ReportDataSource> dses = new List<ReportDataSource>();
                            dses.Add(new ReportDataSource(ReportFileNameCN, lstInvoiceTj));
                            ReportHelper.PrintPreview(reportFileName, lstuspOuInvoiceInvItemGoupSumQryTwoPoints, dses, reportParameterList);
                        }
                    }
                    else
                    {
                        // Without a companion file, only the pair rows and parameters are passed.
                        ReportHelper.PrintPreview(reportFileName, lstuspOuInvoiceInvItemGoupSumQryTwoPoints, reportParameterList);
                    }
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择一张发票！");
            }
        }

        /// <summary>
        /// Fills the per-unit digit fields from the written-out amount: for each unit character (仟,
        /// 佰, 拾, 元, 角, 分) it takes the character just before it. With a string such as 壹佰贰拾叁元肆角伍分
        /// this gives Bai 壹, Shi 贰, Yuan 叁, Jiao 肆 and Fen 伍, and Qian stays unset. totalMoney must
        /// parse as a decimal. The object passed in is changed and returned.
        /// </summary>
        private static uspOuCashierInfo CapitalAmount(uspOuCashierInfo uspOuCashierInfo, string totalMoney)
        {
            string TotalCapitalAmout = Utilities.Common.ConvertToCn(Convert.ToDecimal(totalMoney));
            int index = 0;
                    // IndexOf gives -1 when the unit is absent, which makes index -2, so the > -2
                    // test means the unit was found.
                    index = TotalCapitalAmout.IndexOf("仟") - 1;
                    if (index > -2)
                    {
                        uspOuCashierInfo.Qian = TotalCapitalAmout.Substring(index, 1);
                    }
                    index = TotalCapitalAmout.IndexOf("佰") - 1;
                    if (index > -2)
                    {
                        uspOuCashierInfo.Bai = TotalCapitalAmout.Substring(index, 1);

                    }

                    index = TotalCapitalAmout.IndexOf("拾") - 1;
                    if (index > -2)
                    {
                        uspOuCashierInfo.Shi = TotalCapitalAmout.Substring(index, 1);

                    }
                   
                    index = TotalCapitalAmout.IndexOf("元") - 1;
                    if (index > -2)
                    {
                        uspOuCashierInfo.Yuan = TotalCapitalAmout.Substring(index, 1);
                        // When the character before 元 is another unit character, no ones digit was
                        // written, so the Yuan box is blanked.
                        if (uspOuCashierInfo.Yuan == "仟" || uspOuCashierInfo.Yuan == "佰" || uspOuCashierInfo.Yuan == "拾")
                        {
                            uspOuCashierInfo.Yuan = "";
                        }
                    }

                    index = TotalCapitalAmout.IndexOf("角") - 1;
                    if (index > -2)
                    {
                        uspOuCashierInfo.Jiao = TotalCapitalAmout.Substring(index, 1);

                    }
                   

                    index = TotalCapitalAmout.IndexOf("分") - 1;
                    if (index > -2)
                    {
                        uspOuCashierInfo.Fen = TotalCapitalAmout.Substring(index, 1);

                    }
                 



            return uspOuCashierInfo;
        }

        /// <summary>
        /// 打印西药处方
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="currentPatient"></param>
        public static void ButtonPrintExecute(string reportFileName, uspHisOuPatientQry currentPatient, int tabIndex, bool IfPrintByCurrentDoctor = false, string RecipeNum = "")
        {
            // Uses the patient's own ID as the registration id and passes no detail list;
            // currentPatient must not be null here.
            ButtonPrintExecute(reportFileName, currentPatient.ID, currentPatient, null, tabIndex, IfPrintByCurrentDoctor, RecipeNum);
        }
        public static void ButtonPrintExecute(string reportFileName, int mzregId, uspHisOuPatientQry CurrentPatient, List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl, int tabIndex, bool IfPrintByCurrentDoctor = false, string RecipeNum = "")
        {
            // A registration id of 0 or below shows the select-patient message instead of
            // printing.
            if (mzregId > 0 && mzregId.ToString() != string.Empty)
            {
               
                // The recipe lines are loaded before RecipeNum is checked, so a null RecipeNum
                // still runs the query but then ends the call without printing or a message.
                List<uspOuInvoiceDtlQry> ouInvoiceDtlQryList = OuCharge.GetRecipe(mzregId, tabIndex);
                if (RecipeNum == null)
                {
                    return;
                }
                // An empty or whitespace RecipeNum keeps every recipe; any other value keeps only
                // lines with exactly that recipe number.
                if (!string.IsNullOrWhiteSpace(RecipeNum))
                {
                    //生成多个处方号的处方明细
                    ouInvoiceDtlQryList = ouInvoiceDtlQryList.FindAll(
                        t => t.RecipeNum == RecipeNum);
                }
                // Lines are ordered by GroupNum so that lines of one group sit together in the
                // preview.
                ouInvoiceDtlQryList = ouInvoiceDtlQryList.OrderBy(t => t.GroupNum).ToList();
                // With IfPrintByCurrentDoctor set, a user whose DoctorID is 9 still gets every
                // line, while any other doctor gets only lines carrying their own DoctorId.
                if (IfPrintByCurrentDoctor)//如果不是管理员login用户
                    if (UserProfiles.DoctorID != 9)
                        ouInvoiceDtlQryList = ouInvoiceDtlQryList.FindAll(
                            t => t.DoctorId == UserProfiles.DoctorID);
                // The diagnosis names of the visit are joined with commas into the JiBingName
                // parameter; two groups give "A,B" and none give an empty string.
                List<OuPatientGroup> lstOuPatientGroup = DBClientService.GetList<OuPatientGroup>(@"OuhosinfoId=@0",
                    CurrentPatient.ID);
                string illCode = string.Join(",",
                    lstOuPatientGroup.Select(patGroup => patGroup.IllName));

                List<ReportParameter> RecipeReportParameter = new List<ReportParameter>();
                RecipeReportParameter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                RecipeReportParameter.Add(new ReportParameter("MzRegNo", CurrentPatient.MzRegNo));
                RecipeReportParameter.Add(new ReportParameter("IDCard", CurrentPatient.IdCardNo));
                RecipeReportParameter.Add(new ReportParameter("JiBingName", illCode));
                RecipeReportParameter.Add(new ReportParameter("PatAdder", CurrentPatient.AddressHome));

                // The empty check runs after all filters, so lines removed by recipe number or
                // doctor lead to the no-prescription message.
                if (ouInvoiceDtlQryList != null && ouInvoiceDtlQryList.Count > 0)
                {
                    // The recipe lines are the only data set; patient details travel as
                    // parameters.
                    ReportHelper.PrintPreview(reportFileName, ouInvoiceDtlQryList, RecipeReportParameter);
                }
                else
                {
                    FrmMessageRemind.Show("无西药处方！");
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！");
            }
        }

        /// <summary>
        /// 打印中药处方
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="mzregId"></param>
        /// <param name="CurrentPatient"></param>
        /// <param name="LstUspOuInvoiceDtl"></param>
        public static void ButtonPrintChineseRxExecute(string reportFileName, int mzregId, uspHisOuPatientQry CurrentPatient, ChineseHerb chineseList, List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl, int tabIndex, bool IfPrintByCurrentDoctor = false, string RecipeNum = "")
        {
            // Herbal prescription print: it needs a registration id above 0 and a selected herbal
            // recipe, and applies the same RecipeNum and doctor filters as the Western print.
            if (mzregId > 0 && mzregId.ToString() != string.Empty)
            {
                if (chineseList == null)
                {
                    FrmMessageRemind.Show("请选择中药处方！");
                    return;
                }
                List<uspOuInvoiceDtlQry> ouInvoiceDtlQryList = new List<uspOuInvoiceDtlQry>();

                ouInvoiceDtlQryList = OuCharge.GetRecipe(mzregId, tabIndex);
                // A null RecipeNum ends the call silently after the query.
                if (RecipeNum == null)
                {
                    return;
                }
                if (!string.IsNullOrWhiteSpace(RecipeNum))
                {
                    //生成多个处方号的处方明细
                    ouInvoiceDtlQryList = ouInvoiceDtlQryList.FindAll(
                        t => t.RecipeNum == RecipeNum);
                }
                ouInvoiceDtlQryList = ouInvoiceDtlQryList.OrderBy(t => t.GroupNum).ToList();
                if (IfPrintByCurrentDoctor)//如果不是管理员login用户
                    if (UserProfiles.DoctorID != 9)
                        ouInvoiceDtlQryList = ouInvoiceDtlQryList.FindAll(
                            t => t.DoctorId == UserProfiles.DoctorID);
                // This filter runs only when the selected herbal recipe has a number, keeping the
                // rows whose number equals it.
                if (!string.IsNullOrWhiteSpace(chineseList.HerbOuRecipe.RecipeNum))
                    ouInvoiceDtlQryList = ouInvoiceDtlQryList.Where(
                    t => t.RecipeNum == chineseList.HerbOuRecipe.RecipeNum).ToList();
                

                // Fill local report
                uspOuInvoiceDtlQry ouInvoiceDtlQry = new uspOuInvoiceDtlQry();
                // Each herb becomes its own row. Odd positions (1st, 3rd, ...) fill the left
                // columns Name, Totality, UnitTakeName, CookType and Memo. Even positions fill the
                // right columns Name1 and the other fields ending in 1, leaving Name empty. Herbs
                // A, B, C therefore give rows [A | ], [ | B] and [C | ].
                List<uspOuInvoiceDtlQry> lstOuInvoiceDtlQryTwoDrug = new List<uspOuInvoiceDtlQry>();
                int index = 0;
                foreach (uspOuInvoiceDtlQry t in ouInvoiceDtlQryList)
                {



                    index++;
                    if (index % 2 == 1)
                    {
                        // A new object per herb, so rows never share state.
                        ouInvoiceDtlQry = new uspOuInvoiceDtlQry();
                        ouInvoiceDtlQry.Name = t.FeeName;
                        ouInvoiceDtlQry.Totality = t.Totality;
                        ouInvoiceDtlQry.UnitTakeName = t.UnitDiagName;
                        // InvoId carries the registration id passed in, not an invoice id.
                        ouInvoiceDtlQry.InvoId = mzregId;
                        ouInvoiceDtlQry.CookType = t.CookType;
                        ouInvoiceDtlQry.Memo = t.Memo;
                        ouInvoiceDtlQry.PatName = t.PatName;
                        ouInvoiceDtlQry.DoctorName = t.DoctorName;
                        ouInvoiceDtlQry.Sex = t.Sex.ToString();
                        ouInvoiceDtlQry.Phone = t.Phone;
                        ouInvoiceDtlQry.FeeType = t.FeeType;
                        // RecipeItemId takes the source line's RecipeId.
                        ouInvoiceDtlQry.RecipeItemId = t.RecipeId;
                        ouInvoiceDtlQry.Name1 = "";
                        ouInvoiceDtlQry.AmountPay = t.AmountPay;
                        ouInvoiceDtlQry.Amount = t.Amount;
                        ouInvoiceDtlQry.Age = t.Age;
                        ouInvoiceDtlQry.InputTime = t.InputTime;
                        ouInvoiceDtlQry.ItemId = t.ItemId;
                        lstOuInvoiceDtlQryTwoDrug.Add(ouInvoiceDtlQry);
                    }
                    if (index % 2 == 0)
                    {
                        ouInvoiceDtlQry = new uspOuInvoiceDtlQry();
                        ouInvoiceDtlQry.Name1 = t.FeeName;
                        ouInvoiceDtlQry.Name = "";
                        ouInvoiceDtlQry.Totality1 = t.Totality;
                        ouInvoiceDtlQry.UnitTakeName1 = t.UnitDiagName;
                        ouInvoiceDtlQry.InvoId = mzregId;
                        ouInvoiceDtlQry.CookType1 = t.CookType;
                        ouInvoiceDtlQry.Memo1 = t.Memo;
                        ouInvoiceDtlQry.PatName = t.PatName;
                        ouInvoiceDtlQry.DoctorName = t.DoctorName;
                        ouInvoiceDtlQry.Sex = t.Sex.ToString();
                        ouInvoiceDtlQry.Phone = t.Phone;
                        ouInvoiceDtlQry.FeeType = t.FeeType;
                        ouInvoiceDtlQry.RecipeItemId = t.RecipeId;
                        ouInvoiceDtlQry.AmountPay = t.AmountPay;
                        ouInvoiceDtlQry.Amount = t.Amount;
                        ouInvoiceDtlQry.Age = t.Age;
                        ouInvoiceDtlQry.ItemId = t.ItemId;
                        ouInvoiceDtlQry.InputTime = t.InputTime;
                        lstOuInvoiceDtlQryTwoDrug.Add(ouInvoiceDtlQry);
                    }
                }

                // A single row of decoction settings for the OuRecipeChin data set, with fields
                // reused for other meanings: GroupNum holds HowMany, Days holds CookMinute,
                // LsRepType holds LsFire, SamlingType holds LsCookSelf and SourceId holds
                // DecoctNum. Frequency and usage names are looked up only for ids above 0 and are
                // empty otherwise.
                List<OuRecipeDtl> OuRecipeDtlList = new List<OuRecipeDtl>();
                OuRecipeDtlList.Add(new OuRecipeDtl
                {
                    InputTime = chineseList.HerbOuRecipe.RecipeTime,
                    GroupNum = chineseList.HerbOuRecipe.HowMany,
                    Memo = chineseList.HerbOuRecipe.Memo,
                    FrequencyName = chineseList.ChineseHerbChin.FrequencyId > 0
                        ? DBClientService.GetModelByID<BsFrequency>(chineseList.ChineseHerbChin.FrequencyId).Name
                        : "",
                    UsageName = chineseList.ChineseHerbChin.UsageId > 0
                        ? DBClientService.GetModelByID<BsUsage>(chineseList.ChineseHerbChin.UsageId).Name
                        : "",
                    BeforeWater = chineseList.ChineseHerbChin.BeforeWater.ToString(),
                    AfterWater = chineseList.ChineseHerbChin.AfterWater.ToString(),
                    Days = Convert.ToInt32(chineseList.ChineseHerbChin.CookMinute),
                    LsRepType = chineseList.ChineseHerbChin.LsFire,
                    SamlingType = chineseList.ChineseHerbChin.LsCookSelf,
                    SourceId = chineseList.ChineseHerbChin.DecoctNum
                });
                    
                List<ReportParameter> ChineseRxReportParameter = new List<ReportParameter>();

                ChineseRxReportParameter.Add(new ReportParameter("IdCardNo", CurrentPatient.IdCardNo));

                List<OuPatientGroup> lstOuPatientGroup = DBClientService.GetList<OuPatientGroup>(@"OuhosinfoId=@0",
                    CurrentPatient.ID);
                // Diagnosis names are joined with commas, as in the Western print.
                string illCode = string.Join(",",
                    lstOuPatientGroup.Select(patGroup => patGroup.IllName));
                ChineseRxReportParameter.Add(new ReportParameter("JiBingName", illCode));

                ChineseRxReportParameter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                // RecipeNum is passed only to the ChineseRxReport layout; other herbal layouts do
                // not receive it.
                if (reportFileName == "ChineseRxReport")
                {
                    ChineseRxReportParameter.Add(new ReportParameter("RecipeNum", RecipeNum));
                }

                ChineseRxReportParameter.Add(new ReportParameter("PatTypeName", CurrentPatient.PatTypeName));
                ChineseRxReportParameter.Add(new ReportParameter("CardNo", CurrentPatient.CardNo));
                ChineseRxReportParameter.Add(new ReportParameter("DoctorName", CurrentPatient.DoctorName));
                
                ChineseRxReportParameter.Add(new ReportParameter("PatAdder", CurrentPatient.AddressHome));
                ChineseRxReportParameter.Add(new ReportParameter("AgeString", CurrentPatient.AgeString));

                // Both sets are passed as main data sources, with no sub-report sets.
                List<ReportDataSource> dses = new List<ReportDataSource>();
                dses.Add(new ReportDataSource("ChineseRxReport", lstOuInvoiceDtlQryTwoDrug));
                dses.Add(new ReportDataSource("OuRecipeChin", OuRecipeDtlList));
                ReportHelper.PrintPreview(reportFileName, dses, null, ChineseRxReportParameter);
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！");
            }
        }

        /// <summary>
        /// 营养剂
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="CurrentPatient"></param>
        /// <param name="recipeDtl"></param>
        /// <param name="index"></param>
        /// <param name="IfPrintByCurrentDoctor"></param>
        public static void ButtonNutrientRectpeExecute(string reportFileName, uspHisOuPatientQry CurrentPatient, List<OuRecipeDtl> recipeDtl, int index, bool IfPrintByCurrentDoctor = false)
        {
            // Needs a patient and a non-empty recipeDtl; otherwise nothing happens and no message
            // is shown. recipeDtl itself must not be null, since its Count is read.
            if (CurrentPatient != null && recipeDtl.Count > 0)
            {
                // The doctor filter runs after the count check, so a list emptied by the filter
                // still reaches the report.
                if (IfPrintByCurrentDoctor)//如果不是管理员login用户
                    if (UserProfiles.DoctorID != 9)
                        recipeDtl = recipeDtl.FindAll(
                            t => t.DoctorID == UserProfiles.DoctorID);

                List<ReportParameter> ODreportParameterList = new List<ReportParameter>();

                ODreportParameterList.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                ODreportParameterList.Add(new ReportParameter("PatAdder", CurrentPatient.AddressHome));
                ODreportParameterList.Add(new ReportParameter("IDCard", CurrentPatient.IdCardNo));
                ODreportParameterList.Add(new ReportParameter("AgeString", CurrentPatient.AgeString));

                // The patient is wrapped in a one-item list so it can be bound as the
                // uspCurrentPatient data set.
                List<uspHisOuPatientQry> lstUspPatQryTmp = new List<uspHisOuPatientQry>();
                lstUspPatQryTmp.Add(CurrentPatient);

                List<ReportDataSource> dses = new List<ReportDataSource>();
                dses.Add(new ReportDataSource("ContainMoneyOtherRxReport", recipeDtl));
                dses.Add(new ReportDataSource("uspCurrentPatient", lstUspPatQryTmp));
                // Both data sets are main sources; the layout name comes from the caller.
                ReportHelper.PrintPreview(reportFileName, dses, null, ODreportParameterList);
            }
        }

        /// <summary>
        /// 打印西药处方
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="CurrentPatient"></param>
        public static void ButtonPrintEmrExecute(string reportFileName, uspHisOuPatientQry CurrentPatient, List<OuRecipeDtl> recipeDtl, int index, bool IfPrintByCurrentDoctor = false)
        {
            // Same checks, doctor filter and data set names as the nutrient print; only the layout
            // name passed by the caller sets them apart.
            if (CurrentPatient != null && recipeDtl.Count > 0)
            {
                if (IfPrintByCurrentDoctor)//如果不是管理员login用户
                    if (UserProfiles.DoctorID != 9)
                        recipeDtl = recipeDtl.FindAll(
                            t => t.DoctorID == UserProfiles.DoctorID);

                List<ReportParameter> ODreportParameterList = new List<ReportParameter>();

                ODreportParameterList.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                ODreportParameterList.Add(new ReportParameter("PatAdder", CurrentPatient.AddressHome));
                ODreportParameterList.Add(new ReportParameter("IDCard", CurrentPatient.IdCardNo));
                ODreportParameterList.Add(new ReportParameter("AgeString", CurrentPatient.AgeString));

                List<uspHisOuPatientQry> lstUspPatQryTmp = new List<uspHisOuPatientQry>();
                lstUspPatQryTmp.Add(CurrentPatient);

                List<ReportDataSource> dses = new List<ReportDataSource>();
                dses.Add(new ReportDataSource("ContainMoneyOtherRxReport", recipeDtl));
                dses.Add(new ReportDataSource("uspCurrentPatient", lstUspPatQryTmp));
                ReportHelper.PrintPreview(reportFileName, dses,null, ODreportParameterList);
            }
        }

        /// <summary>
        /// 打印西药处方
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="CurrentPatient"></param>
        public static void ButtonPrintCKExecute(string reportFileName, uspHisOuPatientQry CurrentPatient, List<OuRecipeDtl> recipeDtl, int index, bool IfPrintByCurrentDoctor = false)
        {
            // Same patient, count and doctor checks as the prescription prints above.
            if (CurrentPatient != null && recipeDtl.Count > 0)
            {
                if (IfPrintByCurrentDoctor)//如果不是管理员login用户
                    if (UserProfiles.DoctorID != 9)
                        recipeDtl = recipeDtl.FindAll(
                            t => t.DoctorID == UserProfiles.DoctorID);

                List<ReportParameter> ODreportParameterList = new List<ReportParameter>();

                ODreportParameterList.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                // HealthName is the name of the user stored as the patient's adviser. Unlike the
                // two methods above, this one binds the recipe lines as RxReport1 and sends no
                // PatAdder before the adviser.
                int adviserId = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).AdviserID;
                string adviserName = DBClientService.GetModelByID<BsUser>(adviserId).Name;
                ODreportParameterList.Add(new ReportParameter("HealthName", adviserName));
                ODreportParameterList.Add(new ReportParameter("IDCard", CurrentPatient.IdCardNo));
                ODreportParameterList.Add(new ReportParameter("PatAdder", CurrentPatient.AddressHome));
                ODreportParameterList.Add(new ReportParameter("AgeString", CurrentPatient.AgeString));

                List<uspHisOuPatientQry> lstUspPatQryTmp = new List<uspHisOuPatientQry>();
                lstUspPatQryTmp.Add(CurrentPatient);

                List<ReportDataSource> dses = new List<ReportDataSource>();
                dses.Add(new ReportDataSource("RxReport1", recipeDtl));
                dses.Add(new ReportDataSource("uspCurrentPatient", lstUspPatQryTmp));
                // The patient is bound as a one-row uspCurrentPatient set next to the recipe
                // lines.
                ReportHelper.PrintPreview(reportFileName, dses, null, ODreportParameterList);
            }
        }

        /// <summary>
        /// 打印病历
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="CurrentPatient"></param>
        /// <param name="CurrentAdEmr"></param>
        public static void ButtonPrintEmrExecute(string reportFileName, uspHisOuPatientQry CurrentPatient, AdEmr CurrentAdEmr, int index)
        {
            // Both patient and record are required, otherwise the select-patient message shows.
            // index chooses the parameter set: 1 adds age, LMP date and doctor, 2 sends only name,
            // record number and site details, and any other value prints nothing.
            if (CurrentPatient != null && CurrentAdEmr != null)
            {
                if (index == 1)
                {
                    List<ReportParameter> reportParameter = new List<ReportParameter>();
                    reportParameter.Add(new ReportParameter("PatName", CurrentPatient.PatientName));
                    reportParameter.Add(new ReportParameter("MRN", CurrentPatient.CardNo));
                    reportParameter.Add(new ReportParameter("Age", CurrentPatient.AgeString));
                    // EndMenstruationTime is formatted as yyyy-MM-dd.
                    reportParameter.Add(new ReportParameter("LMP", CurrentPatient.EndMenstruationTime.ToString("yyyy-MM-dd")));
                    reportParameter.Add(new ReportParameter("DocName", CurrentPatient.DoctorName));
                    // A fixed website text is sent together with the location's telephone, address
                    // and name.
                    reportParameter.Add(new ReportParameter("Website", "www.hospital-one.example www.hospital-two.example"));
                    reportParameter.Add(new ReportParameter("Tel", UserProfiles.LocationTelephone));
                    reportParameter.Add(new ReportParameter("Add", UserProfiles.LocationAddress));
                    reportParameter.Add(new ReportParameter("LocName", UserProfiles.LocationName));

                    List<AdEmr> lstAdEmr = new List<AdEmr>();
                    lstAdEmr.Add(CurrentAdEmr);

                    // The record is bound as a one-row data set.
                    ReportHelper.PrintPreview(reportFileName, lstAdEmr, reportParameter);
                }
                else if (index == 2)
                {
                    List<ReportParameter> reportParameter = new List<ReportParameter>();
                    reportParameter.Add(new ReportParameter("PatName", CurrentPatient.PatientName));
                    reportParameter.Add(new ReportParameter("MRN", CurrentPatient.CardNo));

                    reportParameter.Add(new ReportParameter("Website", "www.hospital-one.example www.hospital-two.example"));
                    reportParameter.Add(new ReportParameter("Tel", UserProfiles.LocationTelephone));
                    reportParameter.Add(new ReportParameter("Add", UserProfiles.LocationAddress));
                    reportParameter.Add(new ReportParameter("LocName", UserProfiles.LocationName));

                    List<AdEmr> lstAdEmr = new List<AdEmr>();
                    lstAdEmr.Add(CurrentAdEmr);

                    ReportHelper.PrintPreview(reportFileName, lstAdEmr, reportParameter);
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！");
            }
        }

        /// <summary>
        ///  打印病历
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="CurrentPatient"></param>
        /// <param name="CurrentAdEmr"></param>
        public static void ButtonPrintEmrExecute(string reportFileName, uspHisOuPatientQry CurrentPatient, AdEmr CurrentAdEmr)
        {
            // Requires both patient and record; otherwise the empty-content message shows.
            if (CurrentPatient != null && CurrentAdEmr != null)
            {
                List<ReportParameter> reportParameter = new List<ReportParameter>();

                reportParameter.Add(new ReportParameter("PatName", CurrentPatient.PatientName));
                // An empty or null age is sent as a single space rather than an empty value.
                reportParameter.Add(new ReportParameter("Age", string.IsNullOrEmpty(CurrentPatient.AgeString) ? " " : CurrentPatient.AgeString));
                reportParameter.Add(new ReportParameter("Sex", CurrentPatient.Sex));
                reportParameter.Add(new ReportParameter("CardNo", CurrentPatient.CardNo));
                reportParameter.Add(new ReportParameter("DocName", CurrentPatient.DoctorName));
                reportParameter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                reportParameter.Add(new ReportParameter("PersonHistory", CurrentPatient.PersonHistory));

                List<AdEmr> lstAdEmr = new List<AdEmr>();
                lstAdEmr.Add(CurrentAdEmr);

                // The single record is the only data set; patient details are parameters.
                ReportHelper.PrintPreview(reportFileName, lstAdEmr, reportParameter);
            }
            else
            {
                FrmMessageRemind.Show("打印内容不能为空！");
            }
        }

        /// <summary>
        ///  打印病历
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="currentPatient"></param>
        /// <param name="currentAdEmr"></param>
        public static void ButtonPrintEmrExecute(string reportFileName, uspHisOuPatientQry currentPatient, AdEmr currentAdEmr, OuMedicalRecord medicalRecord, List<OuDiagnosis> ouDiagnosisList)
        {
            // Requires both patient and record; otherwise the select-patient message shows.
            if (currentPatient != null && currentAdEmr != null)
            {
                // A missing diagnosis list or medical record is replaced with an empty one, so
                // both data sets exist when the report binds.
                if (ouDiagnosisList == null)
                    ouDiagnosisList = new List<OuDiagnosis>();
                if (medicalRecord == null)
                    medicalRecord = new OuMedicalRecord();
                List<ReportParameter> reportParameter = new List<ReportParameter>();
                //病人基本信息
                reportParameter.Add(new ReportParameter("LocationName", currentPatient.LocationName));
                reportParameter.Add(new ReportParameter("PatName", currentPatient.PatientName));
                reportParameter.Add(new ReportParameter("Sex", currentPatient.Sex));
                reportParameter.Add(new ReportParameter("MRN", currentPatient.CardNo));
                reportParameter.Add(new ReportParameter("CardNo", currentPatient.CardNo));
                reportParameter.Add(new ReportParameter("Age", currentPatient.AgeString));
                reportParameter.Add(new ReportParameter("BirthDate", currentPatient.BirthDate.ToString("yyyy-MM-dd")));
                reportParameter.Add(new ReportParameter("Phone", currentPatient.Mobile));
                // MarriageStatus true prints 再婚, false prints 初婚.
                reportParameter.Add(new ReportParameter("MarriageStatus", currentAdEmr.MarriageStatus ? "再婚" : "初婚"));
                //病人他信息
                reportParameter.Add(new ReportParameter("PatTypeName", currentPatient.PatTypeName));
                reportParameter.Add(new ReportParameter("PersonHistory", currentPatient.PersonHistory));
                reportParameter.Add(new ReportParameter("Sensitive", currentPatient.Sensitive));
                reportParameter.Add(new ReportParameter("Habit", currentPatient.Habit));
                reportParameter.Add(new ReportParameter("FamilyHistory", currentPatient.FamilyHistory));//家族史

                //医生诊疗信息
                List<ReportDataSource> dses = new List<ReportDataSource>();
                List<OuMedicalRecord> lstmedicalRecord = new List<OuMedicalRecord>();
                lstmedicalRecord.Add(medicalRecord);
                dses.Add(new ReportDataSource("EmrReport", lstmedicalRecord));
                dses.Add(new ReportDataSource("OuDiagnosis", ouDiagnosisList));
                // The layout is EmrReport whatever reportFileName is passed; the medical record
                // goes in as a one-row set beside the diagnosis list.
                ReportHelper.PrintPreview("EmrReport", dses, null, reportParameter);
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！");
            }
        }

        /// <summary>
        /// Builds the basic invoice parameter set: memo, invoice time, location name, address and
        /// telephone. invoice.Remark must not be null, because ToString and Trim are called on it.
        /// </summary>
        private static List<ReportParameter> GetReportParameter1(OuInvoice invoice, uspHisOuPatientQry CurrentPatient, string reportFileName = "")
        {
            double CashAmount = OuCharge.GetAmountByInvoIDPayWayName(invoice.ID, "现金");
            List<ReportParameter> reportParameterList = new List<ReportParameter>();
            reportParameterList.Add(new ReportParameter("Memo", invoice.Remark.ToString().Trim()));
            reportParameterList.Add(new ReportParameter("RegTime", invoice.InvoTime.ToString()));
            reportParameterList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            reportParameterList.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
            reportParameterList.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));
            return reportParameterList;
        }

        /// <summary>
        /// 组织报表设置参数
        /// </summary>
        private static List<ReportParameter> GetReportParameter(OuInvoice invoice, string reportFileName, uspHisOuPatientQry CurrentPatient)
        {
            // Fuller parameter set used by the settings-driven invoice print for layouts other
            // than 130x100 and A4. It adds logo, QR data for two 241x layouts, health adviser and
            // pay way names to the basic fields.
            List<ReportParameter> reportParameterList = new List<ReportParameter>();
            reportParameterList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            
            // The logo is sent as Base64 text only when one is configured and the layout is A4 or
            // a 241x variant.
            if (UserProfiles.HospitalLogo != null && (reportFileName == "CashierNewA4" || reportFileName.Contains("CashierNew241x")))
            {  
                reportParameterList.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
            }
            // CashierNew241x120 and CashierNew241x139 get the patient's code string from
            // TwoDimensionCodeHelper and a True/False flag telling the layout whether to show it.
            if (reportFileName == "CashierNew241x120"||reportFileName== "CashierNew241x139")
            {
                TwoDimensionCodeHelper helper = new TwoDimensionCodeHelper(CurrentPatient.PatId);
                reportParameterList.Add(new ReportParameter("PhotoQRcode",helper.GetCodeString()));
                reportParameterList.Add(new ReportParameter("IsPut", helper.GetIsPrintCode().ToString()));
            }
                reportParameterList.Add(new ReportParameter("Memo", invoice.Remark));
            reportParameterList.Add(new ReportParameter("RegTime", invoice.InvoTime.ToString()));
            reportParameterList.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
            reportParameterList.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));

            // HealthDoctor is the name of the user stored as the patient's AdviserID; both results
            // are read directly.
            int JCAdviserID = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).AdviserID;

            string JCDocName = DBClientService.GetModelByID<BsUser>(JCAdviserID).Name;
            reportParameterList.Add(new ReportParameter("HealthDoctor", JCDocName));

            // Pay way names with a positive amount are joined by " ,", the same rule as in the A4
            // branches; payWay is sent only when the settlement bill has rows.
            List<uspSettlementBill> lstuspSettlementBill = OuCharge.GetSettlementBill(invoice.ID);
            string SelectHerbal = "";
            if (lstuspSettlementBill.Count > 0)
            {
                foreach (var update in lstuspSettlementBill)
                {
                    if (double.Parse(update.PayWayAmount) > 0)
                    {
                        if (SelectHerbal != "")
                            SelectHerbal = SelectHerbal + " ," + update.PayWayName;
                        else
                            SelectHerbal = update.PayWayName;
                    }
                }

                 reportParameterList.Add(new ReportParameter("payWay", SelectHerbal));
            }

            return reportParameterList;
        }
        /// <summary>
        /// 打印病人卡
        /// </summary>
        /// <param name="bsPatientInfo"></param>
        public static void PrintPatientCard(BsPatient bsPatientInfo)
        {
            // A null patient prints nothing. The card gets the patient as a one-row data set and a
            // fixed age label as its only parameter.
            if (bsPatientInfo != null)
            {
                List<ReportParameter> reportParameter = new List<ReportParameter>();
                reportParameter.Add(new ReportParameter("age", "Age:"));

                List<BsPatient> lstPat = new List<BsPatient>();
                lstPat.Add(bsPatientInfo);
                ReportHelper.PrintPreview("PatientCard", lstPat, reportParameter);

            }
        }
        #region  打印瓶贴
        public static void PrintBottleLable(OuRecipeDtl ourecipedtl)
        {
            if (ourecipedtl != null)
            {
                // LsRepType 3 prints a sampling bill with the specimen source name; 5 prints a
                // bottle label with IsShow set to false; any other type prints nothing.
                if (ourecipedtl.LsRepType == 3)
                {
                    List<OuRecipeDtl> reportOuRecipeDtl = new List<OuRecipeDtl>();

                    List<ReportParameter> reportParameter = new List<ReportParameter>();
                    reportParameter.Add(new ReportParameter("PatName", ourecipedtl.PatName));
                    reportParameter.Add(new ReportParameter("Age", ourecipedtl.Age));
                    reportParameter.Add(new ReportParameter("Sex", ourecipedtl.Sex));

                    //获取标本名
                    List<BsTjItem> lstBsTjItem = DBClientService.GetList<BsTjItem>("Code=@0", ourecipedtl.Code);
                    // The source name is found through the first exam item with the same Code,
                    // then through that item's SourceId in the lab sources. It is written onto
                    // ourecipedtl itself, so the caller's object changes. Without a match,
                    // SourceName keeps its previous value.
                    if (lstBsTjItem.Count > 0)
                    {
                        if (lstBsTjItem.FirstOrDefault().SourceId > 0)
                        {
                            BsLabsource modelBsLabsource = DBClientService.GetModelByID<BsLabsource>(lstBsTjItem.FirstOrDefault().SourceId);
                            if (modelBsLabsource != null)
                                ourecipedtl.SourceName = modelBsLabsource.Name;
                        }
                    }
                    reportOuRecipeDtl.Add(ourecipedtl);
                    // The sampling bill gets parameters but no sub-report data.
                    ReportHelper.PrintPreview("SamplingExecuteBill", reportOuRecipeDtl, null,reportParameter);
                  
                }
                else if (ourecipedtl.LsRepType == 5)
                {
                    List<OuRecipeDtl> reportOuRecipeDtl = new List<OuRecipeDtl>();
                    List<ReportParameter> reportParameter = new List<ReportParameter>();
                    // IsShow is sent as the text false.
                    reportParameter.Add(new ReportParameter("IsShow","false"));
                    reportOuRecipeDtl.Add(ourecipedtl);
                    ReportHelper.PrintPreview("PrintBottleLabel", reportOuRecipeDtl, null, reportParameter);
                       
                }
            }
        }
        #endregion
        #region  打印采样瓶贴
        public static void PrintAll(List<OuRecipeDtl> ourecipedtl)
        {
            // Prints all sampling labels in one preview; a null or empty list does nothing.
            if (ourecipedtl != null && ourecipedtl.Count > 0)
            {
                // Each item's SourceName is filled the same way as for a single label, changing
                // the caller's objects.
                foreach (OuRecipeDtl item in ourecipedtl)
                {
                    List<BsTjItem> lstBsTjItem = DBClientService.GetList<BsTjItem>("Code=@0", item.Code);
                    if (lstBsTjItem.Count > 0)
                    {
                        if (lstBsTjItem.FirstOrDefault().SourceId > 0)
                        {
                            BsLabsource modelBsLabsource = DBClientService.GetModelByID<BsLabsource>(lstBsTjItem.FirstOrDefault().SourceId);
                            if (modelBsLabsource != null)
                                item.SourceName = modelBsLabsource.Name;
                        }
                    }
                }

                // The header parameters, SourceName included, come from the first item only, so
                // every label shares its name, age, sex and source.
                List<ReportParameter> reportParameter = new List<ReportParameter>();
                reportParameter.Add(new ReportParameter("PatName", ourecipedtl[0].PatName));
                reportParameter.Add(new ReportParameter("Age", ourecipedtl[0].Age));
                reportParameter.Add(new ReportParameter("Sex", ourecipedtl[0].Sex));
                reportParameter.Add(new ReportParameter("SourceName", ourecipedtl[0].SourceName));

                List<ReportDataSource> dses = new List<ReportDataSource>();
                dses.Add(new ReportDataSource("SamplingExecuteBill", ourecipedtl));
                ReportHelper.PrintPreview("SamplingExecuteBill", dses, null, reportParameter);
            }
        }
        #endregion
        #region 打印样本提示单
        public static void PrintSampleAlert(List<uspSampleAlert> sampleAlertList)
        {
            // A null or empty list prints nothing; the logo parameter is added only when a logo is
            // configured.
            if (sampleAlertList != null)
            {
                if (sampleAlertList.Count > 0)
                {
                    List<ReportParameter> reportParameter = new List<ReportParameter>();
                    if (UserProfiles.HospitalLogo != null)
                    {
                        reportParameter.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                    }
                    ReportHelper.PrintPreview("SampleAlertReport", sampleAlertList, null ,reportParameter);
                }
            }
        }
        #endregion
        #region 打印执行单
        public static void FrmExecutePrint(string reportFileName, OuHosInfoCache hosInfo, List<UspOuExecuteQry> ouExecuteQryList, string index)
        {
            // Needs registration info and a non-empty execution list; otherwise nothing prints and
            // no message shows.
            if (hosInfo != null && ouExecuteQryList != null)
            {
                if (ouExecuteQryList.Count > 0)
                {
                    List<OuRecipeDtl> lstRecipe = new List<OuRecipeDtl>();
                    // The converted lines feed both the deduplicated list below and the infusion
                    // cards.
                    lstRecipe = GetOuRecipeDtlList(ouExecuteQryList);
                    // Distinct recipe line ids and distinct group numbers are taken from the
                    // converted lines; the group numbers decide how infusion cards are split.
                    int[] recipeDtlIdList = lstRecipe.Select(t => t.RecipeDtlId).Distinct().ToArray();
                    int[] grupNumList = lstRecipe.Select(t => t.GroupNum).Distinct().ToArray();
                    List<OuRecipeDtl> lstOuRecipeDtl = new List<OuRecipeDtl>();

                    foreach (var item in recipeDtlIdList)
                    {
                        // Keeps the first converted line for each recipe line id, so ids 11, 11,
                        // 12 give two lines.
                        lstOuRecipeDtl.Add(lstRecipe.FindAll(t => t.RecipeDtlId == item).FirstOrDefault());
                    }

                    List<ReportParameter> reportParameter = new List<ReportParameter>();
                    if (lstOuRecipeDtl.Count > 0)
                    {
                        reportParameter.Add(new ReportParameter("PatName", hosInfo.PatName));
                        reportParameter.Add(new ReportParameter("Age", hosInfo.RegAge));
                        reportParameter.Add(new ReportParameter("Sex", hosInfo.Sex));

                        // index picks the output: "0" binds the lines as main data and also as the
                        // SubNurseExecute sub-report, "3" binds them as main data only, and any
                        // other value prints infusion cards through PrintLable.
                        if (index == "0")
                        {
                            List<ReportDataSource> dses = new List<ReportDataSource>();
                            dses.Add(new ReportDataSource("SubNurseExecute", lstOuRecipeDtl));
                            ReportHelper.PrintPreview(reportFileName, lstOuRecipeDtl, dses, reportParameter);
                        }
                        else if (index == "3")
                        {
                            ReportHelper.PrintPreview(reportFileName, lstOuRecipeDtl, null, reportParameter);
                        }
                        else
                        {
                            // PrintLable gets both the full converted list, of which only the
                            // count is checked, and the deduplicated list it takes its rows from.
                            PrintLable(reportFileName, lstRecipe, grupNumList, lstOuRecipeDtl, reportParameter);
                        }
                    }
                }
            }
        }

        private static List<OuRecipeDtl> GetOuRecipeDtlList(List<UspOuExecuteQry> ouExecuteQryList)
        {
            // Projects each execution row onto a new OuRecipeDtl and reuses fields: PatName holds
            // the drug form name, SkinTestCondition the result, IsStart the skin-test flag,
            // PlanExecuteTime the operation time and Days the NDay value. Distinct compares
            // through OuRecipeDtl's equality; with default reference equality every projected
            // object counts as distinct.
            return ouExecuteQryList.Select(list => new OuRecipeDtl()
            {
                MzRegId = list.MzRegId,
                Days = list.NDay,
                GroupNum = list.GroupNum,
                ItemName = list.ItemName,
                UsageName = list.Usage,
                Spec = list.Spec,
                FrequencyName = list.Frequency,
                DripRates = list.DripRates,
                PlanExecuteTime = list.OperTime,
                RecipeDtlId = list.RecipeDtlId,
                PatName = list.DrugFormName,
                UnitDiag = list.UnitTake,
                SkinTestCondition = list.Result,
                IsStart = list.IsSkinTest,
                Dosage = list.Dosage
            }).Distinct().ToList();
        }

        /// <summary>
        /// Splits the infusion-card groups over three data sets by position in groupArray: 1st,
        /// 4th, 7th go to InfusionCard1, 2nd, 5th to GroupList2, and 3rd, 6th to GroupList3. With
        /// groups 5, 7, 9, 11, the first set holds the lines of groups 5 and 11, the second 7 and
        /// the third 9. Rows come from the deduplicated list, and nothing prints when the full list
        /// is empty.
        /// </summary>
        private static void PrintLable(string reportFileName, List<OuRecipeDtl> nurseExecuteList, int[] groupArray, List<OuRecipeDtl> nurseExecuteOuRecipeDtlList, List<ReportParameter> para)
        {
            ///打印输液卡
            List<OuRecipeDtl> lstrp = new List<OuRecipeDtl>();
            List<OuRecipeDtl> lstrp2 = new List<OuRecipeDtl>();
            List<OuRecipeDtl> lstrp3 = new List<OuRecipeDtl>();
            if (nurseExecuteList.Count > 0)
            {
                // i counts from 1, so i % 3 cycles through 1, 2, 0.
                int i = 0;
                foreach (int gno in groupArray)
                {
                    i++;
                    if (i % 3 == 1)
                    {
                        lstrp.AddRange(nurseExecuteOuRecipeDtlList.Where(t => t.GroupNum == gno).ToList());
                    }
                    if (i % 3 == 2)
                    {
                        lstrp2.AddRange(nurseExecuteOuRecipeDtlList.Where(t => t.GroupNum == gno).ToList());
                    }
                    if (i % 3 == 0)
                    {
                        lstrp3.AddRange(nurseExecuteOuRecipeDtlList.Where(t => t.GroupNum == gno).ToList());
                    }
                }

                List<ReportDataSource> dses = new List<ReportDataSource>();
                dses.Add(new ReportDataSource("InfusionCard1", lstrp));
                dses.Add(new ReportDataSource("GroupList2", lstrp2));
                dses.Add(new ReportDataSource("GroupList3", lstrp3));
                // All three sets are passed as main data sources with the caller's parameters.
                ReportHelper.PrintPreview(reportFileName, dses, null, para);
            }
        }
        #endregion


        /// <summary>
        /// 打印发药单
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="ouRecipeDtl"></param>
        /// <param name="currentPatient"></param>
        public static void DistributeMedicinePrint(string reportFileName, List<OuRecipeDtl> ouRecipeDtl, List<UspDistributeMedicine> UspDistributeMedicinelist, uspHisOuPatientQry currentPatient)
        {
            // Without a patient it returns and shows no message.
            if(currentPatient==null)
                return;
            // Prints when there are recipe lines or herbal dispense entries.
            // UspDistributeMedicinelist must not be null: it is read when ouRecipeDtl is null or
            // empty, and again in the loop.
            if ((ouRecipeDtl != null && ouRecipeDtl.Count > 0) || UspDistributeMedicinelist.Count > 0)
            {
                // A null recipe list becomes an empty one, so the DistributeMedicineReport data
                // set is bound in every case.
                if (ouRecipeDtl == null)
                {
                    ouRecipeDtl = new List<OuRecipeDtl>();
                }
                List<ReportDataSource> dses = new List<ReportDataSource>();
                List<ReportParameter> reportParameter = new List<ReportParameter>();


                List<OuRecipeDtl> lstRecipeChin = new List<OuRecipeDtl>();
                List<OuRecipeDtl> lstRecipetjCan = new List<OuRecipeDtl>();
                // Each herbal entry adds one OuRecipeChin row and adds its detail lines to the
                // sub-report set. Frequency and usage names come from the local cache by id and
                // are read directly. GroupNum holds DecoctNum, LsRepType holds LsFire, Duration
                // holds CookMinute and Days holds HowMany.
                foreach (var item in UspDistributeMedicinelist)
                {
                    lstRecipeChin.Add(new OuRecipeDtl
                    {
                        RecipeId = item.RecipeChinInfo.RecipeId,
                        FrequencyId = item.RecipeChinInfo.FrequencyId,
                        FrequencyName =
                            UtilsLocCache.GetCacheByID<BsFrequency>(item.RecipeChinInfo.FrequencyId)
                                .Name,
                        UsageId = item.RecipeChinInfo.UsageId,
                        UsageName = UtilsLocCache.GetCacheByID<BsUsage>(item.RecipeChinInfo.UsageId).Name,
                        GroupNum = item.RecipeChinInfo.DecoctNum,
                        LsRepType = item.RecipeChinInfo.LsFire,
                        Duration = item.RecipeChinInfo.CookMinute,
                        Days = item.RecipeInfo.HowMany,
                        Memo = item.RecipeInfo.Memo
                    });
                    lstRecipetjCan.AddRange(item.OuRecipeDtlList);
                }
                reportParameter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                reportParameter.Add(new ReportParameter("PatName", currentPatient.PatientName));
                reportParameter.Add(new ReportParameter("Sex", currentPatient.Sex));
                reportParameter.Add(new ReportParameter("Age", currentPatient.AgeString));
                reportParameter.Add(new ReportParameter("CardNo", currentPatient.CardNo));
                reportParameter.Add(new ReportParameter("Phone", currentPatient.Mobile));

                dses.Add(new ReportDataSource("DistributeMedicineReport", ouRecipeDtl));
                dses.Add(new ReportDataSource("OuRecipeChin", lstRecipeChin));
                List<ReportDataSource> dses_s = new List<ReportDataSource>();
                dses_s.Add(new ReportDataSource("SubDMedicineReport", lstRecipetjCan));
                // The main sets are the recipe lines and the herbal settings; the herbal detail
                // lines go in as the SubDMedicineReport sub-report.
                ReportHelper.PrintPreview(reportFileName, dses, dses_s, reportParameter);

            }
            else
            {
                FrmMessageRemind.Show("打印内容不能为空！");
            }
        }

        /// <summary>
        /// 费用清单报表、上交发票报表和结算单报表的数据打印
        /// </summary>
        public static void BillButtonPrintExecute(string reportFileName, int InvoiceID, string InovNo, uspHisOuPatientQry CurrentPatient, List<uspOuInvoiceDtlQry> UspOuInvoiceDtlList, int invoVipCard)
        {
            // Settlement-type bill print; without a patient the select-invoice message shows.
            if (CurrentPatient != null)        
            {
                // An InvoiceID of 0 is resolved first from the patient's InvoceID, then from the
                // first invoice numbered InovNo. If it is still 0, nothing prints and no message
                // shows.
                if (InvoiceID == 0)
                {
                    if (CurrentPatient.InvoceID > 0)
                        InvoiceID = CurrentPatient.InvoceID;
                    else
                    {
                        //从门诊发票获取InvoId
                        OuInvoice invoice = DBClientService.GetList<OuInvoice>("invoNo=@0", InovNo).FirstOrDefault();
                        if (invoice != null)
                            InvoiceID = invoice.ID;
                    }
                }

                if (InvoiceID > 0)
                {
                    List<uspSettlementBill> lstuspSettlementBill = new List<uspSettlementBill>();
                    lstuspSettlementBill.Clear();
                    // Sets IsVip on the caller's patient object from invoVipCard; the settlement
                    // query then receives this flag and the patient id.
                    if (invoVipCard > 0)
                        CurrentPatient.IsVip = true;
                    else
                        CurrentPatient.IsVip = false;
                    lstuspSettlementBill = OuCharge.GetSettlementBill(InvoiceID, CurrentPatient.IsVip, CurrentPatient.PatId);

                    List<ReportParameter> reportsParameter = new List<ReportParameter>();
                    reportsParameter.Add(new ReportParameter("EngDesc", UserProfiles.EngDesc));
                    reportsParameter.Add(new ReportParameter("Tel", UserProfiles.LocationTelephone));

                    bool IsAccount = false;
                    // IsAccount is true when the bill row for this invoice has an AccountAmount
                    // above 0. With rows present, one must have InvoID equal to InvoiceID, since
                    // the FirstOrDefault result is read directly.
                    if (lstuspSettlementBill.Count > 0)
                    {
                        double accountAmount = lstuspSettlementBill.FirstOrDefault(t => t.InvoID == InvoiceID).AccountAmount;
                        if (accountAmount > 0)
                            IsAccount = true;
                        else
                            IsAccount = false;
                    }
                    else
                        IsAccount = false;
                    // IsVip and IsAccount are passed as True/False text.
                    reportsParameter.Add(new ReportParameter("IsVip", CurrentPatient.IsVip.ToString()));
                    reportsParameter.Add(new ReportParameter("IsAccount", IsAccount.ToString()));

                    List<ReportDataSource> dses = new List<ReportDataSource>();
                    dses.Add(new ReportDataSource("SubSettlementBill", lstuspSettlementBill));
                    // The settlement rows serve as main data and also as the SubSettlementBill
                    // sub-report.
                    ReportHelper.PrintPreview(reportFileName, lstuspSettlementBill, dses, reportsParameter);
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择一张发票！");
            }
        }
        /// <summary>
        /// 打印发票
        /// </summary>
        /// <param name="InvoceNo">发票号</param>
        public static void ButtonPrintExecute(string InvoceNo, uspHisOuPatientQry CurrentPatient, List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl)
        {
            // Settings-driven invoice print for callers that already hold the detail lines. It
            // otherwise follows the location-based overload, with VIP recharge data added and the
            // paired-item amounts taken from AmountPay.
            if (InvoceNo != null && InvoceNo != string.Empty)
            {
                if (CurrentPatient == null)
                {
                    FrmMessageRemind.Show("请选择客人，再打印！");
                    return;
                }

                //Save report param to the list
                List<ReportParameter> reportParameterList = new List<ReportParameter>();

                // Fill local report
                uspOuInvoiceInvItemGoupSumQryTwoPoints uspOuInvoiceInvItemGoupSum = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                List<uspOuInvoiceInvItemGoupSumQryTwoPoints> lstuspOuInvoiceInvItemGoupSumQryTwoPoints = new List<uspOuInvoiceInvItemGoupSumQryTwoPoints>();
                lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Clear();
                List<uspOuInvoiceInvItemGoupSumQry> lstInvItemGoupSum = new List<uspOuInvoiceInvItemGoupSumQry>();
                PMFindInvoiceByInvoNo guHuaInvoice = OuCharge.FindInvoiceByInvoNo(InvoceNo);
                lstInvItemGoupSum = guHuaInvoice.LstInvItemGoupSum;
                List<OuInvoice> lstInvoice = DBClientService.GetList<OuInvoice>(@"InvoNo=@0", InvoceNo);

                //SettlementBill report
                string reportFileName = Utils.GetSystemSetting("CashierReportFileName");
                // The layout name here comes from the CashierReportFileName system setting rather
                // than from the location record; OuHosInfo is read only by the TaoDa forms.
                OuHosInfo ouHosInfo = DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);



                // The recharge record and VIP card are both loaded by the invoice; both lookups
                // must return objects, since their VipCardID and ID are read without null checks.
                // Either id being above 0 enables the VIP fields.
                OuRecharge ouRecharge = OuPatientBusiness.GetRechargeBalancbyinvoid(lstInvoice[0].ID);
                VipCard vipcard = DBClientService.GetModelByID<VipCard>(lstInvoice[0].VipCardID);
                if (ouRecharge.VipCardID > 0 || vipcard.ID > 0)
                {
                    // Level discount, level name and card number are written onto the initial row
                    // object, which becomes the first printed row in the generic layouts; rows
                    // created later do not carry them.
                    BsVipLevel bslv = UtilsLocCache.GetCacheByID<BsVipLevel>(vipcard.VipLevelID);
                    double AllAmount = OuPatientBusiness.GetRechargeBalanceByVipCardID(CurrentPatient.VipCardID);
                    uspOuInvoiceInvItemGoupSum.VIPdiscount = bslv.Discount;
                    uspOuInvoiceInvItemGoupSum.VIPLevel = bslv.Name;
                    uspOuInvoiceInvItemGoupSum.vipCardNo = vipcard.CardNo;
                    // With a recharge record for this invoice, the written-out amount is the sum
                    // of the caller's detail AmountPay values minus Givenamounthis; details of 120
                    // and 80 with 30 given give 170. LstUspOuInvoiceDtl must not be null here.
                    OuRecharge ouRechargs = DBClientService.GetList<OuRecharge>("InvoID=@0", lstInvoice[0].ID).FirstOrDefault();
                    if (ouRechargs != null)
                    {
                        double currentPays = 0;
                        foreach (var item in LstUspOuInvoiceDtl)
                        {
                            currentPays += item.AmountPay;
                        }
                        currentPays = currentPays - ouRechargs.Givenamounthis;
                        uspOuInvoiceInvItemGoupSum.CapitalAmout = Utilities.Common.ConvertToCn((decimal)currentPays);
                        uspOuInvoiceInvItemGoupSum.Givenamounthis = ouRechargs.Givenamounthis;
                        // Balance, self-paid and given amounts are sent both as numbers and as
                        // written-out text; these parameters survive only in the A4 branch below,
                        // since the other branches replace the list.
                        reportParameterList.Add(new ReportParameter("VIPBalance", ouRechargs.Balance.ToString()));
                        reportParameterList.Add(new ReportParameter("SelfAmount", ouRechargs.IndividualPay.ToString()));
                        reportParameterList.Add(new ReportParameter("FreeAmount", ouRechargs.Givenamount.ToString()));

                        reportParameterList.Add(new ReportParameter("VIPBalanceCN", Utilities.Common.ConvertToCn((decimal)ouRechargs.Balance)));
                        reportParameterList.Add(new ReportParameter("SelfAmountCN", Utilities.Common.ConvertToCn((decimal)ouRechargs.IndividualPay)));
                        reportParameterList.Add(new ReportParameter("FreeAmountCN", Utilities.Common.ConvertToCn((decimal)ouRechargs.Givenamount)));
                    }
                }

                // Same doctor backfill as the location-based overload, writing into
                // CurrentPatient.
                if (CurrentPatient.DoctorId > 0 && (CurrentPatient.DoctorCode == "" || CurrentPatient.DoctorName == ""))
                {
                    BsUser doctor = DBClientService.GetModelByID<BsUser>(CurrentPatient.DoctorId);
                    CurrentPatient.DoctorCode = doctor.Code;
                    CurrentPatient.DoctorName = doctor.Name;
                }
                // The TaoDa branches match the location-based overload and ignore the VIP row
                // fields and parameters built above.
                if (reportFileName == "TaoDaDataSource1")
                {

                    uspOuCashierTaoDa1 taodaData = CashierHelper.ProduceTaodaData1(lstInvItemGoupSum);
                    taodaData = CashierHelper.ProduceCapitalAmount1(taodaData, lstInvoice[0].AmountPay);

                    taodaData.Doctor = CurrentPatient.DoctorCode;
                    taodaData.InvoceNo = InvoceNo;
                    taodaData.MzRegNo = CurrentPatient.CardNo;
                    taodaData.OperMan = UserProfiles.UserCode;
                    taodaData.PatientName = CurrentPatient.PatientName;
                    taodaData.Payment = CashierHelper.GetCurrentPayWay(InvoceNo);
                    taodaData.RegTime = ouHosInfo.RegTime;
                    taodaData.ZongJi = lstInvoice[0].CurrentPay;

                    List<uspOuCashierTaoDa1> taodaData1List = new List<uspOuCashierTaoDa1>();
                    taodaData1List.Add(taodaData);
                    ReportHelper.PrintPreview("TaoDaDataSource1", taodaData1List);
                }
                else if (reportFileName == "TaoDaDataSource2" || reportFileName == "TaoDaDataSource3")
                {
                    uspOuCashierTaoDa2 taodaData = CashierHelper.ProduceTaodaData2(lstInvItemGoupSum);
                    taodaData = CashierHelper.ProduceCapitalAmount2(taodaData, lstInvoice[0].AmountPay);
                    taodaData.Doctor = CurrentPatient.DoctorCode;
                    if (CurrentPatient.NurseId > 0)
                    {
                        BsUser nurse = DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                        taodaData.Nurse = nurse.Code;
                        CurrentPatient.NurseName = nurse.Name;
                    }
                    else
                    {
                        taodaData.Nurse = UserProfiles.UserCode;
                    }
                    taodaData.MzRegNo = CurrentPatient.CardNo;
                    taodaData.PatientName = CurrentPatient.PatientName;
                    taodaData.Payment = CashierHelper.GetCurrentPayWay(InvoceNo);
                    taodaData.RegTime = ouHosInfo.RegTime;
                    taodaData.ZongJi = lstInvoice[0].CurrentPay;

                    List<uspOuCashierTaoDa2> taodaData2List = new List<uspOuCashierTaoDa2>();
                    taodaData2List.Add(taodaData);
                    ReportHelper.PrintPreview(reportFileName, taodaData2List);
                }
                else if (reportFileName == "TaoDaDataSource4")
                {
                    uspOuCashierTaoDa4 taodaData = CashierHelper.ProduceTaodaData4(lstInvItemGoupSum);
                    taodaData = CashierHelper.ProduceCapitalAmount4(taodaData, lstInvoice[0].AmountPay);
                    taodaData.Doctor = CurrentPatient.DoctorName;
                    taodaData.Nurse = CurrentPatient.NurseName;
                    taodaData.BiillNo = InvoceNo;
                    if (CurrentPatient.Sex == "F")
                        taodaData.Sex = "女";
                    else if (CurrentPatient.Sex == "M")
                        taodaData.Sex = "男";
                    else if (CurrentPatient.Sex == "O" || CurrentPatient.Sex == "未填")
                        taodaData.Sex = "";
                    else
                        taodaData.Sex = CurrentPatient.Sex;
                    taodaData.Age = CurrentPatient.Age;
                    taodaData.Oper = UserProfiles.UserName;
                    taodaData.PatName = CurrentPatient.PatientName;
                    taodaData.PayWay = CashierHelper.GetCurrentPayWay(InvoceNo);
                    // Print time is the local machine clock.
                    taodaData.InvoTime = DateTime.Now;
                    // Amount is Beprice less CurrentArrears, as in the other overload.
                    taodaData.Amount = lstInvoice[0].Beprice - lstInvoice[0].CurrentArrears;
                    taodaData.ClinicName = UserProfiles.LocationName;
                    taodaData.Phone = UserProfiles.HospitalTelephone;


                    List<uspOuCashierTaoDa4> taodaData2List = new List<uspOuCashierTaoDa4>();
                    taodaData2List.Add(taodaData);
                    ReportHelper.PrintPreview("TaoDaDataSource4", taodaData2List);
                }
                else
                {
                    // Invoice totals converted once, as in the location-based overload.
                    decimal TotalMoney = Convert.ToDecimal(lstInvoice[0].CurrentPay);
                    decimal TotalAmount = Convert.ToDecimal(lstInvoice[0].CurrentArrears);
                    decimal AmountPay = Convert.ToDecimal(lstInvoice[0].AmountPay);
                    decimal PreviousArrears = Convert.ToDecimal(lstInvoice[0].PreviousArrears);

                    // Same configured-item pairing as the other overload, except that the j == 0
                    // match writes into the existing first row instead of a new one, so the VIP
                    // fields set above stay on it.
                    if (reportFileName == "CashierNewAll120x93")
                    {
                        for (int j = 0; j < _lstBsInvMzItem.Count; j++)
                        {
                            bool fla = false;
                            for (int i = 0; i < lstInvItemGoupSum.Count; i++)
                            {
                                if (_lstBsInvMzItem[j].Name == lstInvItemGoupSum[i].Name)
                                {
                                    if (j == 0)
                                    {
                                        uspOuInvoiceInvItemGoupSum.FirstName = lstInvItemGoupSum[i].Name;
                                        uspOuInvoiceInvItemGoupSum.FirstAmount = lstInvItemGoupSum[i].AmountPay;
                                        uspOuInvoiceInvItemGoupSum.PatientName = CurrentPatient.PatientName;
                                        uspOuInvoiceInvItemGoupSum.MedicalRecordNo = CurrentPatient.CardNo;
                                        uspOuInvoiceInvItemGoupSum.InvoNo = InvoceNo;
                                        uspOuInvoiceInvItemGoupSum.SumAmount = Convert.ToDouble(TotalMoney);
                                        uspOuInvoiceInvItemGoupSum.AmountTally = Convert.ToDouble(TotalAmount);
                                        uspOuInvoiceInvItemGoupSum.AmountPay = Convert.ToDouble(AmountPay);
                                        uspOuInvoiceInvItemGoupSum.Doctor = CurrentPatient.DoctorName;
                                        uspOuInvoiceInvItemGoupSum.CapitalAmout = Utilities.Common.ConvertToCn(AmountPay);
                                        uspOuInvoiceInvItemGoupSum.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstInvoice[0].OperId).Name;//收费员
                                        uspOuInvoiceInvItemGoupSum.Nurse = CurrentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(CurrentPatient.NurseId).Name : "";
                                        uspOuInvoiceInvItemGoupSum.PreviousArrears = lstInvoice[0].PreviousArrears;
                                        uspOuInvoiceInvItemGoupSum.DiscountNum = lstInvoice[0].DiscountNum / 100;
                                        //找零
                                        double change = uspOuInvoiceInvItemGoupSum.AmountPay - uspOuInvoiceInvItemGoupSum.SumAmount - uspOuInvoiceInvItemGoupSum.PreviousArrears;
                                        uspOuInvoiceInvItemGoupSum.BackAmout = change > 0 ? change : 0;

                                        if (j == _lstBsInvMzItem.Count - 1)
                                        {
                                            lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                            fla = true;
                                        }
                                    }
                                    else
                                    {
                                        if (j % 2 == 0)
                                        {
                                            uspOuInvoiceInvItemGoupSum.FirstName = _lstBsInvMzItem[j].Name;
                                            uspOuInvoiceInvItemGoupSum.FirstAmount = lstInvItemGoupSum[i].AmountPay;
                                            if (j == _lstBsInvMzItem.Count - 1)
                                            {
                                                lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                                fla = true;
                                            }
                                        }
                                        if (j % 2 == 1)
                                        {
                                            uspOuInvoiceInvItemGoupSum.SecondName = lstInvItemGoupSum[i].Name;
                                            uspOuInvoiceInvItemGoupSum.SecondAmount = lstInvItemGoupSum[i].AmountPay;
                                            lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                            uspOuInvoiceInvItemGoupSum = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                                            fla = true;
                                        }
                                    }
                                }
                            }
                            if (uspOuInvoiceInvItemGoupSum.FirstName != _lstBsInvMzItem[j].Name && uspOuInvoiceInvItemGoupSum.SecondName != _lstBsInvMzItem[j].Name && !fla)
                            {
                                if (j == 0)
                                {
                                    uspOuInvoiceInvItemGoupSum.FirstName = _lstBsInvMzItem[j].Name;
                                    uspOuInvoiceInvItemGoupSum.FirstAmount = 0;
                                    uspOuInvoiceInvItemGoupSum.PatientName = CurrentPatient.PatientName;
                                    uspOuInvoiceInvItemGoupSum.MedicalRecordNo = CurrentPatient.CardNo;
                                    uspOuInvoiceInvItemGoupSum.InvoNo = InvoceNo;
                                    uspOuInvoiceInvItemGoupSum.SumAmount = Convert.ToDouble(TotalMoney);
                                    uspOuInvoiceInvItemGoupSum.AmountTally = Convert.ToDouble(TotalAmount);
                                    uspOuInvoiceInvItemGoupSum.AmountPay = Convert.ToDouble(AmountPay);
                                    uspOuInvoiceInvItemGoupSum.Doctor = CurrentPatient.DoctorName;
                                    uspOuInvoiceInvItemGoupSum.CapitalAmout = Utilities.Common.ConvertToCn(AmountPay);
                                    uspOuInvoiceInvItemGoupSum.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstInvoice[0].OperId).Name;//收费员
                                    uspOuInvoiceInvItemGoupSum.Nurse = CurrentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(CurrentPatient.NurseId).Name : "";
                                    uspOuInvoiceInvItemGoupSum.PreviousArrears = lstInvoice[0].PreviousArrears;
                                    uspOuInvoiceInvItemGoupSum.DiscountNum = lstInvoice[0].DiscountNum / 100;
                                    //找零
                                    double change = uspOuInvoiceInvItemGoupSum.AmountPay - uspOuInvoiceInvItemGoupSum.SumAmount - uspOuInvoiceInvItemGoupSum.PreviousArrears;
                                    uspOuInvoiceInvItemGoupSum.BackAmout = change > 0 ? change : 0;

                                    if (j == _lstBsInvMzItem.Count - 1)
                                    {
                                        lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                    }

                                }
                                else
                                {
                                    if (j % 2 == 0)
                                    {
                                        uspOuInvoiceInvItemGoupSum.FirstName = _lstBsInvMzItem[j].Name;
                                        uspOuInvoiceInvItemGoupSum.FirstAmount = 0;
                                        if (j == _lstBsInvMzItem.Count - 1)
                                        {
                                            lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                        }
                                    }
                                    if (j % 2 == 1)
                                    {
                                        uspOuInvoiceInvItemGoupSum.SecondName = _lstBsInvMzItem[j].Name;
                                        uspOuInvoiceInvItemGoupSum.SecondAmount = 0;
                                        lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                        uspOuInvoiceInvItemGoupSum = new uspOuInvoiceInvItemGoupSumQryTwoPoints();

                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Pairs the invoice's grouped items using AmountPay, where the other
                        // overload uses Amount. CapitalAmout is not set here, so the first row
                        // keeps the VIP-based text from above, or none without a VIP recharge, and
                        // later rows have none.
                        for (int i = 0; i < lstInvItemGoupSum.Count; i++)
                        {
                            if (i % 2 == 0)
                            {
                                uspOuInvoiceInvItemGoupSum.FirstName = lstInvItemGoupSum[i].Name;
                                uspOuInvoiceInvItemGoupSum.FirstAmount = lstInvItemGoupSum[i].AmountPay;
                                uspOuInvoiceInvItemGoupSum.PatientName = CurrentPatient.PatientName;
                                uspOuInvoiceInvItemGoupSum.MedicalRecordNo = CurrentPatient.CardNo;
                                uspOuInvoiceInvItemGoupSum.InvoNo = InvoceNo;
                                uspOuInvoiceInvItemGoupSum.SumAmount = Convert.ToDouble(TotalMoney);
                                uspOuInvoiceInvItemGoupSum.AmountTally = Convert.ToDouble(TotalAmount);
                                uspOuInvoiceInvItemGoupSum.AmountPay = Convert.ToDouble(AmountPay);
                                uspOuInvoiceInvItemGoupSum.Doctor = CurrentPatient.DoctorName;
                                uspOuInvoiceInvItemGoupSum.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstInvoice[0].OperId).Name;//收费员
                                uspOuInvoiceInvItemGoupSum.Nurse = CurrentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(CurrentPatient.NurseId).Name : "";
                                uspOuInvoiceInvItemGoupSum.PreviousArrears = lstInvoice[0].PreviousArrears;
                                uspOuInvoiceInvItemGoupSum.DiscountNum = lstInvoice[0].DiscountNum / 100;
                                uspOuInvoiceInvItemGoupSum.IsVip = lstInvoice[0].VipCardID > 0;
                                //找零
                                double change = uspOuInvoiceInvItemGoupSum.AmountPay - uspOuInvoiceInvItemGoupSum.SumAmount - uspOuInvoiceInvItemGoupSum.PreviousArrears;
                                uspOuInvoiceInvItemGoupSum.BackAmout = change > 0 ? change : 0;

                                if (i == lstInvItemGoupSum.Count - 1)
                                {
                                    lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                }
                            }
                            if (i % 2 == 1)
                            {
                                uspOuInvoiceInvItemGoupSum.SecondName = lstInvItemGoupSum[i].Name;
                                uspOuInvoiceInvItemGoupSum.SecondAmount = lstInvItemGoupSum[i].AmountPay;

                                lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                                uspOuInvoiceInvItemGoupSum = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                            }
                        }
                        // With no grouped items, one arrears row is added, and CapitalAmout is
                        // overwritten with the written-out form of AmountPay.
                        if (lstInvItemGoupSum.Count == 0)
                        {
                            uspOuInvoiceInvItemGoupSum.FirstName = "欠费";
                            uspOuInvoiceInvItemGoupSum.FirstAmount = lstInvoice[0].PreviousArrears;
                            uspOuInvoiceInvItemGoupSum.PatientName = CurrentPatient.PatientName;
                            uspOuInvoiceInvItemGoupSum.InvoNo = InvoceNo;
                            uspOuInvoiceInvItemGoupSum.SumAmount = Convert.ToDouble(TotalMoney);
                            uspOuInvoiceInvItemGoupSum.AmountTally = Convert.ToDouble(TotalAmount);
                            uspOuInvoiceInvItemGoupSum.AmountPay = Convert.ToDouble(AmountPay);
                            uspOuInvoiceInvItemGoupSum.CapitalAmout = Utilities.Common.ConvertToCn(AmountPay);
                            uspOuInvoiceInvItemGoupSum.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstInvoice[0].OperId).Name;//收费员
                            uspOuInvoiceInvItemGoupSum.PreviousArrears = lstInvoice[0].PreviousArrears;

                            //找零
                            double change = uspOuInvoiceInvItemGoupSum.AmountPay - uspOuInvoiceInvItemGoupSum.SumAmount - uspOuInvoiceInvItemGoupSum.PreviousArrears;
                            uspOuInvoiceInvItemGoupSum.BackAmout = change > 0 ? change : 0;

                            lstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(uspOuInvoiceInvItemGoupSum);
                        }
                    }
                    // 130x100 uses the basic set, A4 builds its own, and every other layout uses
                    // GetReportParameter with logo, QR data, adviser and pay ways.
                    if (reportFileName == "CashierNew130x100")
                    {
                        reportParameterList = GetReportParameter1(lstInvoice[0], CurrentPatient);
                    }
                    else if (reportFileName == "CashierNewA4")
                    {
                        // This branch appends to the existing list, so any VIP parameters added
                        // above are kept; the 130x100 and other branches replace the list and drop
                        // them.
                        reportParameterList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));

                        if (UserProfiles.HospitalLogo != null && (reportFileName == "CashierNewA4" || reportFileName.Contains("CashierNew241x")))
                        {
                            reportParameterList.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                        }
                        reportParameterList.Add(new ReportParameter("Memo", lstInvoice[0].Remark));
                        reportParameterList.Add(new ReportParameter("RegTime", lstInvoice[0].InvoTime.ToString()));
                        reportParameterList.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
                        reportParameterList.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));

                        int adviserId = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).AdviserID;

                        string adviserName = DBClientService.GetModelByID<BsUser>(adviserId).Name;
                        reportParameterList.Add(new ReportParameter("HealthDoctor", adviserName));

                        List<uspSettlementBill> lstuspSettlementBill = OuCharge.GetSettlementBill(lstInvoice[0].ID);
                        string SelectHerbal = "";
                        if (lstuspSettlementBill.Count > 0)
                        {
                            foreach (var update in lstuspSettlementBill)
                            {
                                if (double.Parse(update.PayWayAmount) > 0)
                                {
                                    if (SelectHerbal != "")
                                        SelectHerbal = SelectHerbal + " ," + update.PayWayName;
                                    else
                                        SelectHerbal = update.PayWayName;
                                }
                            }

                            reportParameterList.Add(new ReportParameter("payWay", SelectHerbal));
                        }
                    }
                    else
                    {
                        reportParameterList = GetReportParameter(lstInvoice[0], reportFileName, CurrentPatient);
                    }
                    // The companion name is formed as in the other overload; for example,
                    // CashierNew241x120 becomes CashierNewEMP241x120.
                    string ReportFileNameCN = "CashierNewEMP" + reportFileName.Substring(10, reportFileName.Length - 10);
                    string ReportFileNameFilePathCN = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportFiles\\" + ReportFileNameCN + ".rdlc");
                    // When the companion file exists, "CashierNewA4" passes both data sources as
                    // the main set. Other layouts pass the pair rows as main data and the detail
                    // lines under the EMP file name as the second set.
                    if (File.Exists(ReportFileNameFilePathCN))
                    {
                        if (reportFileName == "CashierNewA4")
                        {
                            List<ReportDataSource> dses = new List<ReportDataSource>();
                            dses.Add(new ReportDataSource("tjseef", LstUspOuInvoiceDtl));
                            dses.Add(new ReportDataSource("CashierNewA4", lstuspOuInvoiceInvItemGoupSumQryTwoPoints));
                            ReportHelper.PrintPreview("CashierNewA4", dses, null, reportParameterList);
                        }
                        else
                        {
                            List<ReportDataSource> dses = new List<ReportDataSource>();
                            // The detail lines bound here are the ones the caller passed in, not a
                            // fresh query.
                            dses.Add(new ReportDataSource(ReportFileNameCN, LstUspOuInvoiceDtl));
                            ReportHelper.PrintPreview(reportFileName, lstuspOuInvoiceInvItemGoupSumQryTwoPoints, dses, reportParameterList);
                        }
                    }
                    else
                    {
                        // Without a companion file the detail lines are not sent at all.
                        ReportHelper.PrintPreview(reportFileName, lstuspOuInvoiceInvItemGoupSumQryTwoPoints, reportParameterList);
                    }
                }
            }
            else
            {
                // Reached when the invoice number is null or empty.
                FrmMessageRemind.Show("请选择一张发票！");
            }
        }
    }
}
