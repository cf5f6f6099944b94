using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.HomeHealth;

namespace AlneDor.Client.HomeHealth
{
    /// <summary>
    /// 订单管理
    /// </summary>
    public partial class FrmOrderManage : UserControl
    {
        public FrmOrderManage()
        {
            InitializeComponent();
            this.DataContext = new FrmOrderManageViewModel();
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
