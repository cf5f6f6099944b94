/*
 * Hosts the bill search panel. The constructor creates FrmBillSearchViewModel, gives it a callback
 * that sets ubsItemId.ItemID to 0, binds it as DataContext and passes ubsItemId to
 * InitItemControl. The close button removes the control from a Panel parent.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// FrmBillSearch.xaml 的交互逻辑
    /// </summary>
    public partial class FrmBillSearch : UserControl
    {
        public FrmBillSearch()
        {
            InitializeComponent();
         
            var fib  = new FrmBillSearchViewModel();
            fib.ReSetubsItem = ReSetItem;
       
            DataContext = fib;
            fib.InitItemControl(ubsItemId);
        }


        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void ReSetItem() {
            ubsItemId.ItemID = 0;
        }

        private void ubsItemId_LostFocus(object sender, RoutedEventArgs e)
        {
            // When the item box loses focus, its TextChanged handling runs as well.
            ubsItemId.TextChanged();
        }
    }
}
