using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient.PatientQuery
{
    /// <summary>
    /// 修改导检单：挂号的体检项目状态（客人详情的体检情况中打开）
    /// </summary>
    public partial class ModifyGuideTips : Window
    {
        public ModifyGuideTips()
        {
            this.InitializeComponent();
            this.DataContext = new ModifyGuideTipsViewModel();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ModifyGuideTipsViewModel).UserControlLoadedCommand.Execute(null);
        }
    }
}
