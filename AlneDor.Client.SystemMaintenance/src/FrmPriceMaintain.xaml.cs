/*
 * Code-behind for the charge price adjustment view. Each instance binds its own
 * FrmPriceMaintainViewModel, and the button handler takes the control out of its host panel.
 */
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
        /// 调整收费价格的视图模型（每次打开新建一个）
        /// </summary>
        private FrmPriceMaintainViewModel _vm;
        #region 加载窗体

        /// <summary>
        /// 初始化 <see cref="FrmPriceMaintain"/> 类的新实例.
        /// </summary>
        public FrmPriceMaintain()
        {
            InitializeComponent();
            _vm = new FrmPriceMaintainViewModel();
            this.DataContext = _vm;
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Detaching works only when the direct parent is a Panel. With any other parent the
            // click leaves the view in place.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
