using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人查询结果（客人查询“基本信息”列表；ID 为病人 ID）
    /// </summary>
    [Serializable]
    public class uspBsPatientQry : BaseModel
    {
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 性别（M 男、F 女）
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 性别的显示：男、女（不是表的列）
        /// </summary>
        public string SexName
        {
            get { return Sex == "M" ? "男" : Sex == "F" ? "女" : ""; }
        }

        /// <summary>
        /// 年龄
        /// </summary>
        public int Age { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 建档时间
        /// </summary>
        public DateTime OperTime { get; set; }
    }
}
