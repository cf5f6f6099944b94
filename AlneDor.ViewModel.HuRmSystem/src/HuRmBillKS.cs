using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 科室药房药库科室出库自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>科室出库
    /// </summary>
    public class HuRmBillKS : BaseHuRmBusiness<RmKsOut, RmKOutDtl>
    {
    }
}
