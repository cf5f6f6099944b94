/*
 * Runs the medical-insurance upload steps around an outpatient charge, and can give the patient's
 * doctor a small random cash red packet after a qualifying prescription.
 * SetYbInterface(balanceInfo) first runs the visit check, registration upload and settlement
 * pre-check through CheckMedicalInsuranceInfo, then uploads the charge and copies the returned ids
 * and amount onto the balance info. The parameterless SetYbInterface reverses an insurance charge
 * for CurrentPatient. SetRedEnvelope counts qualifying prescription lines, compares the doctor's
 * total for the day with a limit, and sends form-encoded POST requests to a JSON service, saving a
 * BsWeChatMoney row when the payment succeeds. These methods read CurrentPatient and the protected
 * invoice properties, so the caller must set them first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.WebInterface;
using AlneDor.YBInterface;
using YBInterface;
using YbProvider = YBInterface.YbProvider;
using System.IO;
using System.Collections;
using System.Globalization;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// View model for the charge desk that combines insurance settlement and reversal with the
    /// doctor red-packet award.
    /// </summary>
    public class RedPacketViewModel : ViewModelBase
    {

        #region 字段
        /// <summary>
        /// 结算门诊收费信息
        /// </summary>
        private List<uspOuInvoiceDtlQry> _uspOuInvoiceDtlList;
        /// <summary>
        /// 当前病人
        /// </summary>
        private uspHisOuPatientQry _currentPatient;

        /// <summary>
        /// 当前时间
        /// </summary>
        private DateTime _serverNowTime;
        #endregion

        #region 构造函数
        public RedPacketViewModel()
        {
        }
        #endregion

        #region 属性

        /// <summary>
        /// 收费明细
        /// </summary>
        protected List<OuInvoiceDtl> OuInvoiceDtlList { get; set; }
        /// <summary>
        /// 大项目单位汇总的门诊发票打印
        /// </summary>
        protected OuInvoice OuInvoiceInfo { get; set; }
        /// <summary>
        /// 收费项目类别集合
        /// </summary>
        protected List<uspOuInvoiceInvItemGoupSumQry> AssortmentSumList { get; set; }

        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set { this.SetProperty(ref _currentPatient, value); }
        }

        #endregion


        #region 医保接口

        /// <summary>
        /// 医保接口
        /// </summary>
        protected void SetYbInterface(PMSaveBalanceInfo balanceInfo)
        {
            // The provider created here is passed to the checks, so YBMzRegid is read from its
            // state after the settlement pre-check; the two earlier steps create their own
            // providers.
            YbProvider _ybInfo = YbFactory.Create(UserProfiles.LocationID);
            // When any step fails, the method returns without touching balanceInfo.
            bool r = CheckMedicalInsuranceInfo(_ybInfo);
            if (!r) return;
            balanceInfo.OuInvoice.YBMzRegid = _ybInfo.InfoOuHosInfo.YBMzRegid;
            //结算  重新赋值 下调用范围
            _ybInfo.InfoOuHosInfo = new uspHisOuPatientQry { MedicareNo = balanceInfo.CurrentPatient.MedicareNo, YBMzRegid = balanceInfo.OuInvoice.YBMzRegid, RegTypeId = balanceInfo.CurrentPatient.RegTypeId }; // 所需参数
            _ybInfo.InfoOuInvoice = new OuInvoice { OperTime = balanceInfo.OuInvoice.OperTime };
            _ybInfo.LstOuInvoiceDtl = OuInvoiceDtlList;
            _ybInfo.LstAssortmentSum = AssortmentSumList;
            _ybInfo.SetRequestStep(ERequestStep.mzsf);
            // The result of this upload is not checked; DJRegid and MedicalAmount are read back
            // from the provider whatever it returns.
            _ybInfo.UpLoadOuFee();
            balanceInfo.OuInvoice.DJRegid = _ybInfo.InfoOuHosInfo.DJRegid;
            balanceInfo.OuInvoice.MedicalAmount = _ybInfo.InfoOuInvoice.MedicalAmount;
        }

        /// <summary>
        /// Steps run in a fixed order because each needs the one before: the visit check yields the
        /// medicare number, registration upload uses it, and only then is the settlement pre-check
        /// run on the given provider.
        /// </summary>
        private bool CheckMedicalInsuranceInfo(YbProvider ybProvider)
        {

            string medicareNo;
            //1 人员就诊验证
            if (!MedicareMzghSk(out medicareNo))
            {
                return false;
            };
            //2 门诊挂号上传
            if (!MedicareMzgh(medicareNo))
            {
                return false;
            }
            // A null provider is tested only here, after steps 1 and 2 have already run against
            // their own providers.
            if ((ybProvider == null)) return false;
            //3 门诊结算
            ybProvider.SetRequestStep(ERequestStep.mzsfsk);
            // Unboxing the returned object throws if the provider gives anything other than a
            // bool.
            if (!(bool)ybProvider.UpLoadOuFee())
            {
                return false;
            }
            return true;

        }

        #endregion


        /// <summary>
        ///取消医保 
        /// </summary>
        protected void SetYbInterface()
        {
            YbProvider _ybInfo = YbFactory.Create(UserProfiles.LocationID);
            if (_ybInfo == null)
            {
                return;
            }
            _ybInfo.RegNo = string.Empty; // 取消挂号编号
            _ybInfo.InfoBsPatient = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId);//所需参数
            _ybInfo.InfoTallyType = UtilsLocCache.GetCacheByID<BsTallyType>(CurrentPatient.TallyTypeId);//所需参数
            _ybInfo.InfoPatType = UtilsLocCache.GetCacheByID<BsPatType>(CurrentPatient.PatTypeId);//所需参数
            _ybInfo.HosInfoInfo = DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);

            _uspOuInvoiceDtlList.Remove("ItemId", Utils.GetSystemSetting("IntegralItemId"));
            _ybInfo.LstUspOuInvoiceDtl = _uspOuInvoiceDtlList;
            _ybInfo.ReturnF3 = null; // 冲销单号
            OuInvoiceInfo.OperTime = DBClientService.GetServerTime(); // 获取冲销流水号时用到
            _ybInfo.InfoOuInvoice = OuInvoiceInfo;
            _ybInfo.InfoOuHosInfo = CurrentPatient;
            _ybInfo.IllCode = string.Empty;
            _ybInfo.IllName = string.Empty;
            // The reversal call comes before the upload, and only the upload's result is checked.
            _ybInfo.CancelUpLoadOuFee();
            object backObj = _ybInfo.UpLoadOuFee();
            // Success is judged only by the returned text containing "成功" (success); on failure a
            // notice is shown and no exception is raised.
            if (!backObj.ToString().Contains("成功"))
            {
                FrmMessageRemind.Show("上传失败");
            }
        }

        /// <summary>
        /// With no provider the method returns true and leaves medicareNo empty, so registration
        /// then runs with an empty number.
        /// </summary>
        private bool MedicareMzghSk(out string medicareNo)
        {
            medicareNo = string.Empty;
            YbProvider items = YbFactory.Create(UserProfiles.LocationID);
            if (items != null)
            {
                items.SetRequestStep(ERequestStep.mzghsk);
                if (!(bool) items.UpLoadOuFee())
                {
                    return false;
                }
                medicareNo = items.InfoOuHosInfo.MedicareNo;
            }
            return true;
        }

        /// <summary>
        /// With no provider this also returns true, so the registration step counts as passed.
        /// </summary>
        private bool MedicareMzgh(string medicareNo)
        {
            YbProvider items = YbFactory.Create(UserProfiles.LocationID);
            if (items != null)
            {
                items.InfoOuHosInfo = new uspHisOuPatientQry
                {
                    MedicareNo = medicareNo,
                    RegFee = CurrentPatient.RegFee,
                    RegTime = CurrentPatient.RegTime
                };
                items.DepartmentInfo = DBClientService.GetModelByID<BsDepartment>(CurrentPatient.DepartmentID);
                items.SetRequestStep(ERequestStep.mzgh);
                if (!(bool) items.UpLoadOuFee())
                {
                    return false;
                }
            }
            return true;
        }

        #region 红包
        public void SetRedEnvelope(int invoId)
        {
            try
            {
                int i = 0;
                List<OuRecipeDtl> OuRecipelist = OuClinicDiagnosis.GetOuRecipebyHosID(invoId);
                if (OuRecipelist.Sum(t => t.Amount) <= 0)
                {
                    return;
                }
                if (OuRecipelist.Count >= 3)
                {
                    foreach (OuRecipeDtl recipeDtl in OuRecipelist)
                    {
                        //判断处方至少有三行为中药处方
                        if (recipeDtl.PriceDiag > 0 && recipeDtl.Amount > 0 && recipeDtl.Totality > 0 && recipeDtl.Days > 0 && recipeDtl.Dosage > 0 && recipeDtl.FrequencyId > 0 && recipeDtl.UsageId > 0)
                        {
                            i = i + 1;
                        }

                        // The test sits after the increment and is followed by break, so the limit
                        // check and any payment happen at most once per call.
                        if (i == 3)
                        {
                            GetTheDayHistoryMoney();
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // A web error status reaches here as a WebException; a message containing "404"
                // gets the service notice, and any other error opens the error form.
                if (ex.Message.Contains("404"))
                {
                    FrmMessageRemind.Show("无法启用微信红包服务，请与管理员联系！");
                }
                else
                {
                    FrmShowError.Show(ex);
                }
            }
        }

        /// <summary>
        /// The server time is kept in the field so the saved payment record carries the same time
        /// used for today's total.
        /// </summary>
        private void GetTheDayHistoryMoney()
        {
            _serverNowTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            TimeSpan span1 = _serverNowTime - UserProfiles.OperTime;
            double day = span1.TotalDays;
            double drmoney = OuClinicDiagnosis.GetMoneywx(_serverNowTime.Date, CurrentPatient.DoctorId);
            // Under 50 days since UserProfiles.OperTime the first limit applies, otherwise the
            // second: OperTime 20 days back uses BsWeChatMoney1, 60 days back uses BsWeChatMoney2.
            if (day < 50)
            {
                // The check is strictly less than and comes before the amount is drawn, so a
                // doctor exactly at the limit gets nothing, while one just under it can end above
                // it.
                if (drmoney < UserProfiles.BsWeChatMoney1)//判断医生今日获得红包金额是否小于红包限额
                {
                    HandOutRedEnvelopes();
                }
            }
            else
            {
                if (drmoney < UserProfiles.BsWeChatMoney2)
                {
                    HandOutRedEnvelopes();
                }
            }
        }

        /// <summary>
        /// 发红包
        /// </summary>
        private void HandOutRedEnvelopes()
        {
            Dictionary<string, string> usermessage = new Dictionary<string, string>();
            BsUser Doctor = DBClientService.GetModelByID<BsUser>(CurrentPatient.DoctorId);
            if (Doctor == null)
            {
                return;
            }
            usermessage.Add("Name", Doctor.Name);
            usermessage.Add("Mobile", Doctor.Mobile);
            //发送请求，获取此医生的微信的身份标识
            string[] usertxt = GetRedEnvelope("https://oaapi.redpackets.example/RedPackets/RedPackets/GetDocIdByNameMobile", usermessage);
            // An id of "0" means no doctor was matched, so no payment is sent.
            if (usertxt[1] == "True" && usertxt[0] != "0")
            {
                Random r = new Random();
                // NextDouble is in [0, 1), so after rounding the amount is 1.00 to 2.00; for
                // example 0.4567 gives 1.4567, rounded to 1.46.
                double money = 1 + r.NextDouble();
                money = Math.Round(money, 2);
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                // Invariant culture keeps the decimal point as "." whatever the machine's locale
                // is.
                parameters.Add("Money", money.ToString(CultureInfo.InvariantCulture));
                parameters.Add("WDocId", usertxt[0]);
                parameters.Add("Redpackkey", "REDPACK_KEY_PLACEHOLDER");
                string[] txt = GetRedEnvelope("https://oaapi.redpackets.example/RedPackets/RedPackets/SendRedPack", parameters);
                // The payment is recorded only when the second value of the reply is "True", so
                // failed sends are not counted in later daily totals.
                if (txt[1] == "True")
                {
                    BsWeChatMoney dt = new BsWeChatMoney();
                    dt.Opertime = _serverNowTime;
                    dt.Loctionid = UserProfiles.LocationID;
                    dt.DoctorId = CurrentPatient.DoctorId;
                    dt.Money = money;
                    DBClientService.Add<BsWeChatMoney>(dt);
                }
            }
        }

        /// <summary>
        /// The charset is used only to encode the request body; the reply is read with
        /// StreamReader's default UTF-8 decoding.
        /// </summary>
        protected string[] GetRedEnvelope(string url, IDictionary<string, string> parameters)
        {
            Encoding encoding = Encoding.GetEncoding("utf-8");
            string str;
            using (HttpWebResponse response = CreatePostHttpResponse(url, parameters, encoding))
            using (Stream s = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(s))
            {
                str = reader.ReadToEnd();
            }
            // JObject.Parse throws when the body is not a JSON object, and a reply with fewer than
            // two properties makes the callers' [1] index throw.
            JObject o = JObject.Parse(str);
            return o.Properties().Select(t => t.Value.ToString()).ToArray();
        }

        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a server certificate only when there are no SSL policy errors.
            return errors == SslPolicyErrors.None;
        }

        protected static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, Encoding charset)
        {
            HttpWebRequest request = null;
            //HTTPSQ请求  
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            //创建一个新的WebRequest对象
            request = WebRequest.Create(url) as HttpWebRequest;
            request.ProtocolVersion = HttpVersion.Version10;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.UserAgent = DefaultUserAgent;
            //如果需要POST数据
            if (!(parameters == null || parameters.Count == 0))
            {
                StringBuilder buffer = new StringBuilder();
                int i = 0;
                // Each key and value is URL-encoded and pairs are joined with "&": Money 1.46 and
                // WDocId abc give "Money=1.46&WDocId=abc".
                foreach (string key in parameters.Keys)
                {
                    if (i > 0)
                    {
                        buffer.AppendFormat("&{0}={1}", WebUtility.UrlEncode(key), WebUtility.UrlEncode(parameters[key]));
                    }
                    else
                    {
                        buffer.AppendFormat("{0}={1}", WebUtility.UrlEncode(key), WebUtility.UrlEncode(parameters[key]));
                    }
                    i++;
                }
                byte[] data = charset.GetBytes(buffer.ToString());
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            // GetResponse throws a WebException for an error status, which SetRedEnvelope catches.
            return request.GetResponse() as HttpWebResponse;
        }
        /// <summary>
        /// Sent as the User-Agent header on every request built by CreatePostHttpResponse.
        /// </summary>
        private static readonly string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
        #endregion

    }
}
