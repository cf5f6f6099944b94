/*
 * Loads the appearance settings window from its XAML and binds it to a view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AlneDor.MainWindow
{
    public partial class AppearanceSettingsWindow : Window
    {
        public AppearanceSettingsWindow()
        {
            InitializeComponent();
            // Each window gets its own new view model, which its XAML bindings read from.
            this.DataContext = new AlneDor.ViewModel.Presenter.AppearanceSettingsViewModel();
        }
    }
}
