/*
 * Code-behind for a WPF user control whose only logic is a back button that closes the control by
 * removing it from its parent panel.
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
    /// DoctorsWeekDayScheduling.xaml 的交互逻辑
    /// </summary>
    public partial class DoctorsWeekDayScheduling : UserControl
    {
        public DoctorsWeekDayScheduling()
        {
            InitializeComponent();
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // If the parent is not a Panel, nothing is removed and the control stays visible.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
