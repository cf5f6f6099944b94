/*
 * Code-behind for the partial WPF Application class; its constructor adds no startup logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Client.HomeHealth
{
    public partial class App : Application
    {
        public App()
        {
        }
    }
}
