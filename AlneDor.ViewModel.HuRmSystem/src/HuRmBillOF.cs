using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库房药库药房其他入库自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>药房其他入库
    /// </summary>
    public class HuRmBillOF : BaseHuRmBusiness<RmOtherIn, RmOtherInDtl>
    {
    }
}
