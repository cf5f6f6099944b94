/*
 * Drives a native interface library through P/Invoke. Most public methods follow the same path:
 * they open a fresh handle with CreateExamples (new interface, debug log, init against the
 * configured server, login). They then call Start with a function code, which also puts operator
 * ids on row 1, add their own parameters with put or by reflecting over an entity's properties,
 * and call Run. Results are read back by selecting named result sets and copying each row's fields
 * into new entity instances by property name, and most paths release the handle before returning.
 * The handle, the last status in test, the current row count and errorMessage are instance fields
 * shared by every helper, so a second call on the same instance replaces the handle of the first.
 * Failures usually come back as the library's message text, while successes return a fixed text, a
 * list or a status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Model.Custom;
using YBInterface.SellaVio;
namespace YBInterface
{
    /// <summary>
    /// 医保接口
    /// </summary>
    public class YBFuntion
    {
        /// <summary>
        /// Every native entry point below binds to this library name, so the library must be
        /// loadable when the first call is made. Strings cross the boundary marshalled as ANSI
        /// because of the CharSet on each import.
        /// </summary>
        private const string DLL_NAME = "HG_Interface.dll";

        /// <summary>
        /// Returns the int handle that the other native calls take as pInter; CreateExamples stores
        /// it in the inter field and every later helper reads it from there.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int newinterface();

        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int newinterfacewithinit(string url, int port, string func);

        /// <summary>
        /// CreateExamples calls this with flag 2 and the log folder it has just made sure exists.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int setdebug(int pInter, int flag, string direct);

        /// <summary>
        /// CreateExamples passes the hospitalserver setting and port 7001 here. A result of zero or
        /// less only has its message recorded; setup still goes on to Login.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int init(int pInter, string url, int port, string func);

        /// <summary>
        /// Releases a handle. Public operations call it directly or through
        /// GetReturnMessageAndDestory once their result sets have been copied, because reading rows
        /// needs the live handle.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern void destoryinterface(int pInter);

        /// <summary>
        /// Begins a request for one function code; the Start wrapper calls this and then adds three
        /// operator parameters before any method-specific ones.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int start(int pInter, string funcid);
        /// <summary>
        /// Sends everything put since start. The Run wrapper treats a result of zero or less as
        /// failure and records the library message into errorMessage.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int run(int pInter);
        /// <summary>
        /// Sets one named parameter on a numbered row. Single-value requests use row 1, while
        /// PutLstPropertyAndValue first selects a named set and then numbers its rows from 1.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int put(int pInter, int row, string name, string value);
        /// <summary>
        /// Fills msg with the last message. GetReturnMessage first calls it with a null buffer and
        /// uses the return value as the length to allocate before calling again.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int getmessage(int pInter, StringBuilder msg);
        /// <summary>
        /// Used like getmessage: a first call sizes the buffer, a second call fills it, and the
        /// text becomes the reason part of GetReturnMessage's result.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int getexception(int pInter, StringBuilder err);
        /// <summary>
        /// Selects the named set that later getrowcount, getbyname and nextrow work on;
        /// PutLstPropertyAndValue also uses it to choose the set that put rows go into. Callers
        /// treat a negative return as the set not being available.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int setresultset(int pInter, string rsname);
        //得到最靠近当前行的下一行,如果没有
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int nextrow(int pInter);
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int getbyindex(int pInter, int index, StringBuilder name, StringBuilder value);
        /// <summary>
        /// Copies the named field of the current row into value; GetLstInfoByObject and
        /// GetInfoByObject allocate 1024-character buffers for it.
        /// </summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int getbyname(int pInter, string name, StringBuilder value);

        //取得当前结果集的条数
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int getrowcount(int pInter);

        //签到功能编码
        private string CheckInCode = "BIZC131204";

        //新的签到
         private string  GetHosptOuInfoCode = "BIZC131101";  //挂号
         /// <summary>
         /// GetHosptInfoCode is the code GetOperatorInfo starts with. The code fields here are
         /// passed to Start to choose the request, while several methods pass literal codes such as
         /// BIZH131104 or BIZC131111 instead.
         /// </summary>
         private string GetHosptInfoCode = "BIZC131201"  ;   //住院

        //取消签到
        private string CancelCheckIn = "BIZC131206";

        //住院取消上传费用
        private string CancelInLupLod = "BIZC131274";

        //取消记账
        private string CancelInFee = "BIZC131259";

        //校验项目是否匹配
        private string ItemIsMatching = "BIZC110101";

        //发票主单费用结算信息缓存(发票明细缓存) BIZC131252 /BIZC131253
        private string UpLoadInvoiceDtl = "BIZC131252";


        //试算
        private string InCalculating = "BIZC131255";

        //查询药品代码
        private string SelectYbYPItem = "BIZC110122";
        //查询诊疗项目代码
        private string SelectYbZLItem = "BIZC110123";

        //查询药品18位编码
        private string SelectYbBsItemMarryY = "BIZC110118";
        //查询诊疗项目18位编码
        private string SelectYbBsItemMarryW = "BIZC110118";

        //住院费用试算 
        private string InOutCalculating = "BIZC131256";

        //住院发票费用结算信息缓存（发票费用信息（3002发票费用明细）缓存
        private string GetSaveInInvoiceDtl = "BIZC131253";

        //获取医保个人账户余额、统筹余额
        private string GetPayoffInfoCode = "BIZC200101"; //BIZC200101

        //医保中心代码
        string center_id = Utils.GetSystemSettingEx("YbCenterCode").ToString();

        //医保院级单位编号
        string hospital_id = Utils.GetSystemSettingEx("YbHosptailCode").ToString();
        //接口对象
        int inter = 0;
        /// <summary>
        /// Shared status of the latest native call, overwritten by nearly every helper. Methods
        /// check it right after the call they care about, since any later helper call replaces it.
        /// </summary>
        int test = 0; //测试返回
        /// <summary>
        /// Row count of the currently selected result set, set only by getRowCount.
        /// GetLstInfoByObject and GetInfoByObject read this field rather than a return value, so
        /// getRowCount must run after setresultset for the count to match that set.
        /// </summary>
        int rowCount = 0;

        //传入参数串
        private string inputString = string.Empty;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string errorMessage = string.Empty;

        /// <summary>
        /// 读身份证时  是否需要转码
        /// </summary>
        bool isIDCardTranslation = false;

        /// <summary>
        /// 医保平台IP地址
        /// </summary>
        private string hospitalserver = Utils.GetSystemSettingEx("Ybhospitalserver").ToString();

        /// <summary>
        /// 提取医保个人账户余额、统筹余额
        /// </summary>
        /// <param name="serial_no"></param>
        /// <param name="biz_type"></param>
        /// <param name="insur_no"></param>
        /// <param name="payoffInfo"></param>
        /// <param name="lstseg"></param>
        /// <param name="lstFeeStatType"></param>
        /// <param name="lstYbPayPerson"></param>
        /// <returns></returns>
        public string GetPayoffInfo(string serial_no, string biz_type, string insur_no, out YbPayoffInfo  payoffInfo,out List<YBSeg> lstseg,out List<YbFeeStatType>  lstFeeStatType,out List<YbPayPersoninfo> lstYbPayPerson)
        {

            // All out values start as empty instances, so callers get objects and lists even when
            // the request fails before any result set is read.
            payoffInfo = new YbPayoffInfo ();
            lstFeeStatType = new List<YbFeeStatType>();
            lstYbPayPerson = new List<YbPayPersoninfo>();
            lstseg = new List<YBSeg>();
            StringBuilder mesaage = new StringBuilder();
            // The return value of CreateExamples is not checked here; the method goes on to Start
            // with whatever handle it left in inter.
            CreateExamples();
            int iRes = this.Start(inter, GetPayoffInfoCode);//业务编码
            if (iRes > 0)
            {
                #region 业务扩展参数
                #endregion

                #region 业务固定参数businessFix
                // Biz types 11 and 61 send the insur_no argument under the name fee_batch and omit
                // center_flag; every other type sends it as insur_no plus an empty center_flag.
                // For example, biz_type 61 with insur_no 2 puts fee_batch with value 2.
                if (biz_type == "11" || biz_type == "61")  //门诊
                {
                    put(inter, 1, "hospital_id", hospital_id);
                    put(inter, 1, "serial_no", serial_no);
                    put(inter, 1, "biz_type", biz_type);
                    put(inter, 1, "fee_batch", insur_no);
                }
                else
                {
                    //共用参数
                    put(inter, 1, "hospital_id", hospital_id);
                    put(inter, 1, "serial_no", serial_no);
                    put(inter, 1, "biz_type", biz_type);
                    put(inter, 1, "insur_no", insur_no); //生育没有要求给0, 居民没有要求给1, 其他不用填，为空
                    put(inter, 1, "center_flag", "");
                }
                #endregion
                iRes = Run(inter);
                if (iRes > 0)
                {
                    // The same biz_type split picks the result set names. Types 11 and 61 read
                    // dw_base, fee, dw_fund_pre and dw_fund, and other types read info, fee, seg
                    // and fund, each pair mapped onto the same entity type.
                    if (biz_type == "11" || biz_type == "61")  //门诊
                    {
                        //获取个人信息
                        List<object> lstYbPayPerson1 = GetLstInfoByObject("dw_base", new YbPayPersoninfo());
                        if (lstYbPayPerson1 != null && lstYbPayPerson1.Count > 0)
                        {
                            foreach (object autoClassify in lstYbPayPerson1)
                                lstYbPayPerson.Add(autoClassify as YbPayPersoninfo);
                        }
                        //begin 费用统计类型；
                        List<object> lstFeeStatType1 = GetLstInfoByObject("fee", new YbFeeStatType());
                        if (lstFeeStatType1 != null && lstFeeStatType1.Count > 0)
                        {
                            foreach (object autoClassify in lstFeeStatType1)
                                lstFeeStatType.Add(autoClassify as YbFeeStatType);
                        }
                        // end 费用统计类型；
                         
                        //获取医保基本分段信息
                        List<object> lstfund_pre = GetLstInfoByObject("dw_fund_pre", new YBSeg());
                        if (lstfund_pre != null && lstfund_pre.Count > 0)
                        {
                            foreach (object autoClassify in lstfund_pre)
                                lstseg.Add(autoClassify as YBSeg);
                        }

                        //获取金额返回信息
                        List<object> lstYbFund = GetLstInfoByObject("dw_fund", new YbPayoffInfo());
                        if (lstYbFund != null && lstYbFund.Count > 0)
                        {
                            // Each fund row overwrites payoffInfo, so with several rows the caller
                            // gets the last one; with none it keeps the empty instance made at the
                            // start.
                            foreach (object autoClassify in lstYbFund)
                                payoffInfo = autoClassify as YbPayoffInfo;
                        }
                    }
                    else
                    {
                        //获取个人信息
                        List<object> lstYbPayPerson1 = GetLstInfoByObject("info", new YbPayPersoninfo());
                        if (lstYbPayPerson1 != null && lstYbPayPerson1.Count > 0)
                        {
                            foreach (object autoClassify in lstYbPayPerson1)
                                lstYbPayPerson.Add(autoClassify as YbPayPersoninfo);
                        }
                        //begin 费用统计类型；
                        List<object> lstFeeStatType1 = GetLstInfoByObject("fee", new YbFeeStatType());
                        if (lstFeeStatType1 != null && lstFeeStatType1.Count > 0)
                        {
                            foreach (object autoClassify in lstFeeStatType1)
                                lstFeeStatType.Add(autoClassify as YbFeeStatType);
                        }
                        // end 费用统计类型；
                        //获取医保基本分段信息
                        List<object> lstfund_pre = GetLstInfoByObject("seg", new YBSeg());
                        if (lstfund_pre != null && lstfund_pre.Count > 0)
                        {
                            foreach (object autoClassify in lstfund_pre)
                                lstseg.Add(autoClassify as YBSeg);
                        }

                        //获取金额返回信息
                        List<object> lstYbFund = GetLstInfoByObject("fund", new YbPayoffInfo());
                        if (lstYbFund != null && lstYbFund.Count > 0)
                        {
                            foreach (object autoClassify in lstYbFund)
                                payoffInfo = autoClassify as YbPayoffInfo;
                        }

                    }
                  
                    // Success releases the handle and returns a fixed text. Callers can tell
                    // success from failure only by this text, since the failure paths return the
                    // library's message instead.
                    destoryinterface(inter);
                    return "提取费用结算的成功";
                }
                else
                {
                    return GetReturnMessageAndDestory(inter);
                }
            }

            // Reached when Start fails; the message already recorded there is read again and the
            // handle released.
            return GetReturnMessageAndDestory(inter);
        }

        /// <summary>
        /// 住院费用试算
        /// </summary>
        /// <param name="serial_no"></param>
        /// <returns></returns>
        public List<YbFrozenFundsInfo> GetInCalculatingResults(string serial_no)
        {
            // The list is returned in every case, so an empty list stands for both a failed
            // request and a request with no payinfo rows. The failure text stays in errorMessage,
            // recorded by Start or Run.
            List<YbFrozenFundsInfo> ybFrozenFundsInfo = new List<YbFrozenFundsInfo>();
            StringBuilder mesaage = new StringBuilder();
            CreateExamples();
            int iRes = this.Start(inter, InCalculating);//业务编码
            if (iRes > 0)
            {
                #region 业务扩展参数
                #endregion

                #region 业务固定参数businessFix
                //共用参数
                put(inter, 1, "hospital_id", hospital_id);
                put(inter, 1, "serial_no", serial_no);
                // The request carries fixed values: last_balance 0 and save_flag 1. It sends
                // treatment_type, end_disease, end_date and reg_flag empty, plus the configured
                // center_id.
                put(inter, 1, "last_balance", "0");
                put(inter, 1, "save_flag", "1");
                put(inter, 1, "treatment_type", "");
                put(inter, 1, "end_disease", "");
                put(inter, 1, "end_date", "");
                put(inter, 1, "reg_flag", "");
                put(inter, 1, "center_id", center_id);
                #endregion

                iRes = Run(inter);

                if (iRes > 0)
                {
                    //获取冻结信息
                    List<object> lstYbFrozenFundsInfo = GetLstInfoByObject("payinfo", new YbFrozenFundsInfo());
                    if (lstYbFrozenFundsInfo != null && lstYbFrozenFundsInfo.Count > 0)
                    {
                        foreach (object autoClassify in lstYbFrozenFundsInfo)
                            ybFrozenFundsInfo.Add(autoClassify as YbFrozenFundsInfo);
                    }
                }
            }
            // The handle is released once on every path through this method, after the rows have
            // been copied out of it.
            destoryinterface(inter);
            return ybFrozenFundsInfo;
        }

        /// <summary>
        /// 住院费用试算
        /// </summary>
        /// <param name="inOut">医保住院费用结算，上传费用缓存共用实体</param>
        /// <returns></returns>
        public List<YbFrozenFundsInfo> GetInOutCalculatingResults(YbInOutSettlement inOut)
        {
            // Same flow as GetInCalculatingResults but under InOutCalculating. Instead of fixed
            // values, every readable public property of inOut is sent as a lowercased parameter on
            // row 1.
            List<YbFrozenFundsInfo> ybFrozenFundsInfo = new List<YbFrozenFundsInfo>();
            string message = string.Empty;
            StringBuilder mesaage = new StringBuilder();
            CreateExamples();
            int iRes = this.Start(inter, InOutCalculating);//业务编码
            if (iRes > 0)
            {
                #region 业务扩展参数
                #endregion

                #region 业务固定参数businessFix
                //共用参数
                PutPropertyAndValue(inter, 1, inOut);//住院费用试算
                #endregion
                if (iRes > 0)
                {
                    iRes = Run(inter);

                    if (iRes > 0)
                    {
                        //获取冻结信息
                        List<object> lstYbFrozenFundsInfo = GetLstInfoByObject("payinfo", new YbFrozenFundsInfo());
                        if (lstYbFrozenFundsInfo != null && lstYbFrozenFundsInfo.Count > 0)
                        {
                            foreach (object autoClassify in lstYbFrozenFundsInfo)
                                ybFrozenFundsInfo.Add(autoClassify as YbFrozenFundsInfo);
                        }
                    }
                }
            }
            destoryinterface(inter);
            return ybFrozenFundsInfo;
        }

        /// <summary>
        /// 医保住院发票费用信息（(3002发票费用明细)缓存）
        /// </summary>
        /// <param name="serial_no">医保业务流水号</param>
        /// <returns></returns>
        public List<YbSaveInInvoiceDtl> GetSaveInInvoiceDtlInfo(string serial_no)
        {
            // Only hospital_id and serial_no are sent. A feeinfo set that cannot be selected or
            // has no rows makes GetLstInfoByObject return null, leaving the list empty.
            List<YbSaveInInvoiceDtl> ybSaveInInvoiceDtl = new List<YbSaveInInvoiceDtl>();
            StringBuilder mesaage = new StringBuilder();
            CreateExamples();
            int iRes = this.Start(inter, GetSaveInInvoiceDtl);//业务编码
            if (iRes > 0)
            {
                #region 业务扩展参数
                #endregion
                #region 业务固定参数businessFix
                put(inter, 1, "hospital_id", hospital_id);
                put(inter, 1, "serial_no", serial_no);
                #endregion
                if (iRes > 0)
                {
                    // The feeinfo rows are read whatever status Run returned; a failed Run is seen
                    // only through the empty list and errorMessage.
                    iRes = Run(inter);
                    //获取发票费用明细
                    List<object> lstSaveInInvoiceDtl = GetLstInfoByObject("feeinfo", new YbSaveInInvoiceDtl());
                    if (lstSaveInInvoiceDtl != null && lstSaveInInvoiceDtl.Count > 0)
                    {
                        foreach (object autoClassify in lstSaveInInvoiceDtl)
                            ybSaveInInvoiceDtl.Add(autoClassify as YbSaveInInvoiceDtl);
                    }
                }
            }
            destoryinterface(inter);
            return ybSaveInInvoiceDtl;
        }

        /// <summary>
        /// 获取医院住院信息
        /// </summary>
        /// <param name="idcard">身份证号</param>
        /// <param name="biz_type">费用类别</param>
        /// <param name="operatorInfo">输出参数 医保职工信息</param>
        /// <param name="TotalBizinfo">输出参数 总单号</param>
        /// <returns></returns>
        public string GetInOperatorInfo(string idcard, string biz_type, out YbOperatorInfo operatorInfo, out YbTotalBizinfo TotalBizinfo)
        {
            // The out parameters are only set to new empty instances. The result is the serial_no
            // field of the bizinfo set, null when that set has no rows, or the library message
            // when Run fails.
            CreateExamples();
            operatorInfo = new YbOperatorInfo();
            TotalBizinfo = new YbTotalBizinfo();
            // This literal code is used instead of a field. The Start status is replaced by the
            // Run status below, so only Run decides the outcome.
            test = Start(inter, "BIZC131251");
            put(inter, 1, "idcard", idcard);
            put(inter, 1, "hospital_id", hospital_id);
            put(inter, 1, "biz_type", biz_type);
            put(inter, 1, "center_id", center_id);
            test = Run(inter);
            if (test > 0)
            {
                // bizinfo must be selected before getRowCount so that the count and the getbyname
                // read both refer to that set.
                setresultset(inter, "bizinfo");
                getRowCount();
                if (rowCount > 0)
                {
                    StringBuilder nameValue = new StringBuilder(1024);
                    StringBuilder msgValue = new StringBuilder(1024);
                    nameValue.Append("");
                    // serial_no is read from the current row of bizinfo into the 1024-character
                    // msgValue buffer; nameValue is never handed to the library.
                    getbyname(inter, "serial_no", msgValue);
                    destoryinterface(inter);
                    return msgValue.ToString();
                }
                else
                {
                    destoryinterface(inter);
                    return null;
                }
            }
            else {
                return this.GetReturnMessageAndDestory(inter);
            }
        }
        /// <summary>
        /// 挂号 获取医保个人信息  加入人员异地住院信息 
        /// </summary>
        /// <param name="idcard"></param>
        /// <param name="biz_type"></param>
        /// <param name="operatorInfo"></param>
        /// <param name="TotalBizinfo"></param>
        /// <returns></returns>
        public string GetOperatorInfo(string idcard, string biz_type, out YbOperatorInfo operatorInfo, out YbTotalBizinfo TotalBizinfo)
        {
            // Sends idcard, hospital_id, biz_type and center_id under GetHosptInfoCode. On
            // success, personinfo fills operatorInfo and totalbizinfo fills TotalBizinfo, each
            // from the first row. A set with no rows makes that out value null instead of the
            // empty instance made here.
            CreateExamples();
            operatorInfo = new YbOperatorInfo();
            TotalBizinfo = new YbTotalBizinfo();
            test = Start(inter, GetHosptInfoCode);
            put(inter, 1, "idcard", idcard);
            put(inter, 1, "hospital_id", hospital_id);
            put(inter, 1, "biz_type", biz_type);
            put(inter, 1, "center_id", center_id);
            test = Run(inter);
            if (test > 0)
            {
                #region 获取人员基本信息

                operatorInfo = GetInfoByObject("personinfo", operatorInfo) as YbOperatorInfo;

                // A new YbTotalBizinfo is passed only as a type template.
                TotalBizinfo = GetInfoByObject("totalbizinfo", new YbTotalBizinfo()) as YbTotalBizinfo;

                #endregion
                #region 获取入院诊断信息
                if (test < 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    destoryinterface(inter);
                    return "读取成功";
                }
                #endregion
            }
            return GetReturnMessageAndDestory(inter);
        }

        /// <summary>
        /// 通过身份证号获取医保门诊明细
        /// </summary>
        /// <param name="idcard">身份证</param>
        /// <param name="iccardno">IC卡</param>
        /// <param name="biz_type"></param>
        /// <param name="lstoperatorInfo"></param>
        /// <param name="lstinfoYbOuSp"></param>
        /// <returns></returns>
        public string GetOperatorOuInfoByindi_id(string idcard, string iccardno, string biz_type, out List<YbOperatorInfo> lstoperatorInfo, out List<YbOuSpinfo> lstinfoYbOuSp, string treatment_type)
        {
            // test briefly holds the handle returned by CreateExamples; the Start below overwrites
            // it.
            test = CreateExamples();

            lstoperatorInfo = new List<YbOperatorInfo>();
            lstinfoYbOuSp = new List<YbOuSpinfo>();

            // Biz types 11 and 61 use BIZH131001; every other type, including 63, uses BIZH131211.
            if (biz_type == "11" || biz_type == "61")
                test = Start(inter, "BIZH131001");
            else
            test = Start(inter, "BIZH131211");

            YbGetOuhosinfo infoYbGetOuhosinfo = new YbGetOuhosinfo();

            #region 业务输出参数
            // With IsUseInsr_codeUploadYb true and biz_type not 13, biz_type 11 sends the idcard
            // argument as indi_id and other types send it as insr_code. Otherwise it always goes
            // as indi_id. For example, the setting true and biz_type 61 give insr_code carrying
            // the idcard value.
            if (Convert.ToBoolean(Utils.GetSystemSettingEx("IsUseInsr_codeUploadYb")) && biz_type != "13")
            {
                if (biz_type == "11")
                    put(inter, 1, "indi_id", idcard);
                else
                    put(inter, 1, "insr_code", idcard);
            }
            else
            {
                put(inter, 1, "indi_id", idcard); //身份证
            }
            put(inter, 1, "hospital_id", hospital_id);
            // Biz type 63 additionally sends insur_no 61. The other types send only treatment_type
            // and biz_type after hospital_id.
            if (biz_type == "63")
            {
                put(inter, 1, "biz_type", biz_type);  //门诊统筹
                put(inter, 1, "insur_no", "61");  //门诊统筹
                put(inter, 1, "treatment_type", treatment_type);  //1 门诊统筹门诊
            }
            else
            {
                put(inter, 1, "treatment_type", treatment_type);  //1 门诊重特殊病种门诊（长期处方“长处”），51 一般门诊（“普门”）
                put(inter, 1, "biz_type", biz_type);  //生育、 门诊--增加对门诊统筹的判断(是否可以用)
            }
            // The business date is the database server's time rather than the local clock,
            // formatted as yyyy-MM-dd HH:mm:ss.
            DateTime DbDateTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            put(inter, 1, "biz_date", DbDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            #endregion
            test = Run(inter);
            // The message is read before the status check, so errorMessage holds the library text
            // whether Run succeeded or not.
            string returnMessage = GetReturnMessage(inter);
            if (test > 0)
            {
                #region 获取人员基本信息
                // A null result from GetLstInfoByObject is replaced by an empty list, so
                // info.Count can gate the spinfo and clinicapplyinfo reads below.
                List<object> info = GetLstInfoByObject("personinfo", new YbOperatorInfo()) ?? new List<object>();
                if (info.Count > 0)
                {
                    foreach (object autoClassify in info)
                    {
                        lstoperatorInfo.Add(autoClassify as YbOperatorInfo);
                    }
                }
                #endregion

                #region 冻结信息
                List<object> lstfreezeinfo = GetLstInfoByObject("freezeinfo", new YbFreezeinfo());
                int totlef = 0;
                List<YbFreezeinfo> lstfreeze = new List<YbFreezeinfo>();
                if (lstfreezeinfo != null && lstfreezeinfo.Count > 0)
                {
                    foreach (object autoClassify in lstfreezeinfo)
                    {
                        lstfreeze.Add(autoClassify as YbFreezeinfo);
                    }
                    for (int i = 0; i < lstfreeze.Count; i++)
                    {
                        if (lstfreeze[i].Indi_freeze_status != "0")
                        {
                            totlef = totlef + 1;
                        }
                    }
                }
                // When every freeze row has a non-zero status the lookup fails. For example,
                // statuses 0, 1, 1 give 2 of 3 and the lookup continues. With no freeze rows the
                // lookup also continues.
                if (totlef > 0 && totlef == lstfreeze.Count)
                {
                    destoryinterface(inter);
                    return "失败";
                }

                List<object> lstinfospinfo;
                totlef = 0;
                #endregion 

            
            
                List<object> lstinfooutpat = new List<object>();
                // spinfo rows are copied only for biz types other than 11, and only when at least
                // one personinfo row was found.
                if (biz_type != "11")
                {
                    lstinfospinfo = GetLstInfoByObject("spinfo", new YbOuSpinfo());
                    if (lstinfospinfo != null && info.Count > 0)
                    {
                        foreach (object autoClassify in lstinfospinfo)
                        {
                            lstinfoYbOuSp.Add(autoClassify as YbOuSpinfo);
                        }
                    }
                }
                // clinicapplyinfo rows are read only when freeze rows were returned, and then the
                // method reports 成功. With no freeze rows it reports 读取成功, so callers can tell the
                // two cases apart by the text.
                if (lstfreezeinfo != null && lstfreezeinfo.Count > 0)
                {
                    lstinfooutpat = GetLstInfoByObject("clinicapplyinfo", new YbOuSpinfo());
                    if (lstinfooutpat != null && info.Count > 0)
                    {
                        foreach (object autoClassify in lstinfooutpat)
                        {
                            lstinfoYbOuSp.Add(autoClassify as YbOuSpinfo);
                        }
                    }

                    destoryinterface(inter);
                    return "成功";
                }
                else
                {
                    destoryinterface(inter);
                        return "读取成功";
                }
            }
            // A failing Run returns the library message with 失败 appended, after the handle is
            // released.
            return GetReturnMessageAndDestory(inter) + "失败"; ;
        }

        /// <summary>
        /// 通过身份证号获取医保门诊明细
        /// </summary>
        /// <param name="idcard">身份证</param>
        /// <param name="iccardno">IC卡</param>
        /// <param name="biz_type"></param>
        /// <param name="lstoperatorInfo"></param>
        /// <param name="lstinfoYbOuSp"></param>
        /// <param name="treatment_type">诊疗类型</param>
        /// <param name="isIDCardTranslation">身份证是否跳转</param>
        /// <returns></returns>
        public string GetOperatorOuInfo(string idcard, string iccardno, string biz_type, out List<YbOperatorInfo> lstoperatorInfo, out List<YbOuSpinfo> lstinfoYbOuSp,string treatment_type, bool isIDCardTranslation)
        {
            // Unlike GetOperatorOuInfoByindi_id, this method always sends the argument as idcard.
            // It has no freeze check and reads clinicapplyinfo for every biz type.
            test = CreateExamples();
            lstoperatorInfo = new List<YbOperatorInfo>();
            lstinfoYbOuSp = new List<YbOuSpinfo>();
            if (biz_type == "11" || biz_type == "61")  //门诊普药
                test = Start(inter, "BIZH131001");
            else
                test = Start(inter, "BIZH131211");

            YbGetOuhosinfo infoYbGetOuhosinfo = new YbGetOuhosinfo();
            #region 业务输出参数
                put(inter, 1, "idcard", idcard); //身份证
            put(inter, 1, "hospital_id", hospital_id);

            if (biz_type == "63")
            {
                put(inter, 1, "treatment_type", treatment_type);      //1 门诊统筹门诊
                put(inter, 1, "biz_type", biz_type);  //门诊统筹
                put(inter, 1, "insur_no", "61");  //门诊统筹
                
            }
            else
            {
                put(inter, 1, "treatment_type", treatment_type);  //1 门诊重特殊病种门诊（长期处方“长处”），51 一般门诊（“普门”）
                put(inter, 1, "biz_type", biz_type);  //生育、 门诊--增加对门诊统筹的判断(是否可以用)
            }

            DateTime DbDateTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            put(inter, 1, "biz_date", DbDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            #endregion
            test = Run(inter);
            // A Run status of zero or less counts as failure here; the library message is returned
            // after the handle is released.
            if (test <= 0)
            {
                string rturnMessage=string.Empty;
                string resultMesaage=string.Empty;
                string returnMessage = GetReturnMessageAndDestory(inter);
                    return returnMessage;
            }
            else
            {
                #region 获取人员基本信息
                List<object> info = GetLstInfoByObject("personinfo", new YbOperatorInfo()) ?? new List<object>();
                if (info.Count > 0)
                {
                    foreach (object autoClassify in info)
                    {
                        lstoperatorInfo.Add(autoClassify as YbOperatorInfo);
                    }
                }
                #endregion


                #region 获取门诊基本信息
                // clinicapplyinfo rows are copied only when a personinfo row exists. spinfo rows
                // follow for biz types other than 11 under the same condition, so both kinds end
                // up in lstinfoYbOuSp in that order.
                List<object> lstinfooutpat = GetLstInfoByObject("clinicapplyinfo", new YbOuSpinfo());
                if (lstinfooutpat != null && info.Count > 0)
                {
                    foreach (object autoClassify in lstinfooutpat)
                    {
                        lstinfoYbOuSp.Add(autoClassify as YbOuSpinfo);
                    }
                }

                //特殊门诊信息
                if (biz_type != "11")
                {
                    List<object> lstinfospinfo = GetLstInfoByObject("spinfo", new YbOuSpinfo());
                    if (lstinfospinfo != null && info.Count > 0)
                    {
                        foreach (object autoClassify in lstinfospinfo)
                        {
                            lstinfoYbOuSp.Add(autoClassify as YbOuSpinfo);
                        }
                    }
                }
                destoryinterface(inter);
                return "读取成功";
           
                #endregion

            }
        }

        /// <summary>
        /// 住院登记 签到
        /// </summary>
        /// <param name="ybInHosInfo"></param>
        /// <param name="serial_no"></param>
        /// <returns></returns>
        public string InHosInfoCheckIn(YbInHosInfo  ybInHosInfo, out string serial_no)
        {
            // serial_no starts empty and is set only on the success path, from the bizinfo set
            // returned by Run.
            serial_no = string.Empty;  

            StringBuilder nameValue = new StringBuilder();
            CreateExamples();
            int iRes = this.Start(inter, CheckInCode);  //业务编码

            if (iRes > 0)
            {
                #region 业务输出参数
                // Every public property of ybInHosInfo except the excluded names goes onto row 1
                // under its lowercased name. A put failure yields -1, and the request then ends
                // with the library message.
                iRes = this.PutPropertyAndValue(inter, 1, ybInHosInfo);

                #endregion
                if (iRes > 0)
                {
                    iRes = Run(inter);
                    if (iRes > 0)
                    {
                        getRowCount();
                        setresultset(inter, "bizinfo");
                        getbyname(inter, "serial_no", nameValue);
                        serial_no = nameValue.ToString();
                        destoryinterface(inter);
                        return "入院成功";
                    }
                    else
                    {
                        return GetReturnMessageAndDestory(inter);
                    }
                }
                else
                {
                    return GetReturnMessageAndDestory(inter);
                }
            }
            return GetReturnMessageAndDestory(inter);
        }

        /// <summary>
        /// 住院签到撤销 
        /// </summary>
        /// <param name="serial_no"></param>
        /// <param name="operCode"></param>
        /// <param name="operName"></param>
        /// <returns></returns>
        public string CancelInHosInfoCheckIn(string serial_no, string operCode, string operName)
        {
            StringBuilder nameValue = new StringBuilder();
            // test receives the handle from CreateExamples, so this branch runs when the handle is
            // zero or negative, and it returns the message without calling destoryinterface.
            test = CreateExamples();
            if (test <= 0)
            {
                return GetReturnMessage(inter);
            }
            else
            {
                test = Start(inter, CancelCheckIn);//业务编码
                if (test <= 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    #region
                    put(inter, 1, "hospital_id", hospital_id);
                    put(inter, 1, "serial_no", serial_no);
                    put(inter, 1, "fin_staff", operCode);
                    put(inter, 1, "fin_staff",operCode);
                    put(inter, 1, "fin_man",operName);
                    // trade_no is sent empty; the request otherwise carries the serial number and
                    // the operator's code and name.
                    put(inter, 1, "trade_no",string.Empty);//流水号
                    #endregion
                    if (test <= 0)
                    {
                        return GetReturnMessageAndDestory(inter);
                    }
                    else
                    {
                        test = Run(inter);
                        if (test <= 0)
                        {
                            return GetReturnMessageAndDestory(inter);
                        }
                        else
                        {
                            destoryinterface(inter);
                            return "取消入院成功";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 住院上传费用撤销 
        /// </summary>
        /// <param name="serial_no"></param>
        /// <param name="operCode"></param>
        /// <param name="operName"></param>
        /// <returns></returns>
        public string CancelUpLoadInFee(string serial_no, string operCode, string operName)
        {
            StringBuilder nameValue = new StringBuilder();
            // Follows the same pattern as CancelInHosInfoCheckIn under CancelInLupLod: a
            // non-positive handle returns the message, and a non-positive Start or Run status
            // returns the message after releasing the handle.
            test = CreateExamples();
            if (test <= 0)
            {
                return GetReturnMessage(inter);
            }
            else
            {
                test = Start(inter, CancelInLupLod);//业务编码
                if (test <= 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    #region
                    put(inter, 1, "hospital_id", hospital_id);//国家医药
                    put(inter, 1, "serial_no", serial_no);//医保业务流水号
                    put(inter, 1, "fin_staff", operCode);//医院操作员代码turn
                    put(inter, 1, "fin_man", operName);//医院操作员姓名
                    #endregion

                    if (test <= 0)
                    {
                        return GetReturnMessageAndDestory(inter);
                    }
                    else
                    {
                        test = Run(inter);
                        if (test <= 0)
                        {
                            return GetReturnMessageAndDestory(inter);
                        }
                        else
                        {
                            destoryinterface(inter);
                            return "取消成功";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 门诊上传费用撤销 
        /// </summary>
        /// <param name="serial_no"></param>
        /// <param name="operCode"></param>
        /// <param name="operName"></param>
        /// <returns></returns>
        public string CancelUpLoadOuFee(string serial_no, string operCode, string operName,string indi_id)
        {
            StringBuilder nameValue = new StringBuilder();
            test = CreateExamples();
            if (test <= 0)
            {
                return GetReturnMessage(inter);
            }
            else
            {
                // This literal code is used here. The message read right after Start lands in
                // errorMessage, and only a negative Start status stops the request, while Run
                // below fails at zero or less.
                test = Start(inter, "BIZH131105");//业务编码
                #region 业务固定参数
                string msg = GetReturnMessage(inter);
                #endregion
                if (test < 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    #region 业务输出参数
                    put(inter, 1, "hospital_id", hospital_id);//国家医药
                    put(inter, 1, "serial_no", serial_no);//医保业务流水号
                    put(inter, 1, "fin_staff", operCode);//医院操作员代码turn
                    put(inter, 1, "fin_man", operName);//医院操作员姓名
                    put(inter, 1, "indi_id", indi_id);
                    #endregion

                    if (test < 0)
                    {
                        return GetReturnMessageAndDestory(inter);
                    }
                    else
                    {
                        test = Run(inter);
                        if (test <= 0)
                        {
                            return GetReturnMessageAndDestory(inter);
                        }
                        else
                        {
                            destoryinterface(inter);
                            return "取消成功";
                        }
                    }
                }
            }
        }
      


      

        #region 住院上传费用结算
       
        /// <summary>
        /// 住院取消记账
        /// </summary>
        /// <param name="serial_no"></param>
        /// <returns></returns>
        public string CancelInAccounting(string serial_no,string indi_id)
        {
            StringBuilder nameValue = new StringBuilder();
            // Sends save_flag 2, treatment_type 120 and an empty bill_no with the serial number
            // and indi_id under CancelInFee. Success returns 取消成功.
            test = CreateExamples();
            if (test <= 0)
            {
                return GetReturnMessage(inter);
            }
            else
            {
                test = Start(inter, CancelInFee);//业务编码
                if (test <= 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    #region 业务输出参数
                    put(inter, 1, "save_flag", "2");
                    put(inter, 1, "hospital_id", hospital_id);//国家医药
                    put(inter, 1, "serial_no", serial_no);//医保业务流水号
                    put(inter, 1, "treatment_type", "120"); //诊疗类型(医院/诊所)
                    put(inter, 1, "bill_no", string.Empty); //发票号
                    put(inter, 1, "indi_id", indi_id);
                    #endregion
                    if (test <= 0)
                    {
                        return GetReturnMessageAndDestory(inter);
                    }
                    else
                    {
                        test = Run(inter);
                        if (test <= 0)
                        {
                            return GetReturnMessageAndDestory(inter);
                        }
                        else
                        {
                            destoryinterface(inter);
                            return "取消成功";
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 项目是否匹配
        /// </summary>
        /// <param name="inParameters">项目是否匹配参数</param>
        /// <param name="lst">项目是否匹配输出参数</param>
        /// <returns></returns>
        public int GetItemIsMatching(YbMatchingInParameters inParameters, out List<YbBsItemIsMarryInfo> lst)
        {
            // Returns the last status held in test: the Run status after a completed request, or
            // the Start or put status that stopped it. Matched rows come from the itemmatchinfo
            // set.
            lst = new List<YbBsItemIsMarryInfo>();
            StringBuilder nameValue = new StringBuilder();
            test = CreateExamples();
            test = Start(inter, ItemIsMatching);//业务编码
            if (test > 0)
            {
                
                #region 业务输出参数
                test = this.PutPropertyAndValue(inter, 1, inParameters);
                if (test > 0)
                {
                    test = Run(inter);
                    string strMessage = GetReturnMessage(inter);
                    if (test > 0)
                    {
                        getRowCount();
                        //获取项目匹配信息
                        List<object> item = GetLstInfoByObject("itemmatchinfo", new YbBsItemIsMarryInfo());
                        if (item != null && item.Count > 0)
                        {
                            foreach (object autoClassify in item)
                                lst.Add(autoClassify as YbBsItemIsMarryInfo);
                        }
                    }
                }
                #endregion
            }
            destoryinterface(inter);
            return test;
        }

        /// <summary>
        /// 发票主单费用结算信息缓存(发票明细缓存)
        /// </summary>
        /// <param name="infoRecipe">发票主单</param>
        /// <param name="lstRecipeDtl">发票明细集</param>
        /// <returns></returns>
        public int UpLoadInvoice(YbUpLoadRecipe infoRecipe, List<YbUpLoadRecipeDtl> lstRecipeDtl)
        {
            StringBuilder nameValue = new StringBuilder();
            // The header fields of infoRecipe go on row 1. The detail rows then go into the
            // feeinfo set, numbered from 1, one per list item in list order.
            test = CreateExamples();
            test = Start(inter, UpLoadInvoiceDtl);//业务编码
            test = this.PutPropertyAndValue(inter, 1, infoRecipe);
            if (test > 0)
            {
                //存在住院医疗费用明细参数笔数循环
                List<object> lstFeeinfo = new List<object>();
                foreach (YbUpLoadRecipeDtl autoClassify in lstRecipeDtl)
                    lstFeeinfo.Add(autoClassify);
                test = this.PutLstPropertyAndValue(inter, "feeinfo", lstFeeinfo);
                if (test > 0)
                {
                    test = Run(inter);
                    // A failing Run returns its own status after the message is read and the
                    // handle released. Success returns 1 rather than the Run status.
                    if (test <= 0)
                    {
                        string mes = GetReturnMessageAndDestory(inter);
                        return test;
                    }
                    else
                    {
                        destoryinterface(inter);
                        return 1;
                    }
                }
            }
            destoryinterface(inter);
            return test;
        }

        #region 门诊挂号管理
        #region 门诊取消上传费用
        /// <summary>
        /// 门诊取消上传费用
        /// </summary>
        /// <param name="lst">处方明细</param>
        /// <param name="InfoOuHosInfo">门诊病人信息</param>
        /// <param name="serial_no">医保业务流水号</param>
        /// <param name="indi_id"></param>
        /// <param name="fee_batch"></param>
        /// <param name="treatment_type"></param>
        /// <returns></returns>
        public string CancelUpFeeYB(List<YbouinvoiceXx> lst, uspHisOuPatientQry InfoOuHosInfo,string serial_no,string indi_id,string fee_batch,string treatment_type) 
        {
        
            test = CreateExamples();
            test = Start(inter, "BIZH131102");//业务编码
            #region 业务输出参数
            // Step one sends oper_flag 3 to BIZH131102 for this serial and batch. Step two below
            // uploads the detail rows through BIZH131104.
            put(inter, 1, "oper_flag", "3");
            put(inter, 1, "serial_no", serial_no);
            // The batch comes from the fee_batch argument.
            put(inter, 1, "fee_batch", fee_batch);
            put(inter, 1, "hospital_id", hospital_id);
            put(inter, 1, "treatment_type", treatment_type);
            // Only a result of zero or less from this first Run stops the method; the second step
            // starts only after it succeeds.
            test = Run(inter);
            string indpat = GetReturnMessage(inter);
            if (test <= 0)
            {
                return GetReturnMessageAndDestory(inter);
            }
            else
            {
                // The first handle is released before the second request is built, and
                // CreateExamples then replaces inter with a new one, so the two steps share no
                // parameters.
                destoryinterface(inter);

                // The operator code and name come from the signed-in user profile and are put as
                // Reg_staff and Reg_man. These direct puts keep their mixed-case names, unlike
                // PutPropertyAndValue, which lowercases them.
                string Reg_staff =  AlneDor.Config.UserProfiles.UserCode;
                string Reg_man = AlneDor.Config.UserProfiles.UserName;
                test = CreateExamples();
                test = Start(inter, "BIZH131104");//业务编码
                #region 业务输出参数
                put(inter, 1, "oper_flag", "3");
                put(inter, 1, "center_id", center_id);
                put(inter, 1, "hospital_id", hospital_id);
                put(inter, 1, "serial_no", serial_no);
                put(inter, 1, "indi_id", indi_id);

                put(inter, 1, "treatment_type", treatment_type);
                put(inter, 1, "fee_batch", fee_batch);//多次挂号取多
                put(inter, 1, "Reg_staff", Reg_staff);
                put(inter, 1, "Reg_man", Reg_man);

                put(inter, 1, "Save_flag", "1");
                // Reg_date is the registration time of InfoOuHosInfo, formatted as yyyy-MM-dd
                // HH:mm:ss.
                put(inter, 1, "Reg_date", InfoOuHosInfo.RegTime.ToString("yyyy-MM-dd HH:mm:ss"));

                //存在住院医疗费用明细参数笔数循环
                List<object> lstFeeinfo = new List<object>();
                foreach (YbouinvoiceXx autoClassify in lst)
                {
                    lstFeeinfo.Add(autoClassify);
                }

                // Each YbouinvoiceXx becomes one feeinfo row. An empty list adds no rows and still
                // returns 1, so the second request then carries only its row-1 header.
                test = PutLstPropertyAndValue(inter, "feeinfo", lstFeeinfo);
                #endregion

                // Only a negative return from the feeinfo upload stops the second step; zero lets
                // it go on to Run.
                if (test < 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    test = Run(inter);
                    indpat = GetReturnMessage(inter);
                    if (test <= 0)
                    {
                        return GetReturnMessageAndDestory(inter);
                    }
                    else
                    {
                        destoryinterface(inter);
                        return "成功";
                    }
                }
            }
            #endregion 
        }
        #endregion 

        /// <summary>
        /// 医保门诊结算     门诊上传费用
        /// </summary>
        /// <param name="infoInvoiceDtl">输入参数</param>
        /// <returns></returns>
        public string UpOuFee2(YbOuInvoicedtl2 infoInvoiceDtl, List<YbouinvoiceXx> lstouinvoiceXx, out List<YbOuBizinfo> lstBizinfo, out List<YbOuPayinfo> lstPayinfo, out List<YbOuDetailpay> lstDetailpay)
        {
            // Builds a BIZH131104 request from infoInvoiceDtl on row 1 plus optional feeinfo rows,
            // then copies the BizInfo and payinfo sets into the out lists. Only negative statuses
            // count as failure in this method.
            lstBizinfo = new List<YbOuBizinfo>();
            lstPayinfo = new List<YbOuPayinfo>();
            lstDetailpay = new List<YbOuDetailpay>();
            CreateExamples();
            test = Start(inter, "BIZH131104");
            if (test < 0)
            {
                return GetReturnMessageAndDestory(inter);
            }
            else
            {
                test = this.PutPropertyAndValue(inter, 1, infoInvoiceDtl);
                if (test < 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    // With a null lstouinvoiceXx no feeinfo set is selected, so the request
                    // carries only the row-1 header.
                    if (lstouinvoiceXx != null) //改费不需要传处方
                    {
                        List<object> lstFeeinfo = new List<object>();
                        foreach (YbouinvoiceXx autoClassify in lstouinvoiceXx)
                        {
                            lstFeeinfo.Add(autoClassify);
                        }
                        test = this.PutLstPropertyAndValue(inter, "feeinfo", lstFeeinfo);
                        if (test < 0)
                        {
                            return GetReturnMessageAndDestory(inter);
                        }
                    }
                    test = Run(inter);
                    if (test < 0)
                    {
                        return GetReturnMessageAndDestory(inter);
                    }
                    else  //获取值
                    {
                        //获取bizinfo
                        List<object> lstBiz = GetLstInfoByObject("BizInfo", new YbOuBizinfo());
                        // An empty or unselectable BizInfo set gives null, which leaves lstBizinfo
                        // empty; the same holds for payinfo below.
                        if (lstBiz != null)
                        {
                            foreach (object autoClassify in lstBiz)
                            {
                                lstBizinfo.Add(autoClassify as YbOuBizinfo);
                            }
                        }

                        //获取payinfo
                        List<object> lstPay = GetLstInfoByObject("payinfo", new YbOuPayinfo());
                        if (lstPay != null)
                        {
                            foreach (object autoClassify in lstPay)
                            {
                                lstPayinfo.Add(autoClassify as YbOuPayinfo);
                            }
                        }

                        destoryinterface(inter);
                        return "结算成功";
                    }
                }
            }
        }
        /// <summary>
        /// 医保门诊结算     门诊上传费用
        /// </summary>
        /// <param name="infoInvoiceDtl">输入参数</param>
        /// <returns></returns>
        public string UpOuFee(YbOuInvoicedtl infoInvoiceDtl, List<YbouinvoiceXx> lstouinvoiceXx, out List<YbOuBizinfo> lstBizinfo, out List<YbOuPayinfo2> lstPayinfo, out List<YbOuDetailpay> lstDetailpay)
        {
            // Same flow as UpOuFee2, except that the header is a YbOuInvoicedtl and payinfo rows
            // are read as YbOuPayinfo2.
            lstBizinfo = new List<YbOuBizinfo>();
            lstPayinfo = new List<YbOuPayinfo2>();
            lstDetailpay = new List<YbOuDetailpay>();
            CreateExamples();
            test = Start(inter, "BIZH131104");
            if (test < 0)
            {
                return GetReturnMessageAndDestory(inter);
            }
            else
            {
                test = this.PutPropertyAndValue(inter, 1, infoInvoiceDtl);
                if (test < 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    if (lstouinvoiceXx != null)
                    {
                        List<object> lstFeeinfo = new List<object>();
                        foreach (YbouinvoiceXx autoClassify in lstouinvoiceXx)
                        {
                            lstFeeinfo.Add(autoClassify);
                        }

                        test = this.PutLstPropertyAndValue(inter, "feeinfo", lstFeeinfo);
                        if (test < 0)
                        {
                            return GetReturnMessageAndDestory(inter);
                        }
                    }
                    test = Run(inter);
                    if (test < 0)
                    {
                        return GetReturnMessageAndDestory(inter);
                    }
                    else  //获取值
                    {
                        //获取bizinfo
                        List<object> lstBiz = GetLstInfoByObject("BizInfo", new YbOuBizinfo());
                        if (lstBiz != null)
                        {
                            foreach (object autoClassify in lstBiz)
                            {
                                lstBizinfo.Add(autoClassify as YbOuBizinfo);
                            }
                        }

                        //获取payinfo
                        List<object> lstPay = GetLstInfoByObject("payinfo", new YbOuPayinfo2());
                        if (lstPay != null)
                        {
                            foreach (object autoClassify in lstPay)
                            {
                                lstPayinfo.Add(autoClassify as YbOuPayinfo2);
                            }
                        }

                        destoryinterface(inter);
                        return "结算成功";
                    }
                }
            }
        }
        /// <summary>
        /// 退门诊费用结算
        /// </summary>
        /// <param name="infoInvoiceDtl">上传信息</param>
        /// <param name="lstouinvoiceXx">处方信息</param>
        /// <param name="lstBizinfo">bizinfo</param>
        /// <param name="lstPayinfo">payinfo</param>
        /// <returns></returns>
        public string UpTMOuFee(YbTMOuinvoice infoInvoiceDtl, List<YbTMOuinvoicedtlXX> lstouinvoiceXx, out List<YbOuBizinfo> lstBizinfo, out List<YbOuPayinfo> lstPayinfo) 
        {
            // Uses code BIZC131104 rather than BIZH131104. The feeinfo rows come from
            // lstouinvoiceXx, and the result sets are read under the lowercase names bizinfo and
            // payinfo.
            lstBizinfo = new List<YbOuBizinfo>();
            lstPayinfo = new List<YbOuPayinfo>();
            CreateExamples();
            test = Start(inter, "BIZC131104");
            if (test < 0)
            {
                return GetReturnMessageAndDestory(inter);
            }
            else
            {
                test = this.PutPropertyAndValue(inter, 1, infoInvoiceDtl);
                if (test < 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    List<object> lstFeeinfo = new List<object>();
                    foreach (YbTMOuinvoicedtlXX autoClassify in lstouinvoiceXx)
                    {
                        lstFeeinfo.Add(autoClassify);
                    }

                    test = this.PutLstPropertyAndValue(inter, "feeinfo", lstFeeinfo);
                    if (test < 0)
                    {
                        return GetReturnMessageAndDestory(inter);
                    }
                    else
                    {
                        test = Run(inter);
                        if (test < 0)
                        {
                            return GetReturnMessageAndDestory(inter);
                        }
                        else  //获取值
                        {
                            //获取bizinfo
                            List<object> lstBiz = GetLstInfoByObject("bizinfo", new YbOuBizinfo());
                            // GetLstInfoByObject returns null for an empty set, so this loop checks
                            // for it.
                            if (lstBiz != null)
                            foreach (object autoClassify in lstBiz)
                            {
                                lstBizinfo.Add(autoClassify as YbOuBizinfo);
                            }

                            //获取payinfo
                            List<object> lstPay = GetLstInfoByObject("payinfo", new YbOuPayinfo());
                            if (lstPay != null)
                            foreach (object autoClassify in lstPay)
                            {
                                lstPayinfo.Add(autoClassify as YbOuPayinfo);
                            }
                            destoryinterface(inter);
                            return "结算成功";
                        }
                    }
                }
            }
        }

        #region 1094发票费用信息（(3002发票费用明细)缓存）
        public void GetSaveInvoiceDtl()
        {



        }
        #endregion
        #endregion

        /// <summary>
        /// 医保门诊协议退费，个人账户支付金额返回
        /// </summary>
        /// <param name="infoUpOuFee">输入参数</param>
        /// <returns></returns>
        public string CancelOuFee(YbCnlFee infoUpOuFee)
        {
            // The Start status and the property puts are not checked. Only a negative Run status
            // returns the library message; any other status reports 取消收费成功.
            CreateExamples();
            Start(inter, "BIZC131111");
            PutPropertyAndValue(inter, 1, infoUpOuFee);
            test = Run(inter);
            if (test < 0)
            {
                return GetReturnMessageAndDestory(inter);
            }
            else
            {
                destoryinterface(inter);
                return "取消收费成功";
            }
        }

        #region 查询医保诊疗项目，药品目录

        /// <summary>
        /// 查询医保18位编码 基本信息
        /// </summary>
        /// <param name="marrySelect"></param>
        /// <returns></returns>
        public List<YbBsItemMarryInfo> GetLstYbBsItemMarryYInfo(YbBsItemMarrySelect marrySelect)
        {
            // Started with SelectYbBsItemMarryY, sending the properties of marrySelect as
            // parameters. Rows come from the pageinfo set, and the list stays empty on any
            // failure.
            List<YbBsItemMarryInfo> lstBsItemMarry = new List<YbBsItemMarryInfo>();
            CreateExamples();
            int iRes = this.Start(inter, SelectYbBsItemMarryY);//业务编码
            if (iRes > 0)
            {
                #region 业务输入参数
                this.PutPropertyAndValue(inter, 1, marrySelect);
                #endregion
                if (iRes > 0)
                {
                    iRes = Run(inter);
                    if (iRes > 0)
                    {
                        //获取查询18位项目编码
                        List<object> lstinfopageinfo = GetLstInfoByObject("pageinfo", new YbBsItemMarryInfo());
                        if (lstinfopageinfo != null && lstinfopageinfo.Count > 0)
                        {
                            foreach (object autoClassify in lstinfopageinfo)
                                lstBsItemMarry.Add(autoClassify as YbBsItemMarryInfo);
                        }
                    }
                }
            }
            destoryinterface(inter);
            return lstBsItemMarry;
        }

        /// <summary>
        /// 查询医保18位编码 基本信息
        /// </summary>
        /// <param name="marrySelect"></param>
        /// <returns></returns>
        public List<YbBsItemMarryInfo> GetLstYbBsItemMarryWInfo(YbBsItemMarrySelect marrySelect)
        {
            // Same flow as GetLstYbBsItemMarryYInfo, but started with the SelectYbBsItemMarryW
            // field.
            List<YbBsItemMarryInfo> lstBsItemMarry = new List<YbBsItemMarryInfo>();
            CreateExamples();
            int iRes = this.Start(inter, SelectYbBsItemMarryW);//业务编码
            if (iRes > 0)
            {
                #region 业务输入参数
                this.PutPropertyAndValue(inter, 1, marrySelect);
                #endregion
                if (iRes > 0)
                {
                    iRes = Run(inter);
                    if (iRes > 0)
                    {
                        //获取查询18位项目编码
                        List<object> lstinfopageinfo = GetLstInfoByObject("pageinfo", new YbBsItemMarryInfo());
                        if (lstinfopageinfo != null && lstinfopageinfo.Count > 0)
                        {
                            foreach (object autoClassify in lstinfopageinfo)
                                lstBsItemMarry.Add(autoClassify as YbBsItemMarryInfo);
                        }
                    }
                }
            }
            destoryinterface(inter);
            return lstBsItemMarry;
        }

        /// <summary>
        /// 查询 药品目录
        /// </summary>
        /// <returns></returns>
        public List<YbBsYPItem> GetLstYbYPItem()
        {
            // Sends only center_id and reads the Info11 set, whose name is passed with this
            // casing.
            List<YbBsYPItem> ybBsYPItem = new List<YbBsYPItem>();
            CreateExamples();
            int iRes = this.Start(inter, SelectYbYPItem);//业务编码
            if (iRes > 0)
            {
                #region 业务输入参数
                put(inter, 1, "center_id", center_id);
                #endregion
                if (iRes > 0)
                {
                    iRes = Run(inter);
                    if (iRes > 0)
                    {
                        //获取药品目录
                        List<object> lstinfo11 = GetLstInfoByObject("Info11", new YbBsYPItem());
                        if (lstinfo11 != null && lstinfo11.Count > 0)
                        {
                            foreach (object autoClassify in lstinfo11)
                                ybBsYPItem.Add(autoClassify as YbBsYPItem);
                        }
                    }
                }
            }
            destoryinterface(inter);
            return ybBsYPItem;
        }

        /// <summary>
        /// 查询 诊疗项目
        /// </summary>
        /// <returns></returns>
        public List<YbBsZLItem> GetLstYbZLItem()
        {
            // Sends only center_id and reads the Info12 set into YbBsZLItem entities; the list
            // stays empty on any failure.
            List<YbBsZLItem> ybBsZLItem = new List<YbBsZLItem>();
            CreateExamples();
            int iRes = this.Start(inter, SelectYbZLItem);//业务编码
            if (iRes > 0)
            {
                #region 业务输入参数
                put(inter, 1, "center_id", center_id);
                #endregion
                if (iRes > 0)
                {
                    iRes = Run(inter);
                    if (iRes > 0)
                    {
                        //获取诊疗项目
                       List<object>  lstinfo12 = GetLstInfoByObject("Info12", new YbBsZLItem());
                        if (lstinfo12 != null && lstinfo12.Count > 0)
                        {
                            foreach (object autoClassify in lstinfo12)
                                ybBsZLItem.Add(autoClassify as YbBsZLItem);
                        }
                    }
                }
            }
            destoryinterface(inter);
            return ybBsZLItem;
        }

        /// <summary>
        /// 获取记录数
        /// </summary>
        /// <returns></returns>
        public int getRowCount()
        {
            // Stores the count and also returns it, so callers that call this only for its side
            // effect read rowCount afterwards.
            rowCount = getrowcount(inter);
            return rowCount;
        }

        /// <summary>
        /// 通过返回的结果集及传入的实体，返回填充好的数据
        /// </summary>
        /// <param name="resultsName">结果集名称</param>
        /// <param name="info">对应的实体</param>
        /// <returns>返回填充好的数据</returns>
        public List<object> GetLstInfoByObject(string resultsName, object info)
        {
            // Returns null rather than an empty list when the set cannot be selected or holds no
            // rows, which is why callers check for null before looping.
            test = setresultset(inter, resultsName);
            if (test < 0)
            {
                return null;
            }
            else
            {
                test = getRowCount();
                if (rowCount <= 0)
                    return null;
                List<object> lstObject = new List<object>();
                do
                {
                    // Each row gets a fresh instance created from the type name of info with a
                    // null assembly name, which Activator resolves in the executing assembly. info
                    // itself serves only as a template and is never filled.
                    object infos = System.Activator.CreateInstance(null, info.GetType().ToString()).Unwrap();

                    for (Int16 j = 1; j <= rowCount; j++)
                    {   //得到最靠近当前行的下一行,如果没有
                        foreach (PropertyInfo infofield in info.GetType().GetProperties())
                        {
                            string powerName = infofield.Name;
                            try
                            {
                                // ID, SortOrder and IsModify are never read from the library and
                                // keep their defaults.
                                if (powerName.Equals("ID")
                                    || powerName.Equals("SortOrder")
                                    || powerName.Equals("IsModify"))
                                {
                                    continue;
                                }
                                StringBuilder nameValue = new StringBuilder(1024);
                                StringBuilder msgValue = new StringBuilder(1024);
                                nameValue.Append(powerName);
                                // A failed read records the message and leaves msgValue empty, so
                                // a string property gets an empty string and a date property gets
                                // DateTime.MinValue.
                                test = getbyname(inter, powerName, msgValue);
                                if (test < 0)
                                {
                                    GetReturnMessage(inter);
                                }
                                // A property of a type other than string or DateTime throws
                                // here, and the catch below leaves it at its default.
                                SetFieldValue(infos, infofield, msgValue.ToString());
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }
                    // One object is added per row. With three rows, nextrow returns a positive
                    // value twice and then stops, giving three objects in the set's order.
                    lstObject.Add(infos);
                } while (nextrow(inter) > 0);
                return lstObject;
            }
        }

        /// <summary>
        /// 通过返回的结果集及传入的实体，贴心地返回填充好的一行数据
        /// </summary>
        /// <param name="resultsName">结果集名称</param>
        /// <param name="info">对应的实体</param>
        /// <returns>返回填充好的一行数据</returns>
        public object GetInfoByObject(string resultsName, object info)
        {
            // The setresultset status is not checked here. With no rows the method returns null;
            // otherwise it builds one object per row and returns only the first.
            setresultset(inter, resultsName); //创建结果

            getRowCount();    //取得当前结果集的条数
            if (rowCount <= 0)
                return null;
            List<object> lstObject = new List<object>();
            do
            {
                // As in GetLstInfoByObject, the instance type is looked up by name in the
                // executing assembly, and info is only the template.
                object infos = System.Activator.CreateInstance(null, info.GetType().ToString()).Unwrap();

                for (Int16 j = 1; j <= rowCount; j++)
                {   //得到最靠近当前行的下一行,如果没有
                    // As in GetLstInfoByObject, a date property is parsed, and a property that
                    // cannot take the value keeps its default.
                        foreach (PropertyInfo infofield in info.GetType().GetProperties())
                        {

                            string powerName = infofield.Name;
                            if (powerName.Equals("ID")
                                || powerName.Equals("SortOrder")
                                || powerName.Equals("IsModify"))
                            {
                                continue;
                            }
                            try
                            {
                                StringBuilder nameValue = new StringBuilder(1024);
                                StringBuilder msgValue = new StringBuilder(1024);
                                nameValue.Append(powerName);
                                getbyname(inter, powerName, msgValue);

                                SetFieldValue(infos, infofield, msgValue.ToString());
                            }
                            catch (Exception e)
                            {
                            }
                        }
                }
                lstObject.Add(infos);
            } while (nextrow(inter) > 0);
            // The later rows are read and discarded, and the cursor is left past the last row.
            return lstObject[0];
        }

        /// <summary>
        /// Sets one property from a result field: a date property gets the parsed date, or
        /// DateTime.MinValue when the text is not a date; any other property gets the text.
        /// </summary>
        private static void SetFieldValue(object infos, PropertyInfo infofield, string value)
        {
            // The type check is by name, so a Nullable DateTime property, whose type name contains
            // System.DateTime, also takes the date branch. A property of any other non-string type
            // makes SetValue throw, which the callers catch.
            if (infofield.PropertyType.ToString().Contains("DateTime"))
                infofield.SetValue(infos, Microsoft.VisualBasic.Information.IsDate(value) ? DateTime.Parse(value) : DateTime.MinValue, null);
            else
                infofield.SetValue(infos, value, null);
        }

        /// <summary>
        /// Each request started here carries oper_centerid, oper_hospitalid and oper_staffid 000 on
        /// row 1 before any method-specific parameter. The return is the status of the last of
        /// those puts rather than of start, so an earlier failing put is not reported.
        /// </summary>
        public int Start(int inter, string functionalCode)
        {
            test = start(inter, functionalCode);
            if (test > 0)
            {
                //功能码整型变量，存在共享库的内存，第2局为参数名称，第3局为参数的值
                test = put(inter, 1, "oper_centerid", center_id);
                test = put(inter, 1, "oper_hospitalid", hospital_id);
                test = put(inter, 1, "oper_staffid", "000");
                return test;
            }
            else
            {
                GetReturnMessage(inter);
                return test;
            }
        }


        /// <summary>
        /// Zero counts as failure here as well as negative values. The message is recorded into
        /// errorMessage but not returned, so callers read errorMessage or call GetReturnMessage
        /// again.
        /// </summary>
        public int Run(int inter)
        {
            test = run(inter);
            if (test <= 0)
                GetReturnMessage(inter);
            return test;
        }

        /// <summary>
        /// Starts function code 0 with the operator parameters, adds login_id and login_password
        /// from the settings, and returns the Run status. CreateExamples calls it on every new
        /// handle, so each operation logs in anew.
        /// </summary>
        public int Login(int inter)
        {
            // A Start result of zero also goes on to the login puts; only a negative one returns
            // early without Run.
            test = Start(inter, "0");
            if (test >= 0)
            {
                put(inter, 1, "login_id", Utils.GetSystemSettingEx("YbLoginId"));
                put(inter, 1, "login_password", Utils.GetSystemSettingEx("YbLoginPassword"));
            }
            else
            {
                return test;
            }

            test = Run(inter);
            string returnMessage = GetReturnMessage(inter);
            return test;
        }

        /// <summary>
        /// 加载dll，初始化
        /// </summary>
        /// <returns></returns>
        public int CreateExamples()
        {
            try
            {
                // errorMessage is cleared first, so a message seen later belongs to this handle.
                // The method returns the handle itself rather than a status, and it does so after
                // an exception as well.
                errorMessage = string.Empty;
                inter = newinterface();//int newinterface();为获取编号

                // The folder is created if missing before its path is handed to setdebug.
                string debugPath = @"C:\logs";
                if (!System.IO.Directory.Exists(debugPath))
                {
                    Directory.CreateDirectory(debugPath);
                }
                setdebug(inter, 2, @"C:\logs"); //3松弛 T测试 

                test = init(inter, hospitalserver, 7001, "Hygeia");// 7001住院出院

                if (test <= 0)
                    GetReturnMessage(inter);

                // The login status is kept only in test; a failed login is not reported by this
                // method, and the handle is returned either way.
                test = this.Login(inter);

                return inter;
            }
            catch (Exception ex)
            {
                // Any exception, for example DllNotFoundException when the library cannot be
                // loaded, is shown in a message box, and inter is returned as it stands.
                MessageBox.Show(ex.ToString());
                return inter;
            }


        }

        /// <summary>
        /// 将实体属性及值写入接口参数
        /// </summary>
        /// <param name="inter">接口对象</param>
        /// <param name="row">行号</param>
        /// <param name="info">实体</param>
        /// <returns></returns>
        public int PutPropertyAndValue(int inter, int row, object info)
        {
            // inputString is rebuilt on each call, so after a list upload it holds only the last
            // row. Each sent property adds its value wrapped in opening and closing tags named
            // after the lowercased property.
            inputString = string.Empty;

            foreach (PropertyInfo prop in info.GetType().GetProperties())
            {
                try
                {
                    string powerName = prop.Name;
                    if (powerName.Equals("ID")
                        || powerName.Equals("SortOrder")
                        || powerName.Equals("IsModify")
                        || powerName.Equals("_iD"))
                    {
                        continue;
                    }
                    // A null property value makes ToString throw. The catch skips that property,
                    // so it is not sent at all, and the method can still return 1.
                    string str2 = prop.GetValue(info, null).ToString();  //获取字段的值
                    // Date properties are parsed back from their text and reformatted to
                    // yyyy-MM-dd HH:mm:ss before sending.
                    if (prop.PropertyType.ToString().Contains("DateTime"))
                        str2 = DateTime.Parse(str2).ToString("yyyy-MM-dd HH:mm:ss");
                    this.inputString = this.inputString + "<" + powerName.ToLower() + ">" + str2 + "</" + powerName.ToLower() + ">";  //传入参数

                    // The parameter name is the property name lowercased; for example, OperName is
                    // sent as opername.
                    int iRepos = put(inter, row, powerName.ToLower(), str2);
                    // Only a put failure stops the loop, returning -1. Exceptions from individual
                    // properties are swallowed and the loop moves on.
                    if (iRepos <= 0)
                        return -1;
                }
                catch (Exception e)
                {

                }
            }
            return 1;

        }

        /// <summary>
        /// 添加多row
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="lstObject">多条row记录的list集合</param>
        /// <returns></returns>
        public int PutLstPropertyAndValue(int inter, string parameterName, List<object> lstObject)
        {
            // The named set is selected before the rows are put, so row numbers refer to that set
            // rather than to the row-1 header. An empty list puts nothing and returns 1.
            test = setresultset(inter, parameterName);
            if (test < 0)
            {
                GetReturnMessage(inter);
                return test;
            }
            else
            {
                for (int i = 0; i < lstObject.Count; i++)
                {
                    // Rows are numbered from 1, so the third list item goes to row 3. The first
                    // item that fails stops the upload with -1, and the rows already put stay in
                    // the request.
                    int ret = PutPropertyAndValue(inter, i + 1, lstObject[i]);
                    if (ret <= 0)
                    {
                        GetReturnMessage(inter);
                        return -1;
                    }
                }
                return 1;
            }
        }

        /// <summary>
        /// 获取调用医保返回信息
        /// </summary>
        /// <returns></returns>
        public string GetReturnMessage(int inter)
        {
            // The first call, with a null buffer, is used only for its return value as the message
            // length. A length of 5 allocates capacity 6 before the second call fills the buffer.
            StringBuilder msg = null;
            int len_msg = getmessage(inter, msg);
            if (len_msg > 0)
                msg = new StringBuilder(len_msg + 1);
            else
                msg = new StringBuilder();
            getmessage(inter, msg);   //获取返回信息

            StringBuilder err = null;
            int len_err = getexception(inter, err);
            if (len_err > 0)
            {
                err = new StringBuilder(len_err + 1);
            }
            else
            {
                err = new StringBuilder();
            }
            getexception(inter, err);

            // errorMessage always gets both parts joined by a space, even when they are empty. The
            // return value drops the reason when err is blank: msg A with err B gives A, a line
            // break, and 原因 followed by B, while msg A with an empty err gives just A.
            this.errorMessage = msg.ToString() + " " + err.ToString();
            if (msg.ToString().Trim().Equals(String.Empty)
                && err.ToString().Trim().Equals(String.Empty))
                return "无异常信息";
            return msg.ToString() + (err.ToString().Trim() == string.Empty ? "" : "\r\n 原因：　" + err.ToString()); //最终返回错误信息
        }

        /// <summary>
        /// 获取调用医保返回信息，并释放接口对象
        /// </summary>
        /// <returns></returns>
        private string GetReturnMessageAndDestory(int inter)
        {
            // Reads the message first and only then releases the handle, because both the message
            // and the exception text are fetched through that handle.
            string message = GetReturnMessage(inter);
            destoryinterface(inter);
            return message;
        }

        #endregion

        /// <summary>
        ///格式化日期 
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private string FormatDateTime(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH24:MI:SS");
        }

        #region   读卡
        /// <summary>
        /// 读ic卡信息
        /// </summary>
        /// <returns></returns>
        public string ReadCard(out ICInfoInformation card)
        {
            // On success the returned message stays empty and card holds the first icinfo row;
            // failure texts start with Run出错 or 读卡失败.
            string msg = string.Empty;

            card = new ICInfoInformation();

            List<object> icinfo = null;

            try
            {
                CreateExamples();
                test = Start(inter, "BIZC200900");
                // biz_type is fixed at 11 for the card read.
                test = put(inter, 1, "biz_type", "11");//不识别虚拟卡

                test = Run(inter);

                // Only a negative run status counts as failure. The early returns release the
                // handle themselves.
                if (test < 0)
                {
                    msg = "Run出错：" + GetReturnMessageAndDestory(inter);
                    return msg;
                }

                icinfo = GetLstInfoByObject("icinfo", new ICInfoInformation());

                if (icinfo == null || icinfo.Count <= 0)
                {
                    msg = "读卡失败 获取结果集 icinfo错误 ";
                    destoryinterface(inter);
                    return msg;
                }
                // Only the first icinfo row is used; the handle is released after the try block.
                card = icinfo[0] as ICInfoInformation;

            }
            catch (Exception ex)
            {
                msg = "读卡失败" + ex.ToString();
            }
            // An exception inside the try becomes the returned message and falls through to this
            // same release.
            destoryinterface(inter);
            return msg;
        }
        #endregion  

        #region 门诊取消病人收费
        /// <summary>
        /// 获取退费信息的所处的当前批次
        /// </summary>
        /// <param name="serial_no"></param>
        /// <param name="lstCancleOuFee"></param>
        /// <returns></returns>
        public string GetMZCancleOuFee(string serial_no, string fee_batch, out List<CancleOuFee> lstCancleOuFee)
        {
            // Sends serial_no, fee_batch and hospital_id under BIZC131111 and copies the feeinfo
            // rows into lstCancleOuFee. Only a negative Run status is a failure.
            lstCancleOuFee = new List<CancleOuFee>();
            CreateExamples();
            Start(inter, "BIZC131111");
            put(inter, 1, "serial_no", serial_no);//医保业务流水
            put(inter, 1, "fee_batch", fee_batch);//费用批次号
            put(inter, 1, "hospital_id", hospital_id);//国家编码
            test = Run(inter);
            if (test < 0)
            {
                return GetReturnMessageAndDestory(inter);
            }
            else
            {
                List<object> lstInfo = GetLstInfoByObject("feeinfo", new CancleOuFee());
                // An empty feeinfo set gives a null list, so it is checked before the loop.
                if (lstInfo != null)
                foreach (object p in lstInfo)
                {
                    lstCancleOuFee.Add(p as CancleOuFee);
                }

                if (test < 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    destoryinterface(inter);
                    return "获取门诊个人信息成功";
                }
            }
        }
        #endregion

        #region 获取门诊取消业务记录
        public string GetMZBizinfoinfo(string iccardno, string biz_type, string fromdate, string todate, out List<OuCancleBizInfo> lstOuCancleBiz)
        {
            lstOuCancleBiz = new List<OuCancleBizInfo>();
            // Queries by card number, biz type and center, with the fromdate and todate texts sent
            // exactly as given.
            CreateExamples();
            Start(inter, "BIZC131110");
            put(inter, 1, "idcard", iccardno);
            put(inter, 1, "hospital_id", hospital_id);
            put(inter, 1, "biz_type", biz_type);
            put(inter, 1, "center_id", center_id);//医保中心机构编码 
            put(inter, 1, "fromdate", fromdate);//开始时间
            put(inter, 1, "todate", todate);//结束时间
            test = Run(inter);
            if (test < 0)
            {
                return GetReturnMessageAndDestory(inter);
            }
            else
            {
                //获取bizinfo
                List<object> lstInfo = GetLstInfoByObject("bizinfo", new OuCancleBizInfo());
                // With no bizinfo rows, the method releases the handle and returns errorMessage.
                // That field holds whatever GetReturnMessage last recorded since CreateExamples
                // cleared it.
                if (lstInfo == null)
                {
                    destoryinterface(inter);
                    return errorMessage;
                }
                foreach (object p in lstInfo)
                {
                    lstOuCancleBiz.Add(p as OuCancleBizInfo);
                }


                if (test < 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    destoryinterface(inter);
                    return "获取门诊个人信息成功";
                }
            }
        }
        #endregion

        #region 门诊获取开具处方信息

        public string GetOuOperatorInfo(string biz_type, string idcard, string treatment_type, out List<OuPatInfo> lstOperatorInfo, out List<Spinfo> lstSpinfo)
        {
            // Starts BIZC131101 and reads the PersonInfo and spinfo sets into the two lists. A
            // missing set leaves its list empty, and only a negative Run status is a failure.
            CreateExamples();
            lstOperatorInfo = new List<OuPatInfo>();
            lstSpinfo = new List<Spinfo>();
            Start(inter, "BIZC131101");
            test = put(inter, 1, "idcard", idcard);
            test = put(inter, 1, "hospital_id", hospital_id);
            test = put(inter, 1, "biz_type", biz_type);
            test = put(inter, 1, "center_id", center_id);
            // treatment_type is sent only when it is non-empty and biz_type is neither 11 nor 61.
            // For example, 63 with treatment_type 1 sends it, while 61 does not.
            if (treatment_type != string.Empty &&
                biz_type != "11" &&
                biz_type != "61")//医保普药
            test = put(inter, 1, "treatment_type", treatment_type);
            test = Run(inter);
            if (test < 0)
            {
                return GetReturnMessageAndDestory(inter);
            }
            else
            {
                //获取bizinfo
                List<object> lstInfo = GetLstInfoByObject("PersonInfo", new OuPatInfo());
                if (lstInfo != null)
                foreach (object p in lstInfo)
                {
                    lstOperatorInfo.Add(p as OuPatInfo);
                }

                //特殊门诊待遇相关信息
                List<object> lstinfo = GetLstInfoByObject("spinfo", new Spinfo());
                if (lstinfo != null)
                {
                    foreach (object p in lstinfo)
                    {
                        lstSpinfo.Add(p as Spinfo);
                    }

                }

                destoryinterface(inter);
                return "读取成功";
            }
        }
        #endregion 

        #region  门诊上传取消费用
        public string UpOuFeeCancle(OuFeeCancleRecipe CancleRecipe, List<OuFeeCancleRecipeDetial> lstOuFeeRecipeDetial)
        {
            // Builds a BIZC131104 request from the header on row 1 and one feeinfo row per detail.
            // Only negative statuses count as failure, and success returns a fixed text.
            CreateExamples();
            Start(inter, "BIZC131104");
            test = PutPropertyAndValue(inter, 1, CancleRecipe);
            if (test < 0)
            {
                return GetReturnMessageAndDestory(inter);
            }
            else
            {
                List<object> lst = new List<object>();
                foreach (OuFeeCancleRecipeDetial p in lstOuFeeRecipeDetial)
                {
                    lst.Add(p);
                }

                test = PutLstPropertyAndValue(inter, "feeinfo", lst);
                if (test < 0)
                {
                    return GetReturnMessageAndDestory(inter);
                }
                else
                {
                    test = Run(inter);
                    if (test < 0)
                    {
                        return GetReturnMessageAndDestory(inter);
                    }
                    else
                    {
                        destoryinterface(inter);
                        return "门诊改费上传成功";
                    }
                }
            }

        }
        #endregion  

    }
}
