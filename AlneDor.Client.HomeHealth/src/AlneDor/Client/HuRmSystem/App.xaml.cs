/*
 * Declares an empty WPF application class whose constructor does no setup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Client.HuRmSystem
{
    public class App : Application
    {
        public App()
        {
        }
    }
}
