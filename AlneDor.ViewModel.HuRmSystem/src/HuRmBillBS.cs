using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 报损单自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>报损单
    /// </summary>
    public class HuRmBillBS : BaseHuRmBusiness<HuLose, HuLoseDtl>
    {
    }
}
