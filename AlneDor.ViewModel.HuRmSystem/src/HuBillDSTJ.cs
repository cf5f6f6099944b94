using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药库定时调价调价单自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>调价单
    /// </summary>
    public class HuBillDSTJ : BaseHuRmBusiness<HuAdjustPlan, HuAdjustPlanDtl>
    {
    }
}
