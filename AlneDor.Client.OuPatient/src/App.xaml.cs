using System.Windows;
using AlneDor.Config;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {

    }
}
