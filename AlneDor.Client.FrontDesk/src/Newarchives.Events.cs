using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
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

        /// <summary>
        /// 重置：视图模型按所给的照片与摄像头新建空病人（不带参数时只清空病史）
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            _newRegViewModel.CancelCommand.Execute(new object[] { imgPhoto, ctrlCamera });
        }

        /// <summary>
        /// 上传照片：视图模型关掉摄像头、显示照片并让用户选图片文件
        /// </summary>
        private void btnUpLoadPhoto_Click(object sender, RoutedEventArgs e)
        {
            _newRegViewModel.UpLoadImageCommand.Execute(new object[] { imgPhoto, ctrlCamera });
        }

        /// <summary>
        /// 出生日期改变（含输入身份证号后带出的日期）：所选日期写回视图模型之后，由视图模型写入病人（与患者登记相同），
        /// 保存时按病人的出生日期核对身份证号
        /// </summary>
        private void dtpBirthDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_newRegViewModel.BirthDate != DateTime.MinValue)
                    _newRegViewModel.BirthDateSelectionChangedCommand.Execute(null);
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// 年、月、天录入后（值已写入视图模型）：由年龄算出生日期
        /// </summary>
        private void Age_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            _newRegViewModel.AgeChangedCommand.Execute(null);
        }
    }
}
