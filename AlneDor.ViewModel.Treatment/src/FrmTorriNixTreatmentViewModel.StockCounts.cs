namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 诊疗（TorriNix）：库存比较用的数量
    /// </summary>
    public partial class FrmTorriNixTreatmentViewModel
    {
        /// <summary>
        /// 处方总数
        /// </summary>
        private double _recipeTotal;

        /// <summary>
        /// 库存剩余数
        /// </summary>
        private double _stockLeft;
    }
}
