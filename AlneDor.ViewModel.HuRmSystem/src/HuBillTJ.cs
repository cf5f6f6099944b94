using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库房药库药房调价单自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>调价单
    /// </summary>
    public class HuBillTJ : BaseHuRmBusiness<HuAdjust, HuAdjustDtl>
    {
    }
}
