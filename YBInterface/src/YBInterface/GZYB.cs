/*
 * Sends fee lines to a medical-insurance provider by writing rows into insurer-side upload tables
 * through stored procedures. It then polls result procedures until the settlement row for the
 * registration number (JYDJH) appears. BeginResultOuYB sets the shared Global.ConnectionType to
 * "YBGZ" and EndResultOuYB restores the login value, and the methods switch between them so local
 * lookups of items, patients and invoice lines run after an End and before the next Begin. The
 * upload and cancel methods store the found insurer patient row in infoUspReadInPatientQry, and
 * the result readers key their queries on its JYDJH, so one of those must run first. Results reach
 * callers through the inherited ReturnF1, ReturnF4, ReturnF6 and ReturnF7 fields, and on the
 * inpatient path the paid amount is then spread over the self-pay balance lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Client.Base;
using Model;
using System.Threading;
using AlneDor.Model.Custom;
using AlneDor.YBInterface;

namespace YBInterface
{
    public class GZYB : YbProvider
    {
        /// <summary>
        /// Insurer patient registration row found by UpLoadOuFee, UpLoadInFee or the cancel
        /// methods; its JYDJH keys every later result query, so it stays unset until one of those
        /// lookups finds a patient.
        /// </summary>
        AlneDor.Model.Custom.uspReadInPatientQry infoUspReadInPatientQry;
         /// <summary>
         /// Read once when the provider is constructed. When true, each fee line is sent under the
         /// YbCode of the last BsItemYb row for its item and tally group instead of the local code,
         /// and a missing or blank YbCode stops the upload. A setting value that Convert.ToBoolean
         /// cannot parse throws during construction.
         /// </summary>
         bool isUpLoadCode = Convert.ToBoolean(Utils.GetSystemSettingEx("IsUpLoadCode").ToString());

         /// <summary>
         /// This override and the ones after it down to InHosInfoCheckIn do no work: each returns
         /// an empty string, an empty string as object, or nothing for the void ones, and none
         /// switches the connection.
         /// </summary>
         public override string MidOutHosInfoCheckIn(bool IsUpdate)
        {
            return "";
        }

         public override string OuHosInfoCheckIn()
         {
             return "";
         }

         public override object UpLoadOuFeeMZ()
         {
             return "";
         }

         public override string OutHosInfoCheckOuMZ()
         {
             return "";
         }

         public override object OutHosInfoCheckOuMZJS()
         {
             return "";
         }

         public override string CancelOuHosInfoCheckIn()
         {
             return "";
         }

         public override object CancelUpLoadOuFeeMZ()
         {
             return "";
         }

         public override string CancelOutHosInfoCheckOuMZ()
         {
             return "";
         }

         public override object CancelOutHosInfoCheckOuMZJS()
         {
             return "";
         }

         public override object OutHosInfoCheckOuMZJJ()
         {
             return "";
         }

         public override string OutHosInfoCheckIn(bool IsUpdate)
         {
             return "";
         }

         public override string IsYBCheck()
         {
             return "";
         }

         public override string GetRemainAmount()
         {
             return "";
         }

         public override string MzApply()
         {
             return "";
         }

         public override void PrintTotalBD(bool value)
         {
             
         }

         public override string GetInInvoiceDtl()
         {
             return string.Empty;
         }

         public override void GetInvoiceDtlYbJ(int isOut)
         {
         }

         public override object CancelRegister()
         {
             return string.Empty;
         }

         public override string YbItemLoad(string loadType)
         {
             return string.Empty;
         }

         public override string DLoadItem(List<BsItem> lstItem)
         {
             return string.Empty;
         }

         public override string DLoadItemCancel(List<BsItem> lstItem)
         {
             return string.Empty;
         }

         public override object GetInChargeResultBegin()
         {
             return string.Empty;
         }

         public override string InHosInfoCheckInOut()
         {
             return string.Empty;
         }

         public override string CancelInChargeDtl(int LsOut, string OutRegNo)
         {
             return string.Empty;
         }

         public override string InitEnd(int isJm)
         {
             return string.Empty;
         }

         public override string FeeDtlSearch(string RegNoYb)
         {
             return string.Empty;
         }

         public override string YbouIn()
         {
             return string.Empty;
         }

         public override string InitBegin(int isJm)
         {
             return string.Empty;
         }

         public override string PrintYB()
         {
             return string.Empty;
         }

         public override string GetBalanceInvoiceYbJ()
         {
             return string.Empty;
         }

         public override string CancelYbUpDtl()
         {
             return string.Empty;
         }

         public override string InHosInfoCheckIn()
         {
             return string.Empty;
         }

        #region 工作站调用医保
        /// <summary>
        /// Switches the shared Global.ConnectionType to "YBGZ". The value stays in effect for all
        /// code until EndResultOuYB runs, which is why the methods here call End before returning
        /// and before reading local records such as BsItem.
        /// </summary>
        public void BeginResultOuYB()
        {
            Global.ConnectionType = "YBGZ";
        }
        /// <summary>
        /// Restores Global.ConnectionType to Global.ConnectionTypeLogin. Calling it when no Begin
        /// is active rewrites the same value, so paths that call it twice in a row are harmless.
        /// </summary>
        public void EndResultOuYB()
        {
            Global.ConnectionType = Global.ConnectionTypeLogin;
        }
        #endregion

        #region IYbProvider 成员

        /// <summary>
        /// Returns null, not an empty string, and does not read the reason.
        /// </summary>
        public override string CancelInHosInfoCheckIn(string reason)
        {
            return null;
        }

        /// <summary>
        /// Returns SBZFJE of the first result row, or 0 when there is none. The connection is
        /// restored on both paths.
        /// </summary>
        public double CheckInInvoiceResult()
        {
             // Unlike ReadInInvoiceResult, this reads once with no waiting, does not mark the
             // result as read and sets no Return field; infoUspReadInPatientQry must already hold
             // the patient from an upload.
             BeginResultOuYB();
            List<uspReadInInvoiceResultQry> lstUspReadInInvoiceResult = GetUspReadInInvoiceResultNew(infoUspReadInPatientQry.JYDJH);
            if (lstUspReadInInvoiceResult.Count > 0)
            {
                EndResultOuYB();
                return lstUspReadInInvoiceResult[0].SBZFJE;
            }

             EndResultOuYB();
            return 0;
        }

        /// <summary>
        /// 得到医保计算后的医保可支付金额
        /// </summary>
        /// <returns>医保计算结算后的可支付金额</returns>
        public double ReadInInvoiceResult() //获取结果
        {
            double SBZF = 0;
            BeginResultOuYB();
            List<uspReadInInvoiceResultQry> lstUspReadInInvoiceResult = new List<uspReadInInvoiceResultQry>();
            lstUspReadInInvoiceResult = GetUspReadInInvoiceResultNew(infoUspReadInPatientQry.JYDJH);

            // Polls up to 299 times (i runs 1 to 299), sleeping 400 ms after each miss, so an
            // unanswered wait lasts about 120 s plus query time. On misses 50, 100, 150, 200 and
            // 250, roughly every 20 s, the operator is asked whether to keep waiting.
            for (int i = 1; i < 300; i++)
            {                
                if (lstUspReadInInvoiceResult.Count > 0)
                {
                    // The read status for this JYDJH is updated only on this success path; a
                    // declined wait or a timeout leaves it unchanged.
                    YbCommonDAL ybCommonDAL = new YbCommonDAL();
                    ybCommonDAL.AddParameter("@JYDJH", infoUspReadInPatientQry.JYDJH);
                    ybCommonDAL.ExecuteNonQuery("[UpdateInInOuvoiceReadedStatus]");
                    // SBZFJE becomes the return value and is also copied to ReturnF4 and ReturnF7;
                    // ZYZJE goes to ReturnF6.
                    SBZF = lstUspReadInInvoiceResult[0].SBZFJE;
                    ReturnF4 = SBZF; 
                    ReturnF6 = lstUspReadInInvoiceResult[0].ZYZJE;
                    ReturnF7 = lstUspReadInInvoiceResult[0].SBZFJE;
                    break;                    
                }
                else
                {
                    Thread.Sleep(400);
                    if (i % 50 == 0)
                    {
                        if (FrmMessageBox.ShowDialog("医保服务器还没有返回计算结果，是否继续等待?", "系统提示") == false)
                        {
                            // On a declined wait the method returns 0 and ReturnF1 is zeroed. One
                            // last query still fills ReturnF6 and ReturnF7 if the result has
                            // arrived in the meantime, and ReturnF4 is left as it was.
                            ReturnF1 = 0d;
                            List<uspReadInInvoiceResultQry> lstUspReadInInvoiceResult1 = new List<uspReadInInvoiceResultQry>();
                            lstUspReadInInvoiceResult1 = GetUspReadInInvoiceResultNew(infoUspReadInPatientQry.JYDJH);
                            if (lstUspReadInInvoiceResult1.Count > 0)
                            {
                                ReturnF6 = lstUspReadInInvoiceResult1[0].ZYZJE;
                                ReturnF7 = lstUspReadInInvoiceResult1[0].SBZFJE;
                            }
                            break;
                        }
                    }

                    // The query is repeated after the sleep and prompt, so the next pass tests
                    // fresh rows.
                    lstUspReadInInvoiceResult = GetUspReadInInvoiceResultNew(infoUspReadInPatientQry.JYDJH);
                }

            }
            // Reached after a hit, a declined wait or 299 misses; after 299 misses the method
            // returns 0 and no Return field is changed.
            EndResultOuYB();
            return SBZF;
        }

        #endregion

        #region IYbProvider 成员

        public override object UpLoadOuFee()
        {
            // Read on every call. When true, a fee line with no insurer match is skipped instead
            // of aborting the upload. The value must parse as a boolean.
            bool isNotMatchUpLoad = Convert.ToBoolean(Utils.GetSystemSettingEx("IsNotMatchUpLoadForGzYb"));
            BeginResultOuYB();
            List<uspReadInPatientQry> lstT = new List<uspReadInPatientQry>();
            // The ID-card lookup is used only when the patient has no MedicareNo but has an ID
            // card number. Otherwise MedicareNo is used as the registration number JYDJH, even
            // when both values are blank.
            if (InfoBsPatient.MedicareNo.Trim() == "" && InfoBsPatient.IdCardNo.Trim() != string.Empty)
            {
                //身份证号
                lstT = ServiceFind<uspReadInPatientQry>("uspReadOuPatientByGMSFHM", new string[] { "GMSFHM" }, new string[] { InfoBsPatient.IdCardNo });
            }
            else
            {
                //门诊流水号
                lstT = ServiceFind<uspReadInPatientQry>("uspReadOuPatientNew", new string[] { "JYDJH" }, new string[] { InfoBsPatient.MedicareNo });
            }
            if (lstT == null || lstT.Count <= 0)
            {
                EndResultOuYB();
                return "获取医保流水号失败，检查是否已经输入医保流水号或者身份证号";
            }
            // Both lookup paths must return a row whose GMSFHM equals the patient's IdCardNo
            // exactly, with no trimming, so a patient found by MedicareNo is still rejected when
            // the stored ID card differs.
            if (lstT[0].GMSFHM != InfoBsPatient.IdCardNo)
            {
                EndResultOuYB();
                return "医保结算失败，请检查病人的身份证号是否与医保系统对应相等！";
            }

            List<vIEWMATCHQry> lstvIEWMATCHQry = new List<vIEWMATCHQry>();
            // Kept for GetOuChargeResult and the other result readers, which query by its JYDJH.
            infoUspReadInPatientQry = lstT[0];
            try
            {
                YbCommonDAL ybCommonDAL = new YbCommonDAL();
                ybCommonDAL.AddParameter("@JYDJH", infoUspReadInPatientQry.JYDJH);
                // Deletes the outpatient lines already uploaded for this JYDJH, so a repeated
                // upload replaces them instead of adding to them.
                ybCommonDAL.ExecuteNonQuery("uspDeleteOuOuvoiceDtl");
                int row = 0;
                // One server timestamp is taken for the whole batch, so every line gets the same
                // FYRQ and BZ1.
                DateTime currDate = DBClientService.GetServerTime();
                for (int i = 0; i < _lstUspOuInvoiceDtl.Count; i++)
                {
                    // Each pass starts on the login connection for the BsItem and BsItemYb reads
                    // and switches to the insurer connection only for the match query and insert.
                    // That is why the early returns just below need no End call.
                    EndResultOuYB();

                    BsItem BsItem = DBClientService.GetModelByID<BsItem>(_lstUspOuInvoiceDtl[i].ItemId);
                    BsItemYbDAL bsItemYbDAL = new BsItemYbDAL();
                    List<AlneDor.Model.BsItemYb> lstBsItemYb = bsItemYbDAL.BsItemYb_SelectByItemIdAndTallyGroupId(_lstUspOuInvoiceDtl[i].ItemId, InfoTallyGroup.ID);

                    // With upload codes on, the item needs at least one BsItemYb row for the
                    // current tally group, and the last row returned must have a non-empty YbCode.
                    // The first check returns before the second indexes the list, so Count - 1 is
                    // never -1 there.
                    if (isUpLoadCode && lstBsItemYb.Count == 0)
                    {
                        FrmMessageRemind.Show(string.Format("项目{0}没有维护上传码，请维护再上传！", ( BsItem.Name+ ":" + BsItem.Code)));
                        return "门诊收费失败";
                    }
                    if (isUpLoadCode && (lstBsItemYb[lstBsItemYb.Count - 1].YbCode == null || lstBsItemYb[lstBsItemYb.Count - 1].YbCode == string.Empty))
                    {
                        FrmMessageRemind.Show(string.Format("项目{0}没有维护上传码，请维护再上传！", (BsItem.Name + ":" + BsItem.Code)));
                        return "门诊收费失败";
                    }

                    BeginResultOuYB();
                    // The code sent is the YbCode when upload codes are on and the invoice line's
                    // own Code otherwise. The same choice is repeated for the HOSP_CODE test and
                    // the XMBH parameter.
                    lstvIEWMATCHQry = CommonServices.Find<vIEWMATCHQry>("uspGetItemIsMatching", new string[] { "ItemCode" }, new string[] { isUpLoadCode ? lstBsItemYb[lstBsItemYb.Count - 1].YbCode : _lstUspOuInvoiceDtl[i].Code });
                    // Unmatched lines are skipped silently when IsNotMatchUpLoadForGzYb is true.
                    // Otherwise the first unmatched line ends the upload with 失败 and an on-screen
                    // message naming the item.
                    if (lstvIEWMATCHQry.Count == 0 & isNotMatchUpLoad)
                    {
                        continue;
                    }

                    if (lstvIEWMATCHQry.Count == 0)
                    {
                        FrmMessageRemind.Show(string.Format("项目{0}编码没有与医保匹配，请匹配！", _lstUspOuInvoiceDtl[i].Name));
                        EndResultOuYB();
                        return "失败";
                    }
                    // Zero-amount lines are skipped only after the match check, so an unmatched
                    // zero-amount line still ends the upload when skipping unmatched lines is off.
                    if (_lstUspOuInvoiceDtl[i].Amount == 0) {
                        continue;
                    }
                    // A row is inserted for each match whose HOSP_CODE equals the code exactly
                    // (case-sensitive Equals). Several equal matches therefore give several
                    // inserts for one invoice line, and no equal match gives no insert and no
                    // error.
                    foreach (vIEWMATCHQry item in lstvIEWMATCHQry)
                    {
                        if ((isUpLoadCode ? lstBsItemYb[lstBsItemYb.Count - 1].YbCode : _lstUspOuInvoiceDtl[i].Code).Equals(item.HOSP_CODE))
                        {
                            YbCommonDAL ybCommonDAL1 = new YbCommonDAL();
                            ybCommonDAL1.AddParameter("@JYDJH", infoUspReadInPatientQry.JYDJH);
                            ybCommonDAL1.AddParameter("@YYBH", infoUspReadInPatientQry.YYBH);
                            ybCommonDAL1.AddParameter("@GMSFHM", infoUspReadInPatientQry.GMSFHM);
                            ybCommonDAL1.AddParameter("@ZYH", infoUspReadInPatientQry.ZYH);
                            ybCommonDAL1.AddParameter("@RYRQ", infoUspReadInPatientQry.RYRQ);
                            ybCommonDAL1.AddParameter("@FYRQ", currDate);
                            ybCommonDAL1.AddParameter("@XMXH", i);
                            ybCommonDAL1.AddParameter("@XMBH", isUpLoadCode ? lstBsItemYb[lstBsItemYb.Count - 1].YbCode : _lstUspOuInvoiceDtl[i].Code);
                            ybCommonDAL1.AddParameter("@XMMC", _lstUspOuInvoiceDtl[i].Name);
                            ybCommonDAL1.AddParameter("@FLDM", _lstUspOuInvoiceDtl[i].FeeHsId);
                            ybCommonDAL1.AddParameter("@YPGG", _lstUspOuInvoiceDtl[i].Spec);
                            ybCommonDAL1.AddParameter("@YPJX", 0d);
                            ybCommonDAL1.AddParameter("@JG", _lstUspOuInvoiceDtl[i].Price);
                            ybCommonDAL1.AddParameter("@MCYL", _lstUspOuInvoiceDtl[i].Totality);
                            ybCommonDAL1.AddParameter("@JE", _lstUspOuInvoiceDtl[i].Amount);
                            // HH gives a 24-hour clock, as the inpatient path also uses.
                            ybCommonDAL1.AddParameter("@BZ1", currDate.ToString("yyyy-MM-dd HH:mm:ss"));
                            ybCommonDAL1.AddParameter("@BZ2", "");
                            ybCommonDAL1.AddParameter("@BZ3", "");
                            ybCommonDAL1.AddParameter("@DRBZ", 0);
                            ybCommonDAL1.AddParameter("@YPLY", "1");
                            ybCommonDAL1.ExecuteNonQuery("uspAddOuOuvoiceDtlNew");
                            row++;
                        }

                        continue;
                    }
                    //下一个上传项目
                }

                // row counts the lines written in the loop, so this test decides whether
                // the result fetch and the sequence record happen.
                if (row > 0)
                {
                    // GetOuChargeResult is entered on the login connection and switches to the
                    // insurer connection itself around its queries. It waits for the outpatient
                    // settlement and fills the Return fields.
                    EndResultOuYB();
                    GetOuChargeResult();
                    EndResultOuYB();
                    // Records the registration number against the patient's card number in
                    // YbPatSeqInfo after the result wait, whether or not a result arrived.
                    Model.YbPatSeqInfo info = new Model.YbPatSeqInfo();
                    info.F1 = infoUspReadInPatientQry.JYDJH;
                    info.F4 = _infoBsPatient.CardNo;
                    info.YbSeq = infoUspReadInPatientQry.JYDJH;
                    AlneDor.YBInterface.YbPatSeqInfoDAL dal = new AlneDor.YBInterface.YbPatSeqInfoDAL();
                    info.ID = dal.Create(info);
                    if (infoUspReadInPatientQry.JYDJH != string.Empty)
                    {
                        OuHosInfo outHosInfo = DBClientService.GetModelByID<OuHosInfo>(InfoOuHosInfo.ID);
                        if (outHosInfo.MedicareNo == infoUspReadInPatientQry.JYDJH)
                        {
                            outHosInfo.MedicareNo = "";
                        }
                        outHosInfo = null;
                        BsPatient bsPatient = DBClientService.GetModelByID<BsPatient>(InfoBsPatient.ID);
                        if (bsPatient.MedicareNo == infoUspReadInPatientQry.JYDJH)
                        {
                            bsPatient.MedicareNo = "";
                        }
                        bsPatient = null;
                    }

                }
                else
                {
                    //没有上传项目
                    EndResultOuYB();
                    return "成功但没有可匹配的项目";
                }

            }
            catch (Exception)
            {
                // Restores the login connection before rethrowing, so an exception does not leave
                // "YBGZ" selected for the rest of the program.
                EndResultOuYB();
                throw;
            }

            EndResultOuYB();
            return "上传住院费用成功";
        }

        /// <summary>
        /// This method and CheckOuFeeUpLoaded only switch the connection and back, and always
        /// report that nothing was uploaded.
        /// </summary>
        public override bool CheckInFeeUpLoaded()
        {
            BeginResultOuYB();
            EndResultOuYB();
            return false;
        }

        public override bool CheckOuFeeUpLoaded()
        {
            BeginResultOuYB();
            EndResultOuYB();
            return false;
        }

        /// <summary>
        /// Finds the insurer registration by the inpatient's YbRegNo, stores it in
        /// infoUspReadInPatientQry and deletes its uploaded inpatient lines. The success text needs
        /// at least one deleted row; an unknown registration and a registration with no uploaded
        /// lines both return 没有该病人的费用.
        /// </summary>
        public override string CancelUpLoadInFee()
        {
            BeginResultOuYB();
            List<uspReadInPatientQry> lstT = new List<uspReadInPatientQry>();
            lstT = CommonServices.Find<uspReadInPatientQry>("uspReadInPatientNew", new string[] { "JYDJH" }, new string[] { InfoInHosInfo.YbRegNo });
            if (lstT != null && lstT.Count > 0)
            {
                infoUspReadInPatientQry = lstT[0];
                YbCommonDAL ybCommonDAL = new YbCommonDAL();
                ybCommonDAL.AddParameter("@JYDJH", infoUspReadInPatientQry.JYDJH);
                int row = ybCommonDAL.ExecuteNonQuery("uspDeleteInInvoiceDtl");
                if (row > 0)
                {
                    EndResultOuYB();
                    return "取消费用上传成功";
                }
            }
            EndResultOuYB();
            return "没有该病人的费用";
        }
        /// <summary>
        /// Works like CancelUpLoadInFee but is keyed on the outpatient visit's MedicareNo, while
        /// still deleting through the inpatient detail procedure.
        /// </summary>
        public string CancelUpLoadMTInFee()
        {
            BeginResultOuYB();
            List<uspReadInPatientQry> lstT = new List<uspReadInPatientQry>();
            lstT = CommonServices.Find<uspReadInPatientQry>("uspReadInPatientNew", new string[] { "JYDJH" }, new string[] { InfoOuHosInfo.MedicareNo });
            if (lstT != null && lstT.Count > 0)
            {
                infoUspReadInPatientQry = lstT[0];
                YbCommonDAL ybCommonDAL = new YbCommonDAL();
                ybCommonDAL.AddParameter("@JYDJH", infoUspReadInPatientQry.JYDJH);
                int row = ybCommonDAL.ExecuteNonQuery("uspDeleteInInvoiceDtl");
                if (row > 0)
                {
                    EndResultOuYB();
                    return "取消费用上传成功";
                }
            }
            EndResultOuYB();
            return "没有该病人的费用";
        }

        /// <summary>
        /// Reports success without deleting anything.
        /// </summary>
        public override string CancelUpLoadOuFee()
        {
            BeginResultOuYB();
            EndResultOuYB();
            return "取消费用上传成功";
        }

        /// <summary>
        /// Only switches the connection and back, then returns a new empty object.
        /// </summary>
        public override object GetInChargeResult()
        {
            BeginResultOuYB();
            EndResultOuYB();
            return new object();
        }

        /// <summary>
        /// Patients with a non-blank XNo go to GetOuMTChargeResult, and the rest poll the
        /// outpatient result procedure here. Either way the method returns 成功, so callers learn the
        /// outcome from ReturnF1, ReturnF6 and ReturnF7, not from the return value.
        /// </summary>
        public override object GetOuChargeResult()
        {
            if (InfoBsPatient.XNo.Trim() != string.Empty)
            {

                GetOuMTChargeResult();

            }
            else
            {
                BeginResultOuYB();
                List<uspReadInInvoiceResultQry> lstUspReadInInvoiceResult = new List<uspReadInInvoiceResultQry>();
                lstUspReadInInvoiceResult = ServiceFind<uspReadInInvoiceResultQry>("uspReadOuOuvoiceResultNew", new string[] { "JYDJH" },
                    new string[] { infoUspReadInPatientQry.JYDJH });
                EndResultOuYB();
                // Up to 299 passes, each starting with an 800 ms sleep, so a full wait is about
                // 239 s, with a prompt every 50 passes (about every 40 s).
                for (int i = 1; i < 300; i++)
                {
                    Thread.Sleep(800);
                    // Tests the rows from the previous query and runs MZJSState for them; the loop
                    // is left only from the query at the bottom of the pass or from a declined
                    // prompt.
                    if (lstUspReadInInvoiceResult.Count > 0)
                    {
                        BeginResultOuYB();
                        YbCommonDAL ybCommonDAL = new YbCommonDAL();
                        ybCommonDAL.AddParameter("@JYDJH", infoUspReadInPatientQry.JYDJH);
                        int ii = ybCommonDAL.ExecuteNonQuery("MZJSState");
                        EndResultOuYB();
                    }
                    if (i % 50 == 0)
                    {
                        if (FrmMessageBox.ShowDialog("医保服务器还没有返回计算结果，是否继续等待?", "系统提示") == false)
                        {
                            // Declined wait: ReturnF1 becomes 0, and one more query fills ReturnF6
                            // and ReturnF7 if a row has arrived; the method still returns 成功.
                            ReturnF1 = 0d;
                            BeginResultOuYB();
                            List<uspReadInInvoiceResultQry> lstUspReadInInvoiceResult1 = new List<uspReadInInvoiceResultQry>();
                            lstUspReadInInvoiceResult1 = ServiceFind<uspReadInInvoiceResultQry>("uspReadOuOuvoiceResultNew", new string[] { "JYDJH" }, new string[] { infoUspReadInPatientQry.JYDJH });
                            EndResultOuYB();
                            if (lstUspReadInInvoiceResult1.Count > 0)
                            {                                
                                ReturnF6 = lstUspReadInInvoiceResult1[0].ZYZJE;
                                ReturnF7 = lstUspReadInInvoiceResult1[0].SBZFJE;                               
                            }
                            EndResultOuYB();
                            return "成功";
                        }                        
                    }
                    BeginResultOuYB();
                    // A fresh query runs on every pass. On a hit, MZJSState runs for this JYDJH,
                    // SBZFJE goes to both ReturnF1 and ReturnF7, and ZYZJE goes to ReturnF6.
                    lstUspReadInInvoiceResult = CommonServices.Find<uspReadInInvoiceResultQry>("uspReadOuOuvoiceResultNew",
                        new string[] { "JYDJH" }, new string[] { infoUspReadInPatientQry.JYDJH });
                    EndResultOuYB();
                    if (lstUspReadInInvoiceResult.Count > 0)
                    {
                        BeginResultOuYB();
                        YbCommonDAL ybCommonDAL = new YbCommonDAL();
                        ybCommonDAL.AddParameter("@JYDJH", infoUspReadInPatientQry.JYDJH);
                        int ii = ybCommonDAL.ExecuteNonQuery("MZJSState");
                        EndResultOuYB();
                        ReturnF1 = lstUspReadInInvoiceResult[0].SBZFJE;
                        ReturnF6 = lstUspReadInInvoiceResult[0].ZYZJE;
                        ReturnF7 = lstUspReadInInvoiceResult[0].SBZFJE;
                        return "成功";                        
                    }





                }
                // Reached after 299 passes with no result and no declined prompt; ReturnF1 keeps
                // whatever value it held before the call.
                EndResultOuYB();
            }
            return "成功";
        }

        /// <summary>
        /// Polls the same outpatient result procedure as GetOuChargeResult, but sleeps 400 ms only
        /// after a miss (about 120 s for 299 passes, a prompt about every 20 s), sets only ReturnF1
        /// and does not run MZJSState. A hit sets ReturnF1 to SBZFJE, a declined wait sets it to 0,
        /// and a timeout leaves it unchanged; the return value is 成功 in all three cases.
        /// </summary>
        public object GetOuMTChargeResult() //根据前台xNO进行判断
        {
            double SBZF = 0;
            BeginResultOuYB();
            ISqlHelper sqlHelper = DBClientService.DataRepository().SqlHelper;
                List<uspReadInInvoiceResultQry> lstUspReadInInvoiceResult = new List<uspReadInInvoiceResultQry>();
                lstUspReadInInvoiceResult = ServiceFind<uspReadInInvoiceResultQry>("uspReadOuOuvoiceResultNew", new string[] { "JYDJH" },
                    new string[] { infoUspReadInPatientQry.JYDJH });
                for (int i = 1; i < 300; i++)
                {
                    if (lstUspReadInInvoiceResult.Count > 0)
                    {
                        ReturnF1 = lstUspReadInInvoiceResult[0].SBZFJE;
                        break;
                    }
                    else
                    {
                        Thread.Sleep(400);
                        if (i % 50 == 0)
                        {
                            if (FrmMessageBox.ShowDialog("医保服务器还没有返回计算结果，是否继续等待?", "系统提示") == false)
                            {
                                ReturnF1 = 0d;
                                break;
                            }
                        }

                        lstUspReadInInvoiceResult = ServiceFind<uspReadInInvoiceResultQry>("uspReadOuOuvoiceResultNew", new string[] { "JYDJH" },
                         new string[] { infoUspReadInPatientQry.JYDJH });
                    }
                }
                EndResultOuYB();
            
            return "成功";
        }


        /// <summary>
        /// PrintTotal and the methods after it down to GetHospitalizationcompensationvalue only
        /// switch to the insurer connection and back; their arguments are not read.
        /// </summary>
        public override void PrintTotal(bool value)
        {
            BeginResultOuYB();
            EndResultOuYB();
        }

        public override void PrintClass(bool value)
        {
            BeginResultOuYB();
            EndResultOuYB();
        }

        public override object CancelInChargeResult()
        {
            BeginResultOuYB();
            EndResultOuYB();
            return new object();
        }

        public override string UpLoadSaver()
        {
            BeginResultOuYB();
            EndResultOuYB();
            return null;
        }

        public override object GetHospitalizationcompensationvalue(string regNo)
        {
            BeginResultOuYB();
            EndResultOuYB();
            return new object();
        }

        /// <summary>
        /// The out parameter gets a new record before the branch, because C# requires it to be
        /// assigned on both return paths.
        /// </summary>
        public string GetInPatientinfo(string MedicareNo, out uspReadInPatientQry infouspReadInPatientQry)
        {
            BeginResultOuYB();
            infouspReadInPatientQry = new uspReadInPatientQry();
            List<uspReadInPatientQry> lstT = new List<uspReadInPatientQry>();

            if (lstT != null && lstT.Count > 0)
            {
                infouspReadInPatientQry = lstT[0];
                EndResultOuYB();
                return "成功";
            }
            else
            {
                EndResultOuYB();
                return "失败";
            }

        }
        public string GetOuPatientinfo(string MedicareNo, out uspReadOuPatientQry infouspReadOuPatient)
        {
             BeginResultOuYB();
            infouspReadOuPatient = new uspReadOuPatientQry();
            List<uspReadOuPatientQry> lstT = new List<uspReadOuPatientQry>();
            
            if (lstT != null && lstT.Count > 0)
            {
                EndResultOuYB();
                infouspReadOuPatient = lstT[0];
                return "成功:没有该就医登记号";
            }
            else
            {
                EndResultOuYB();
                return "失败:没有该就医登记号";
            }

        }
        /// <summary>
        /// Uploads the inpatient's unsent fee lines to the insurer tables, then waits for the
        /// insurer's calculated payment and spreads it over the self-pay balance lines. The local
        /// fee lines are read first on the login connection. The insurer registration is then
        /// looked up by YbRegNo, and finding none returns before anything is sent.
        /// </summary>
        public override object UpLoadInFee(Form form)
        {
            EndResultOuYB();
            List<Model.InInvoiceDtlInfo> lstInInvoiceDtl = new InInvoiceDtlDAL().InInvoiceDtl_SelectByHospId(this.InPatientInfo.ID);
            BeginResultOuYB();
            int row = 0;
            List<uspReadInPatientQry> lstT = CommonServices.Find<uspReadInPatientQry>("uspReadInPatientNew", new string[] { "JYDJH" }, new string[] { InfoInHosInfo.YbRegNo });
            if (!(lstT.Count > 0))
            {
                EndResultOuYB();
                return "该病人已经结算或未登记，请重新登记";
            }
            infoUspReadInPatientQry = lstT[0];

            #region 检查医保是否存在已经退费项目，如果存在则必须存在相应的红字项目

            string message = string.Empty;
            try
            {
                #region 检查

                List<InInvoiceDtlInfo> lstzero = new List<InInvoiceDtlInfo>();
                List<InInvoiceDtlInfo> lstred = new List<InInvoiceDtlInfo>();
                // Each line with IsCancel "1" must have a row in lstred whose CancelId is the
                // cancelled line's ID. The first cancelled line without one ends the upload,
                // before any line is sent.
                lstzero = lstInInvoiceDtl.Find("IsCancel", "1");
                lstred = lstInInvoiceDtl.Filter("CancelId", "0");

                if (lstzero.Count > 0)
                {
                    for (int i = 0; i < lstzero.Count; i++)
                    {
                        EndResultOuYB();
                        BsItem objBsItem = new BsItem();
                        objBsItem = DBClientService.GetModelByID<BsItem>(lstzero[i].ItemId);
                        List<InInvoiceDtlInfo> lstT1 = new List<InInvoiceDtlInfo>();
                        lstT1 = lstred.Find("CancelId", lstzero[i].ID.ToString());
                        if (lstT1.Count == 0)
                        {
                            FrmMessageRemind.Show(string.Format("项目{0}已经退费，但没有产生红色冲减，请检查！", objBsItem.Name));
                            return "上传失败";
                        }
                    }

                }

                #endregion

                #endregion

                List<InInvoiceDtlInfo> lstInInvoiceDtl1 = new List<InInvoiceDtlInfo>();
                string message1 = string.Empty;
                for (int i = 0; i < lstInInvoiceDtl.Count; i++)
                {
                    EndResultOuYB();
                    // Each line is re-read by ID before the F5 test. Lines with F5 "1" and lines
                    // with ID 0 are skipped and are not counted as uploaded.
                    InInvoiceDtlInfo objInInvoiceDtlInfo = DBClientService.GetModelByID<InInvoiceDtlInfo>(lstInInvoiceDtl[i].ID);
                    if (objInInvoiceDtlInfo.F5.Trim() == "1" || lstInInvoiceDtl[i].ID == 0)
                    {
                        continue;
                    }
                    BsItem BsItem = DBClientService.GetModelByID<BsItem>(lstInInvoiceDtl[i].ItemId);
                    BsItemYbDAL bsItemYbDAL = new BsItemYbDAL();
                    List<AlneDor.Model.BsItemYb> lstBsItemYb = bsItemYbDAL.BsItemYb_SelectByItemIdAndTallyGroupId(lstInInvoiceDtl[i].ItemId, InfoTallyGroup.ID);
                    if (isUpLoadCode && lstBsItemYb.Count == 0)
                    {
                        FrmMessageRemind.Show(string.Format("项目{0}没有维护上传码，请维护再上传！", (BsItem.Name + ":" + BsItem.Code)));
                        return "门诊收费失败";
                    }
                    if (isUpLoadCode && (lstBsItemYb[lstBsItemYb.Count - 1].YbCode == null || lstBsItemYb[lstBsItemYb.Count - 1].YbCode == string.Empty))
                    {
                        FrmMessageRemind.Show(string.Format("项目{0}没有维护上传码，请维护再上传！", (BsItem.Name + ":" + BsItem.Code)));
                        return "门诊收费失败";
                    }

                    BeginResultOuYB();
                    // Looks for a row already uploaded under this JYDJH, YYBH and XMXH (the local
                    // line ID). A hit counts the line as uploaded and skips the insert, so
                    // repeating the upload does not send a line twice. Only the row count of the
                    // result is used.
                    List<BsSex> lstT1 = CommonServices.Find<BsSex>("uspGetInInvoiceDtl", new string[] { "JYDJH", "YYBH", "XMXH" }, new string[] { infoUspReadInPatientQry.JYDJH, infoUspReadInPatientQry.YYBH, objInInvoiceDtlInfo.ID.ToString() });

                    if (lstT1.Count > 0)
                    {
                        lstInInvoiceDtl1.Add(objInInvoiceDtlInfo);
                        continue;
                    }
                    List<vIEWMATCHQry> lstvIEWMATCHQry = CommonServices.Find<vIEWMATCHQry>("uspGetItemIsMatching", new string[] { "ItemCode" }, new string[] { isUpLoadCode ? lstBsItemYb[lstBsItemYb.Count - 1].YbCode : BsItem.Code });

                    // Unmatched lines are collected in message1 and skipped, so the remaining
                    // lines still upload; UpLoadOuFee instead stops unless IsNotMatchUpLoadForGzYb
                    // is set.
                    if (lstvIEWMATCHQry.Count == 0)
                    {
                        message1 += "\r\n项目没有匹配：" + BsItem.Code + "  " + BsItem.Name;
                        continue;
                    }
                    // Built before the insert so that, if the insert throws, the catch block can
                    // name the line being written.
                    message = string.Format("项目:{0} lstInInvoiceDtl.ID={1} 出错！\\r\\n \r\n JYDJH='{2}' YYBH='{3}' RYRQ='{4}'", BsItem.Name,
                                   lstInInvoiceDtl[i].ID,
                                   infoUspReadInPatientQry.JYDJH,
                                   infoUspReadInPatientQry.YYBH,
                                   infoUspReadInPatientQry.RYRQ);
                    YbCommonDAL bll = new YbCommonDAL();
                    bll.AddParameter("@JYDJH", infoUspReadInPatientQry.JYDJH);
                    bll.AddParameter("@YYBH", infoUspReadInPatientQry.YYBH);
                    bll.AddParameter("@GMSFHM", infoUspReadInPatientQry.GMSFHM);
                    bll.AddParameter("@ZYH", infoUspReadInPatientQry.ZYH);
                    bll.AddParameter("@RYRQ", infoUspReadInPatientQry.RYRQ);
                    bll.AddParameter("@FYRQ", lstInInvoiceDtl[i].RegOperTime);
                    // XMXH is the local invoice line ID, the same key the duplicate check above
                    // queries, which ties each uploaded row to its local line.
                    bll.AddParameter("@XMXH", lstInInvoiceDtl[i].ID);
                    bll.AddParameter("@XMBH", isUpLoadCode ? lstBsItemYb[lstBsItemYb.Count - 1].YbCode : BsItem.Code);
                    bll.AddParameter("@XMMC", BsItem.Name);
                    bll.AddParameter("@FLDM", lstInInvoiceDtl[i].FeeHsId);
                    bll.AddParameter("@YPGG", "");
                    bll.AddParameter("@YPJX", 10);
                    bll.AddParameter("@JG", lstInInvoiceDtl[i].PriceIn);
                    bll.AddParameter("@MCYL", lstInInvoiceDtl[i].Totality);
                    bll.AddParameter("@JE", lstInInvoiceDtl[i].Amount);
                    bll.AddParameter("@BZ1", lstInInvoiceDtl[i].OperTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    bll.AddParameter("@BZ2", "");
                    bll.AddParameter("@BZ3", "");
                    bll.AddParameter("@DRBZ", 0);
                    bll.AddParameter("@YPLY", "");
                    // row is overwritten by each insert rather than summed, so after the loop it
                    // holds the count from the last insert executed; lines skipped before the
                    // insert do not change it.
                    row = bll.ExecuteNonQuery("[uspAddInInvoiceDtlNew]");
                    if (row > 0)
                    {
                        lstInInvoiceDtl1.Add(objInInvoiceDtlInfo);
                        continue;
                    }
                }
                EndResultOuYB();
                if (message1 != String.Empty)
                {
                    FrmMessageRemind.Show(message1);
                }

                // The count includes lines found already uploaded as well as those inserted in
                // this call.
                FrmMessageRemind.Show(string.Format("上传成功：{0}条记录", lstInInvoiceDtl1.Count));
                // ReadInInvoiceResult returns SBZFJE, or 0 on a declined or timed-out wait. With
                // 0, DivideDisc leaves every self-pay line fully owed: AmountFact equals Amount
                // and DiscIn is 1.
                if (row > 0)
                {
                    this.ReturnF1 = this.ReadInInvoiceResult();
                    DivideDisc(Convert.ToDouble(this.ReturnF1));
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the operator rather than thrown, and the method returns
                // the failure text. message carries the registration fields of the last
                // line attempted.
                FrmMessageRemind.Show("  发生错误 ：" + message + ex.Message + ex.Source);
                return "上传失败";
            }
            finally
            {
                // Runs after every return inside the try, including the early 上传失败 and 门诊收费失败
                // exits, so the login connection is restored on those paths too.
                EndResultOuYB();
            }
            return "上传费用成功，请到医保端进行结算";
        }
        #endregion

        /// <summary>
        /// Splits the insurer amount over the self-pay balance lines in proportion to each line's
        /// Amount. It sets what the patient still owes in AmountFact, AmountPay and AmountSelf and
        /// stores the owed fraction in DiscIn. Lines are processed in the order that Sort on DiscIn
        /// followed by Reverse produces.
        /// </summary>
        private void DivideDisc(double amountYb)
        {
            List<uspInBalanceDtlQry> fee = GetSelfDtl(this.LstUspInBalanceDtl);
            double amount = fee.GetSum("Amount");
            double amountreal = amountYb;

            fee.Sort("DiscIn");
            fee.Reverse();
            for (int i = 0; i < fee.Count; i++)
            {
                uspInBalanceDtlQry insetfee = fee[i];
                // The share is rounded to 4 decimals. Example: Amounts 60 and 40 (sum 100) with
                // amountYb 30. The first share is 18; 30 > 18, so AmountFact is 42, DiscIn 0.7 and
                // the remainder 12. The last line takes the remainder: AmountFact 28, DiscIn 0.7.
                double amountbl = Math.Round(insetfee.Amount / amount * amountreal, 4);
                // The else branch covers the last line and any line whose share is not below what
                // remains. It deducts the remainder instead of the share, so the last line takes
                // exactly what is left after the rounded shares.
                if (amountYb > amountbl && i < (fee.Count - 1))
                    insetfee.AmountFact = insetfee.Amount - amountbl;
                else
                    insetfee.AmountFact = insetfee.Amount - amountYb;

                insetfee.AmountPay = insetfee.AmountSelf = insetfee.AmountFact;

                insetfee.DiscIn = insetfee.AmountFact / insetfee.Amount;
                amountYb -= amountbl;
            }
        }

        /// <summary>
        /// Keeps the rows with a non-zero ID in their original order; an empty input gives an empty
        /// list. Rows with ID 0 get no share in DivideDisc and are left out of the sum used for the
        /// proportions.
        /// </summary>
        private List<uspInBalanceDtlQry> GetSelfDtl(List<uspInBalanceDtlQry> lstFee)
        {
            List<uspInBalanceDtlQry> lstSelfDtl = new List<uspInBalanceDtlQry>();
            foreach (uspInBalanceDtlQry item in lstFee)
            {
                if (item.ID != 0)
                    lstSelfDtl.Add(item);
            }
            return lstSelfDtl;
        }


        #region IYbProvider 成员
        public string GetmtInPatientinfo(string INPATNO, out uspReadInPatientQry infouspReadInPatientQry) //根据前台XNo查询
        {
            BeginResultOuYB();
            infouspReadInPatientQry = new uspReadInPatientQry();
            List<uspReadInPatientQry> lstT = new List<uspReadInPatientQry>();
            
            if (lstT != null && lstT.Count > 0)
            {
                infouspReadInPatientQry = lstT[0];
                EndResultOuYB();
                return "成功";
            }
            else
            {
                EndResultOuYB();
                return "失败";
            }

        }
        /// <summary>
        /// Returns the upload success text without uploading anything.
        /// </summary>
        public object UpLoadMTInFee()
        {
            return "上传费用成功，请到医保端进行结算";
        }
        /// <summary>
        /// Ignores the request step.
        /// </summary>
        public override void SetRequestStep(ERequestStep requestStep)
        {

        }
        #endregion
    }
}
