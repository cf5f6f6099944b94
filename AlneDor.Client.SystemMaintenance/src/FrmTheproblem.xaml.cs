/*
 * Window whose behaviour comes entirely from the view model it creates and sets as its data
 * context.
 */
using System.Windows;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmTheproblem.xaml 的交互逻辑
    /// </summary>
    public partial class FrmTheproblem : Window
    {
        FrmTheproblemViewModel vm;
        public FrmTheproblem()
        {
            InitializeComponent();

            this.DataContext = vm = new FrmTheproblemViewModel();
        }
    }
}
