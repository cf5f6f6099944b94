using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 前台回访管理（VeldaLix）：可打印回访列表
    /// </summary>
    public class NewReciprocalViewModel_VeldaLix : FollowPatientBaseViewModel
    {
        public NewReciprocalViewModel_VeldaLix()
        {
            PrintReturnVisitCommand = new ViewModelCommand(parameter => PrintReturnVisitExecute(parameter));
        }

        /// <summary>
        /// 打印回访列表（参数为要打印的DataGrid）
        /// </summary>
        public ICommand PrintReturnVisitCommand { get; private set; }

        private void PrintReturnVisitExecute(object parameter)
        {
            DataGrid grid = parameter as DataGrid;
            if (grid == null)
                return;
            PrintDialog dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                dialog.PrintVisual(grid, "回访记录");
            }
        }
    }
}
