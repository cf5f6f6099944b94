using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 项目字典维护
    /// </summary>
    public class FrmDictionaryMaintainViewModel : ViewModelBase
    {
        private List<BsRecipeLimit> _lstRecipeLimit = new List<BsRecipeLimit>();

        /// <summary>
        /// 是否作为其它界面的子界面打开
        /// </summary>
        public bool IsSub { get; set; }

        /// <summary>
        /// 当前项目的限制
        /// </summary>
        public List<BsRecipeLimit> LstRecipeLimit
        {
            get { return _lstRecipeLimit; }
            set { SetProperty(ref _lstRecipeLimit, value); }
        }

        /// <summary>
        /// 作为子界面关闭时，通知打开它的界面项目字典已更新
        /// </summary>
        public void SubPublish()
        {
            if (IsSub)
                EventAggregatorInstance.Publish<string>("BsItem", "基本表更新通知");
        }
    }
}
