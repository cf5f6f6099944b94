namespace AlneDor.Model
{
    /// <summary>
    /// 沟通方式
    /// </summary>
    public enum EnumCommunicationType
    {
        /// <summary>
        /// 短信
        /// </summary>
        短信 = 1,

        /// <summary>
        /// 电话
        /// </summary>
        电话 = 2
    }
}
