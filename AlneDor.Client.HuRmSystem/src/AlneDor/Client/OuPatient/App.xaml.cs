/*
 * Application class for the client; its constructor adds nothing to the base WPF setup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Client.OuPatient
{
    public class App : Application
    {

        public App()
        {

        }
    }
}
