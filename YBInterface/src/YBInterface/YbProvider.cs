/*
 * Defines the abstract base for insurance adapters and a subclass that talks to an outside program
 * through text files. YbProvider holds the tally group, patient, registration and invoice context
 * that callers set before calling an operation, and declares each operation as abstract. Its
 * LstUspInBalanceDtl setter filters inpatient detail rows on assignment, netting cancelled rows
 * against their negative reversals. ReadWriteYbBase writes a request file, polls for a reply
 * through the WhileRead delegate, and hands each reply line to the subclass's ReadedHandle, which
 * can use ReadNode. It also gives every remaining operation a default that does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Client.Base;

using AlneDor.Model;
using AlneDor.Model.Custom;

namespace YBInterface
{
    /// <summary>
    /// 医保操作基类
    /// </summary>
    public abstract class  YbProvider
    {
        /// <summary>
        /// Context fields shared with subclasses. Each stays null until the caller or the factory
        /// assigns it through the matching property.
        /// </summary>
        protected BsTallyGroup _infoTallyGroup;
        protected BsTallyType _infoTallyType;
        protected OuHosInfo _hosInfoInfo;
        protected BsPatType _infoPatType;
        protected OuInvoice _infoOuInvoice;
        protected Model.YbPatSeqInfo _ybPatSeqInfo;
        protected BsPatient _infoBsPatient;
        protected uspInHosInfoQry _infoInHosInfo;
        protected HisInPatientQry _inPatientInfo;
        protected uspHisOuPatientQry _infoOuHosInfo;

        #region abstract

        public abstract string InHosInfoCheckIn();
        public abstract string CancelInHosInfoCheckIn(string reason);
        public abstract object UpLoadInFee(System.Windows.Forms.Form form);
        public abstract object UpLoadOuFee();
        public abstract bool CheckInFeeUpLoaded();
        public abstract bool CheckOuFeeUpLoaded();
        public abstract string CancelUpLoadInFee();
        public abstract string IsYBCheck();
        public abstract string CancelUpLoadOuFee();
        public abstract object GetInChargeResult();
        public abstract object GetOuChargeResult();
        public abstract string GetRemainAmount();
        public abstract string GetInInvoiceDtl();
        public abstract void GetInvoiceDtlYbJ(int isOut);
        public abstract object CancelRegister();
        public abstract string YbItemLoad(string loadType);
        public abstract string DLoadItem(List<BsItem> lstItem);
        public abstract string DLoadItemCancel(List<BsItem> lstItem);
        public abstract object GetInChargeResultBegin();
        public abstract string InHosInfoCheckInOut();
        public abstract string CancelInChargeDtl(int LsOut, string OutRegNo);
        public abstract string InitEnd(int isJm);
        public abstract string FeeDtlSearch(string RegNoYb);
        public abstract string YbouIn();
        public abstract string InitBegin(int isJm);
        public abstract string PrintYB();
        public abstract string GetBalanceInvoiceYbJ();
        public abstract string CancelYbUpDtl();
        public abstract string MzApply();
        public abstract string OutHosInfoCheckIn(bool IsUpdate);
        public abstract string MidOutHosInfoCheckIn(bool IsUpdate);
        public abstract string OuHosInfoCheckIn();
        public abstract object UpLoadOuFeeMZ();
        public abstract string OutHosInfoCheckOuMZ();
        public abstract object OutHosInfoCheckOuMZJS();
        public abstract string CancelOuHosInfoCheckIn();
        public abstract object CancelUpLoadOuFeeMZ();
        public abstract string CancelOutHosInfoCheckOuMZ();
        public abstract object CancelOutHosInfoCheckOuMZJS();
        public abstract object OutHosInfoCheckOuMZJJ();
        public abstract void SetRequestStep(ERequestStep requestStep);
        public abstract void PrintTotal(bool value);
        public abstract void PrintTotalBD(bool value);
        public abstract void PrintClass(bool value);
        public abstract object CancelInChargeResult();
        public abstract string UpLoadSaver();
        public abstract object GetHospitalizationcompensationvalue(string regNo);

        #endregion

        #region property

        /// <summary>
        /// The first three lists start null and are only set through their properties. The two
        /// "Being" lists start as empty lists.
        /// </summary>
        protected List<uspOuInvoiceDtlQry> _lstUspOuInvoiceDtl;
        protected List<uspInBalanceDtlQry> _lstUspInBalanceDtl;
        protected List<uspInBalanceDtlQry> lstInInvoiceDtlNotUp;
        protected List<uspOuInvoiceDtlQry> _lstUspOuInvoiceDtlBeing =  new List<uspOuInvoiceDtlQry>();
        protected List<uspInBalanceDtlQry> _lstUspInBalanceDtlBeing =  new List<uspInBalanceDtlQry>();

        /// <summary>
        /// YbFactory.Create(tallyTypeId, upLoadType) assigns this right after it creates the
        /// adapter. The ward-based Create does not. The LstUspInBalanceDtl setter reads F3 from
        /// this value, so it must be set before that setter is used.
        /// </summary>
        public BsTallyGroup InfoTallyGroup
        {
            get { return _infoTallyGroup; }
            set { _infoTallyGroup = value; }
        }

        public BsTallyType InfoTallyType
        {
            get { return _infoTallyType; }
            set { _infoTallyType = value; }
        }

        public OuHosInfo HosInfoInfo
        {
            get { return _hosInfoInfo; }
            set { _hosInfoInfo = value; }
        }

        public BsPatType InfoPatType
        {
            get { return _infoPatType; }
            set { _infoPatType = value; }
        }

        public OuInvoice InfoOuInvoice
        {
            get { return _infoOuInvoice; }
            set { _infoOuInvoice = value; }
        }

        public Model.YbPatSeqInfo YbPatSeqInfo
        {
            get { return _ybPatSeqInfo; }
            set { _ybPatSeqInfo = value; }
        }

        public string MzRegNo
        {
            get { return _mzRegNo; }
            set { _mzRegNo = value; }
        }

        public string HospNo
        {
            get { return _hospNo; }
            set { _hospNo = value; }
        }

        public string RegNo
        {
            get { return regNo; }
            set { regNo = value; }
        }

        /// <summary>
        /// YbFactory.Create stores the upload type here as its decimal text, for example "2" for a
        /// type-2 upload.
        /// </summary>
        public string RegType
        {
            get { return regType; }
            set { regType = value; }
        }

        public BsPatient InfoBsPatient
        {
            get { return _infoBsPatient; }
            set { _infoBsPatient = value; }
        }

        public uspInHosInfoQry InfoInHosInfo
        {
            get { return _infoInHosInfo; }
            set { _infoInHosInfo = value; }
        }

        public HisInPatientQry InPatientInfo
        {
            get { return _inPatientInfo; }
            set { _inPatientInfo = value; }
        }

        public uspHisOuPatientQry InfoOuHosInfo
        {
            get { return _infoOuHosInfo; }
            set { _infoOuHosInfo = value; }
        }

        public List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl
        {
            get { return _lstUspOuInvoiceDtl; }
            set { _lstUspOuInvoiceDtl = value; }
        }

        /// <summary>
        /// Assigning this property does not store the list as given unless the group's F3 is
        /// exactly "ZQYB". Otherwise it builds a new list from the rows. The comparison is exact,
        /// with no trimming, so " ZQYB" takes the filtering branch.
        /// </summary>
        public List<uspInBalanceDtlQry> LstUspInBalanceDtl
        {
            get { return _lstUspInBalanceDtl; }
            set
            {
                // A group whose F3 is "ZQYB" gets the list unchanged, with no netting or dropping.
                // The same list instance is then held by the property.
                if (_infoTallyGroup.F3 == "ZQYB")
                {
                    _lstUspInBalanceDtl = value;
                }
                else
                {

                    // The filtering branch enumerates value, so value must not be null here. Each
                    // assignment starts from an empty list and does not add to earlier contents.
                    _lstUspInBalanceDtl = new List<uspInBalanceDtlQry>();
                    foreach (var item in value)
                    {
                        #region 上次实收金额为0的
                        // Rows with LsPerform equal to 2 are left out before any cancel handling.
                        // This also covers a cancelled row with that flag.
                        if (item.LsPerform == 2)
                        {
                            continue;
                        }
                        #endregion

                        #region 如果是被撤销的,判断撤销的，是否存在-，存在，则把此条数据变为正数，不存在则清除出此次上传的集合
                        if (item.IsCancel)
                        {
                            // Gets the rows that Find returns for CancelId equal to this row's ID.
                            // Only the negative ones among them are netted.
                            var lstItem = value.Find("CancelId", item.ID.ToString());
                            List<uspInBalanceDtlQry> lstNegative = new List<uspInBalanceDtlQry>();
                            foreach (var temp in lstItem)
                            {
                                if (temp.Amount < 0)
                                {
                                    lstNegative.Add(temp);
                                }
                            }

                            // Worked case: a cancelled row with Amount 100 and one reversal with
                            // Amount -30 gives 70, which is not zero, so a row with Amount 70 is
                            // added. A full reversal of -100 gives 0, and the row is dropped.
                            if (lstNegative.GetSum("Amount") + item.Amount != 0)
                            {
                                uspInBalanceDtlQry infoTemp = new uspInBalanceDtlQry();
                                infoTemp = item.ConvertTo<uspInBalanceDtlQry>();
                                // Each amount field is netted the same way: the row's value plus
                                // the sum of that field over the negative rows.
                                infoTemp.Amount = item.Amount + lstNegative.GetSum("Amount");
                                infoTemp.AmountFact = item.AmountFact + lstNegative.GetSum("AmountFact");
                                infoTemp.AmountPay = item.AmountPay + lstNegative.GetSum("AmountPay");
                                infoTemp.AmountSelf = item.AmountSelf + lstNegative.GetSum("AmountSelf");
                                infoTemp.AmountTally = item.AmountTally + lstNegative.GetSum("AmountTally");
                                infoTemp.Totality = item.Totality + lstNegative.GetSum("Totality");
                                // The netted row is stored with IsCancel false, so later code
                                // treats it as an ordinary row and not as a cancelled one.
                                infoTemp.IsCancel = false;
                                _lstUspInBalanceDtl.Add(infoTemp);
                            }

                            // A cancelled row is never added as it stands. Either its netted
                            // replacement was added above or nothing was added.
                            continue;
                        }
                        #endregion

                        // Negative reversal rows of a cancelled row are already netted into it above.
                        if (item.Amount < 0 && value.Find("ID", Convert.ToString(item.GetPropertyValue("CancelId"))).Any(t => t.IsCancel && t.LsPerform != 2))
                        {
                            // Example: a row with ID 7 is cancelled, and a reversal row has
                            // CancelId 7 and Amount -30. The reversal is skipped here because its
                            // -30 is already inside the netted row. If the row with ID 7 has
                            // LsPerform 2, this check fails and the reversal stays in the list.
                            continue;
                        }
                        // Other rows reach this line and stay in the list.
                        _lstUspInBalanceDtl.Add(item);
                    }
                }
            }
        }

        public List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtlBeing
        {
            get { return _lstUspOuInvoiceDtlBeing; }
            set { _lstUspOuInvoiceDtlBeing = value; }
        }

        public List<uspInBalanceDtlQry> LstInInvoiceDtlNotUp
        {
            get { return lstInInvoiceDtlNotUp; }
            set { lstInInvoiceDtlNotUp = value; }
        }

        /// <summary>
        /// 出院有病案费，医保不收病案费的，根据此值判断是否需要抹零
        /// </summary>
        public BsDepartment DepartmentInfo { get; set; }

        public string IllCode
        {
            get { return _illCode; }
            set { _illCode = value; }
        }

        public string IllName
        {
            get { return _illName; }
            set { _illName = value; }
        }

        public bool IsEverday
        {
            get { return _isEverday; }
            set { _isEverday = value; }
        }

        public bool IsBalanceUp
        {
            get { return _isBalanceUp; }
            set { _isBalanceUp = value; }
        }
        public bool IsCalcul
        {
            get { return _isCalcul; }
            set { _isCalcul = value; }
        }
        /// <summary>
        /// Auto-properties with no initial value, so they stay null until assigned.
        /// </summary>
        public List<OuInvoiceDtl> LstOuInvoiceDtl { get; set; }
        public List<uspOuInvoiceInvItemGoupSumQry> LstAssortmentSum { get; set; }
        /// <summary>
        /// Public field, not a property. It starts false.
        /// </summary>
        public bool IsZDJS = false;

        /// <summary>
        /// 是否取消结算
        /// </summary>
        public bool IsCancelBalance { get; set; }

        #endregion

        #region field

        /// <summary>
        /// String state starts as empty strings, not null, so readers can call string methods on it
        /// without a null check.
        /// </summary>
        protected string _mzRegNo = string.Empty;
        protected string _hospNo = string.Empty;
        protected string regNo = string.Empty;
        protected string regType = string.Empty;

        protected string _illCode = string.Empty;
        protected string _illName = string.Empty;
        protected bool _isEverday = false;
        /// <summary>
        /// Balance upload is on by default. The other two flags start off.
        /// </summary>
        protected bool _isBalanceUp = true;
        protected bool _isCalcul = false;

        #endregion

        #region Service

        /// <summary>
        /// Forwards to CommonServices.Find. The names in paras and the values in values are matched
        /// by position, so the two arrays must have the same length and order.
        /// </summary>
        protected List<T> ServiceFind<T>(string procName, string[] paras, string[] values) where T : class, new()
        {
            return CommonServices.Find<T>(procName, paras, values);
        }

        /// <summary>
        /// Runs the stored procedure uspReadInInvoiceResultNew with one parameter, JYDJH, bound to
        /// param.
        /// </summary>
        protected List<uspReadInInvoiceResultQry> GetUspReadInInvoiceResultNew(string param)
        {
            return this.ServiceFind<uspReadInInvoiceResultQry>("uspReadInInvoiceResultNew",
                new string[] { "JYDJH"},
                new string[]{param});
        }


        #endregion

        #region 退费
        /// <summary>
        /// ReturnF1 to ReturnF7 are untyped slots that start null. Code that reads them must cast
        /// them to whatever type the writer stored.
        /// </summary>
        private object returnF1;

        public object ReturnF1
        {
            get { return returnF1; }
            set { returnF1 = value; }
        }
        private object returnF2;

        public object ReturnF2
        {
            get { return returnF2; }
            set { returnF2 = value; }
        }
        private object returnF3;

        public object ReturnF3
        {
            get { return returnF3; }
            set { returnF3 = value; }
        }
        private object returnF4;

        public object ReturnF4
        {
            get { return returnF4; }
            set { returnF4 = value; }
        }
        private object returnF5;

        public object ReturnF5
        {
            get { return returnF5; }
            set { returnF5 = value; }
        }
        private object returnF6;

        public object ReturnF6
        {
            get { return returnF6; }
            set { returnF6 = value; }
        }
        private object returnF7;

        public object ReturnF7
        {
            get { return returnF7; }
            set { returnF7 = value; }
        }
        #endregion

        #region 退费中间时间
        /// <summary>
        /// The value is stored as a string, and nothing here parses or checks its format.
        /// </summary>
        private string _midOutTime;
        public string MidOutTime
        {
            get { return _midOutTime; }
            set { _midOutTime = value; }
        }
        #endregion

        #region 过滤串医保上传用
        /// <summary>
        /// A filter string kept for uploads. This class only stores it and never reads it.
        /// </summary>
        private string _filterStr;

        public string FilterStrYBUp
        {
            get { return _filterStr; }
            set { _filterStr = value; }
        }
        #endregion
    }


    public abstract class ReadWriteYbBase : YbProvider
    {
        /// <summary>
        /// Request and reply state shared by the methods below. _title is the first line written to
        /// the request, and _strLine is the reply line that ReadNode reads.
        /// </summary>
        protected string _title = string.Empty;
        protected string _strLine = string.Empty;
        /// <summary>
        /// 表示是否需要等待医保的回复读取
        /// </summary>
        protected bool _waitRead = true;
        /// <summary>
        /// _showMsg lets the wait prompt appear at most once per request. isOk carries the outcome
        /// between WruteIMedical, the polling loop and the caller.
        /// </summary>
        protected bool _showMsg = true;
        protected bool isOk = true;
        /// <summary>
        /// Set to null here and not written anywhere in this class.
        /// </summary>
        protected string[] _txtVlue = null;
        /// <summary>
        /// Only stores the two file paths. Subclasses must also assign WhileRead before
        /// ReadWriteIMedical runs, or the polling loop has nothing to call.
        /// </summary>
        public ReadWriteYbBase(string requestPath, string replyPath)
        {
            RequestPath = requestPath;
            ReplyPath = replyPath;
        }
        /// <summary>
        /// 删除TXT文件
        /// </summary>
        protected void DeleteFile(string filePath)
        {
            // The existence check means a missing file is not an error, so this can run before any
            // request or reply exists.
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }
        }

        /// <summary>
        /// 记录申请类型,在启动守候的时候区分
        /// </summary>
        /// <param name="requestStep"></param>
        public override void SetRequestStep(ERequestStep requestStep)
        {
            // Only records the step for subclasses to read through RequestStep. It sends nothing.
            RequestStep = requestStep;
        }

        /// <summary>
        /// 写入读取验证
        /// </summary>
        /// <param name="title">主题名字，用于判断文件是否合法</param>
        /// <param name="wruteContent">内容</param>
        /// <returns></returns>
        protected bool ReadWriteIMedical(string title, List<string> wruteContent)
        {
            // A blank title or an empty content list returns false before any file is touched.
            if (string.IsNullOrWhiteSpace(title) || wruteContent == null || wruteContent.Count == 0)
                return false;
            // Resets the per-request flags, so a prompt refusal or failure from an earlier call
            // does not carry over.
            _title = title;
            _waitRead = true;
            _showMsg = true;
            // The caller's list is changed in place, because the title is inserted as its first
            // entry.
            wruteContent.Insert(0, _title);
            isOk = true;
            // Removes any old reply before writing, so the poll cannot pick up the answer to an
            // earlier request.
            DeleteFile(ReplyPath);
            WruteIMedical(wruteContent);
            // Here isOk can only be false from WruteIMedical's missing-folder path. In that case
            // nothing was written and there is no poll.
            if (!isOk)
            {
                return false;
            }
            // Loops until WhileRead returns true or a failed poll leaves _waitRead false. While
            // _waitRead stays true, a failed poll is simply retried.
            while (true)
            {
                
                if (!WhileRead())
                {
                    // A failed poll marks the result false. If a later poll succeeds, isOk is set
                    // back to true.
                    isOk = false;
                    if (!_waitRead)
                    {
                        break;
                    }

                }
                else
                {
                    isOk = true;
                    break;
                }
            }
            // The request file is deleted after the loop, whether the exchange succeeded or not.
            // The reply file is left in place.
            DeleteFile(RequestPath);
            return isOk;
        }

        /// <summary>
        /// 写入/发送到医保中心
        /// </summary>
        /// <param name="wruteContent"></param>
        protected void WruteIMedical(List<string> wruteContent)
        {
            // When the folder is missing, nothing is written and isOk is set to false. The
            // caller then returns false without polling for a reply.
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(RequestPath))))
            {
                FrmMessageRemind.Show(@"请求文件路径不存在！");
                isOk = false;
                return;
            }
            // Passing false to StreamWriter overwrites any earlier request. Each entry goes on its
            // own line, with the title first.
            using (System.IO.StreamWriter objWriter = new System.IO.StreamWriter(RequestPath,false))
            {
                foreach (string content in wruteContent)
                {
                    objWriter.WriteLine(content);
                }
            }
        }

        /// <summary>
        /// 读取医保返回TXT文件
        /// </summary>
        /// <param name="CurrentPatient"></param>
        protected bool ReadIMedical(uspHisOuPatientQry CurrentPatient)
        {
            OuHosInfo model = DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);
            if (!System.IO.File.Exists(ReplyPath))
            {
                
                // The prompt appears only on the first poll that finds no reply, because _showMsg
                // is cleared just after. A false answer sets _waitRead false, which ends the loop
                // in ReadWriteIMedical.
                if(_showMsg && FrmMessageBox.ShowDialog("正在等待读取医保信息,是否继续等待？","系统提示") == false)
                {
                    _waitRead = false;
                }
                _showMsg = false;
                // A missing reply returns false right away, with no delay before the next poll.
                return false;
            }
            bool isok = true;
            // Once the reply file exists, this blocks the calling thread for 3 seconds before the
            // file is opened.
            System.Threading.Thread.Sleep(3000);
            using (System.IO.FileStream fs = new System.IO.FileStream(ReplyPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                // The reply is decoded as GBK.
                using (System.IO.StreamReader objReader = new System.IO.StreamReader(ReplyPath, Encoding.GetEncoding("GBK")))
                {
                    string strValue = objReader.ReadToEnd();
                    // Lines are split only on "\r\n". A reply that uses bare "\n" comes out as one
                    // element and fails the count check. For example, "T\r\nreply=TRUE\r\n" splits
                    // into three elements, the last one empty.
                    string[] txtVlue = System.Text.RegularExpressions.Regex.Split(strValue,"\r\n");
                    int count = txtVlue.Count();
                    // The second line must be exactly "reply=TRUE". Any other reply ends the wait
                    // and returns false without calling ReadedHandle.
                    if (count > 1 && txtVlue[1] == "reply=TRUE")
                    {

                        int i = 0;
                        // _strLine is set to each line before ReadedHandle runs. A handler failure
                        // ends the wait and the method returns false.
                        while (i < count)
                        {
                            // ReadedHandle sees every element in order, including the first line
                            // and the empty element after a final line break, so handlers must
                            // accept lines that do not match them.
                            _strLine = txtVlue[i];
                            if (!ReadedHandle(CurrentPatient))
                            {
                                isok = false;
                                _waitRead = false;
                                break;
                            }
                            i++;
                        }
                        // The result is true only if every line passed ReadedHandle. The first
                        // failure stops the loop and ends the wait.
                        return isok;
                    }
                    isok = false;
                    _waitRead = false;
                }
            }
            return isok;
        }

        /// <summary>
        /// 读取TXT文件，重写此方法
        /// </summary>
        /// <param name="CurrentPatient"></param>
        /// <returns></returns>
        protected abstract bool ReadedHandle(uspHisOuPatientQry CurrentPatient);

        /// <summary>
        /// 通过包含节点名的一行读取节点名的值
        /// </summary>
        /// <param name="node">节点名</param>
        /// <returns></returns>
        protected string ReadNode(string node)
        {

            // The match is by substring anywhere in the line. For example, node "ID" also matches
            // "PatID=5" and returns "5", so node names should not be contained in other keys.
            if (_strLine.Contains(node))
            {
                string[] txtVlue = _strLine.Split(new char[] { '=' });
                // Only a line with exactly one '=' gives a value. "amount=12.5" gives "12.5",
                // while "a=b=c" or a line with no '=' gives an empty string.
                if (txtVlue.Count() == 2)
                {
                    return txtVlue[1];
                }
            }
            return string.Empty;
        }

        protected string RequestPath { get; set; }
        protected string ReplyPath { get; set; }
        protected ERequestStep RequestStep { get; set; }

        /// <summary>
        /// Called once on each pass of the ReadWriteIMedical loop. Returning true ends the wait
        /// with success, and returning false retries unless _waitRead has been cleared.
        /// </summary>
        protected Func<bool> WhileRead { get; set; }
        #region 子类没有实现的全部在基类中实现
        /// <summary>
        /// 医保身份认定URS
        /// </summary>
        /// <returns>not null == success</returns>
        public override string InHosInfoCheckIn()
        {
            // This and the other defaults below do no work and return an empty string, "" or an
            // empty-string object. Subclasses override only the operations their interface
            // supports.
            return string.Empty;
        }

        /// <summary>
        /// 取消医保身份认定
        /// </summary>
        /// <param name="reason">原因</param>
        /// <returns>not null == success</returns>
        public override string CancelInHosInfoCheckIn(string reason)
        {
            return string.Empty;
        }

        /// <summary>
        /// 医保结算(出院)
        /// </summary>
        /// <returns></returns>
        public override object UpLoadInFee(System.Windows.Forms.Form form)
        {
            return string.Empty;
        }

        /// <summary>
        /// 医保结算(门诊处方)
        /// </summary>
        /// <returns></returns>
        public override object UpLoadOuFee()
        {
            return string.Empty;
        }

        /// <summary>
        /// 检查入院费用完成上传
        /// </summary>
        /// <returns></returns>
        public override bool CheckInFeeUpLoaded()
        {
            // The two upload checks default to true, so a subclass that does not override them
            // reports fees as already uploaded.
            return true;
        }

        /// <summary>
        /// 检查门诊费用完成上传
        /// </summary>
        /// <returns></returns>
        public override bool CheckOuFeeUpLoaded()
        {
            return true;
        }

        /// <summary>
        /// 撤销住院结算
        /// </summary>
        /// <returns></returns>
        public override string CancelUpLoadInFee()
        {
            return string.Empty;
        }

        /// <summary>
        /// 所外判断
        /// </summary>
        /// <returns></returns>
        public override string IsYBCheck()
        {
            return string.Empty;
        }

        /// <summary>
        /// 撤销门诊结算
        /// </summary>
        /// <returns></returns>
        public override string CancelUpLoadOuFee()
        {
            return string.Empty;
        }

        /// <summary>
        /// 读取医保结算相关数据
        /// </summary>
        /// <returns></returns>
        public override object GetInChargeResult()
        {
            return string.Empty;
        }

        /// <summary>
        /// 读取门诊医保结算相关数据
        /// </summary>
        /// <returns></returns>
        public override object GetOuChargeResult()
        {
            return string.Empty;
        }

        /// <summary>
        /// 读取账户余额
        /// </summary>
        /// <returns></returns>
        public override string GetRemainAmount()
        {
            return string.Empty;
        }

        /// <summary>
        /// 医保轧帐
        /// </summary>
        /// <returns></returns>
        public override string GetInInvoiceDtl()
        {
            return string.Empty;
        }

        /// <summary>
        /// No-op default. Since it returns nothing, callers cannot tell that nothing ran.
        /// </summary>
        public override void GetInvoiceDtlYbJ(int isOut)
        {
        }

        /// <summary>
        /// 登记撤销
        /// </summary>
        /// <returns></returns>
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

        /// <summary>
        /// 开始门诊结算
        /// </summary>
        /// <returns></returns>
        public override object GetInChargeResultBegin()
        {
            return string.Empty;
        }

        public override string InHosInfoCheckInOut()
        {
            return string.Empty;
        }

        /// <summary>
        /// 住院病人出院登记传入病人相关信息
        /// </summary>
        /// <returns></returns>
        public override object UpLoadOuFeeMZ()
        {
            return string.Empty;
        }

        public override string OutHosInfoCheckOuMZ()
        {
            return string.Empty;
        }
        public override object OutHosInfoCheckOuMZJS()
        {
            return string.Empty;
        }

        public override string CancelOuHosInfoCheckIn()
        {
            return string.Empty;
        }

        public override object CancelUpLoadOuFeeMZ()
        {
            return string.Empty;
        }

        public override string CancelOutHosInfoCheckOuMZ()
        {
            return string.Empty;
        }

        public override object CancelOutHosInfoCheckOuMZJS()
        {
            return string.Empty;
        }

        public override object OutHosInfoCheckOuMZJJ()
        {
            return string.Empty;
        }

        /// <summary>
        /// 子层根据void参数设置小票是否打印全部
        /// </summary>
        /// <param name="value"></param>
        public override void PrintTotal(bool value)
        {

        }

        /// <summary>
        /// 子层根据void参数设置小票是否打印报销全部
        /// </summary>
        /// <param name="value"></param>
        public override void PrintTotalBD(bool value)
        {

        }

        /// <summary>
        /// 子层根据void参数设置小票是否打印分类
        /// </summary>
        /// <param name="value"></param>
        public override void PrintClass(bool value)
        {

        }

        /// <summary>
        /// 撤销结算
        /// </summary>
        /// <returns></returns>
        public override object CancelInChargeResult()
        {
            return string.Empty;
        }

        /// <summary>
        /// 上传凭证
        /// </summary>
        /// <returns>成功返回催入唯一标识</returns>
        public override string UpLoadSaver()
        {
            return string.Empty;
        }

        public override object GetHospitalizationcompensationvalue(string regNo)
        {
            return string.Empty;
        }

        /// <summary>
        /// 撤销门诊明细
        /// </summary>
        /// <param name="LsOut">是否有出院结算(0不是,1没有撤销出院结算,2存在出院结算)</param>
        /// <param name="OutRegNo">出院登记唯一标识</param>
        /// <returns></returns>
        public override string CancelInChargeDtl(int LsOut, string OutRegNo)
        {
            // The result "" is the same as string.Empty, so this reads the same as the other
            // string defaults.
            return "";
        }

        /// <summary>
        /// 撤销上传明细
        /// </summary>
        /// <returns></returns>
        public override string CancelYbUpDtl()
        {
            return "";
        }

        /// <summary>
        /// 体检费用上传申请
        /// </summary>
        /// <returns></returns>
        public override string MzApply()
        {
            return "";
        }

        /// <summary>
        /// 获取账目调整
        /// </summary>
        /// <returns>Result</returns>
        public override string GetBalanceInvoiceYbJ()
        {
            return "";
        }

        /// <summary>
        /// 医保信息登记进行身份认定
        /// </summary>
        /// <returns></returns>
        public override string OutHosInfoCheckIn(bool IsUpdate)
        {
            return "";
        }

        public override string MidOutHosInfoCheckIn(bool IsUpdate)
        {
            return "";
        }

        /// <summary>
        /// 打印医保小票
        /// </summary>
        /// <returns></returns>
        public override string PrintYB()
        {
            return "";
        }

        public override string OuHosInfoCheckIn()
        {
            return "";
        }

        public override string FeeDtlSearch(string RegNoYb)
        {
            return "";
        }
        /// <summary>
        /// 医保退费准备工作
        /// </summary>
        /// <param name="isJm">是否是减免功能的退费,主要是使用减免功能的退费，需要先删除救助人员信息
        /// 0:普通退费 1:减免功能退费</param>
        /// <returns></returns>
        public override string InitBegin(int isJm)
        {
            // Both refund steps return "" by default, and isJm is ignored unless a subclass
            // overrides them.
            return "";
        }
        /// <summary>
        /// 退费结算信息回退中间表
        /// </summary>
        /// <param name="isJm">是否是减免功能的退费,主要是使用减免功能的退费，需要先删除救助人员信息
        /// 0:普通退费 1:减免功能退费</param>
        /// <returns></returns>
        public override string InitEnd(int isJm)
        {
            return "";
        }

        public override string YbouIn()
        {
            // Last default. Like the others, it leaves all provider state unchanged.
            return "";
        }
        #endregion
    }
}
