using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 体检项目记录扩展
    /// </summary>
    [Serializable]
    public class TjItemRecordEx : uspTjItemRecord
    {
        public string AbnormalTips { get; set; }

        public string Commentary { get; set; }

        public string CommonProblem { get; set; }

        public string DataType { get; set; }

        public bool IsAbnormal { get; set; }

        public bool IsCharge { get; set; }

        public string ItemInterfaceChannel { get; set; }

        public int OperId { get; set; }

        public int OuRecipeDtlID { get; set; }

        public string Properties { get; set; }

        public string QCReagentlot { get; set; }

        public int QCstandId { get; set; }

        public int SourceId { get; set; }

        public string TestIllustration { get; set; }

        public int TjLocationID { get; set; }

        public string TjResultCopy { get; set; }

        public int DecimalDigits { get; set; }

        public double ReferLowerLimit { get; set; }

        public double ReferTopLimit { get; set; }

        public double VeryLowLimit { get; set; }

        public double VeryTopLimit { get; set; }
    }
}
