using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 退货单自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>退货单
    /// </summary>
    public class HuRmBillTH : BaseHuRmBusiness<HuBack, HuBackDtl>
    {
    }
}
