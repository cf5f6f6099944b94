/*
 * A toggle button for drug warnings that keeps one static checked flag across all instances.
 * Toggling writes the flag, each instance restores it on Loaded, and the first filtered item
 * checks the control if the flag is false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Windows.Controls.Primitives;

namespace AlneDor.MainWindow
{
    public partial class WarningDrug : ToggleButton
    {
        /// <summary>
        /// This is separate from the flag in WaitingPatients, because each static field belongs to
        /// its own class.
        /// </summary>
        private static bool? globalChecked = false;
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            globalChecked = true;
        }
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            globalChecked = false;
        }
        public WarningDrug()
        {
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                this.IsChecked = globalChecked;
            };
        }
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            if (globalChecked == false)
            {
                globalChecked = true;
                this.IsChecked = globalChecked;
            }
        }
    }
}
