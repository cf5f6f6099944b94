/*
 * Code-behind for the specialist maintenance view. It binds a new FrmSpecialistIndexViewModel and
 * removes itself from its host panel when the back button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 专家维护界面
    /// </summary>
    public partial class FrmSpecialistIndex : UserControl
    {

        /// <summary>
        /// 初始化 <see cref="FrmSpecialistIndex"/> 类的新实例.
        /// </summary>
        public FrmSpecialistIndex()
        {
            InitializeComponent();
            // The view model is not kept in a field, so it is reachable only through DataContext.
            // A new instance is made each time this view is built.
            this.DataContext = new FrmSpecialistIndexViewModel();
        }

        /// <summary>
        /// 返回：从宿主中移去本界面
        /// </summary>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
                (this.Parent as Panel).Children.Remove(this);
        }
    }
}
