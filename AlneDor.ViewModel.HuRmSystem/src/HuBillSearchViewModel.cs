/*
 * Reuses the shared bill search screen for consumable bills, changing only the lookup lists it
 * fills.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using AlneDor.Utilities;
using AlneDor.Config;
using AlneDor.Config.Service;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 耗材单据汇总报表
    /// </summary>
    public class HuBillSearchViewModel : BillSearchViewModelBase
    {
        public HuBillSearchViewModel()
            : base()
        {

        }

        #region 窗口相关事件
        /// <summary>
        /// 设置基础列表
        /// </summary>
        protected override void SetBaseTable()
        {
            // Base tables load first; the storehouse list and the bill types, built as key-value
            // pairs from the enum named by its full type name, then replace what those properties
            // held.
            base.SetBaseTable();
            LstBsHouse = GetBsHouse();
            LstBillType = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.EnumHuActTypeName");
        }
        #endregion
    }
}
