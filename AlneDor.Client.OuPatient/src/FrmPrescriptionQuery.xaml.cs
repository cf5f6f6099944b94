using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 处方查询
    /// </summary>
    public partial class FrmPrescriptionQuery : UserControl
    {
        public FrmPrescriptionQuery()
        {
            InitializeComponent();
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
