using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 科室药房药库科室退库自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>科室退库
    /// </summary>
    public class HuRmBillKB : BaseHuRmBusiness<RmKsBack, RmKsBackDtl>
    {
    }
}
