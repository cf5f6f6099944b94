using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 居民健康档案：界面事件转给视图模型的命令
    /// </summary>
    public partial class Newarchives
    {
        /// <summary>
        /// 界面加载：没有病人时新建一个空病人，加载区县
        /// </summary>
        private void NewarchivesUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _newRegViewModel.OnLoadCommand.Execute(this);
        }

        /// <summary>
        /// 快速检索框回车或双击：调出病人档案
        /// </summary>
        private void txtQuickSearchPatient_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            _newRegViewModel.QuickSearchPatientCommand.Execute(new EventInformation<EventArgs> { Sender = sender, EventArgs = e });
        }

        /// <summary>
        /// 选择省：重新读取市
        /// </summary>
        private void cboProvince_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _newRegViewModel.ProvinceIdSelectionChangedCommand.Execute(null);
        }

        /// <summary>
        /// 选择市：重新读取区县
        /// </summary>
        private void cboRegion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _newRegViewModel.RegionIdSelectionChangedCommand.Execute(null);
        }
    }
}
