/*
 * Location settings screen whose bindings go to a FrmLocationSettingViewModel created with it. The
 * confirm button closes it by removing the control from its parent Panel.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmLocationSetting.xaml 的交互逻辑
    /// </summary>
    public partial class FrmLocationSetting : UserControl
    {
        #region 成员变量
        /// <summary>
        /// vm
        /// </summary>
        private FrmLocationSettingViewModel _viewModel;
        #endregion
        #region 构造函数
        public FrmLocationSetting()
        {
            InitializeComponent();
            // The same instance is kept in _viewModel and used as DataContext, so code-behind and
            // bindings share one state.
            _viewModel = new FrmLocationSettingViewModel();
            this.DataContext = _viewModel;
        }
        #endregion

        #region 事件处理程序
        //确定按钮
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is removed when the host is not a Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        #endregion
    }
}
