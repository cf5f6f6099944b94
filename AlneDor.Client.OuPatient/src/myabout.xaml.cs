/*
 * Appointment panel that creates its own MyaboutViewModel, unlike the other panels, and runs that
 * view model's unload command when the control unloads.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient.HealthCounselor;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 我的预约
    /// </summary>
    public partial class Myabout : UserControl
    {
        /// <summary>
        /// The field keeps the view model reachable after DataContext is cleared on back.
        /// </summary>
        private MyaboutViewModel _viewModel;

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public Myabout()
        {
            InitializeComponent();
            _viewModel = new MyaboutViewModel();
            this.DataContext = _viewModel;
        }
        #endregion
        #region 事件
        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Clearing DataContext before removal detaches the bindings from the view model first.
            this.DataContext = null;
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void wMyabout_Unloaded(object sender, RoutedEventArgs e)
        {
            // The field, not DataContext, is used here because btnBack_Click has already set
            // DataContext to null.
            _viewModel.UnLoadedCommand.Execute(null);
        }
        #endregion
    }
}
