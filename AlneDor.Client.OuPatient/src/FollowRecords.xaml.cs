/*
 * Loads the follow-up records view and binds it to the FollowPatientBaseViewModel shared through
 * ViewModelManager, which is also kept in a field.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Reports;

namespace AlneDor.Client.OuPatient
{
    public partial class FollowRecords : UserControl
    {
        FollowPatientBaseViewModel vm;

        public FollowRecords()
        {
            InitializeComponent();
            vm = ViewModelManager.Instance.FollowPatientBaseViewModel;
            this.DataContext = vm;
        }
    }
}
