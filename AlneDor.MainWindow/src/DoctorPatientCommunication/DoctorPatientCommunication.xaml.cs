/*
 * Hosts the doctor-patient communication view and hands all of its behavior to a
 * DoctorPatientCommunicationViewModel created for each instance.
 */
namespace AlneDor.MainWindow.DoctorPatientCommunication
{
    #region 命名空间
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using AlneDor.ViewModel.Presenter;
    using AlneDor.Framework.Services;
    using AlneDor.Model.Custom;
    using System.Web.Services.Protocols;
    using AlneDor.Config;
    using AlneDor.Config.Service;
    #endregion
    public partial class DoctorPatientCommunication : UserControl
    {
        DoctorPatientCommunicationViewModel vm;

        public DoctorPatientCommunication()
        {
            InitializeComponent();

            // The same object is kept in vm and set as DataContext, so XAML bindings and
            // code-behind share it.
            this.DataContext = vm = new DoctorPatientCommunicationViewModel();
        }
    }
}
