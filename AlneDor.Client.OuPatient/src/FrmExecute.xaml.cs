/*
 * Hosts the execution-scheduling view with its own new FrmExecuteViewModel. Back removes the
 * control only from a hosting Panel and does nothing under any other parent.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 执行安排时间
    /// </summary>
    public partial class FrmExecute : UserControl
    {
        public FrmExecute()
        {
            InitializeComponent();
            DataContext = new FrmExecuteViewModel();
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if ((Parent) as Panel != null)
            {
                ((Parent) as Panel).Children.Remove(this);
            }
        }
    }
}
