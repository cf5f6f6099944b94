/*
 * Code-behind that loads its markup and creates one DoctorPatientCommunicationViewModel per view,
 * keeping it in a field and making it the DataContext for all bindings.
 */
using System.Windows.Controls;
using AlneDor.ViewModel.Presenter;
using AlneDor.Client.Treatment;
using System.Windows;
namespace AlneDor.MainWindow
{
    public partial class DoctorPatientCommunication
    {
        DoctorPatientCommunicationViewModel vm;
        public DoctorPatientCommunication()
        {
            InitializeComponent();
            this.DataContext = vm = new DoctorPatientCommunicationViewModel();
        }
    }
}
