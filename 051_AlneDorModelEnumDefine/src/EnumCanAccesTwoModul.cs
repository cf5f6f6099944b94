namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 二级模块权限
    /// </summary>
    public enum EnumCanAccesTwoModul
    {
        /// <summary>
        /// Accept
        /// </summary>
        Accept = 1,
        /// <summary>
        /// Basic
        /// </summary>
        Basic = 2,
        /// <summary>
        /// ModulEdit
        /// </summary>
        ModulEdit = 3,
        /// <summary>
        /// 病历
        /// </summary>
        病历 = 4,
        /// <summary>
        /// 科室分检
        /// </summary>
        科室分检 = 5
    }
}
