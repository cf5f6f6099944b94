using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Common;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 选择人员所属科室
    /// </summary>
    public class FrmSelectBelongViewModel : ViewModelBase
    {
        private List<BsLocation> _bsLocationList;
        private BsAreaProvince _province;
        private BsAreaRegion _region;
        private BsArea _area;

        /// <summary>
        /// 读取启用的科室，ID为int时选中该科室
        /// </summary>
        public FrmSelectBelongViewModel(object ID)
        {
            AllBsLocationList = UtilsLocCache.GetCache<BsLocation>(t => t.IsActive, true);
            AllBsLocationList.ForEach(t => t.IsSelect = ID is int && t.ID == (int)ID);
            BsLocationList = AllBsLocationList.ToList();
        }

        /// <summary>
        /// 全部科室
        /// </summary>
        public List<BsLocation> AllBsLocationList { get; private set; }

        /// <summary>
        /// 按地区筛选后显示的科室
        /// </summary>
        public List<BsLocation> BsLocationList
        {
            get { return _bsLocationList; }
            set { SetProperty(ref _bsLocationList, value); }
        }

        /// <summary>
        /// 筛选的省
        /// </summary>
        public BsAreaProvince Province
        {
            get { return _province; }
            set { SetProperty(ref _province, value); }
        }

        /// <summary>
        /// 筛选的市
        /// </summary>
        public BsAreaRegion Region
        {
            get { return _region; }
            set { SetProperty(ref _region, value); }
        }

        /// <summary>
        /// 筛选的区县
        /// </summary>
        public BsArea Area
        {
            get { return _area; }
            set { SetProperty(ref _area, value); }
        }
    }
}
