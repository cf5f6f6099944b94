/*
 * Code-behind for a sample alert screen with its own FrmSampleAlertViewModel. The back button
 * removes the control from a parent Panel without resetting anything on the view model.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// sampleAlert.xaml 的交互逻辑
    /// </summary>
    public partial class SampleAlert : UserControl
    {

        #region --字段--

        private FrmSampleAlertViewModel vm;

        #endregion

        #region --构造函数--

        public SampleAlert()
        {
            InitializeComponent();
            vm = new FrmSampleAlertViewModel();
            // Here DataContext is assigned after InitializeComponent, so XAML bindings resolve
            // only once it is set.
            this.DataContext = vm;
        }

        #endregion

        #region--事件--

        /// <summary>
        /// 返回
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)  //是Panel表示该控件已经打开，则关闭
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        #endregion

    }
}
