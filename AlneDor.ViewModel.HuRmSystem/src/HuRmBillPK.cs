using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药房药卡库自定义业务类型【库存模块】
    /// 主导航：单据管理>>出库管理>>药卡库
    /// </summary>
    public class HuRmBillPK : BaseHuRmBusiness<RmPk, RmPkDtl>
    {
    }
}
