using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药房药调拨单自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>药房调拨
    /// </summary>
    public class HuRmBillDB : BaseHuRmBusiness<RmMove, RmMoveDtl>
    {
    }
}
