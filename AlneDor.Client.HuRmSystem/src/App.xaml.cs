/*
 * WPF application class; its constructor adds no startup logic.
 */
using System.Windows;

namespace AlneDor.Client.HuRmSystem
{
    public partial class App : Application
    {
        public App()
        {
        }
    }
}
