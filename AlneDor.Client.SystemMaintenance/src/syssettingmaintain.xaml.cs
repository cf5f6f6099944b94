/*
 * Hosts system settings maintenance, using a fresh SysSettingViewModel as its binding source. The
 * button detaches the control from its parent Panel and does nothing under any other parent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.Model;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 系统设置维护
    /// </summary>
    public partial class SysSettingMaintain : UserControl
    {
        public SysSettingMaintain()
        {
            InitializeComponent();
            this.DataContext = new SysSettingViewModel();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
