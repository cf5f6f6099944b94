/*
 * A WPF user control whose code-behind only loads its XAML-defined layout and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.MainWindow.DoctorPatientCommunication
{
    /// <summary>
    /// 通用库组件
    /// </summary>
    public partial class CommunicationPublicLibraryLibrary : UserControl
    {
        public CommunicationPublicLibraryLibrary()
        {
            InitializeComponent();
        }
    }
}
