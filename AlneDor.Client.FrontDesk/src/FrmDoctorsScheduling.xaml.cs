/*
 * Code-behind for a WPF user control that loads its XAML and, when back is clicked, dismisses
 * itself by detaching from the hosting panel's children.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.IServices;
using AlneDor.Framework.Services;
using AlneDor.Client.Base.BaseControl;
using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// FrmDoctorsScheduling.xaml 的交互逻辑
    /// </summary>
    public partial class FrmDoctorsScheduling :UserControl
    {
        public FrmDoctorsScheduling()
        {
            InitializeComponent();
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // If the parent is not a Panel, the click does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
