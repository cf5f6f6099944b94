using System;
using AlneDor.Model;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人缓存信息
    /// </summary>
    [Serializable]
    public class BsPatientCache : BaseModel
    {
        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDate { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string IdCardNo { get; set; }

        /// <summary>
        /// 是否隐藏病情
        /// </summary>
        public bool IsHideIllness { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 拼音码
        /// </summary>
        public string PyCode { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 会员卡
        /// </summary>
        public int VipCardID { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string VipCardNo { get; set; } = string.Empty;

        /// <summary>
        /// 五笔码
        /// </summary>
        public string WbCode { get; set; }
    }
}
