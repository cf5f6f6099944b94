using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药房药库病区出库单自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>病区出库
    /// </summary>
    public class HuRmBillBQ : BaseHuRmBusiness<RmZyOut, RmZyOutDtl>
    {
    }
}
