using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 回访提醒
    /// </summary>
    public partial class FrmFollowPrompt : UserControl
    {
        public FrmFollowPrompt()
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
