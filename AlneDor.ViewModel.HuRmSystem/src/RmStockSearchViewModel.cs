/*
 * Computes the status-bar totals for a stock query with two grids: a summary list of
 * uspHustoresTotalQry rows and a detail list of uspHustoresDtailQry rows, both handled by the
 * generic SearchViewModel base. The constructor fixes the query to the RmStores store type. Each
 * summary method builds a new DataGridSummary from its own list and assigns it to that grid's
 * bound summary property. SetBaseTable adds the room list on top of the base tables.
 */
using System;
using System.Linq;
using System.Windows;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药房库存查询
    /// </summary>
    public class RmStockSearchViewModel : SearchViewModel<uspHustoresTotalQry, uspHustoresDtailQry>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public RmStockSearchViewModel() : base()
        {
            StoresSearchType = EnumStoresType.RmStores;
        }

        /// <summary>
        /// 获取数量
        /// </summary>
        protected override void GetDataGridSummary()
        {
            DataGridSummary dataCounts = new DataGridSummary();

            // A null list would make Count() and Sum throw, so null and empty lists both give zero
            // rows and zero amounts.
            if (LstStoresTotal == null || LstStoresTotal.Count == 0)
            {
                dataCounts.RetailTotal = 0;   //零售金额
                dataCounts.StockTotal = 0;    //库存金额
                dataCounts.Rows = 0;          //合计数量
            }
            else
            {
                dataCounts.Rows = LstStoresTotal.Count();

                // Amounts are summed over every row, so two rows with TotalRetail 10 and 5 give a
                // RetailTotal of 15.
                dataCounts.RetailTotal = LstStoresTotal.Sum(m => m.TotalRetail);//零售金额

                dataCounts.StockTotal = LstStoresTotal.Sum(m => m.TotalPrice);//库存金额
            }
            //重新加载状态栏
            DataGridSummary = null;
            DataGridSummary = dataCounts;

        }
        /// <summary>
        /// 获取库存数量
        /// </summary>
        protected override void GetDataGridDetailSummary()
        {
            DataGridSummary dataCounts = new DataGridSummary();
            if (LstStoresDetail == null || LstStoresDetail.Count == 0)
            {
                dataCounts.RetailTotal = 0;   //零售金额
                dataCounts.StockTotal = 0;    //库存金额
                dataCounts.Rows = 0;          //合计数量
            }
            else
            {
                // The detail rows expose RetailTotal and PriceTotal instead of TotalRetail and
                // TotalPrice. The result goes to DataGridDetailSummary, not DataGridSummary.
                dataCounts.Rows = LstStoresDetail.Count();

                dataCounts.RetailTotal = LstStoresDetail.Sum(m => m.RetailTotal);//零售金额

                dataCounts.StockTotal = LstStoresDetail.Sum(m => m.PriceTotal);//库存金额

            }
            //重新加载状态栏
            DataGridDetailSummary = null;
            DataGridDetailSummary = dataCounts;
        }

        /// <summary>
        /// 设置基础数据
        /// </summary>
        protected override void SetBaseTable()
        {
            // The base tables load first, and then the room list is set.
            base.SetBaseTable();
            //药房
            LstBsRoom = GetBsRoom();
        }
    }
}
