using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 调整收费价格界面
    /// </summary>
    public partial class FrmPriceMaintain : UserControl
    {

        /// <summary>
        /// This screen creates its own FrmDictionaryMaintainViewModel instance and shares no state
        /// with the one the dictionary screen creates.
        /// </summary>
        private FrmDictionaryMaintainViewModel _vm;
        #region 加载窗体

        /// <summary>
        /// 初始化 <see cref="FrmPriceMaintain"/> 类的新实例.
        /// </summary>
        public FrmPriceMaintain()
        {
            InitializeComponent();
            _vm = new FrmDictionaryMaintainViewModel();
            this.DataContext = _vm;
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing only happens when the host is a Panel; any other parent leaves the control
            // in place.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
