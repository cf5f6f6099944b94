using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药房报损单自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>药房报损
    /// </summary>
    public class HuRmBillFS : BaseHuRmBusiness<RmLose, RmLoseDtl>
    {

    }
}
