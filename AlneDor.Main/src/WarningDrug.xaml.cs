/*
 * A toggle button for drug stock warnings; a double click opens the stock alarm view inside the
 * main window's LayoutRootContent panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AlneDor.Main
{
    public partial class WarningDrug : System.Windows.Controls.Primitives.ToggleButton
    {
        public WarningDrug()
        {

            //首页的预警药品


            InitializeComponent();
        }

        private void uControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Each double click adds a new view instance. If the name is not found or is not a
            // Panel, nothing happens.
            object parent = Application.Current.MainWindow.FindName("LayoutRootContent");
            if (parent != null && parent is Panel)
            {
                (parent as Panel).Children.Add(new AlneDor.Client.HuRmSystem.StockAlarm());

            }
        }
    }
}
