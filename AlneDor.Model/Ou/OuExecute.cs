using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊执行记录
    /// </summary>
    [Serializable]
    public class OuExecute : BaseModel
    {
        /// <summary>
        /// 执行日期
        /// </summary>
        public string ExecDate { get; set; }

        /// <summary>
        /// Inject项目计划编号
        /// </summary>
        public int InjectItemPlanID { get; set; }

        /// <summary>
        /// 是否皮试检验
        /// </summary>
        public bool IsSkinTest { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegId { get; set; }

        /// <summary>
        /// N天
        /// </summary>
        public int NDay { get; set; }

        /// <summary>
        /// N时间
        /// </summary>
        public int NTime { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 处方明细编号
        /// </summary>
        public int RecipeDtlId { get; set; }

        /// <summary>
        /// 处方编号
        /// </summary>
        public int RecipeId { get; set; }

        /// <summary>
        /// 处方号
        /// </summary>
        public string RecipeNum { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 更新操作员编号
        /// </summary>
        public int UpdateOperId { get; set; }
    }
}
