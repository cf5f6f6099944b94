/*
 * Holds one diagnosis as three strings (Diagnose_sn, Diagnose_code and Icd), each stored and
 * returned by its property with no validation; unset values read null.
 */
namespace YBInterface.SellaVio
{
    /// <summary>
    /// 诊断信息实体
    /// </summary>
    public class YbDiagnosticInfo
    {
        #region 实体
        /// <summary>
        /// 标准诊断序号
        /// </summary>
        private string diagnose_sn;
        /// <summary>
        /// 国家标准诊断代码
        /// </summary>
        private string diagnose_code;
        /// <summary>
        /// 疾病类型(疾病类型（ICD-0疾病类型：有偿算比例...)
        /// </summary>
        private string icd;
        #endregion


        #region 属性
        public string Diagnose_sn
        {
            get { return diagnose_sn; }
            set { diagnose_sn = value; }
        }

        public string Diagnose_code
        {
            get { return diagnose_code; }
            set { diagnose_code = value; }
        }

        /// <summary>
        /// Icd is independent of Diagnose_code; nothing here derives one from the other.
        /// </summary>
        public string Icd
        {
            get { return icd; }
            set { icd = value; }
        }
        #endregion
    }
}
