using AlneDor.Config.Common;
using AlneDor.Model;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 选择人员所属：即选择登入的科室选择（启用的科室，ID为int时选中该科室，可按名称、省市区筛选）
    /// </summary>
    public class FrmSelectBelongViewModel : FrmSelectLoginViewModel
    {
        /// <summary>
        /// 读取启用的科室，ID为int时选中该科室
        /// </summary>
        public FrmSelectBelongViewModel(object ID)
            : base("选择人员所属", ID, UtilsLocCache.GetCache<BsLocation>(t => t.IsActive, true))
        {
        }

        /// <summary>
        /// 筛选的省
        /// </summary>
        public BsAreaProvince Province { get { return BsAreaProvince; } }

        /// <summary>
        /// 筛选的市
        /// </summary>
        public BsAreaRegion Region { get { return BsAreaRegion; } }

        /// <summary>
        /// 筛选的区县
        /// </summary>
        public BsArea Area { get { return BsArea; } }
    }
}
