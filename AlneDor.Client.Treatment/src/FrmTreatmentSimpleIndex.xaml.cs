/*
 * Code-behind for the simplified treatment index view. It takes its DataContext from
 * ViewModelManager.Instance instead of creating a view model, and has no other logic.
 */
using System.Windows.Controls; using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmTreatmentSimpleIndex.xaml 的交互逻辑
    /// </summary>
    public partial class FrmTreatmentSimpleIndex : UserControl
    {
        #region cotr
        public FrmTreatmentSimpleIndex()
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.SimplifedStreamLineIndexViewModel;
        }

        #endregion
    }
}
