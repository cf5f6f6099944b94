using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 患者随访记录
    /// </summary>
    [Serializable]
    public class FollowPatient : BaseModel
    {
        /// <summary>
        /// Appraise类型
        /// </summary>
        public int AppraiseType { get; set; }

        /// <summary>
        /// Feed退内容
        /// </summary>
        public string FeedBackContent { get; set; }

        /// <summary>
        /// 随访内容
        /// </summary>
        public string FollowContent { get; set; }

        /// <summary>
        /// 随访状态
        /// </summary>
        public int FollowStatus { get; set; }

        /// <summary>
        /// 随访时间
        /// </summary>
        public DateTime FollowTime { get; set; }

        /// <summary>
        /// 随访类型
        /// </summary>
        public int FollowType { get; set; }

        /// <summary>
        /// 随访方式
        /// </summary>
        public int FollowWay { get; set; }

        /// <summary>
        /// 是否自动创建
        /// </summary>
        public bool IsAutoCreate { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// 是否Feed退
        /// </summary>
        public bool IsFeedBack { get; set; }

        /// <summary>
        /// 是否隐藏Illness
        /// </summary>
        public bool IsHideIllness { get; set; }

        /// <summary>
        /// 是否WebBinding
        /// </summary>
        public bool IsWebBinding { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegID { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperID { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatID { get; set; }

        /// <summary>
        /// 患者名称
        /// </summary>
        public string PatientName { get; set; }

        /// <summary>
        /// 时间Quantum
        /// </summary>
        public string TimeQuantum { get; set; }

        /// <summary>
        /// 牙位病例编号
        /// </summary>
        public int ToothCaseID { get; set; }
    }
}
