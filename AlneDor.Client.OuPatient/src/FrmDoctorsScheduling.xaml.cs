/*
 * User control whose back button closes it by removing it from its parent panel; it has no other
 * code-behind logic.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
namespace AlneDor.Client.OuPatient
{
    public partial class FrmDoctorsScheduling :UserControl
    {
        public FrmDoctorsScheduling()
        {
            InitializeComponent();
        }

        #region 私有方法
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
             // Only a Panel parent is handled; otherwise the click does nothing.
             if (this.Parent is System.Windows.Controls.Panel)
            {
                (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);
            }
        }
        #endregion
    }
}
