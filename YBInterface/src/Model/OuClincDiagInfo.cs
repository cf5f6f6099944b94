using System;
using System.Data;
using AlneDor.Model;

namespace Model
{
    /// <summary>
    /// 门诊诊断(OuClincDiag)。
    /// </summary>
    [Serializable]
    public class OuClincDiagInfo : BaseModel
    {
        public OuClincDiagInfo() { }

        public OuClincDiagInfo(IDataReader datareader)
        {
            Fill(datareader);
        }

        /// <summary>
        /// 挂号ID
        /// </summary>
        public int MzRegId { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int ListNum { get; set; }
        /// <summary>
        /// 疾病ID
        /// </summary>
        public int IcdId { get; set; }
        /// <summary>
        /// 诊断描述
        /// </summary>
        public string IllDesc { get; set; }
        /// <summary>
        /// 诊断类型
        /// </summary>
        public int LsDiagType { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int SequenceNum { get; set; }
        /// <summary>
        /// 中医诊断编码
        /// </summary>
        public string IcdCodeZy { get; set; }
        /// <summary>
        /// 中医诊断描述
        /// </summary>
        public string IllDescZy { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }
        /// <summary>
        /// 是否医生录入
        /// </summary>
        public bool IsDocInput { get; set; }
    }
}
