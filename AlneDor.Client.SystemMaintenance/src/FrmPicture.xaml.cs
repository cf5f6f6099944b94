/*
 * Shows an image in a window that zooms with the mouse wheel, centred on the pointer. A button
 * closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmPicture : Window
    {
        /// <param name="bi">图片</param>
        public FrmPicture(ImageSource bi)
        {
            InitializeComponent();
            imgCert.Source = bi;
        }

        private void imgCert_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The pointer position relative to root becomes the scale centre, so zooming stays
            // anchored under the cursor.
            Point point = e.GetPosition(root);

            sfr.CenterX = point.X;
            sfr.CenterY = point.Y;
            // Zooming out stops once both scales are below 0.3. The check runs before the change,
            // so a scale of 0.31 can still drop to about 0.276 before it stops.
            if (sfr.ScaleX < 0.3 && sfr.ScaleY < 0.3 && e.Delta < 0)
            {

                return;
            }
            else
            {
                // A typical wheel notch has a Delta of 120, which changes the scale by 120/3500,
                // about 0.034.
                sfr.ScaleX += e.Delta / 3500.0;
                sfr.ScaleY += e.Delta / 3500.0;
            }
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
