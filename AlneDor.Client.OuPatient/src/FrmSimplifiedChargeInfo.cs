namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 简易版收费信息：在单独窗口（FrmElereCord_1）中打开的收费信息界面
    /// </summary>
    public class FrmSimplifiedChargeInfo : FrmChargeInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sender">打开方式（"OpenNewCharge"）</param>
        public FrmSimplifiedChargeInfo(string sender)
        {
        }
    }
}
