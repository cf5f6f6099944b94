namespace AlneDor.Model
{
    /// <summary>
    /// 门诊沟通记录类型
    /// </summary>
    public enum EnumOuComminucateLogType
    {
        /// <summary>
        /// 定时发送记录
        /// </summary>
        定时发送记录 = 1
    }
}
