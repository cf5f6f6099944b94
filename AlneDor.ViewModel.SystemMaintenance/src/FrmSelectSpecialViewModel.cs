/*
 * Backs a specialist picker. The constructor loads departments, doctor levels, specialists and the
 * province, region and area lists on a background task, then pre-ticks the specialists named in
 * the given ID string. Choosing a province, region or area narrows the next level to active
 * entries under it and shows only the specialists of that place, after copying ticks from the rows
 * being replaced onto the full list. The search text filters the full list by name, and select-all
 * ticks or unticks every visible row.
 */
using System;
using System.Collections.Generic;
using System.Linq;using System.Text;using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.Framework;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Toolkit;
using AlneDor.IBusiness.OuSystem;

namespace AlneDor.ViewModel.SystemMaintenance
{
    public class FrmSelectSpecialViewModel : ViewModelBase
    {              
        #region Model
        private BsAreaProvince _bsAreaProvince;
        public BsAreaProvince BsAreaProvince
        {
            get { return _bsAreaProvince; }
            set 
            { 
                // The value is stored before the cascade runs because the change handler reads the
                // backing field.
                SetProperty(ref _bsAreaProvince, value); 
                BsAreaProvinceSelectChange();
            }
        }

        private BsAreaRegion _bsAreaRegion;
        public BsAreaRegion BsAreaRegion
        {
            get { return _bsAreaRegion; }
            set
            { 
                // The region's cascade fills the area choices and filters specialists by region
                // only, without checking the province.
                SetProperty(ref _bsAreaRegion, value); 
                BsAreaRegionSelectChange();
            }
        }

        private BsArea _bsArea;
        public BsArea BsArea
        {
            get { return _bsArea; }
            set 
            { 
                SetProperty(ref _bsArea, value); 
                BsAreaSelectChange();
            }
        }              
 
        private List<BsAreaProvince> _bsAreaProvinceList;
        public List<BsAreaProvince> BsAreaProvinceList
        {
            set { SetProperty(ref _bsAreaProvinceList, value); }
            get { return _bsAreaProvinceList; }
        }

        private List<BsAreaRegion> _bsAreaRegionList;
        public List<BsAreaRegion> BsAreaRegionList
        {
            set { SetProperty(ref _bsAreaRegionList, value); }
            get { return _bsAreaRegionList; }
        }
      
        private List<BsArea> _bsAreaList;
        public List<BsArea> BsAreaList
        {
            set { SetProperty(ref _bsAreaList, value); }
            get { return _bsAreaList; }
        }
           
        /// <summary>
        /// Regions under the chosen province. BsAreaRegionList stays the full source they are cut
        /// from.
        /// </summary>
        private ObservableCollection<BsAreaRegion> _bsAreaRegionObservableCollection;
        public ObservableCollection<BsAreaRegion> BsAreaRegionObservableCollection
        {
            set { SetProperty(ref _bsAreaRegionObservableCollection, value); }
            get { return _bsAreaRegionObservableCollection; }
        }

        private ObservableCollection<BsArea> _bsAreaObservableCollection;
        public ObservableCollection<BsArea> BsAreaObservableCollection
        {
            set { SetProperty(ref _bsAreaObservableCollection, value); }
            get { return _bsAreaObservableCollection; }
        }

        private string _searchString = string.Empty;
        public string SearchString
        {
            get { return _searchString; }
            set
            {
                SetProperty(ref _searchString, value);
                // Filters the full list, not the current place's rows, with case-sensitive
                // Contains. An empty string matches every name, so clearing the box shows all
                // specialists. For example, "ab" keeps "xaby" but not "xABy".
                BsSpecialistObservableCollection = BsSpecialistList.Where(t => t.Name.Contains(_searchString)).ToObservableCollection();
            }
        }       

        private List<BsDocLevel> _bsDocLevelList = new List<BsDocLevel>();
        public List<BsDocLevel> BsDocLevelList
        {
            set { SetProperty(ref _bsDocLevelList, value); }
            get { return _bsDocLevelList; }
        }

        private ObservableCollection<BsSpecialist> _bsSpecialistObservableCollection;
        public ObservableCollection<BsSpecialist> BsSpecialistObservableCollection
        {
            set { SetProperty(ref _bsSpecialistObservableCollection, value); }
            get { return _bsSpecialistObservableCollection; }
        }

        private List<BsSpecialist> _bsSpecialistList;
        public List<BsSpecialist> BsSpecialistList
        {
            set { SetProperty(ref _bsSpecialistList, value); }
            get { return _bsSpecialistList; }
        }

        private List<BsDepartment> _bsDepartmentList = new List<BsDepartment>();
        public List<BsDepartment> BsDepartmentList
        {
            set { SetProperty(ref _bsDepartmentList, value); }
            get { return _bsDepartmentList; }
        }

        #endregion
        #region Command
        public ICommand CheckBoxSelectAllCommand { private set; get; }
        #endregion
        #region Event      


        protected override void InitCommand()
        {
            base.InitCommand();            
            // The base commands are set up before this one is added.
            CheckBoxSelectAllCommand = new ViewModelCommand(CheckBoxSelectAll);
        }
        #endregion
        #region Method
       

        /// <summary>
        /// The parameter must be a boxed bool holding the checkbox state. Only visible rows change;
        /// rows filtered out keep their ticks.
        /// </summary>
        private void CheckBoxSelectAll(object obj)
        {
            foreach (BsSpecialist bsSpecialist in BsSpecialistObservableCollection)
            {
                bsSpecialist.IsSelect = (bool)obj;
            }
            // Assigning a new collection with the same items gives the property a new instance, so
            // bound views refresh even though only item flags changed.
            BsSpecialistObservableCollection = new ObservableCollection<BsSpecialist>(BsSpecialistObservableCollection);
        }

        /// <summary>
        /// Pre-ticks specialists whose ID is one of the "|"-joined IDs in bsSpecialistIDs. A null,
        /// empty or blank string leaves every tick as loaded.
        /// </summary>
        private void ForeachBsSpecialistList(string bsSpecialistIDs)
        {
            if (!string.IsNullOrWhiteSpace(bsSpecialistIDs))
            {
                foreach (BsSpecialist bsSpecialist in BsSpecialistList)
                {
                    // Each ID is compared as its ToString text with the split parts. For example,
                    // "3|17" ticks IDs 3 and 17, but " 3|17" would not match 3. The string is
                    // split again for every specialist.
                    if (bsSpecialistIDs.Split('|').Contains(bsSpecialist.ID.ToString()))
                    {
                        bsSpecialist.IsSelect = true;
                    }
                }
            }
        }

        private void BsAreaProvinceSelectChange()
        {
            // Only active regions of the province are offered; inactive ones stay in
            // BsAreaRegionList.
            BsAreaRegionObservableCollection = BsAreaRegionList.Where(t => t.ProvId == _bsAreaProvince.ID && t.IsActive).ToObservableCollection();
            // Ticks on the rows about to be replaced are copied by ID onto the full list, so
            // leaving a place keeps its selections. This step only sets ticks and never clears
            // one.
            foreach (BsSpecialist bsSpecialist in BsSpecialistObservableCollection)
            {
                if (bsSpecialist.IsSelect)
                {
                    BsSpecialistList.FirstOrDefault(t => t.ID == bsSpecialist.ID).IsSelect = true;
                }
            }
            BsSpecialistObservableCollection = BsSpecialistList.Where(t => t.ProvinceId == _bsAreaProvince.ID).ToObservableCollection();
        }

        private void BsAreaSelectChange()
        {
            foreach (BsSpecialist bsSpecialist in BsSpecialistObservableCollection)
            {
                if (bsSpecialist.IsSelect)
                {
                    BsSpecialistList.FirstOrDefault(t => t.ID == bsSpecialist.ID).IsSelect = true;
                }
            }
            // Shows specialists of the chosen area; the area list itself does not change.
            BsSpecialistObservableCollection = BsSpecialistList.Where(t => t.AreaId == _bsArea.ID).ToObservableCollection();
        }

        private void BsAreaRegionSelectChange()
        {
            // Only active areas of the region are offered.
            BsAreaObservableCollection = BsAreaList.Where(t => t.RegionId == _bsAreaRegion.ID && t.IsActive).ToObservableCollection();
            foreach (BsSpecialist bsSpecialist in BsSpecialistObservableCollection)
            {
                if (bsSpecialist.IsSelect)
                {
                    BsSpecialistList.FirstOrDefault(t => t.ID == bsSpecialist.ID).IsSelect = true;
                }
            }
            BsSpecialistObservableCollection = BsSpecialistList.Where(t => t.RegionId == _bsAreaRegion.ID).ToObservableCollection();
        }

        /// <summary>
        /// Runs on the constructor's background task. Every list except specialists is ordered by
        /// its OrderBy field; specialists keep the service's order. Provinces are loaded
        /// active-only, while regions and areas are loaded in full and filtered by IsActive when
        /// cascading.
        /// </summary>
        private void InitBaseList()
        {
            BsDepartmentList = UtilsLocCache.GetCacheAll<BsDepartment>(true).OrderBy(t => t.OrderBy).ToList();

            BsDocLevelList = UtilsLocCache.GetCacheAll<BsDocLevel>(true).OrderBy(t => t.OrderBy).ToList();

            BsSpecialistList = AlneDor.Config.Service.SystemMaintenance.GetSpecialist(string.Empty);
            // The visible collection starts as every specialist, before any place is chosen.
            BsSpecialistObservableCollection = BsSpecialistList.ToObservableCollection();

            BsAreaProvinceList = UtilsLocCache.GetCache<BsAreaProvince>(t => t.IsActive, true).OrderBy(t => t.OrderBy).ToList();

            BsAreaRegionList = UtilsLocCache.GetCacheAll<BsAreaRegion>(true).OrderBy(t => t.OrderBy).ToList();

            BsAreaList = UtilsLocCache.GetCacheAll<BsArea>(true).OrderBy(t => t.OrderBy).ToList();
        }
        #endregion

        

        /// <summary>
        /// Both steps run in order on one task, because ticking needs the BsSpecialistList that
        /// InitBaseList loads. The constructor returns before loading finishes, so some lists may
        /// still be null when the view first reads them.
        /// </summary>
        public FrmSelectSpecialViewModel(string bsSpecialistIDs)
        {
            Task.Factory.StartNew(() =>
            {
                InitBaseList();
                ForeachBsSpecialistList(bsSpecialistIDs);
            });
        }
    }
}
