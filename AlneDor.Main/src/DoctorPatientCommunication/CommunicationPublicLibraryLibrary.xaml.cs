/*
 * Code-behind for a WPF user control whose only behaviour is building its XAML-defined layout
 * through InitializeComponent when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AlneDor.ViewModel.Presenter;
using AlneDor.Model;

namespace AlneDor.Main.DoctorPatientCommunication
{
    /// <summary>
    /// 公共素材库
    /// </summary>
    public partial class CommunicationPublicLibraryLibrary : UserControl
    {
        public CommunicationPublicLibraryLibrary()
        {
            InitializeComponent();
        }
    }
}
