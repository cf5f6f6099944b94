/*
 * Lets the user pick a doctor team and stores its service addresses in the executable's
 * appSettings. The constructor wires two commands and loads DoctorTeam entries from
 * RemoteTrainService. Selecting an item records its DoctorTeamIIS, and the save command derives
 * both addresses from that value, so a selection must come before saving.
 */
using System.Linq;
using System.Collections.Generic;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Model;
using AlneDor.Config.Service;
using System.Configuration;

namespace AlneDor.ViewModel.Presenter
{
    public class initializationViewModel : ViewModelBase
    {

        /// <summary>
        /// Null until a DoctorTeam is selected, and the save command checks for that null.
        /// </summary>
        public string DoctorTeamIIS;
        private List<DoctorTeam> _listdocteam = new List<DoctorTeam>();
        private string _docteamText;

         public initializationViewModel()
        {
            Init();
            listdocteam = RemoteTrainService.GetList<DoctorTeam>("IsActive", new object[0]).ToList();
        }

        public ICommand CompleteSaveCommand { get; private set; }
        public ICommand SelectionChangedCommand { get; private set; }
        private void Init()
        {
            this.CompleteSaveCommand = new ViewModelCommand(parameter =>
            {
                CompleteSaveClickExecte(parameter);
            });
            this.SelectionChangedCommand = new ViewModelCommand(parameter =>
            {
                SelectionChangedClickExecte(parameter);
            });
        }

         private void SelectionChangedClickExecte(object parameter)
        {
            DoctorTeam model = parameter as DoctorTeam;
            // A null or non-DoctorTeam parameter is ignored, so the previous selection stays.
            if (model == null) return;
            DoctorTeamIIS = model.DoctorTeamIIS;
        }

        private void CompleteSaveClickExecte(object parameter)
        {
            if (DoctorTeamIIS == null)
            {
                // No team was chosen, so a prompt is shown through the bound text instead of
                // saving.
                DocteamText = "*请选择医联体*";
            }
            else
            {
                Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                // A base value X becomes X/Handler.api here and X/Update below.
                cfa.AppSettings.Settings["ServiceAddress"].Value = DoctorTeamIIS + "/Handler.api";

                cfa.AppSettings.Settings["UpdateAddress"].Value = DoctorTeamIIS + "/Update";

                cfa.Save(ConfigurationSaveMode.Modified);

                // Without this refresh, later reads of the appSettings section would return the
                // cached values rather than the ones just saved.
                ConfigurationManager.RefreshSection("appSettings");
            }
        }



        public List<DoctorTeam> listdocteam
        {
            get { return _listdocteam; }
            set { SetProperty(ref _listdocteam, value); }
        }

        public string DocteamText
        {
            get { return _docteamText; }
            set { SetProperty(ref _docteamText, value); }
        }

    }
}
