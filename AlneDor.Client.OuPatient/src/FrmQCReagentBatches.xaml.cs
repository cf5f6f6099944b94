/*
 * WPF window code-behind for reagent batches: after loading its XAML, it binds the window to the
 * batches view model from ViewModelManager.Instance.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmQCReagentBatches.xaml 的交互逻辑
    /// </summary>
    public partial class FrmQCReagentBatches : Window
    {
        public FrmQCReagentBatches()
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.FrmQCReagentBatchesViewModel;
        }
    }
}
