using System.Windows;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药库入库，其他入库单自定义业务类型【库存模块】
    /// 主导航：单据管理>>入库管理>>其他入库
    /// </summary>
    public class HuRmBillOT : BaseHuRmBusiness<HuOtherIn, HuOtherInDtl>
    {

    }
}
