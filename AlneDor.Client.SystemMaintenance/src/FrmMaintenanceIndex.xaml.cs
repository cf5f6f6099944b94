/*
 * Code-behind that only loads the XAML and binds it to a view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 维护类窗体
    /// </summary>
    public partial class FrmMaintenanceIndex : UserControl
    {

        /// <summary>
        /// 初始化 <see cref="FrmMaintenanceIndex"/> 类的新实例.
        /// </summary>
        public FrmMaintenanceIndex()
        {
            InitializeComponent();
            

            // The view model is taken from ViewModelManager.Instance rather than constructed here,
            // unlike the sibling views that call new.
            this.DataContext = ViewModelManager.Instance.FrmMaintenanceIndexViewModel;
        }
    }
}
