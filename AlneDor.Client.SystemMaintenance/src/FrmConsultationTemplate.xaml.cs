/*
 * User control for the consultation template screen: its back handler detaches the control from
 * its parent Panel, and its list selection handler does nothing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Config;

namespace AlneDor.Client.SystemMaintenance {
    /// <summary>
    /// 会诊模板
    /// </summary>
    public partial class FrmConsultationTemplate : UserControl {
        public FrmConsultationTemplate() {
            InitializeComponent();
        }

        /// <summary>
        /// The control removes itself only when it sits directly in a Panel; under any other parent
        /// the click has no effect.
        /// </summary>
        private void BorderBack_Click(object sender, RoutedEventArgs e) {
            if (this.Parent is Panel) {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void itemList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        }
    }
}
