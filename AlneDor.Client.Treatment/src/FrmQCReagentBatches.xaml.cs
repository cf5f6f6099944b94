/*
 * Window whose bindings come from the FrmQCReagentBatchesViewModel instance held by
 * ViewModelManager, so it shares state with anything else bound to that instance.
 */
using System.Windows;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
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
