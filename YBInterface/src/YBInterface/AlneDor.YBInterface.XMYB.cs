/*
 * Exchanges outpatient insurance transactions with an external program through two fixed text
 * files. UpLoadOuFee picks a section by RequestStep, builds key=value lines and hands them to the
 * inherited ReadWriteIMedical. ReadReplyText, registered as WhileRead, returns false while the
 * reply file is absent; once the file appears it reads it as GBK and checks the reply and success
 * flags. It then passes the reply to ReadHandler, which copies values into the patient record that
 * later steps send: card swipe fills MedicareNo for registration, registration fills Ghregno for
 * its cancellation, and charge swipe fills YBMzRegid for the charge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model.Custom;
using System.Threading;

namespace YBInterface
{
    /// <summary>
    /// 莆田医保
    /// </summary>
    public class XMYB:ReadWriteYbBase
    {
        /// <summary>
        /// Passed to the base constructor as the request and reply paths; ReadReplyText polls the
        /// reply path for the answer.
        /// </summary>
        private static readonly string _requestPath = "C:\\medicare\\hospital\\sfjk\\request.txt";
        private static readonly string _replyPath = "C:\\medicare\\hospital\\sfjk\\reply.txt";
        public XMYB():base (_requestPath,_replyPath)
        {
            // The polling check returns true only when a reply was read and accepted, and false
            // both while no reply file exists and when the reply reports failure.
            WhileRead = new Func<bool>(ReadReplyText);
        }

        /// <summary>
        /// Returns boxed false as soon as the chosen step's exchange fails, and an empty string
        /// otherwise, including when RequestStep matches none of the branches, so callers must test
        /// the returned object rather than cast it to bool.
        /// </summary>
        public override object UpLoadOuFee()
        {
            if (RequestStep == ERequestStep.mzghsk)
            {
                List<string> lstPath = new List<string>();
                lstPath.Add("request=TRUE");
                // Swipe-only request; ReadHandler stores the reply's cardno in
                // InfoOuHosInfo.MedicareNo, which the registration step below sends.
                bool result = ReadWriteIMedical("[mzghsk]", lstPath);
                if (result == false)
                    return false;
            }
            else if(RequestStep == ERequestStep.mzgh)
            {
                List<string> lstPath = new List<string>();
                lstPath.Add("request=TRUE");
                lstPath.Add("success=TRUE");
                lstPath.Add("error=");
                // MedicareNo is expected to hold the card number from the [mzghsk] reply; this
                // step's ghlsh0 reply then fills Ghregno.
                lstPath.Add("cardno=" + InfoOuHosInfo.MedicareNo);
                lstPath.Add("Yyksbm=" + DepartmentInfo.ID);
                lstPath.Add("ghksmc=" + DepartmentInfo.Name);
                lstPath.Add("ghfy00=" + InfoOuHosInfo.RegFee);
                lstPath.Add("sfyhzc=" + InfoOuHosInfo.RegTime);

                bool result = ReadWriteIMedical("[mzgh]", lstPath);
                if (result == false)
                    return false;
            }
            else if (RequestStep == ERequestStep.mzghcx)
            {
                List<string> lstPath = new List<string>();
                lstPath.Add("request=TRUE");
                lstPath.Add("cardno =" + InfoOuHosInfo.MedicareNo);
                // Ghregno, filled from the [mzgh] reply, is sent both as the registration serial
                // and as the cancellation serial.
                lstPath.Add("ghlsh0 =" + InfoOuHosInfo.Ghregno);
                lstPath.Add("cxlsh0 =" + InfoOuHosInfo.Ghregno);
                // A failed cancellation ends the step with false.
                bool result = ReadWriteIMedical("[mzghcx]", lstPath);
                if (result == false)
                    return false;
            }
            else if (RequestStep == ERequestStep.mzsfsk)
            {
                List<string> lstPath = new List<string>();
                lstPath.Add("request = TRUE");
                // The charge date comes from DBClientService.GetServerTime(); the [mzsfsk] reply
                // fills YBMzRegid, which the charge step sends as mzlsh0.
                lstPath.Add("Sfrq00=" + DBClientService.GetServerTime());
                bool result = ReadWriteIMedical("[mzsfsk]", lstPath);
                if (result == false)
                    return false;
            }
            else if (RequestStep == ERequestStep.mzsf)
            {
                List<BsUser> lstUser = UtilsLocCache.GetCache<BsUser>(t => t.IsActive, true);
                //3.传送费用明细
                List<BsItem> lstItem = UtilsLocCache.GetCache<BsItem>(t=>t.IsActive, true);
                List<BsUnit> lstUnit = UtilsLocCache.GetCache<BsUnit>(t=>t.IsActive, true);
                // Flat list of detail lines, nine per detail; with three details of which two
                // match an item it holds 18 lines and cfxms0 becomes 2.
                List<string> lstItemMessage = new List<string>();
                // Each invoice detail whose ItemId matches an active cached BsItem adds exactly
                // nine lines in a fixed order; a detail with no matching item adds nothing and is
                // left out of both the lines and the count.
                LstOuInvoiceDtl.ForEach(t =>
                    {
                        BsItem item = lstItem.FirstOrDefault(f => f.ID == t.ItemId);
                        if (item != null)
                        {
                            lstItemMessage.Add(item.MedicalCode);
                            // The flag is N when MedicalCode is null or whitespace and Y
                            // otherwise, while the code itself is still sent as it is, possibly
                            // empty.
                            lstItemMessage.Add(string.IsNullOrWhiteSpace(item.MedicalCode) ? "N" : "Y");//是否为医保药品y n

                            // Takes the first LstAssortmentSum entry with the same InvItemId; with
                            // none, an empty line keeps the position.
                            var groupsum = LstAssortmentSum.FirstOrDefault(f => f.InvItemId == t.InvItemId);

                            lstItemMessage.Add(groupsum == null ? "" : groupsum.Name);//分组名称
                            lstItemMessage.Add(item.Name);
                            lstItemMessage.Add(item.Spec);//规格

                            // The unit is found through the item's UnitDiagId; an unknown unit
                            // gives an empty line so the nine-line stride stays intact.
                            BsUnit bsUnit = lstUnit.FirstOrDefault(u => u.ID == item.UnitDiagId);
                            lstItemMessage.Add(bsUnit == null ? "" : bsUnit.Name);

                            // Quantity goes out with four decimals and the line total with two:
                            // Amount 2.5 and Totality 3 give 2.5000, 3 and 7.50.
                            lstItemMessage.Add(t.Amount.ToString("F4"));//数量
                            lstItemMessage.Add(t.Totality.ToString());//次数
                            lstItemMessage.Add((t.Amount * Convert.ToDouble(t.Totality)).ToString("F2"));

                            var doctor = lstUser.FirstOrDefault(f => f.ID == t.DoctorId);
                        }
                    });
                List<string> lstPath = new List<string>();
                lstPath.Add("request=TRUE");
                lstPath.Add("success=TRUE");
                lstPath.Add("error=");
                lstPath.Add("cardno=" + InfoOuHosInfo.MedicareNo);
                lstPath.Add("mzlsh0=" + InfoOuHosInfo.YBMzRegid);
                lstPath.Add("bqbm00=");
                // The details are built first, so the count matches the lines that add detail.
                lstPath.Add("cfxms0=" + (lstItemMessage.Count / 9));
                lstPath.Add("sfyhzc=" + InfoOuInvoice.OperTime);
                lstPath.Add("Sfrq00=");
                lstPath.Add("Bcsfcs=");
                lstPath.Add("Yyksbm=" + UserProfiles.LocationCode);//HIS系统的科室编码
                lstPath.Add("yszjhm=");
                lstPath.Add("mzlb00=" + InfoOuHosInfo.RegTypeId);
                lstPath.Add("yszjdj=");//生育证等级
                // The four bracketed section headers follow the header fields in this order, and
                // the detail lines are appended after [mzsfmx].
                lstPath.Add("[yb0000]");
                lstPath.Add("[fyb000]");
                lstPath.Add("[ybgr00]");
                lstPath.Add("[mzsfmx]");
                lstPath.AddRange(lstItemMessage);
                bool result = ReadWriteIMedical("[mzsf]", lstPath);
                if (result == false)
                    return false;
            }
            else if (RequestStep == ERequestStep.mzsfcx)
            {
                List<string> lstPath = new List<string>();
                lstPath.Add("request=TRUE");
                lstPath.Add("cardno=" + InfoOuHosInfo.MedicareNo);
                // The cancellation number is read from InfoOuInvoice.DJRegid, not from the DJRegid
                // that the [mzsf] reply writes into the patient record.
                lstPath.Add("cxdjh0=" + InfoOuInvoice.DJRegid);
                bool result = ReadWriteIMedical("[mzsfcx]", lstPath);
                if (result == false)
                    return false;
            }
            return "";
        }
        /// <summary>
        /// 读返回文本数据
        /// </summary>
        private bool ReadReplyText()
        {
            //1.如果返回结果为假，则提示请重新操作
            if (File.Exists(this.ReplyPath) == false)
            {
                //返回结果为假,弹出提示框
                if (_showMsg && FrmMessageBox.ShowDialog("正在等待读取医保信息,是否继续等待？", "系统提示") == false)
                {
                    //修改等待状态为假，终止策略
                    this._waitRead = false;
                }
                // Cleared after the first check, so the wait prompt appears on at most one poll;
                // later polls without a reply file just return false while _showMsg stays false.
                this._showMsg = false;
                return false;
            }

            bool isSuccess = true;
            //清空反馈数据
            this._waitRead = false;
            // Once the file exists, waiting is switched off and the thread then blocks three
            // seconds before opening the reply, on every poll that finds the file.
            Thread.Sleep(3000);
            //2.按行读取数据
            using (StreamReader reader = new StreamReader(this.ReplyPath, Encoding.GetEncoding("GBK")))
            {
                string txt = reader.ReadToEnd();
                // Lines are split on CRLF only: index 1 must be REPLY=TRUE, index 2 holds the
                // SUCCESS flag, and values start at index 3, where ReadValue begins. A reply with
                // bare LF line ends stays one element and takes the failure branch.
                _txtVlue = System.Text.RegularExpressions.Regex.Split(txt, "\r\n");
                //拆分数据
                if (_txtVlue != null && _txtVlue.Length > 2
                    && _txtVlue[1].ToUpper() == "REPLY=TRUE")
                {
                    if (_txtVlue[2].ToUpper() == "SUCCESS=FALSE")
                    {
                        isSuccess = false;
                        //读数据不成功哦
                        FrmMessageRemind.Show(ReadValue("error"));
                    }
                    else
                    {
                        //处理返回值
                        isSuccess = ReadHandler(this.InfoOuHosInfo);
                    }
                }
                else
                {
                    isSuccess = false;
                    FrmMessageRemind.Show("医保信息返回失败！");
                }
            }
            return isSuccess;
        }
        /// <summary>
        ///  处理返回值
        /// </summary>
        /// <param name="CurrentPatient"></param>
        /// <returns></returns>
        private bool ReadHandler(uspHisOuPatientQry CurrentPatient)
        {
            bool isSuccess = true;
            // The cases are the section headers passed to ReadWriteIMedical; a header not listed
            // leaves the result true. Values go straight into CurrentPatient, which ReadReplyText
            // passes as InfoOuHosInfo.
            switch (_title)
            {
                ///挂号刷卡
                case "[mzghsk]":
                    // A missing valid0 reads as empty and so counts as invalid, and the bnghyy
                    // reason shown may then be empty as well.
                    if (ReadValue("valid0").ToUpper() == "TRUE")
                    {
                        CurrentPatient.MedicareNo = ReadValue("cardno");//医疗证号

                    }
                    else
                    {
                        isSuccess = false;
                        FrmMessageRemind.Show(ReadValue("bnghyy"));
                    }
                    break;
                //普通门诊挂号
                case "[mzgh]":
                    if (ReadValue("valid0").ToUpper() == "TRUE")
                    {
                        CurrentPatient.Ghregno = ReadValue("ghlsh0"); //挂号流水号
                    }
                    else
                    {
                        isSuccess = false;
                        FrmMessageRemind.Show(ReadValue("bnghyy"));
                    }
                    break;
                //普通门诊挂号撤销
                case "[mzghcx]":
                    // Cancellations and the remaining listed sections accept the reply without
                    // reading any value.
                    break;
                //普通门诊收费刷卡验证
                case "[mzsfsk]":
                    // Stored without a validity check; a missing mzlsh0 leaves YBMzRegid empty.
                    CurrentPatient.YBMzRegid = ReadValue("mzlsh0");//门诊流水号
                    break;
                //普通门诊收费
                case "[mzsf]":
                    CurrentPatient.DJRegid = ReadValue("djlsh0"); //结算单据流水号

                    double medicalAmount = 0;
                    // TryParse leaves medicalAmount at 0 when zhzfe0 is missing or not numeric, so
                    // the step still succeeds with a zero amount.
                    double.TryParse(ReadValue("zhzfe0"), out medicalAmount);
                    CurrentPatient.MedicalAmount = medicalAmount;
                    break;
                //普通门诊收费撤销
                case "[mzsfcx]":
                    break;
                //特殊病门诊收费刷卡验证
                case "[mztssfsk]":
                    break;
                //门诊明细项目 
                case "[mzmxxz]":
                    break;
                //产前检查及分娩刷卡验证
                case "[mzcxzsfsk]":
                    break;
                //产前检查及分娩收费 
                case "[mzcxzsf]":
                    break;
                //产前检查及分娩收费撤销
                case "[mzcxzsfcx]":
                    break;
            }
            return isSuccess;
        }
        private string ReadValue(string value)
        {
            // Scans from index 3 and takes the first line containing the key anywhere in its text,
            // not only as the name before '='.
            for (int i = 3; i < _txtVlue.Length; i++)
            {
                if (_txtVlue[i].Contains(value))
                {
                    // Empty parts are dropped, so error= gives one part and is skipped, and a
                    // value that itself contains '=' gives three parts and is skipped too.
                    // Example: cardno=123 returns 123; with no usable line the result is an empty
                    // string.
                    string[] readValue = _txtVlue[i].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    if (readValue.Length == 2)
                    {
                        return readValue[1];
                    }
                }
            }
            return string.Empty;
        }

        protected override bool ReadedHandle(uspHisOuPatientQry CurrentPatient)
        {
            // Always reports success; this class handles replies in ReadReplyText and ReadHandler.
            return true;
        }
    }
}
