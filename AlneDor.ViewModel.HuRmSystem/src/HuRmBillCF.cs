using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药房药库处方发药出库单自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>处方发药
    /// </summary>
    public class HuRmBillCF : BaseHuRmBusiness<RmOut, RmOutDtl>
    {
    }
}
