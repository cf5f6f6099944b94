using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 患者登记：界面事件
    /// </summary>
    public partial class FrmRegPatient
    {
        /// <summary>
        /// 界面加载：取共用的病人登记视图模型（出生日期失去焦点时按其年龄切换婴儿显示），
        /// 作为数据上下文并运行其加载命令（没有病人时新建一个空病人）
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewmodel = ViewModelManager.Instance.RGViewModel;
            DataContext = _viewmodel;
            _viewmodel.OnLoadCommand.Execute(this);
        }

        /// <summary>
        /// 重置：视图模型新建空病人（不带参数时只清空病史）；本界面没有照片，照片与摄像头位置用不显示的空控件
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            _viewmodel.CancelCommand.Execute(new object[] { new Image(), new UserControl() });
        }

        /// <summary>
        /// 出生日期失去焦点：先由视图模型按所选日期算出年龄并写入病人，再按年龄切换婴儿显示；
        /// 没选日期（空病人的最小日期）时都不做，年龄 0 不当婴儿
        /// </summary>
        private void dpkBirthdate_LostFocusJoin(object sender, RoutedEventArgs e)
        {
            if (_viewmodel.BirthDate == DateTime.MinValue)
                return;
            _viewmodel.BirthDateSelectionChangedCommand.Execute(null);
            dpkBirthdate_LostFocus(sender, e);
        }

        /// <summary>
        /// 出生日期改变（含输入身份证号后由视图模型带出的日期）：所选日期写回视图模型之后，由视图模型写入病人，
        /// 保存时按病人的出生日期核对身份证号
        /// </summary>
        private void dpkBirthdate_SelectedDateChangedJoin(object sender, SelectionChangedEventArgs e)
        {
            dpkBirthdate_SelectedDateChanged(sender, e);
            if (_viewmodel == null)
                return;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_viewmodel.BirthDate != DateTime.MinValue)
                    _viewmodel.BirthDateSelectionChangedCommand.Execute(null);
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// 年、月、天录入后（值已写入视图模型）：由年龄算出生日期
        /// </summary>
        private void Age_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            _viewmodel.AgeChangedCommand.Execute(null);
        }
    }
}
