using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药房药盘查自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>药盘查
    /// </summary>
    public class HuRmBillPY : BaseHuRmBusiness<RmPy, RmPyDtl>
    {
    }
}
