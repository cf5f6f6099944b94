using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 用户
    /// </summary>
    [Serializable]
    public class BsUser : BaseModel
    {
        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDate { get; set; }

        /// <summary>
        /// BoolOpenDoctor
        /// </summary>
        public int BoolOpenDoctor { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 科室
        /// </summary>
        public int DepartmentID { get; set; }

        /// <summary>
        /// 诊疗诊室
        /// </summary>
        public int DiagRoomId { get; set; }

        /// <summary>
        /// 医生级别
        /// </summary>
        public int DocLevId { get; set; }

        /// <summary>
        /// 医生级别
        /// </summary>
        public int DoctorLevel { get; set; }

        /// <summary>
        /// 简介
        /// </summary>
        public string Introduce { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否广告
        /// </summary>
        public bool IsAd { get; set; }

        /// <summary>
        /// 是否可取消
        /// </summary>
        public bool IsCanCancel { get; set; }

        /// <summary>
        /// 是否处方
        /// </summary>
        public bool IsRecipe { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect { get; set; }

        /// <summary>
        /// 是否体检总结
        /// </summary>
        public bool IsTjSummary { get; set; }

        /// <summary>
        /// 是否用户输入编码
        /// </summary>
        public bool IsUserInputCode { get; set; }

        /// <summary>
        /// 是否用户输入名称
        /// </summary>
        public bool IsUserInputName { get; set; }

        /// <summary>
        /// 是否用户输入拼音
        /// </summary>
        public bool IsUserInputPY { get; set; }

        /// <summary>
        /// 是否用户输入五笔
        /// </summary>
        public bool IsUserInputWB { get; set; }

        /// <summary>
        /// 级别
        /// </summary>
        public int LevelId { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// LocationIDs
        /// </summary>
        public string LocationIDs { get; set; }

        /// <summary>
        /// 诊所名称集合
        /// </summary>
        public string LocationNames { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int LsStatus { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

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
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 图片标本
        /// </summary>
        public byte[] PictureSource { get; set; }

        /// <summary>
        /// 挂号类型
        /// </summary>
        public int RegTypeId { get; set; }

        /// <summary>
        /// 角色
        /// </summary>
        public int RoleId { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 专长
        /// </summary>
        public string Specialty { get; set; }

        /// <summary>
        /// 第三方用户编码
        /// </summary>
        public string ThirdUserCode { get; set; }

        /// <summary>
        /// 体检诊所
        /// </summary>
        public int TjLocationID { get; set; }

        /// <summary>
        /// 出诊地点
        /// </summary>
        public string VisitPlace { get; set; }
    }
}
