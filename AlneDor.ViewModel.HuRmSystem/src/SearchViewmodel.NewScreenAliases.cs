using System.Collections.Generic;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库存查询：新写法界面所用的名称（与原名称指向同一数据）
    /// </summary>
    public partial class SearchViewModel<TStoresTotal, TStroesDetail>
    {
        /// <summary>
        /// 库存列表(汇总)（同LstStoresTotal）
        /// </summary>
        public List<TStoresTotal> TStoresTotalList
        {
            get { return LstStoresTotal; }
            set { LstStoresTotal = value; }
        }

        /// <summary>
        /// 库存列表(明细)（同LstStoresDetail）
        /// </summary>
        public List<TStroesDetail> TStroesDetailList
        {
            get { return LstStoresDetail; }
            set { LstStoresDetail = value; }
        }

        /// <summary>
        /// 明细列表合计行（同DataGridDetailSummary）
        /// </summary>
        public DataGridSummary DataGridSummaryDetail
        {
            get { return DataGridDetailSummary; }
            set { DataGridDetailSummary = value; }
        }

        /// <summary>
        /// 库存查询方式：库房库存，其余为药房库存
        /// </summary>
        protected StoresTypeEnum StoresTypeEnum
        {
            set { StoresSearchType = value == StoresTypeEnum.HuStores ? EnumStoresType.HuStores : EnumStoresType.RmStores; }
        }
    }
}
