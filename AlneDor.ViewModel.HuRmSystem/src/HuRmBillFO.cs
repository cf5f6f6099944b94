using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药房其他出库自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>药房其他出库
    /// </summary>
    public class HuRmBillFO : BaseHuRmBusiness<RmOutOth, RmOutOthDtl>
    {
    }
}
