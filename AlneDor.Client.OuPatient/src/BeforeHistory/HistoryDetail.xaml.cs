/*
 * A user control that takes itself off screen by removing itself from its parent Panel when the
 * back button is clicked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient.BeforeHistory
{
    public partial class HistoryDetail : UserControl
    {
        public HistoryDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If the parent is not a Panel, whether it is another container or there is none, the
        /// click does nothing and the control stays shown.
        /// </summary>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
