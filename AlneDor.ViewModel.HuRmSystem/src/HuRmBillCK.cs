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
    /// 药库出库出库单自定义业务类型【药剂模块】
    /// 主导航：单据管理>>出库管理>>出库单
    /// </summary>
    public class HuRmBillCK : BaseHuRmBusiness<HuOut, HuOutDtl>
    {
    }
}
