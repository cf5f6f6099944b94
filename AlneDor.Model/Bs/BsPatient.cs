using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病人（文字字段新建时为空串：登记、预约界面直接对新病人的姓名、电话等取 Trim()）
    /// </summary>
    [Serializable]
    public class BsPatient : BaseModel
    {
        /// <summary>
        /// 地址家庭
        /// </summary>
        public string AddressHome { get; set; } = string.Empty;

        /// <summary>
        /// 顾问
        /// </summary>
        public int AdviserID { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public int Age { get; set; }

        /// <summary>
        /// 年龄天
        /// </summary>
        public int AgeDay { get; set; }

        /// <summary>
        /// 年龄月
        /// </summary>
        public int AgeMonth { get; set; }

        /// <summary>
        /// AgeString
        /// </summary>
        public string AgeString { get; set; } = string.Empty;

        /// <summary>
        /// 地区
        /// </summary>
        public int AreaId { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDate { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; } = string.Empty;

        /// <summary>
        /// 证件（默认 1：身份证，同登记界面新建病人）
        /// </summary>
        public int CertificateId { get; set; } = 1;

        /// <summary>
        /// 说明
        /// </summary>
        public string Comments { get; set; } = string.Empty;

        /// <summary>
        /// 删除
        /// </summary>
        public int DeleteID { get; set; }

        /// <summary>
        /// 删除时间
        /// </summary>
        public DateTime DeleteTime { get; set; }

        /// <summary>
        /// 医生
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// EndMenstruationTime
        /// </summary>
        public DateTime EndMenstruationTime { get; set; }

        /// <summary>
        /// 赠送积分
        /// </summary>
        public double GivingIntegral { get; set; }

        /// <summary>
        /// HasVipDefault
        /// </summary>
        public int HasVipDefault { get; set; }

        /// <summary>
        /// 隐藏操作员
        /// </summary>
        public int HideOperID { get; set; }

        /// <summary>
        /// 隐藏操作员时间
        /// </summary>
        public DateTime HideOperTime { get; set; }

        /// <summary>
        /// 图标序号
        /// </summary>
        public int IconIndex { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string IdCardNo { get; set; } = string.Empty;

        /// <summary>
        /// 身份证号
        /// </summary>
        public string IDNO { get; set; } = string.Empty;

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否婴儿
        /// </summary>
        public bool IsBaby { get; set; }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        public bool IsHide { get; set; }

        /// <summary>
        /// 是否隐藏病情
        /// </summary>
        public bool IsHideIllness { get; set; }

        /// <summary>
        /// 是否居民
        /// </summary>
        public bool IsResidents { get; set; }

        /// <summary>
        /// 是否网络绑定
        /// </summary>
        public bool IsWebBinding { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 婚姻
        /// </summary>
        public int LsMarriage { get; set; }

        /// <summary>
        /// 医保号
        /// </summary>
        public string MedicareNo { get; set; } = string.Empty;

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; } = string.Empty;

        /// <summary>
        /// 手机或电话：有手机时为手机，否则为电话（不是表的列）
        /// </summary>
        public string MobileOrPhone
        {
            get { return string.IsNullOrWhiteSpace(Mobile) ? Phone : Mobile; }
        }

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
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// 民族（默认 1：汉族，无界面维护民族）
        /// </summary>
        public int NationId { get; set; } = 1;

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperID { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 病人号
        /// </summary>
        public string PatientNo { get; set; } = string.Empty;

        /// <summary>
        /// 病人标本
        /// </summary>
        public string PatientSource { get; set; } = string.Empty;

        /// <summary>
        /// 病人类型
        /// </summary>
        public int PatTypeId { get; set; }

        /// <summary>
        /// 个人史
        /// </summary>
        public string PersonHistory { get; set; } = string.Empty;

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; } = string.Empty;

        /// <summary>
        /// 照片
        /// </summary>
        public byte[] Photo { get; set; }

        /// <summary>
        /// 邮政编码工作
        /// </summary>
        public string PostCodeWork { get; set; } = string.Empty;

        /// <summary>
        /// 省份
        /// </summary>
        public int ProvinceId { get; set; }

        /// <summary>
        /// 拼音码
        /// </summary>
        public string PyCode { get; set; } = string.Empty;

        /// <summary>
        /// 城市
        /// </summary>
        public int RegionId { get; set; }

        /// <summary>
        /// 户籍
        /// </summary>
        public string Residence { get; set; } = string.Empty;

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; } = string.Empty;

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 治疗
        /// </summary>
        public string Treatment { get; set; } = string.Empty;

        /// <summary>
        /// 会员积分
        /// </summary>
        public double VipScore { get; set; }

        /// <summary>
        /// 五笔码
        /// </summary>
        public string WbCode { get; set; } = string.Empty;

        /// <summary>
        /// 网络用户编码
        /// </summary>
        public string WebUserCode { get; set; } = string.Empty;

        /// <summary>
        /// XNo
        /// </summary>
        public string XNo { get; set; } = string.Empty;
    }
}
