using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 患者登记：界面事件
    /// </summary>
    public partial class FrmRegPatient
    {
        /// <summary>
        /// 界面加载：取共用的病人登记视图模型（出生日期失去焦点时按其年龄切换婴儿显示）
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewmodel = ViewModelManager.Instance.RGViewModel;
        }
    }
}
