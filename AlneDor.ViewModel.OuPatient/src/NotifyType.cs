namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 通知途径（沟通日志的 NotifyType）
    /// </summary>
    public enum NotifyType
    {
        /// <summary>
        /// 短信
        /// </summary>
        SMS = 1,

        /// <summary>
        /// 微信
        /// </summary>
        WX = 2
    }
}
