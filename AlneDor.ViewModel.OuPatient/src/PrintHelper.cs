/*
 * Builds the data rows, report parameters and data-source lists for outpatient printouts and hands
 * each set to ReportHelper.PrintPreview. The printouts cover cashier receipts, settlement bills,
 * prescriptions, medical records, patient cards, sampling and bottle labels, infusion execution
 * sheets and dispensing sheets. Each public method is a separate entry point: it checks its inputs
 * (often showing a FrmMessageRemind message when a patient or invoice is missing), then reads
 * extra records through DBClientService, OuCharge and UtilsLocCache. The ReportDataSource and
 * ReportParameter names it passes must match those declared in the chosen report template. Besides
 * the global UserProfiles settings, the class itself holds only the static category list used by
 * one receipt layout. Several methods write back into objects they receive, such as the patient's
 * doctor, nurse and VIP fields or a recipe line's source name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Reports;
using AlneDor.Utilities;
using AlneDor.ViewModel.OuPatient.Common;
using AlneDor.Model.Parameter;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// Has no instance state and all its methods return void; a caller only needs to supply the
    /// template name, where one is asked for, and the records to print.
    /// </summary>
    public static class PrintHelper
    {
        /// <summary>
        /// Ordered list of invoice categories, used only by the CashierNewAll120x93 receipt layout
        /// to print every category whether or not the invoice has charges in it. It is read from
        /// the database once, when the class is first initialized, so categories added or switched
        /// off later are not seen until the process restarts. If this query throws, the type
        /// initializer fails and every later call into PrintHelper throws
        /// TypeInitializationException.
        /// </summary>
        private static List<BsInvMzItem> _lstBsInvMzItem = DBClientService.GetList<BsInvMzItem>("IsActive", new object[0]).OrderBy(t => t.OrderBy).ToList();

        /// <summary>
        /// 打印函数1
        /// </summary>
        /// <param name="InvoceNo">发票号</param>
        /// <param name="CurrentPatient">当前病人</param>
        /// <param name="LstUspOuInvoiceDtl">收费项目列表</param>
        public static void ButtonPrintExecute(string InvoceNo, uspHisOuPatientQry CurrentPatient, List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl)
        {
            // Null and empty invoice numbers both fall to the final else, which asks the user to
            // pick an invoice; a number made only of spaces passes this check and goes on to the
            // database lookups.
            if (InvoceNo != null && InvoceNo != string.Empty)
            {
                if (CurrentPatient == null)
                {
                    FrmMessageRemind.Show("请选择病人，再打印！");
                    return;
                }
                List<ReportParameter> reportParatemter = new List<ReportParameter>();
                uspOuInvoiceInvItemGoupSumQryTwoPoints _uspOuInvoiceInvItemGoupSumQry = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                List<uspOuInvoiceInvItemGoupSumQryTwoPoints> LstuspOuInvoiceInvItemGoupSumQryTwoPoints = new List<uspOuInvoiceInvItemGoupSumQryTwoPoints>();
                LstuspOuInvoiceInvItemGoupSumQryTwoPoints.Clear();

                List<uspOuInvoiceInvItemGoupSumQry> LstInvItemGoupSum = new List<uspOuInvoiceInvItemGoupSumQry>(); //收费子项列表
                // Only the per-category group sums (LstInvItemGoupSum) are taken from this result;
                // the invoice amounts themselves come from the direct OuInvoice query that
                // follows.
                PMFindInvoiceByInvoNo findInvByInvoNo = OuCharge.FindInvoiceByInvoNo(InvoceNo);//根据发票查询收费子项，支付方式和发票信息 
                LstInvItemGoupSum = findInvByInvoNo.LstInvItemGoupSum;
//增加余额支付的判断
                List<OuInvoice> lstinvoice = DBClientService.GetList<OuInvoice>("InvoNo=@0", new object[] { InvoceNo });
                // The configured template name selects the layout. The four TaoDa names build a
                // single CashierHelper data object; any other name uses the two-categories-per-row
                // layout with CashierNew templates further down.
                string reportFileName = Utils.GetSystemSetting("CashierReportFileName");
                // Looked up by the patient row's ID; only its RegTime is used, and only by the
                // TaoDa 1 to 3 layouts.
                OuHosInfo hosInfo = DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);
                // This is the first of many reads of lstinvoice[0], so an OuInvoice with this
                // number must exist. An empty result makes the indexer throw
                // ArgumentOutOfRangeException before anything is printed.
                OuRecharge rechargeBalanc =AlneDor.Config.Business.OuPatientBusiness.GetRechargeBalancbyinvoid(lstinvoice[0].ID);
                VipCard vipcard = DBClientService.GetModelByID<VipCard>( lstinvoice[0].VipCardID);
                // The doctor's code and name are filled in from BsUser only when a doctor ID is
                // set and one of them is an empty string. A null code or name does not trigger the
                // lookup. The values are written into the caller's patient object, so they remain
                // after printing.
                if (CurrentPatient.DoctorId > 0 && (CurrentPatient.DoctorCode == "" || CurrentPatient.DoctorName == ""))
                {
                    BsUser user = DBClientService.GetModelByID<BsUser>(CurrentPatient.DoctorId);
                    CurrentPatient.DoctorCode = user.Code;
                    CurrentPatient.DoctorName = user.Name;
                }

                // TaoDa layout 1 prints the doctor's code rather than the name, the operator's
                // user code and the registration time. It passes one data object in a single-item
                // list because PrintPreview binds a list.
                if (reportFileName == "TaoDaDataSource1")
                {
                    // ProduceTaodaData1 distributes the group sums into the data object's fields.
                    // ProduceCapitalAmount1 then adds the amount-in-words fields, worked out from
                    // the invoice's AmountPay rather than from the sum of the groups.
                    uspOuCashierTaoDa1 taodaData1 = CashierHelper.ProduceTaodaData1(LstInvItemGoupSum);
                    taodaData1 = CashierHelper.ProduceCapitalAmount1(taodaData1, lstinvoice[0].AmountPay);
                    taodaData1.Doctor = CurrentPatient.DoctorCode;
                    taodaData1.InvoceNo = InvoceNo;
                    taodaData1.MzRegNo = CurrentPatient.CardNo;
                    taodaData1.OperMan = UserProfiles.UserCode;
                    taodaData1.PatientName = CurrentPatient.PatientName;
                    // The payment way is queried again by invoice number instead of being taken
                    // from the settlement data.
                    taodaData1.Payment = CashierHelper.GetCurrentPayWay(InvoceNo);
                    taodaData1.RegTime = hosInfo.RegTime;
                    // ZongJi carries the invoice's CurrentPay, so the total shown can differ from
                    // AmountPay, which the capital amount above was built from.
                    taodaData1.ZongJi = lstinvoice[0].CurrentPay;
                    List<uspOuCashierTaoDa1> lstTaoDadata1 = new List<uspOuCashierTaoDa1>();
                    lstTaoDadata1.Add(taodaData1);
                    ReportHelper.PrintPreview("TaoDaDataSource1", lstTaoDadata1);
                }
                else if (reportFileName == "TaoDaDataSource2" || reportFileName == "TaoDaDataSource3")
                {
                    // Layouts 2 and 3 share this data shape and differ only in the template,
                    // because the preview below is called with the configured name and not a fixed
                    // one.
                    uspOuCashierTaoDa2 taodaData2 = CashierHelper.ProduceTaodaData2(LstInvItemGoupSum);
                    taodaData2 = CashierHelper.ProduceCapitalAmount2(taodaData2, lstinvoice[0].AmountPay);
                    taodaData2.Doctor = CurrentPatient.DoctorCode;
                    // If a nurse is recorded, her user code goes on the slip and her name is
                    // written back into the caller's patient object. Otherwise the code of the
                    // logged-in user is printed in the nurse field.
                    if (CurrentPatient.NurseId > 0)
                    {
                        BsUser user = DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                        taodaData2.Nurse = user.Code;
                        CurrentPatient.NurseName = user.Name;
                    }
                    else
                    {
                        taodaData2.Nurse = UserProfiles.UserCode;
                    }
                    taodaData2.MzRegNo = CurrentPatient.CardNo;
                    taodaData2.PatientName = CurrentPatient.PatientName;
                    taodaData2.Payment = CashierHelper.GetCurrentPayWay(InvoceNo);
                    taodaData2.RegTime = hosInfo.RegTime;
                    taodaData2.ZongJi = lstinvoice[0].CurrentPay;
                    List<uspOuCashierTaoDa2> lstTaoDadata2 = new List<uspOuCashierTaoDa2>();
                    lstTaoDadata2.Add(taodaData2);
                    ReportHelper.PrintPreview(reportFileName, lstTaoDadata2);
                }
                else if (reportFileName == "TaoDaDataSource4")
                {
                    // Layout 4 prints names instead of codes, the bill number, sex, age, the
                    // clinic's name and phone, and the logged-in user's name as operator.
                    uspOuCashierTaoDa4 TaoDaData4 = CashierHelper.ProduceTaodaData4(LstInvItemGoupSum);
                    TaoDaData4 = CashierHelper.ProduceCapitalAmount4(TaoDaData4, lstinvoice[0].AmountPay);
                    TaoDaData4.Doctor = CurrentPatient.DoctorName;
                    TaoDaData4.Nurse = CurrentPatient.NurseName;
                    TaoDaData4.BiillNo = InvoceNo;
                    // Sex codes are turned into Chinese labels: F becomes 女 and M becomes 男. O and
                    // the unfilled marker print blank, and any other value is printed unchanged.
                    if (CurrentPatient.Sex == "F")
                        TaoDaData4.Sex = "女";
                    else if (CurrentPatient.Sex == "M")
                        TaoDaData4.Sex = "男";
                    else if (CurrentPatient.Sex == "O" || CurrentPatient.Sex == "未填")
                        TaoDaData4.Sex = "";
                    else
                        TaoDaData4.Sex = CurrentPatient.Sex;
                    TaoDaData4.Age = CurrentPatient.Age;
                    TaoDaData4.Oper = UserProfiles.UserName;
                    TaoDaData4.PatName = CurrentPatient.PatientName;
                    TaoDaData4.PayWay = CashierHelper.GetCurrentPayWay(InvoceNo);
                    // The receipt time is the moment of printing, not the stored invoice time, so
                    // a reprint shows the reprint time.
                    TaoDaData4.InvoTime = DateTime.Now;
                    // The amount is the invoice's Beprice minus its CurrentArrears. For example,
                    // Beprice 300 with 50 still owed prints 250.
                    TaoDaData4.Amount =lstinvoice[0].Beprice-lstinvoice[0].CurrentArrears;
                    TaoDaData4.ClinicName = UserProfiles.LocationName;
                    TaoDaData4.Phone = UserProfiles.HospitalTelephone;
                    List<uspOuCashierTaoDa4> lstTaoDadata4 = new List<uspOuCashierTaoDa4>();
                    lstTaoDadata4.Add(TaoDaData4);
                    ReportHelper.PrintPreview("TaoDaDataSource4", lstTaoDadata4);
                }
                else
                {
                    // The nullable or numeric invoice amounts are normalized through decimal and
                    // then stored as double on the rows. SumAmount receives CurrentPay,
                    // AmountTally receives CurrentArrears and AmountPay receives AmountPay,
                    // whatever the trailing comments say.
                    decimal dcDecPayout = Convert.ToDecimal(lstinvoice[0].CurrentPay);//应收
                    decimal dcDecReceivable = Convert.ToDecimal(lstinvoice[0].CurrentArrears);//支付
                    decimal dcDecPayment = Convert.ToDecimal(lstinvoice[0].AmountPay);//应收
                    decimal dcDecArrears = Convert.ToDecimal(lstinvoice[0].PreviousArrears);//欠款
                    // This layout prints every active category in the static list, two per row
                    // (First and Second slots), and prints 0 for categories the invoice has no
                    // charge in. Group sums whose name matches no active category do not appear.
                    // Only the first row object carries the header fields (patient, totals,
                    // doctor, nurse, change). Example with categories A, B, C and a sum only for B
                    // of 50: the rows are [A 0 | B 50, with header] and [C 0].
                    if (reportFileName == "CashierNewAll120x93")
                    {
                        for (int index = 0; index < _lstBsInvMzItem.Count; index++)
                        {
                            // Marks that the current category's row has already been added to the
                            // list. After an odd slot is added, the working object is replaced
                            // with a fresh one whose names are null, so the name check below would
                            // wrongly see the category as missing without this flag.
                            bool ifadded = false;
                            for (int jindex = 0; jindex < LstInvItemGoupSum.Count; jindex++)
                            {
                                if (_lstBsInvMzItem[index].Name == LstInvItemGoupSum[jindex].Name)
                                {
                                    // The first category also fills the receipt header fields.
                                    // Later categories land on new row objects that never receive
                                    // them, so the template must take header values from the first
                                    // row.
                                    if (index == 0)
                                    {
                                        _uspOuInvoiceInvItemGoupSumQry.FirstName = LstInvItemGoupSum[jindex].Name;
                                        _uspOuInvoiceInvItemGoupSumQry.FirstAmount = LstInvItemGoupSum[jindex].AmountPay;
                                        _uspOuInvoiceInvItemGoupSumQry.PatientName = CurrentPatient.PatientName;
                                        _uspOuInvoiceInvItemGoupSumQry.MedicalRecordNo = CurrentPatient.CardNo;
                                        _uspOuInvoiceInvItemGoupSumQry.InvoNo = InvoceNo;
                                        _uspOuInvoiceInvItemGoupSumQry.SumAmount = Convert.ToDouble(dcDecPayout);
                                        _uspOuInvoiceInvItemGoupSumQry.AmountTally = Convert.ToDouble(dcDecReceivable);
                                        _uspOuInvoiceInvItemGoupSumQry.AmountPay = Convert.ToDouble(dcDecPayment);
                                        _uspOuInvoiceInvItemGoupSumQry.Doctor = CurrentPatient.DoctorName;
                                        // ConvertToCn turns the paid amount into its written-out
                                        // Chinese form for the capital-amount field.
                                        _uspOuInvoiceInvItemGoupSumQry.CapitalAmout = AlneDor.Utilities.Common.ConvertToCn(dcDecPayment);
                                        // The payee is the invoice's operator, read from the local
                                        // user cache. The nurse name is left blank when no nurse
                                        // is recorded.
                                        _uspOuInvoiceInvItemGoupSumQry.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstinvoice[0].OperId).Name;
                                        _uspOuInvoiceInvItemGoupSumQry.Nurse = CurrentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(CurrentPatient.NurseId).Name : "";
                                        _uspOuInvoiceInvItemGoupSumQry.PreviousArrears = lstinvoice[0].PreviousArrears;
                                        // DiscountNum is stored scaled by 100 and is divided by
                                        // 100 before it goes on the receipt.
                                        _uspOuInvoiceInvItemGoupSumQry.DiscountNum = lstinvoice[0].DiscountNum / 100;

                                        // Change is the amount paid minus the current charge minus
                                        // earlier arrears, floored at zero. Example: paid 200,
                                        // charge 150, arrears 30 gives 20. Paid 100 with the same
                                        // charge and arrears gives -80, so 0 is printed.
                                        var backAmout = _uspOuInvoiceInvItemGoupSumQry.AmountPay - _uspOuInvoiceInvItemGoupSumQry.SumAmount -
                                                        _uspOuInvoiceInvItemGoupSumQry.PreviousArrears;
                                        _uspOuInvoiceInvItemGoupSumQry.BackAmout = backAmout > 0 ? backAmout : 0;

                                        // With a single active category, index 0 is also the last
                                        // one, so the lone half-filled row has to be added here or
                                        // it would never be added.
                                        if (index == _lstBsInvMzItem.Count - 1)
                                        {
                                            LstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(_uspOuInvoiceInvItemGoupSumQry);
                                            ifadded = true;
                                        }

                                    }
                                    else
                                    {
                                        // Even positions open a row in the First slot. The row is
                                        // added only if this is the last category; otherwise the
                                        // next, odd position completes it.
                                        if (index % 2 == 0)
                                        {
                                            _uspOuInvoiceInvItemGoupSumQry.FirstName = _lstBsInvMzItem[index].Name;
                                            _uspOuInvoiceInvItemGoupSumQry.FirstAmount = LstInvItemGoupSum[jindex].AmountPay;
                                            if (index == _lstBsInvMzItem.Count - 1)
                                            {
                                                LstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(_uspOuInvoiceInvItemGoupSumQry);
                                                ifadded = true;
                                            }
                                        }
                                        // Odd positions fill the Second slot, add the finished row
                                        // and start a new object for the next pair.
                                        if (index % 2 == 1)
                                        {
                                            _uspOuInvoiceInvItemGoupSumQry.SecondName = LstInvItemGoupSum[jindex].Name;
                                            _uspOuInvoiceInvItemGoupSumQry.SecondAmount = LstInvItemGoupSum[jindex].AmountPay;
                                            LstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(_uspOuInvoiceInvItemGoupSumQry);
                                            _uspOuInvoiceInvItemGoupSumQry = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                                            ifadded = true;
                                        }
                                    }
                                }
                            }
                            // The fallback adds the category with amount 0 when no group sum
                            // matched it. The category is treated as unplaced when neither slot of
                            // the working object holds its name and the ifadded flag was not set.
                            if (_uspOuInvoiceInvItemGoupSumQry.FirstName != _lstBsInvMzItem[index].Name &&
                                  _uspOuInvoiceInvItemGoupSumQry.SecondName != _lstBsInvMzItem[index].Name && !ifadded)
                            {
                                // The zero-amount first category still fills the same header
                                // fields, so the first row has a header even when the invoice has
                                // no charge in that category.
                                if (index == 0)
                                {
                                    _uspOuInvoiceInvItemGoupSumQry.FirstName = _lstBsInvMzItem[index].Name;
                                    _uspOuInvoiceInvItemGoupSumQry.FirstAmount = 0;
                                    _uspOuInvoiceInvItemGoupSumQry.PatientName = CurrentPatient.PatientName;
                                    _uspOuInvoiceInvItemGoupSumQry.MedicalRecordNo = CurrentPatient.CardNo;
                                    _uspOuInvoiceInvItemGoupSumQry.InvoNo = InvoceNo;
                                    _uspOuInvoiceInvItemGoupSumQry.SumAmount = Convert.ToDouble(dcDecPayout);
                                    _uspOuInvoiceInvItemGoupSumQry.AmountTally = Convert.ToDouble(dcDecReceivable);
                                    _uspOuInvoiceInvItemGoupSumQry.AmountPay = Convert.ToDouble(dcDecPayment);
                                    _uspOuInvoiceInvItemGoupSumQry.Doctor = CurrentPatient.DoctorName;
                                    _uspOuInvoiceInvItemGoupSumQry.CapitalAmout = AlneDor.Utilities.Common.ConvertToCn(dcDecPayment);
                                    _uspOuInvoiceInvItemGoupSumQry.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstinvoice[0].OperId).Name;
                                    _uspOuInvoiceInvItemGoupSumQry.Nurse = CurrentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(CurrentPatient.NurseId).Name : "";
                                    _uspOuInvoiceInvItemGoupSumQry.PreviousArrears = lstinvoice[0].PreviousArrears;
                                    _uspOuInvoiceInvItemGoupSumQry.DiscountNum = lstinvoice[0].DiscountNum / 100;

                                    var backAmout = _uspOuInvoiceInvItemGoupSumQry.AmountPay - _uspOuInvoiceInvItemGoupSumQry.SumAmount -
                                                        _uspOuInvoiceInvItemGoupSumQry.PreviousArrears;
                                    _uspOuInvoiceInvItemGoupSumQry.BackAmout = backAmout > 0 ? backAmout : 0;

                                    if (index == _lstBsInvMzItem.Count - 1)
                                    {
                                        LstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(_uspOuInvoiceInvItemGoupSumQry);

                                    }

                                }
                                else
                                {
                                    // The even and odd slot handling mirrors the matched case
                                    // above, with 0 as the amount.
                                    if (index % 2 == 0)
                                    {
                                        _uspOuInvoiceInvItemGoupSumQry.FirstName = _lstBsInvMzItem[index].Name;
                                        _uspOuInvoiceInvItemGoupSumQry.FirstAmount = 0;
                                        if (index == _lstBsInvMzItem.Count - 1)
                                        {
                                            LstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(_uspOuInvoiceInvItemGoupSumQry);
                                        }
                                    }
                                    if (index % 2 == 1)
                                    {
                                        _uspOuInvoiceInvItemGoupSumQry.SecondName = _lstBsInvMzItem[index].Name;
                                        _uspOuInvoiceInvItemGoupSumQry.SecondAmount = 0;
                                        LstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(_uspOuInvoiceInvItemGoupSumQry);
                                        _uspOuInvoiceInvItemGoupSumQry = new uspOuInvoiceInvItemGoupSumQryTwoPoints();

                                    }
                                }

                            }

                        }
                    }
                    else
                    {

                        //收费子项
                        for (int index = 0; index < LstInvItemGoupSum.Count; index++)
                        {
                            // This is the layout for every other template. It pairs the invoice's
                            // own group sums two per row and prints each sum's Amount, while the
                            // 120x93 layout prints AmountPay. Unlike that layout, every row gets
                            // the header fields, because they are refilled whenever a row is
                            // opened. Example: three sums give the rows [s0 | s1] and [s2].
                            if (index % 2 == 0)
                            {
                                _uspOuInvoiceInvItemGoupSumQry.FirstName = LstInvItemGoupSum[index].Name;
                                _uspOuInvoiceInvItemGoupSumQry.FirstAmount = LstInvItemGoupSum[index].Amount;
                                _uspOuInvoiceInvItemGoupSumQry.PatientName = CurrentPatient.PatientName;
                                _uspOuInvoiceInvItemGoupSumQry.MedicalRecordNo = CurrentPatient.CardNo;
                                _uspOuInvoiceInvItemGoupSumQry.InvoNo = InvoceNo;
                                _uspOuInvoiceInvItemGoupSumQry.SumAmount = Convert.ToDouble(dcDecPayout);
                                _uspOuInvoiceInvItemGoupSumQry.AmountTally = Convert.ToDouble(dcDecReceivable);
                                _uspOuInvoiceInvItemGoupSumQry.AmountPay = Convert.ToDouble(dcDecPayment);
                                _uspOuInvoiceInvItemGoupSumQry.Doctor = CurrentPatient.DoctorName;
                                _uspOuInvoiceInvItemGoupSumQry.CapitalAmout = AlneDor.Utilities.Common.ConvertToCn(dcDecPayment);
                                _uspOuInvoiceInvItemGoupSumQry.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstinvoice[0].OperId).Name;
                                _uspOuInvoiceInvItemGoupSumQry.Nurse = CurrentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(CurrentPatient.NurseId).Name : "";
                                _uspOuInvoiceInvItemGoupSumQry.PreviousArrears = lstinvoice[0].PreviousArrears;
                                _uspOuInvoiceInvItemGoupSumQry.DiscountNum = lstinvoice[0].DiscountNum / 100;
                                // Marks the receipt as a VIP receipt whenever the invoice is
                                // linked to a VIP card.
                                _uspOuInvoiceInvItemGoupSumQry.IsVip = lstinvoice[0].VipCardID > 0;
                                var backAmout = _uspOuInvoiceInvItemGoupSumQry.AmountPay - _uspOuInvoiceInvItemGoupSumQry.SumAmount - _uspOuInvoiceInvItemGoupSumQry.PreviousArrears;
                                _uspOuInvoiceInvItemGoupSumQry.BackAmout = backAmout > 0 ? backAmout : 0;
                                // When the number of group sums is odd, the last row has only a
                                // First slot and is added here.
                                if (index == LstInvItemGoupSum.Count - 1)
                                {
                                    LstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(_uspOuInvoiceInvItemGoupSumQry);
                                }
                            }
                            // The second item of a pair completes the row, adds it and starts a
                            // new working object.
                            if (index % 2 == 1)
                            {
                                _uspOuInvoiceInvItemGoupSumQry.SecondName = LstInvItemGoupSum[index].Name;
                                _uspOuInvoiceInvItemGoupSumQry.SecondAmount = LstInvItemGoupSum[index].Amount;
                                LstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(_uspOuInvoiceInvItemGoupSumQry);
                                _uspOuInvoiceInvItemGoupSumQry = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                            }
                        }
                        //欠费账单
                        if (LstInvItemGoupSum.Count == 0)
                        {
                            // An invoice with no charge groups is treated as an arrears payment. A
                            // single row is printed with the previous arrears as its only item,
                            // labelled 欠费 in both the item name and BillClass. This row has no
                            // doctor, nurse, medical record number or discount.
                            _uspOuInvoiceInvItemGoupSumQry.FirstName = "欠费";
                            _uspOuInvoiceInvItemGoupSumQry.FirstAmount = lstinvoice[0].PreviousArrears;
                            _uspOuInvoiceInvItemGoupSumQry.PatientName = CurrentPatient.PatientName;
                            _uspOuInvoiceInvItemGoupSumQry.InvoNo = InvoceNo;
                            _uspOuInvoiceInvItemGoupSumQry.SumAmount = Convert.ToDouble(dcDecPayout);
                            _uspOuInvoiceInvItemGoupSumQry.AmountTally = Convert.ToDouble(dcDecReceivable);
                            _uspOuInvoiceInvItemGoupSumQry.AmountPay = Convert.ToDouble(dcDecPayment);
                            _uspOuInvoiceInvItemGoupSumQry.BillClass = "欠费";
                            _uspOuInvoiceInvItemGoupSumQry.CapitalAmout = AlneDor.Utilities.Common.ConvertToCn(dcDecPayment);
                            _uspOuInvoiceInvItemGoupSumQry.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(lstinvoice[0].OperId).Name;
                            _uspOuInvoiceInvItemGoupSumQry.PreviousArrears = lstinvoice[0].PreviousArrears;
                            var backAmout = _uspOuInvoiceInvItemGoupSumQry.AmountPay - _uspOuInvoiceInvItemGoupSumQry.SumAmount - _uspOuInvoiceInvItemGoupSumQry.PreviousArrears;
                            _uspOuInvoiceInvItemGoupSumQry.BackAmout = backAmout > 0 ? backAmout : 0;
                            LstuspOuInvoiceInvItemGoupSumQryTwoPoints.Add(_uspOuInvoiceInvItemGoupSumQry);
                        }
                    }
                    // This chooses the report parameters. CashierNew130x100 and any unlisted
                    // template receive only the registration time, address and telephone from
                    // GetReportParameter1. CashierNewA4 builds a fuller set inline.
                    if (reportFileName == "CashierNew130x100")
                    {
                        reportParatemter = GetReportParameter1(lstinvoice[0], CurrentPatient);
                    }
                    else if (reportFileName == "CashierNewA4")
                    {
                        reportParatemter.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                        // The file-name part of this check is always true inside the A4 branch, so
                        // the logo is added whenever the hospital has one. It is Base64 text
                        // because ReportParameter values are strings.
                        if (UserProfiles.HospitalLogo != null && (reportFileName == "CashierNewA4" || reportFileName.Contains("CashierNew241x")))
                        {
                            reportParatemter.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                        }
                        reportParatemter.Add(new ReportParameter("Memo", lstinvoice[0].Remark));
                        reportParatemter.Add(new ReportParameter("RegTime", lstinvoice[0].InvoTime.ToString()));
                        reportParatemter.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
                        reportParatemter.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));
                        // The health doctor is the patient's adviser from BsPatient. If the
                        // patient or the adviser user cannot be loaded, the Name or AdviserID read
                        // will throw.
                        int healthDoctorId = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).AdviserID;
                        string healthDoctor = DBClientService.GetModelByID<BsUser>(healthDoctorId).Name;
                        reportParatemter.Add(new ReportParameter("HealthDoctor", healthDoctor));
                        List<AlneDor.Model.Custom.uspSettlementBill> uspSettlementBill =
                            OuCharge.GetSettlementBill(lstinvoice[0].ID);
                        // The names of the payment ways that carry a positive amount are joined
                        // with " ,". For example, cash 100, card 0 and a transfer of 50 give "Cash
                        // ,Transfer". PayWayAmount is text and is parsed with double.Parse, so a
                        // non-numeric value throws FormatException.
                        string payWay = "";
                        if (uspSettlementBill.Count > 0)
                        {
                            foreach (AlneDor.Model.Custom.uspSettlementBill setBill in uspSettlementBill)
                            {
                                if (double.Parse(setBill.PayWayAmount) > 0)
                                {
                                    if (payWay != "")
                                        payWay = payWay + " ," + setBill.PayWayName;
                                    else
                                        payWay = setBill.PayWayName;
                                }
                            }
                            // The payWay parameter is sent only when the settlement has rows, so
                            // the A4 template must tolerate its absence.
                            reportParatemter.Add(new ReportParameter("payWay", payWay));
                        }
                    }
                    else
                    {
                        reportParatemter = GetReportParameter1(lstinvoice[0], CurrentPatient, reportFileName);
                    }
                    // This replaces the first ten characters (the length of "CashierNew") with
                    // CashierNewEMP to name the detailed variant. For example, CashierNewA4
                    // becomes CashierNewEMPA4 and CashierNew130x100 becomes CashierNewEMP130x100.
                    // A configured name shorter than ten characters makes Substring throw
                    // ArgumentOutOfRangeException.
                    string rdlcFileName = "CashierNewEMP" + reportFileName.Substring(10, reportFileName.Length - 10);
                    // The detailed variant is looked for as an .rdlc file under ReportFiles in the
                    // application's base directory.
                    string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportFiles\\" + rdlcFileName + ".rdlc");

                    // The invoice detail lines are printed only when the detailed variant's file
                    // is installed. Otherwise only the summary rows are previewed.
                    if (System.IO.File.Exists(path))
                    {
                        // The A4 template binds two named data sets: "tjseef" for the detail lines
                        // and "CashierNewA4" for the summary rows. Both are passed in one
                        // data-source list, with no second list.
                        if (reportFileName == "CashierNewA4")
                        {
                            List<ReportDataSource> reportdatasources = new List<ReportDataSource>();
                            reportdatasources.Add(new ReportDataSource("tjseef", LstUspOuInvoiceDtl));
                            reportdatasources.Add(new ReportDataSource("CashierNewA4", LstuspOuInvoiceInvItemGoupSumQryTwoPoints));
                            ReportHelper.PrintPreview("CashierNewA4", reportdatasources, null, reportParatemter);
                        }
                        else
                        {
                            // Other templates take the summary rows as the main data. The detail
                            // lines go in a separate data-source list whose source name equals the
                            // detailed file name, so that name must match the data set declared in
                            // the template.
                            List<ReportDataSource> reportDataSources = new List<ReportDataSource>();
                            reportDataSources.Add(new ReportDataSource(rdlcFileName, LstUspOuInvoiceDtl));
                            ReportHelper.PrintPreview(reportFileName, LstuspOuInvoiceInvItemGoupSumQryTwoPoints, reportDataSources, reportParatemter);
                        }
                    }
                    else
                    {
                        ReportHelper.PrintPreview(reportFileName, LstuspOuInvoiceInvItemGoupSumQryTwoPoints, reportParatemter);
                    }
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择一张发票！");
            }
        }
        /// <summary>
        /// 新的收据需要用到
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="InvoiceID"></param>
        /// <param name="InovNo"></param>
        /// <param name="CurrentPatient"></param>
        /// <param name="LstUspOuInvoiceDtl"></param>
        public static void BillButtonPrintExecute(string reportFileName, int InvoiceID, string InovNo, uspHisOuPatientQry CurrentPatient, List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl, int invoVipCard)
        {
            // A null patient shows the pick-an-invoice message. A missing invoice is not reported:
            // if no ID can be resolved, the method returns without printing anything.
            if (CurrentPatient != null)
            {
                // An invoice ID of 0 means "not given". The patient's InvoceID is tried first,
                // then the first OuInvoice matching the number. If neither is found the ID stays
                // 0.
                if (InvoiceID == 0)
                {
                    if (CurrentPatient.InvoceID > 0)
                        InvoiceID = CurrentPatient.InvoceID;
                    else
                    {
                        OuInvoice invoice = DBClientService.GetList<OuInvoice>("invoNo=@0", new object[] { InovNo }).FirstOrDefault();
                        if (invoice != null)
                            InvoiceID = invoice.ID;
                    }
                }
                if (InvoiceID > 0)
                {
                    List<uspSettlementBill> lstUspSettlementBill = new List<uspSettlementBill>();
                    lstUspSettlementBill.Clear();
                    // The VIP flag comes from the invoice's card argument and is written into the
                    // caller's patient object before it is used in the settlement query and the
                    // IsVip parameter.
                    if (invoVipCard > 0)
                        CurrentPatient.IsVip = true;
                    else
                        CurrentPatient.IsVip = false;
                    // The settlement query is scoped by invoice, VIP status, patient and the
                    // logged-in location. Its rows serve both as the main report data and as the
                    // SubSettlementBill data set.
                    lstUspSettlementBill = OuCharge.GetSettlementBill(InvoiceID, CurrentPatient.IsVip, CurrentPatient.PatId, UserProfiles.LocationID);

                    List<ReportParameter> reportParatemter = new List<ReportParameter>();
                    // The boolean parameters below are sent as the strings "True" or "False", the
                    // output of bool.ToString, so the template must compare against those
                    // spellings.
                    reportParatemter.Add(new ReportParameter("EngDesc", UserProfiles.EngDesc));
                    reportParatemter.Add(new ReportParameter("Tel", UserProfiles.LocationTelephone));
                    bool IsAccount = false;
                    if (lstUspSettlementBill.Count > 0)
                    {
                        // IsAccount is true only when the row for this invoice has a positive
                        // AccountAmount. A non-empty result with no row carrying this InvoID makes
                        // FirstOrDefault return null, and the read throws NullReferenceException.
                        double account = lstUspSettlementBill.FirstOrDefault(t => t.InvoID == InvoiceID).AccountAmount;
                        if (account > 0)
                            IsAccount = true;
                        else
                            IsAccount = false;
                    }
                    else
                        IsAccount = false;
                    reportParatemter.Add(new ReportParameter("IsVip", CurrentPatient.IsVip.ToString()));
                    reportParatemter.Add(new ReportParameter("IsAccount", IsAccount.ToString()));

                    List<ReportDataSource> reportdatasources = new List<ReportDataSource>();

                    //挂号、费别信息及汇总
                    reportdatasources.Add(new ReportDataSource("SubSettlementBill", lstUspSettlementBill));
                    ReportHelper.PrintPreview(reportFileName, lstUspSettlementBill, reportdatasources, reportParatemter);
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择一张发票！");
            }
        }
        /// <summary>
        /// Prints the Western-medicine prescriptions of one registration. The recipes are loaded
        /// for the given tab, may be narrowed to the logged-in doctor, and are previewed with the
        /// location name and registration number as parameters.
        /// </summary>
        public static void ButtonPrintExecute(string reportFileName, int mzregId, uspHisOuPatientQry CurrentPatient, List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl, int tabIndex, bool IfPrintByCurrentDoctor = false)
        {
            // Only a positive registration ID is accepted. The string comparison that follows it
            // is always true. CurrentPatient is read further on without a null check, so callers
            // must pass a patient together with a valid ID.
            if (mzregId > 0 && mzregId.ToString() != string.Empty)
            {
                List<uspOuInvoiceDtlQry> pListuspOuInvoiceDtlQryted = new List<uspOuInvoiceDtlQry>();
                pListuspOuInvoiceDtlQryted.Clear();
                
                // GetRecipe returns the recipe lines for the registration and tab. Its result is
                // replaced wholesale, so the empty list created above only matters if this call
                // returns null.
                pListuspOuInvoiceDtlQryted = OuCharge.GetRecipe(mzregId, tabIndex);
                // With the per-doctor option on, only lines written by the logged-in doctor are
                // kept, unless that doctor's ID is 9, in which case all lines print. Filtering can
                // leave the list empty, which then shows the no-prescription message.
                if (IfPrintByCurrentDoctor)
                    if (UserProfiles.DoctorID != 9)
                        pListuspOuInvoiceDtlQryted = pListuspOuInvoiceDtlQryted.FindAll(t => t.DoctorId == UserProfiles.DoctorID);

                List<ReportParameter> reportParatemter = new List<ReportParameter>();
                reportParatemter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                reportParatemter.Add(new ReportParameter("MzRegNo", CurrentPatient.MzRegNo));
                if (pListuspOuInvoiceDtlQryted != null && pListuspOuInvoiceDtlQryted.Count > 0)
                {
                    //使用ReportViewer控件打印   
                    ReportHelper.PrintPreview(reportFileName, pListuspOuInvoiceDtlQryted, reportParatemter);

                }
                else
                {
                    // Shown when nothing is left to print after loading and filtering, including
                    // when the filter removed every line.
                    FrmMessageRemind.Show("无西药处方！");
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！");
            }
        }
        /// <summary>
        /// Prints a Chinese herbal prescription. It needs a positive registration ID and a selected
        /// ChineseHerb, whose HerbOuRecipe and ChineseHerbChin parts are read without null checks.
        /// </summary>
        public static void ButtonPrintChineseRxExecute(string reportFileName, int mzregId, uspHisOuPatientQry CurrentPatient, ChineseHerb chineseList, List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl, int tabIndex, bool IfPrintByCurrentDoctor = false)
        {
            if (mzregId > 0 && mzregId.ToString() != string.Empty)
            {
                if (chineseList == null)
                {
                    FrmMessageRemind.Show("请选择中药处方！");
                    return;
                }
                List<uspOuInvoiceDtlQry> pListChinese = new List<uspOuInvoiceDtlQry>();

                // All recipe lines of the registration and tab are loaded. They are narrowed to
                // the logged-in doctor as in the Western print, then to the selected
                // prescription's number when that number is not blank.
                pListChinese = OuCharge.GetRecipe(mzregId, tabIndex);
                
                if (IfPrintByCurrentDoctor)
                    if (UserProfiles.DoctorID != 9)
                        pListChinese = pListChinese.FindAll(t => t.DoctorId == UserProfiles.DoctorID);
                if (!String.IsNullOrWhiteSpace(chineseList.HerbOuRecipe.RecipeNum))
                    pListChinese = pListChinese.Where(t => t.RecipeNum == chineseList.HerbOuRecipe.RecipeNum).ToList();
                uspOuInvoiceDtlQry uspOuInvoiceDtlChineseRx = new uspOuInvoiceDtlQry();
                List<uspOuInvoiceDtlQry> LstChineseRxInvoice = new List<uspOuInvoiceDtlQry>();
                int index = 0;
                // Herbs are spread over a two-column layout with one row object per herb. Odd
                // positions (1st, 3rd, ...) fill the left-hand fields (Name, Totality,
                // UnitTakeName, CookType, Memo) and blank Name1. Even positions fill the
                // right-hand fields ending in 1 and blank Name. Example with herbs H1, H2, H3: the
                // rows are {Name H1}, {Name1 H2}, {Name H3}.
                foreach (uspOuInvoiceDtlQry item in pListChinese)
                {
                    index++;
                    if (index % 2 == 1)
                    {
                        // A new object is created for each herb, so rows never share state. The
                        // registration ID is stored in InvoId and the diagnosis unit name in
                        // UnitTakeName.
                        uspOuInvoiceDtlChineseRx = new uspOuInvoiceDtlQry();
                        uspOuInvoiceDtlChineseRx.Name = item.FeeName;
                        uspOuInvoiceDtlChineseRx.Totality = item.Totality;
                        uspOuInvoiceDtlChineseRx.UnitTakeName = item.UnitDiagName;
                        uspOuInvoiceDtlChineseRx.InvoId = mzregId;
                        uspOuInvoiceDtlChineseRx.CookType = item.CookType;
                        uspOuInvoiceDtlChineseRx.Memo = item.Memo;
                        uspOuInvoiceDtlChineseRx.PatName = item.PatName;
                        uspOuInvoiceDtlChineseRx.DoctorName = item.DoctorName;
                        uspOuInvoiceDtlChineseRx.Sex = item.Sex.ToString();
                        uspOuInvoiceDtlChineseRx.Phone = item.Phone;
                        uspOuInvoiceDtlChineseRx.FeeType = item.FeeType;
                        uspOuInvoiceDtlChineseRx.RecipeItemId = item.RecipeId;
                        uspOuInvoiceDtlChineseRx.Name1 = "";
                        uspOuInvoiceDtlChineseRx.AmountPay = item.AmountPay;
                        uspOuInvoiceDtlChineseRx.Amount = item.Amount;
                        uspOuInvoiceDtlChineseRx.Age = item.Age;
                        uspOuInvoiceDtlChineseRx.InputTime = item.InputTime;
                        LstChineseRxInvoice.Add(uspOuInvoiceDtlChineseRx);
                    }
                    if (index % 2 == 0)
                    {
                        uspOuInvoiceDtlChineseRx = new uspOuInvoiceDtlQry();
                        uspOuInvoiceDtlChineseRx.Name1 = item.FeeName;
                        uspOuInvoiceDtlChineseRx.Name = "";
                        uspOuInvoiceDtlChineseRx.Totality1 = item.Totality;
                        uspOuInvoiceDtlChineseRx.UnitTakeName1 = item.UnitDiagName;
                        uspOuInvoiceDtlChineseRx.InvoId = mzregId;
                        uspOuInvoiceDtlChineseRx.CookType1 = item.CookType;
                        uspOuInvoiceDtlChineseRx.Memo1 = item.Memo;
                        uspOuInvoiceDtlChineseRx.PatName = item.PatName;
                        uspOuInvoiceDtlChineseRx.DoctorName = item.DoctorName;
                        uspOuInvoiceDtlChineseRx.Sex = item.Sex.ToString();
                        uspOuInvoiceDtlChineseRx.Phone = item.Phone;
                        uspOuInvoiceDtlChineseRx.FeeType = item.FeeType;
                        uspOuInvoiceDtlChineseRx.RecipeItemId = item.RecipeId;
                        uspOuInvoiceDtlChineseRx.AmountPay = item.AmountPay;
                        uspOuInvoiceDtlChineseRx.Amount = item.Amount;
                        uspOuInvoiceDtlChineseRx.Age = item.Age;
                        uspOuInvoiceDtlChineseRx.InputTime = item.InputTime;
                        LstChineseRxInvoice.Add(uspOuInvoiceDtlChineseRx);
                    }
                }

                // A single row carries the prescription-level data for the OuRecipeChin data set.
                // Several values travel in fields with other names: HowMany goes in GroupNum,
                // CookMinute in Days, LsFire in LsRepType, LsCookSelf in SamlingType and DecoctNum
                // in SourceId. Frequency and usage names are looked up only when their IDs are
                // positive; otherwise they print blank.
                List<UspOuRecipeDtl> lstUspOuRecipeDtl = new List<UspOuRecipeDtl>();
                lstUspOuRecipeDtl.Add(new UspOuRecipeDtl()
                {
                    InputTime = chineseList.HerbOuRecipe.RecipeTime,
                    GroupNum = chineseList.HerbOuRecipe.HowMany,
                    Memo = chineseList.HerbOuRecipe.Memo,
                    FrequencyName = (chineseList.ChineseHerbChin.FrequencyId > 0) ? DBClientService.GetModelByID<BsFrequency>(chineseList.ChineseHerbChin.FrequencyId).Name : "",
                    UsageName = (chineseList.ChineseHerbChin.UsageId > 0) ? DBClientService.GetModelByID<BsUsage>(chineseList.ChineseHerbChin.UsageId).Name : "",
                    BeforeWater = chineseList.ChineseHerbChin.BeforeWater.ToString(),
                    AfterWater = chineseList.ChineseHerbChin.AfterWater.ToString(),
                    Days = Convert.ToInt32(chineseList.ChineseHerbChin.CookMinute),
                    LsRepType = chineseList.ChineseHerbChin.LsFire,
                    SamlingType = chineseList.ChineseHerbChin.LsCookSelf,
                    SourceId = chineseList.ChineseHerbChin.DecoctNum
                });

                List<ReportParameter> reportParatemter = new List<ReportParameter>();
                reportParatemter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                reportParatemter.Add(new ReportParameter("MzRegNo", CurrentPatient.MzRegNo));
                reportParatemter.Add(new ReportParameter("CardNo", CurrentPatient.CardNo));
                reportParatemter.Add(new ReportParameter("DoctorName", CurrentPatient.DoctorName));
                // The data-set names ChineseRxReport and OuRecipeChin must match the template. No
                // separate main list is passed; the data-source list is the only data given to the
                // preview.
                List<ReportDataSource> reportDataSource = new List<ReportDataSource>();
                reportDataSource.Add(new ReportDataSource("ChineseRxReport", LstChineseRxInvoice ));
                reportDataSource.Add(new ReportDataSource("OuRecipeChin", lstUspOuRecipeDtl));

                ReportHelper.PrintPreview(reportFileName, reportDataSource, null, reportParatemter);
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！");
            }
        }
        /// <summary>
        /// Prints prescription detail lines with the patient's own row as a second data set. The
        /// index argument is not read. Nothing is printed, and no message is shown, when the
        /// patient is null or the list is empty. A null list throws on Count.
        /// </summary>
        public static void ButtonPrintEmrExecute(string reportFileName, uspHisOuPatientQry CurrentPatient, List<UspOuRecipeDtl> recipeDtl, int index, bool IfPrintByCurrentDoctor = false)
        {
            // The emptiness check runs before the per-doctor filter, so the filter can leave an
            // empty list that is still sent to the preview.
            if (CurrentPatient != null && recipeDtl.Count > 0)
            {
                //使用ReportViewer控件打印 
                if (IfPrintByCurrentDoctor)
                    if (UserProfiles.DoctorID != 9)
                        recipeDtl = recipeDtl.FindAll(t => t.DoctorID == UserProfiles.DoctorID);
                List<ReportParameter> reportParatemter = new List<ReportParameter>();
                reportParatemter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                // The patient is wrapped in a one-item list because a ReportDataSource binds a
                // collection. The template reads it as uspCurrentPatient.
                List<uspHisOuPatientQry> lstOuRecipeDtl = new List<uspHisOuPatientQry>();
                lstOuRecipeDtl.Add(CurrentPatient);
                List<ReportDataSource> reportDataSources = new List<ReportDataSource>();
                reportDataSources.Add(new ReportDataSource("RxReport1", recipeDtl));
                reportDataSources.Add(new ReportDataSource("uspCurrentPatient", lstOuRecipeDtl));
                ReportHelper.PrintPreview(reportFileName, reportDataSources, null, reportParatemter);
            }
        }
        /// <summary>
        /// Works like the prescription print above, with the same input checks and doctor filter.
        /// It also sends the name of the patient's adviser as HealthName, which takes two more
        /// database lookups that throw if either record is missing.
        /// </summary>
        public static void ButtonPrintCKExecute(string reportFileName, uspHisOuPatientQry CurrentPatient, List<UspOuRecipeDtl> recipeDtl, int index, bool IfPrintByCurrentDoctor = false)
        {
            if (CurrentPatient != null && recipeDtl.Count > 0)
            {
                //使用ReportViewer控件打印 
                if (IfPrintByCurrentDoctor)
                    if (UserProfiles.DoctorID != 9)
                        recipeDtl = recipeDtl.FindAll(t => t.DoctorID == UserProfiles.DoctorID);
                List<ReportParameter> reportParatemter = new List<ReportParameter>();
                reportParatemter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                int healthDoctorId = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).AdviserID;
                string healthName = DBClientService.GetModelByID<BsUser>(healthDoctorId).Name;
                reportParatemter.Add(new ReportParameter("HealthName", healthName));
                List<uspHisOuPatientQry> lstOuRecipeDtl = new List<uspHisOuPatientQry>();
                lstOuRecipeDtl.Add(CurrentPatient);
                List<ReportDataSource> reportDataSources = new List<ReportDataSource>();
                reportDataSources.Add(new ReportDataSource("RxReport1", recipeDtl));
                reportDataSources.Add(new ReportDataSource("uspCurrentPatient", lstOuRecipeDtl));
                ReportHelper.PrintPreview(reportFileName, reportDataSources, null, reportParatemter);
            }
        }
        /// <summary>
        /// Prints a medical-record form for the given AdEmr. The index argument selects the
        /// parameter set: 1 for the full form, 2 for the short one. Any other value prints nothing
        /// and shows no message.
        /// </summary>
        public static void ButtonPrintEmrExecute(string reportFileName, uspHisOuPatientQry CurrentPatient, AdEmr CurrentAdEmr, int index)
        {
            if (CurrentPatient != null && CurrentAdEmr != null)
            {
                switch (index)
                {
                    case 1:
                        List<ReportParameter> reportParatemter = new List<ReportParameter>();
                        reportParatemter.Add(new ReportParameter("PatName", CurrentPatient.PatientName));
                        reportParatemter.Add(new ReportParameter("MRN", CurrentPatient.CardNo));
                        reportParatemter.Add(new ReportParameter("Age", CurrentPatient.AgeString));
                        // The last menstruation date is formatted as yyyy-MM-dd. Height and weight
                        // are passed with the default ToString of their types, so their formatting
                        // follows the current culture.
                        reportParatemter.Add(new ReportParameter("LMP", CurrentPatient.EndMenstruationTime.ToString("yyyy-MM-dd")));
                        reportParatemter.Add(new ReportParameter("Height", CurrentPatient.Height.ToString()));
                        reportParatemter.Add(new ReportParameter("Weight", CurrentPatient.Weight.ToString()));
                        reportParatemter.Add(new ReportParameter("DocName", CurrentPatient.DoctorName));
                        reportParatemter.Add(new ReportParameter("Website", "www.sample-clinic.example www.sample-care.example"));
                        reportParatemter.Add(new ReportParameter("Tel", UserProfiles.LocationTelephone));
                        reportParatemter.Add(new ReportParameter("Add", UserProfiles.LocationAddress));
                        reportParatemter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                        List<AdEmr> lstCurrentAdEmr = new List<AdEmr>();
                        lstCurrentAdEmr.Add(CurrentAdEmr);
                        ReportHelper.PrintPreview(reportFileName, lstCurrentAdEmr, reportParatemter);
                        break;
                    // The short form passes only name, medical record number, website text,
                    // telephone, address and location. The template chosen for index 2 must not
                    // require the other parameters.
                    case 2:
                        List<ReportParameter> reportParatemter1 = new List<ReportParameter>();
                        reportParatemter1.Add(new ReportParameter("PatName", CurrentPatient.PatientName));
                        reportParatemter1.Add(new ReportParameter("MRN", CurrentPatient.CardNo));
                        reportParatemter1.Add(new ReportParameter("Website", "www.sample-clinic.example www.sample-care.example"));
                        reportParatemter1.Add(new ReportParameter("Tel", UserProfiles.LocationTelephone));
                        reportParatemter1.Add(new ReportParameter("Add", UserProfiles.LocationAddress));
                        reportParatemter1.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                        List<AdEmr> lstCurrentAdEmr1 = new List<AdEmr>();
                        lstCurrentAdEmr1.Add(CurrentAdEmr);
                        ReportHelper.PrintPreview(reportFileName, lstCurrentAdEmr1, reportParatemter1);
                        break;
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！");
            }
        }
        /// <summary>
        /// 门诊病历报告
        /// </summary>
        /// <param name="reportFileName">报告名模板名称</param>
        /// <param name="CurrentPatient">当前病人信息</param>
        /// <param name="CurrentAdEmr">电子病历</param>
        public static void ButtonPrintEmrExecute(string reportFileName, uspHisOuPatientQry CurrentPatient, AdEmr CurrentAdEmr)
        {
            // Simple record print: the AdEmr is the only data row, and patient details go in as
            // parameters. A missing patient or record shows the message that the print content
            // cannot be empty.
            if (CurrentPatient != null && CurrentAdEmr != null)
            {
                List<ReportParameter> reportParatemter = new List<ReportParameter>();
                reportParatemter.Add(new ReportParameter("PatName", CurrentPatient.PatientName));
                reportParatemter.Add(new ReportParameter("Age", CurrentPatient.AgeString));
                reportParatemter.Add(new ReportParameter("Sex", CurrentPatient.Sex));
                reportParatemter.Add(new ReportParameter("CardNo", CurrentPatient.CardNo));
                reportParatemter.Add(new ReportParameter("DocName", CurrentPatient.DoctorName));
                reportParatemter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                //特殊个人史
                reportParatemter.Add(new ReportParameter("PersonHistory", CurrentPatient.PersonHistory));
                List<AdEmr> lstCurrentAdEmr = new List<AdEmr>();
                lstCurrentAdEmr.Add(CurrentAdEmr);
                ReportHelper.PrintPreview(reportFileName, lstCurrentAdEmr, reportParatemter);
            }
            else
            {
                FrmMessageRemind.Show("打印内容不能为空！");
            }

        }
        /// <summary>
        /// 门诊病历报告 医院病历模板
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="currentPatient"></param>
        /// <param name="currentAdEmr"></param>
        /// <param name="ouDiagnosisList"></param>
        public static void ButtonPrintEmrExecute(string reportFileName, uspHisOuPatientQry currentPatient, AdEmr currentAdEmr, OuMedicalRecord medicalRecord, List<OuDiagnosis> ouDiagnosisList)
        {
            // Hospital record template. A missing medical record or diagnosis list is replaced
            // with an empty one, so the EmrReport and OuDiagnosis data sets always get a
            // collection and the report still renders.
            if (currentPatient != null && currentAdEmr != null)
            {
                if (ouDiagnosisList == null)
                    ouDiagnosisList = new List<OuDiagnosis>();
                if (medicalRecord == null)
                    medicalRecord = new OuMedicalRecord();

                List<ReportParameter> reportParatemter = new List<ReportParameter>();
                // The department comes from the patient row's LocationName, not from the logged-in
                // location used by the other prints. The medical record number and card number are
                // both filled from CardNo.
                reportParatemter.Add(new ReportParameter("LocationName", currentPatient.LocationName));    //科别
                reportParatemter.Add(new ReportParameter("PatName", currentPatient.PatientName));
                reportParatemter.Add(new ReportParameter("Sex", currentPatient.Sex));
                reportParatemter.Add(new ReportParameter("MRN", currentPatient.CardNo));
                reportParatemter.Add(new ReportParameter("CardNo", currentPatient.CardNo));
                reportParatemter.Add(new ReportParameter("Age", currentPatient.AgeString));
                reportParatemter.Add(new ReportParameter("BirthDate", currentPatient.BirthDate.ToString("yyyy-MM-dd")));
                reportParatemter.Add(new ReportParameter("Phone", currentPatient.Mobile));
                // A true MarriageStatus prints 再婚 (remarried) and false prints 初婚 (first
                // marriage).
                reportParatemter.Add(new ReportParameter("MarriageStatus", currentAdEmr.MarriageStatus ? "再婚" : "初婚"));
                reportParatemter.Add(new ReportParameter("PatTypeName", currentPatient.PatTypeName));
                reportParatemter.Add(new ReportParameter("PersonHistory", currentPatient.PersonHistory));   //特殊个人史
                reportParatemter.Add(new ReportParameter("Sensitive", currentPatient.Sensitive)); //药物过敏史
                reportParatemter.Add(new ReportParameter("Habit", currentPatient.Habit)); //嗜好
                reportParatemter.Add(new ReportParameter("FamilyHistory", currentPatient.FamilyHistory));   //家族病史

                List<ReportDataSource> reportDataSources = new List<ReportDataSource>();
                List<OuMedicalRecord> lstCurrentAdEmr = new List<OuMedicalRecord>();
                lstCurrentAdEmr.Add(medicalRecord);
                reportDataSources.Add(new ReportDataSource("EmrReport", lstCurrentAdEmr));
                reportDataSources.Add(new ReportDataSource("OuDiagnosis", ouDiagnosisList));

                ReportHelper.PrintPreview("EmrReport", reportDataSources, null, reportParatemter);
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！");
            }
        }

        /// <summary>
        /// 收费单集合表1
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        private static List<ReportParameter> GetReportParameter1(OuInvoice invoice, uspHisOuPatientQry CurrentPatient, string reportFileName = "")
        {
            // Returns the three parameters shared by most receipt templates. The invoice time is
            // formatted with the default DateTime.ToString, so its layout depends on the current
            // culture.
            List<ReportParameter> reportParatemter = new List<ReportParameter>();
            double amountByInvoIDPayWayName = OuCharge.GetAmountByInvoIDPayWayName(invoice.ID, "现金");
            reportParatemter.Add(new ReportParameter("RegTime", invoice.InvoTime.ToString()));
            reportParatemter.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
            reportParatemter.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));
            return reportParatemter;
        }
        /// <summary>
        /// 收费单集合表
        /// </summary>
        /// <param name="invoice"></param>
        /// <param name="reportFileName">报表名称</param>
        /// <returns></returns>
        private static List<ReportParameter> GetReportParameter(OuInvoice invoice, string reportFileName, uspHisOuPatientQry CurrentPatient)
        {
            // Builds the full receipt parameter set. It contains the clinic name, an optional
            // logo, a patient photo QR code for the 241-wide templates, the memo, invoice time,
            // address, telephone, health doctor and the joined payment ways.
            List<ReportParameter> reportParatemter = new List<ReportParameter>();
            reportParatemter.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            // The logo goes only to the A4 template and to names containing CashierNew241x, and
            // only when a logo is set. It is encoded as Base64 for an image parameter.
            if (UserProfiles.HospitalLogo != null && (reportFileName == "CashierNewA4" || reportFileName.Contains("CashierNew241x")))
            {
                reportParatemter.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
            }
            //病人照片二维码
            if (reportFileName == "CashierNew241x120" || reportFileName == "CashierNew241x139")
            {
                // The QR code helper is built from the patient ID. IsPut passes its print flag as
                // "True" or "False" so the template can hide the code.
                TwoDimensionCodeHelper twoDimensionCode = new TwoDimensionCodeHelper(CurrentPatient.PatId);
                reportParatemter.Add(new ReportParameter("PhotoQRcode", twoDimensionCode.GetCodeString()));
                reportParatemter.Add(new ReportParameter("IsPut", twoDimensionCode.GetIsPrintCode().ToString()));
            }
            reportParatemter.Add(new ReportParameter("Memo", invoice.Remark));
            reportParatemter.Add(new ReportParameter("RegTime", invoice.InvoTime.ToString()));
            reportParatemter.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
            reportParatemter.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));
            // Same adviser lookup as in the A4 receipt branch. A patient or adviser that cannot be
            // loaded throws here.
            int healthDoctorId = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId).AdviserID;
            string healthDoctor = DBClientService.GetModelByID<BsUser>(healthDoctorId).Name;
            reportParatemter.Add(new ReportParameter("HealthDoctor", healthDoctor));
            // Payment ways are joined as in the A4 receipt branch: only ways with a positive
            // parsed amount are kept, and payWay is added only when the settlement has rows.
            List<AlneDor.Model.Custom.uspSettlementBill> uspSettlementBill = OuCharge.GetSettlementBill(invoice.ID);
            string payWay = "";
            if (uspSettlementBill.Count > 0)
            {
                foreach (AlneDor.Model.Custom.uspSettlementBill setBill in uspSettlementBill)
                {
                    if (double.Parse(setBill.PayWayAmount) > 0)
                    {
                        if (payWay != "")
                            payWay = payWay + " ," + setBill.PayWayName;
                        else
                            payWay = setBill.PayWayName;
                    }
                }
                reportParatemter.Add(new ReportParameter("payWay", payWay));
            }
            return reportParatemter;
        }
        /// <summary>
        /// 打印门诊病历腕带
        /// </summary>
        public static void PrintPatientCard(BsPatient bsPatientInfo)
        {
            // A null patient is ignored without a message. Otherwise the patient is the single
            // data row, and "age" carries only a fixed label text.
            if (bsPatientInfo != null)
            {
                List<ReportParameter> reportParatemter = new List<ReportParameter>();
                reportParatemter.Add(new ReportParameter("age", "Age:"));

                List<BsPatient> patientList = new List<BsPatient>();
                patientList.Add(bsPatientInfo);

                ReportHelper.PrintPreview("PatientCard", patientList, reportParatemter);
            }
        }
        /// <summary>
        /// 瓶签
        /// </summary>
        /// <param name="ourecipedtl"></param>
        public static void PrintBottleLable(UspOuRecipeDtl ourecipedtl)
        {
            if (ourecipedtl != null)
            {
                // Only two recipe types print. Type 3 prints the sampling bill and type 5 prints
                // the bottle label. Any other type does nothing.
                if (ourecipedtl.LsRepType == 3)//采血单
                {
                    List<UspOuRecipeDtl> lstUspOuRecipeDtl = new List<UspOuRecipeDtl>();
                    List<ReportParameter> reportParatemter = new List<ReportParameter>();
                    reportParatemter.Add(new ReportParameter("PatName", ourecipedtl.PatName));
                    reportParatemter.Add(new ReportParameter("Age", ourecipedtl.Age));
                    reportParatemter.Add(new ReportParameter("Sex", ourecipedtl.Sex));
//检验项目填充
                    List<BsTjItem> lstTjItem = DBClientService.GetList<BsTjItem>("Code=@0", new object[] { ourecipedtl.Code });
                    // The sample source is resolved through the first BsTjItem with the same code.
                    // When that item has a positive SourceId and the BsLabsource exists, its name
                    // is written into the caller's recipe line, so the change remains after
                    // printing.
                    if (lstTjItem.Count > 0)
                    {
                        if (lstTjItem.FirstOrDefault().SourceId > 0)
                        {
                            BsLabsource findsource = DBClientService.GetModelByID<BsLabsource>(lstTjItem.FirstOrDefault().SourceId);
                            if (findsource != null)
                                ourecipedtl.SourceName = findsource.Name;
                        }

                    }
                    lstUspOuRecipeDtl.Add(ourecipedtl);
                    ReportHelper.PrintPreview("SamplingExecuteBill", lstUspOuRecipeDtl, null, reportParatemter);
                }
                else if (ourecipedtl.LsRepType == 5)//瓶签
                {
                    // The bottle label sends IsShow as the string "false", which the template uses
                    // to hide a section.
                    List<UspOuRecipeDtl> lstUspOuRecipeDtl = new List<UspOuRecipeDtl>();
                    List<ReportParameter> reportParatemter = new List<ReportParameter>();
                    reportParatemter.Add(new ReportParameter("IsShow", "false"));
                    lstUspOuRecipeDtl.Add(ourecipedtl);
                    ReportHelper.PrintPreview("PrintBottleLabel", lstUspOuRecipeDtl, null, reportParatemter);
                }
            }
        }
        /// <summary>
        /// 带数据集合的
        /// </summary>
        /// <param name="ourecipedtl"></param>
        public static void PrintAll(List<UspOuRecipeDtl> ourecipedtl)
        {
            // A null or empty list prints nothing. Otherwise each line gets its sample source name
            // filled in the same way as the single sampling bill, at the cost of one or two
            // database reads per line.
            if (ourecipedtl != null && ourecipedtl.Count > 0)
            {
                //检验项目填充
                foreach (var item in ourecipedtl)
                {
                    List<BsTjItem> lstTjItem = DBClientService.GetList<BsTjItem>("Code=@0", new object[] { item.Code });
                    if (lstTjItem.Count > 0)
                    {
                        if (lstTjItem.FirstOrDefault().SourceId > 0)
                        {
                            BsLabsource findsource = DBClientService.GetModelByID<BsLabsource>(lstTjItem.FirstOrDefault().SourceId);
                            if (findsource != null)
                                item.SourceName = findsource.Name;
                        }

                    }
                }
                List<ReportParameter> reportParatemter = new List<ReportParameter>();
                // The header parameters are taken from the first line only, so the list is
                // expected to belong to one patient. The SourceName parameter shows only the first
                // line's source; the other lines carry theirs in the data.
                reportParatemter.Add(new ReportParameter("PatName", ourecipedtl[0].PatName));
                reportParatemter.Add(new ReportParameter("Age", ourecipedtl[0].Age));
                reportParatemter.Add(new ReportParameter("Sex", ourecipedtl[0].Sex));
                reportParatemter.Add(new ReportParameter("SourceName", ourecipedtl[0].SourceName));
                List<ReportDataSource> reportDataSource = new List<ReportDataSource>();
                reportDataSource.Add(new ReportDataSource("SamplingExecuteBill", ourecipedtl));
                ReportHelper.PrintPreview("SamplingExecuteBill", reportDataSource, null, reportParatemter);
            }
        }
        public static void PrintSampleAlert(List<uspSampleAlert> sampleAlertList)
        {
            if (sampleAlertList != null)
            {
                // A null or empty alert list prints nothing and shows no message.
                if (sampleAlertList.Count > 0)
                {
                    List<ReportParameter> reportParatemter = new List<ReportParameter>();
                    // The hospital logo is optional; the parameter is added only when a logo is
                    // set.
                    if (UserProfiles.HospitalLogo != null)
                        reportParatemter.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                    ReportHelper.PrintPreview("SampleAlertReport", sampleAlertList, null, reportParatemter);
                }
            }
        }
        /// <summary>
        /// 输液执行单打印
        /// </summary>
        public static void FrmExecutePrint(string reportFileName, OuHosInfoCache hosInfo, List<UspOuExecuteQry> ouExecuteQryList, string index)
        {
            //当回车打印的时候输液执行单
            //hosInfo 一般是当前病人，strWindowName 传个参数，用来区分 哪四个窗口的回车打印  ouExecuteQryList 集合数量为0不需要打印
            if (hosInfo != null && ouExecuteQryList != null)
            {
                // An empty execution list prints nothing. Every record is mapped to a
                // UspOuRecipeDtl, with some fields reused: the drug form name travels in PatName
                // and the skin-test flag in IsStart, so the templates must read those fields.
                if (ouExecuteQryList.Count > 0)
                {
                    List<UspOuRecipeDtl> uspOuRecipeDtlList = new List<UspOuRecipeDtl>();
                    // Each mapped row is a new object, so Distinct removes duplicates only if
                    // UspOuRecipeDtl defines value equality. The per-detail step below is what
                    // guarantees one row per recipe detail.
                    uspOuRecipeDtlList = ouExecuteQryList.Select(list => new UspOuRecipeDtl()
                    {
                        MzRegId = list.MzRegId,
                        Days = list.NDay,
                        GroupNum = list.GroupNum,
                        Name = list.ItemName,
                        UsageName = list.Usage,
                        Spec = list.Spec,
                        FrequencyName = list.Frequency,
                        DripRates = list.DripRates,
                        PlanExecuteTime = list.OperTime,//默认打印当天的用药时间
                        RecipeDtlId = list.RecipeDtlId,
                        PatName = list.DrugFormName,
                        IsStart = list.IsSkinTest,
                        Dosage = list.Dosage
                    }).Distinct().ToList();

                    // Both arrays keep first-appearance order. items drives one row per recipe
                    // detail, and groups drives how the infusion centre splits groups across its
                    // three lists.
                    int[] items = uspOuRecipeDtlList.Select(lst => lst.RecipeDtlId).Distinct().ToArray();
                    int[] groups = uspOuRecipeDtlList.Select(lst => lst.GroupNum).Distinct().ToArray();
                    List<UspOuRecipeDtl> lstOuRecipt = new List<UspOuRecipeDtl>();
                    // Only the first record of each recipe detail is kept. For example, a detail
                    // executed at 08:00 and again at 14:00 prints once, with whichever time came
                    // first in the input list.
                    foreach (int item in items)//对执行单进行分类
                    {
                        lstOuRecipt.Add(uspOuRecipeDtlList.FindAll(t => t.RecipeDtlId == item).FirstOrDefault());
                    }
                    List<ReportParameter> reportParatemter = new List<ReportParameter>();
                    if (lstOuRecipt.Count > 0)
                    {
                        reportParatemter.Add(new ReportParameter("PatName", hosInfo.PatName));
                        reportParatemter.Add(new ReportParameter("Age", hosInfo.RegAge));
                        reportParatemter.Add(new ReportParameter("Sex", hosInfo.Sex));
                        // The index string names the calling screen. "0" is the nurse station,
                        // which passes the rows as main data and again as SubNurseExecute. "3" is
                        // a reprint, which passes the rows alone. Any other value uses the
                        // infusion-centre layout.
                        if (index == "0")//护士站打印
                        {
                            List<ReportDataSource> reportDataSource = new List<ReportDataSource>();
                            reportDataSource.Add(new ReportDataSource("SubNurseExecute", lstOuRecipt));
                            ReportHelper.PrintPreview(reportFileName, lstOuRecipt, reportDataSource, reportParatemter);
                        }
                        else if (index == "3")//单据补打
                        {
                            ReportHelper.PrintPreview(reportFileName, lstOuRecipt, null, reportParatemter);
                        }
                        else//输液中心打印
                        {
                            // The infusion centre deals groups round-robin into three lists for
                            // the three card areas of the template. Example with groups 2, 5, 9,
                            // 11 in first-seen order: list 1 gets 2 and 11, list 2 gets 5 and list
                            // 3 gets 9.
                            List<UspOuRecipeDtl> lstUspOuExecute1 = new List<UspOuRecipeDtl>();//第一组单子
                            List<UspOuRecipeDtl> lstUspOuExecute2 = new List<UspOuRecipeDtl>();//第二组单子
                            List<UspOuRecipeDtl> lstUspOuExecute3 = new List<UspOuRecipeDtl>();//第三组单子
                            if (uspOuRecipeDtlList.Count > 0)
                            {
                                int index1 = 0;
                                foreach (int item in groups)//对执行单进行分类
                                {
                                    index1++;
                                    // index1 counts groups from 1, so remainder 1 selects the
                                    // first list, remainder 2 the second and remainder 0 the
                                    // third.
                                    if (index1 % 3 == 1)
                                    {
                                        lstUspOuExecute1.AddRange(lstOuRecipt.Where(t => t.GroupNum == item).ToList());
                                    }
                                    if (index1 % 3 == 2)
                                    {
                                        lstUspOuExecute2.AddRange(lstOuRecipt.Where(t => t.GroupNum == item).ToList());
                                    }
                                    if (index1 % 3 == 0)
                                    {
                                        lstUspOuExecute3.AddRange(lstOuRecipt.Where(t => t.GroupNum == item).ToList());
                                    }
                                }
                                // The three lists go in as named data sets, InfusionCard1,
                                // GroupList2 and GroupList3, with no main list. A list with no
                                // groups is passed empty rather than left out.
                                List<ReportDataSource> reportDataSource = new List<ReportDataSource>();
                                reportDataSource.Add(new ReportDataSource("InfusionCard1", lstUspOuExecute1));
                                reportDataSource.Add(new ReportDataSource("GroupList2", lstUspOuExecute2));
                                reportDataSource.Add(new ReportDataSource("GroupList3", lstUspOuExecute3));
                                ReportHelper.PrintPreview(reportFileName, reportDataSource, null, reportParatemter);
                            }
                        }
                    }
                }
            }
        }
        ///配药单
        public static void DistributeMedicinePrint(string reportFileName, List<UspOuRecipeDtl> ouRecipeDtl,
            List<UspDistributeMedicine> medicineDtllist, uspHisOuPatientQry currentPatient)
        {
            // Without a patient the method returns silently, because the patient's details are
            // needed for the parameters.
            if (currentPatient == null) return;
            // Printing goes ahead if either the Western lines or the Chinese prescriptions have
            // content. medicineDtllist must not be null: its Count is read when there are no
            // Western lines, and it is looped over in every case.
            if ((ouRecipeDtl != null && ouRecipeDtl.Count > 0) || medicineDtllist.Count > 0)
            {
                // A null Western list is replaced with an empty one, so the
                // DistributeMedicineReport data set always receives a collection.
                if (ouRecipeDtl == null)
                    ouRecipeDtl = new List<UspOuRecipeDtl>();
                List<ReportDataSource> reportDataSource = new List<ReportDataSource>();
                List<ReportParameter> reportParatemter = new List<ReportParameter>();
                List<UspOuRecipeDtl> lstCNRecipe = new List<UspOuRecipeDtl>();
                List<UspOuRecipeDtl> lstDis = new List<UspOuRecipeDtl>();

                // Each Chinese prescription becomes one summary row for OuRecipeChin. Decoction
                // number goes in GroupNum, fire method in LsRepType, cooking minutes in Duration
                // and dose count in Days. Frequency and usage names are looked up only for
                // positive IDs.
                foreach (UspDistributeMedicine dismd in medicineDtllist)
                {
                    lstCNRecipe.Add(new UspOuRecipeDtl()
                    {
                        RecipeId=dismd.RecipeChinInfo.RecipeId,
                        FrequencyId = dismd.RecipeChinInfo.FrequencyId,
                        FrequencyName = (dismd.RecipeChinInfo.FrequencyId > 0) ? DBClientService.GetModelByID<BsFrequency>(dismd.RecipeChinInfo.FrequencyId).Name : "",
                        UsageId = dismd.RecipeChinInfo.UsageId,
                        UsageName = (dismd.RecipeChinInfo.UsageId > 0) ? DBClientService.GetModelByID<BsUsage>(dismd.RecipeChinInfo.UsageId).Name : "",
                        GroupNum = dismd.RecipeChinInfo.DecoctNum, //组序
                        LsRepType = dismd.RecipeChinInfo.LsFire, //火煎法
                        Duration = dismd.RecipeChinInfo.CookMinute,
                        Days = dismd.RecipeInfo.HowMany, //剂数
                        Memo = dismd.RecipeInfo.Memo
                    });
                    // The herb lines of all prescriptions are merged into one list for
                    // SubDMedicineReport. The template relates them to their prescription through
                    // the lines' own fields, since the list has no separate grouping.
                    lstDis.AddRange(dismd.RecipeDtlList);
                }
                reportParatemter.Add(new ReportParameter("LocName", UserProfiles.LocationName));
                reportParatemter.Add(new ReportParameter("PatName", currentPatient.PatientName));
                reportParatemter.Add(new ReportParameter("Sex", currentPatient.Sex));
                reportParatemter.Add(new ReportParameter("Age", currentPatient.Age.ToString()));
                reportParatemter.Add(new ReportParameter("CardNo", currentPatient.CardNo));
                reportParatemter.Add(new ReportParameter("Phone", currentPatient.Mobile));
                reportDataSource.Add(new ReportDataSource("DistributeMedicineReport", ouRecipeDtl));
                reportDataSource.Add(new ReportDataSource("OuRecipeChin", lstCNRecipe));
                // The herb lines go in the second data-source list, separate from the two main
                // data sets, and PrintPreview receives both lists.
                List<ReportDataSource> subReportDataSource = new List<ReportDataSource>();
                subReportDataSource.Add(new ReportDataSource("SubDMedicineReport", lstDis));
                ReportHelper.PrintPreview(reportFileName, reportDataSource, subReportDataSource,
                        reportParatemter);
            }
            else
            {
                FrmMessageRemind.Show("打印内容不能为空！");
            }
        }
    }
}
