using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库房药库卡库自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>卡库
    /// </summary>
    public class HuRmBillKK : BaseHuRmBusiness<HuPk, HuPkDtl>
    {
    }
}
