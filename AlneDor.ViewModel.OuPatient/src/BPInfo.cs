/*
 * Holds a summary text and two lists of diagnosis records for binding. Construction fills the
 * first list from the data service; the second list starts empty.
 */
using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config.Service;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {
    }

    #region 4级项目
    public class BPInfo : ViewModelBase
    {
        private string _info = "小结";
        private List<BsDiagnose> _usSymptom = new List<BsDiagnose>();
        /// <summary>
        /// Starts as an empty list, and nothing in this class fills it.
        /// </summary>
        private List<BsDiagnose> _unusSymptom = new List<BsDiagnose>();
        public string Info
        {
            get
            {
                return _info;
            }
            set
            {
                // Setters pass the backing field by reference to the base SetProperty rather than
                // assigning it directly.
                base.SetProperty(ref _info, value, true, null);
            }
        }

        public List<BsDiagnose> UsSymptom
        {
            get
            {
                return _usSymptom;
            }
            set
            {
                base.SetProperty(ref _usSymptom, value, true, null);
            }
        }

        public List<BsDiagnose> UnusSymptom
        {
            get
            {
                return _unusSymptom;
            }
            set
            {
                base.SetProperty(ref _unusSymptom, value, true, null);
            }
        }

        public BPInfo()
        {
            // Each new BPInfo makes a GetAllList call for every BsDiagnose record. The result
            // replaces the empty list set by the field initializer.
            UsSymptom = DBClientService.GetAllList<BsDiagnose>();
        }
    }
    #endregion
}
