using System.Windows;
using AlneDor.Client.Base;
using System.Windows.Controls;

namespace AlneDor.Client.DataAnalysis
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : System.Windows.Application
    {
    }
}
