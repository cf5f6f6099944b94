namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 角色
    /// </summary>
    public enum EnumRole
    {
        /// <summary>
        /// Admin
        /// </summary>
        Admin = 1,
        /// <summary>
        /// 诊所Admin
        /// </summary>
        ClinicAdmin = 2
    }
}
