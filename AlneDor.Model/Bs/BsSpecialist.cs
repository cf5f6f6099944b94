using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 专家
    /// </summary>
    [Serializable]
    public class BsSpecialist : BaseModel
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
        /// 出生日期
        /// </summary>
        public DateTime BirthDate { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 科室
        /// </summary>
        public int DepartmentId { get; set; }

        /// <summary>
        /// 医生级别
        /// </summary>
        public int DocLevId { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 聘用证书
        /// </summary>
        public byte[] HireCertificate { get; set; }

        /// <summary>
        /// 医院
        /// </summary>
        public int HospitalId { get; set; }

        /// <summary>
        /// 医院联盟
        /// </summary>
        public int HospitalUnionId { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect { get; set; }

        /// <summary>
        /// 本人照片
        /// </summary>
        public byte[] ManPhoto { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 执业证书
        /// </summary>
        public byte[] OccupationCertificate { get; set; }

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
        /// 性别
        /// </summary>
        public string Sex { get; set; }
    }
}
