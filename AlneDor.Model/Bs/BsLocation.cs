using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 诊所
    /// </summary>
    [Serializable]
    public class BsLocation : BaseModel
    {
        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 地区
        /// </summary>
        public int AreaId { get; set; }

        /// <summary>
        /// BsHospitalUnionID
        /// </summary>
        public int BsHospitalUnionID { get; set; }

        /// <summary>
        /// BsSpecialistIDs
        /// </summary>
        public string BsSpecialistIDs { get; set; }

        /// <summary>
        /// BsSpecialistNames
        /// </summary>
        public string BsSpecialistNames { get; set; }

        /// <summary>
        /// 收银报表
        /// </summary>
        public string CashierReport { get; set; }

        /// <summary>
        /// 证书
        /// </summary>
        public byte[] Certificate { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string EMail { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsAudit { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect { get; set; }

        /// <summary>
        /// 执照
        /// </summary>
        public byte[] License { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public int ModiOperId { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModiTime { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderBy { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 省份
        /// </summary>
        public int ProvinceId { get; set; }

        /// <summary>
        /// 城市
        /// </summary>
        public int RegionId { get; set; }

        /// <summary>
        /// 用户
        /// </summary>
        public int UserId { get; set; }
    }
}
