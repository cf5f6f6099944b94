/*
 * Backs a dialog for picking one or more BsLocation entries. On a background task, the constructor
 * copies the given list into AllBsLocationList and loads province, region and area lookups from
 * the local cache. It then marks which entries are preselected: a string holds several
 * "|"-separated IDs, and an int holds one ID. BsLocationList is the list shown. Choosing a
 * province, region or area, or typing a name, rebuilds it from AllBsLocationList, so each filter
 * replaces the last one instead of adding to it. A province choice also fills the region choices,
 * and a region choice fills the area choices.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 选择登入VM
    /// </summary>
    public class FrmSelectLoginViewModel : ViewModelBase
    {
        /// <summary>
        /// 模态窗口标题
        /// </summary>
        private string _strTitle = string.Empty;
        /// <summary>
        /// ToList makes a new list that holds the same BsLocation objects, so the IsSelect flags
        /// set here show on the caller's objects.
        /// </summary>
        public FrmSelectLoginViewModel(string strTitle, object bsSpecialistIDs, List<BsLocation> bsLocationList)
        {
            StrTitle = strTitle;
            // StrTitle is set first, on the calling thread. The lists are filled later on the
            // task.
            Task.Factory.StartNew(() =>
            {
                BsLocationList = AllBsLocationList = bsLocationList.ToList();
                InitBaseLists();
                // For any other type, such as null, the IsSelect flags stay as they arrived.
                if (bsSpecialistIDs is string)
                {
                    ForeachLocationList(bsSpecialistIDs);
                }
                else if (bsSpecialistIDs is int)
                {
                    // Clearing first leaves exactly one entry marked, or none if the ID is not
                    // found.
                    AllBsLocationList.ForEach(t => t.IsSelect = false);
                    BsLocation _model = AllBsLocationList.FirstOrDefault(t => t.ID == (int)bsSpecialistIDs);
                    if (_model != null)
                        _model.IsSelect = true;
                }
                // A new list instance is assigned so the bound view sees a new reference after the
                // flags changed.
                BsLocationList = AllBsLocationList.ToList();
            });
        }

        /// <summary>
        /// 初始化基础列表
        /// </summary>
        private void InitBaseLists()
        {
            //所有启用医院联合体
            BsHospitalUnionList = UtilsLocCache.GetCache<BsHospitalUnion>(t => t.IsActive, true);
            //所有启用用户
            BsUserList = UtilsLocCache.GetCache<BsUser>(t => t.IsActive, true);
            // Provinces are limited to active ones here. Regions and areas are loaded in full and
            // filtered by IsActive when a parent is chosen.
            BsAreaProvinceList = UtilsLocCache.GetCache<BsAreaProvince>(t => t.IsActive, true).OrderBy(t => t.OrderBy).ToList();
            BsAreaRegionList = UtilsLocCache.GetCacheAll<BsAreaRegion>(true).OrderBy(t => t.OrderBy).ToList();
            BsAreaList = UtilsLocCache.GetCacheAll<BsArea>(true).OrderBy(t => t.OrderBy).ToList();
        }

        /// <summary>
        /// 循环判断
        /// </summary>
        private void ForeachLocationList(object bsSpecialistIDs)
        {
            foreach (var item in AllBsLocationList)
            {
                // An ID counts as selected when it is one of the "|"-joined IDs in
                // bsSpecialistIDs.
                if (bsSpecialistIDs.ToString().Split('|').Contains(item.ID.ToString()))
                {
                    item.IsSelect = true;
                }
                else
                {
                    item.IsSelect = false;
                }
            }
        }

        /// <summary>
        /// 科室名称选择发生改变
        /// </summary>
        private void LocationNameSelectChange()
        {
            if (string.IsNullOrWhiteSpace(LocationName))
            {
                // A blank or whitespace name shows the full list again, as the same instance as
                // AllBsLocationList.
                BsLocationList = AllBsLocationList;
                return;
            }
            // The match is case-sensitive and always runs on the full list, so a province, region
            // or area filter is dropped.
            List<BsLocation> _list = AllBsLocationList.FindAll(t => t.Name.Contains(LocationName));
            BsLocationList = _list;
        }

        #region BINDING

        /// <summary>
        /// 省份选择发生改变
        /// </summary>
        private void BsAreaProvinceSelectChange()
        {
            // Only active regions of the chosen province are offered. Locations are filtered by
            // ProvinceId alone, not by any earlier region, area or name choice.
            BsAreaRegionObservableCollection = BsAreaRegionList.Where(t => t.ProvId == _bsAreaProvince.ID && t.IsActive).ToObservableCollection();
            BsLocationList = AllBsLocationList.Where(t => t.ProvinceId == _bsAreaProvince.ID).ToList();
        }

        /// <summary>
        /// 区域选择发生改变
        /// </summary>
        private void BsAreaRegionSelectChange()
        {
            // A null region, such as a cleared selection, leaves both lists as they were.
            if (_bsAreaRegion == null)
                return;
            // Only active areas of the chosen region are offered, and locations are narrowed by
            // RegionId.
            BsAreaObservableCollection = BsAreaList.Where(t => t.RegionId == _bsAreaRegion.ID && t.IsActive).ToObservableCollection();
            BsLocationList = AllBsLocationList.Where(t => t.RegionId == _bsAreaRegion.ID).ToList();
        }

        /// <summary>
        /// 模态窗口标题
        /// </summary>
        public string StrTitle
        {
            get { return _strTitle; }
            // This setter raises no change notification, so only the value set in the constructor
            // is certain to reach the view.
            set { _strTitle = value; }
        }
        List<BsHospitalUnion> _bsHospitalUnionList;
        /// <summary>
        /// 诊所列表
        /// </summary>
        public List<BsHospitalUnion> BsHospitalUnionList
        {
            get { return _bsHospitalUnionList; }
            // This list is filled on the background task without notification.
            set { _bsHospitalUnionList = value; }
        }
        List<BsUser> _bsUserList;

        /// <summary>
        /// 用户列表
        /// </summary>
        public List<BsUser> BsUserList
        {
            get { return _bsUserList; }
            set { SetProperty(ref _bsUserList, value, true); }
        }



        List<BsLocation> _allBsLocationList;

        /// <summary>
        /// 所有科室列表
        /// </summary>
        public List<BsLocation> AllBsLocationList
        {
            get { return _allBsLocationList; }
            set { SetProperty(ref _allBsLocationList, value, true); }
        }
        List<BsLocation> _bsLocationList;

        /// <summary>
        /// 科室列表
        /// </summary>
        public List<BsLocation> BsLocationList
        {
            get { return _bsLocationList; }
            set { SetProperty(ref _bsLocationList, value, true); }
        }
        BsAreaProvince _bsAreaProvince;
        /// <summary>
        /// 省份编号
        /// </summary>
        public BsAreaProvince BsAreaProvince
        {
            get { return _bsAreaProvince; }
            // The value is stored before the filter runs, because BsAreaProvinceSelectChange reads
            // the backing field.
            set { SetProperty(ref _bsAreaProvince, value, true); BsAreaProvinceSelectChange(); }
        }
        BsAreaRegion _bsAreaRegion;
        /// <summary>
        /// 区域编号
        /// </summary>
        public BsAreaRegion BsAreaRegion
        {
            get { return _bsAreaRegion; }
            set { SetProperty(ref _bsAreaRegion, value, true); BsAreaRegionSelectChange(); }
        }

        /// <summary>
        /// 街道
        /// </summary>
        BsArea _bsArea;


        public BsArea BsArea
        {
            get { return _bsArea; }
            // Locations are narrowed by AreaId. A null area leaves the current list unchanged.
            set { SetProperty(ref _bsArea, value, true); if (_bsArea != null) BsLocationList = AllBsLocationList.Where(t => t.AreaId == _bsArea.ID).ToList(); }
        }
        List<BsAreaProvince> _bsAreaProvinceList;

        /// <summary>
        /// 省份列表
        /// </summary>
        public List<BsAreaProvince> BsAreaProvinceList
        {
            get { return _bsAreaProvinceList; }
            set { SetProperty(ref _bsAreaProvinceList, value, true); }
        }
        List<BsAreaRegion> _bsAreaRegionList;

        /// <summary>
        /// 区域列表
        /// </summary>
        public List<BsAreaRegion> BsAreaRegionList
        {
            get { return _bsAreaRegionList; }
            set { SetProperty(ref _bsAreaRegionList, value, true); }
        }

        List<BsArea> _bsAreaList;
        /// <summary>
        /// 街道列表
        /// </summary>
        public List<BsArea> BsAreaList
        {
            get { return _bsAreaList; }
            set { SetProperty(ref _bsAreaList, value, true); }
        }


        ObservableCollection<BsAreaRegion> _bsAreaRegionObservableCollection;

        /// <summary>
        /// 区域数据集合
        /// </summary>
        public ObservableCollection<BsAreaRegion> BsAreaRegionObservableCollection
        {
            get { return _bsAreaRegionObservableCollection; }
            set { SetProperty(ref _bsAreaRegionObservableCollection, value, true); }
        }

        ObservableCollection<BsArea> _bsAreaObservableCollection;

        /// <summary>
        /// 街道数据集合
        /// </summary>
        public ObservableCollection<BsArea> BsAreaObservableCollection
        {
            get { return _bsAreaObservableCollection; }
            set { SetProperty(ref _bsAreaObservableCollection, value, true); }
        }

        private string _locationName;

        /// <summary>
        /// 输入科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            // Each change to the text runs the name filter again on the full list.
            set { SetProperty(ref _locationName, value, true); LocationNameSelectChange(); }
        }
        #endregion
    }
}
