namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 处方明细类型（诊疗界面用）
    /// </summary>
    public enum LisRepType
    {
        /// <summary>
        /// 西药制剂
        /// </summary>
        PREPARATION = 5
    }

    /// <summary>
    /// 医嘱执行状态
    /// </summary>
    public enum LisStatus
    {
        /// <summary>
        /// 皮试
        /// </summary>
        SKINTEST = 1,

        /// <summary>
        /// 已执行
        /// </summary>
        HaveExecuted = 2
    }

    /// <summary>
    /// 住院登记类型
    /// </summary>
    public enum HospitalizationTypeEnum
    {
        /// <summary>
        /// 住院床住
        /// </summary>
        住院床住 = 1,

        /// <summary>
        /// 院内床住
        /// </summary>
        院内床住 = 2
    }

    /// <summary>
    /// 服务返回的提示类型（ErrorCode）
    /// </summary>
    public enum PromptInfoType
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0
    }
}
