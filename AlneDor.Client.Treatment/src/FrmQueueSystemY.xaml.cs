/*
 * Hosts a queue screen bound to a FrmQueueSystemViewModel2 created with argument true. It raises
 * IsReturn while shown and lowers it when the back button removes the control from its panel.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Toolkit;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmQueueSystemY.xaml 的交互逻辑
    /// </summary>
    public partial class FrmQueueSystemY : UserControl
    {
        private FrmQueueSystemViewModel2 _frmQueueSystemViewModel2;
        FrmQueueSystemViewModel2 _vm = null;
       
        public FrmQueueSystemY( )
        {
            InitializeComponent(); 
            _frmQueueSystemViewModel2 = new FrmQueueSystemViewModel2(true);

            this.DataContext = _frmQueueSystemViewModel2;

            _frmQueueSystemViewModel2.IsReturn = true;
            // A second instance replaces the first as DataContext, so bindings see _vm. The first
            // instance still has its IsReturn flag set here and cleared on back.
            _vm = new FrmQueueSystemViewModel2(true);

            this.DataContext = _vm;

            _vm.IsReturn = true;
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                // IsReturn is lowered only when the control sits in a Panel, the only case in
                // which back removes it.
                _frmQueueSystemViewModel2.IsReturn = false;
                _vm.IsReturn = false;
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
