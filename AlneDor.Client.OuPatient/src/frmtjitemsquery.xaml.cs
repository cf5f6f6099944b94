/*
 * Code-behind for an item query screen that creates its own FrmTjItemQueryViewModel as
 * DataContext. Its back handler removes the control from a parent Panel and leaves the view model
 * untouched.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// frmTjItemsQuery.xaml 的交互逻辑
    /// </summary>
    public partial class FrmTjItemsQuery : UserControl
    {
        private FrmTjItemQueryViewModel vm;
       
        public FrmTjItemsQuery()
        {
            InitializeComponent();
            // Each instance gets a new view model, so no query state carries over between
            // openings.
            this.DataContext = vm = new FrmTjItemQueryViewModel();
        }

         private void btnExport_Click(object sender, RoutedEventArgs e)
        {
          
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel) //是Panel表示该控件已经打开，则关闭
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
       
    }
}
