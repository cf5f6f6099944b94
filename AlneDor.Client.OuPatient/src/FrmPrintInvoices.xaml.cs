/*
 * An invoice printing panel bound to the view model held by OuChargeInvoiceManager.Instance, which
 * removes itself from its parent when the back control is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.Model;
using AlneDor.Model.OuPatient;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmPrintInvoices.xaml 的交互逻辑
    /// </summary>
    public partial class FrmPrintInvoices : UserControl
    {
        public FrmPrintInvoices()
        {
            InitializeComponent();
            this.DataContext = OuChargeInvoiceManager.Instance.FrmPrintInvoicesViewModel;
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens unless the parent is a Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
