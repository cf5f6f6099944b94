/*
 * A WPF user control that closes itself when its back button is clicked by removing itself from
 * the panel that contains it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Model.Parameter;
using System.Windows.Automation.Peers;
using ESBasic;
using ESBasic.Helpers;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base.EventAggregator;
using System.Windows.Threading;
using AlneDor_Client_HuRmSystem;
using System.Xml.Serialization;
using AlneDor.Client.SystemMaintenance;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 护理单元值班设置
    /// </summary>
    public partial class NursesScheduling : UserControl
    {
        public NursesScheduling()
        {
            // Loads the companion XAML layout, so the control's named elements are null until this
            // call has run.
            InitializeComponent();
        }

        /// <summary>
        /// Removes the control from its parent's Children collection; if there is no parent or the
        /// parent is not a Panel, the click does nothing.
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent as Panel != null)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
