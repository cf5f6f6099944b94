using System.Windows;

namespace DataHelp
{
    /// <summary>
    /// App。
    /// </summary>
    public partial class App : Application
    {
    }
}
