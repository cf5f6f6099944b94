/*
 * Backs the stock query screen at the accounting-unit level. It fixes the query mode to HuStores,
 * so the shared search queries by house. It filters the fetched total rows by the lower and upper
 * stock-limit flags. It then builds the footer totals for both grids from the row fields. The base
 * Search calls these overrides in order: limit filter, total summary, then detail summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 医疗业务应用系统-药房药剂-库房管理-库存查询-库存查询
    /// </summary>
    public class HuStockSearchViewModel : SearchViewModel<uspHustoresTotalQry,uspHustoresDtailQry>
    {
        #region 方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public HuStockSearchViewModel()
        {
            StoresSearchType = EnumStoresType.HuStores;           
        }

        /// <summary>
        /// 根据相应的汇总科目得到主列表合计行
        /// </summary>
        protected override void GetDataGridSummary()
        {
            // Each call builds a fresh summary, so nothing is left over from an earlier search.
            DataGridSummary summary = new DataGridSummary();
            // A null or empty list gives a summary of zero rows and zero totals instead of failing
            // in Sum.
            if (LstStoresTotal == null || LstStoresTotal.Count == 0)
            {
               summary.RetailTotal = 0;
               summary.StockTotal = 0;
               summary.Rows = 0;
            }
            else
            {
                summary.Rows = LstStoresTotal.Count();
               summary.RetailTotal = LstStoresTotal.Sum(m => m.TotalRetail);
               summary.StockTotal = LstStoresTotal.Sum(m => m.TotalPrice);
            }
            // The property is cleared before the new summary is assigned, so it is set twice on
            // every call.
            DataGridSummary = null;
            DataGridSummary = summary;
        }

        /// <summary>
        /// 根据相应的汇总科目得到买细列表合计行
        /// </summary>
        protected override void GetDataGridDetailSummary()
        {
            // Works like GetDataGridSummary, but sums the detail rows' RetailTotal and PriceTotal
            // fields.
            DataGridSummary summary = new DataGridSummary();
            if (LstStoresDetail == null || LstStoresDetail.Count == 0)
            {
                summary.RetailTotal = 0;
                summary.StockTotal = 0;
                summary.Rows = 0;
            }
            else
            {
                summary.Rows = LstStoresDetail.Count();
                summary.RetailTotal = LstStoresDetail.Sum(m => m.RetailTotal);
                summary.StockTotal = LstStoresDetail.Sum(m => m.PriceTotal);
            }
            DataGridDetailSummary = null;
            DataGridDetailSummary = summary;
        }

        /// <summary>
        /// 上限 下限过滤
        /// </summary>
        /// <param name="uder"></param>
        /// <param name="uper"></param>
        protected override void UderOrUperLine(bool uder, bool uper)
        {
            // The base version is empty, so the filtering below is all this override does.
            base.UderOrUperLine(uder, uper);
            //首先过滤出库存大与0的记录
            LstStoresTotal = LstStoresTotal.Where(m => m.StockNumSum >= 0).ToList();

            #region 库存上下限
            //大于上限,小于下限时强制转为库存为0
            if ((uder && uper))
            {
                // With both flags set, this loop removes every row and leaves an empty list. After
                // each Remove, i-- undoes the loop's i++, so the next element, which has moved
                // into slot i, is not skipped.
                for (int i = 0; i < LstStoresTotal.Count; i++)
                {
                    LstStoresTotal.Remove(LstStoresTotal[i]);
                    i--;
                }
            }
            else
            {
                if (uder)
                {
                    // Keeps only rows below their lower limit. For example, StockNumSum 5 with
                    // UnderLineKc 10 stays, and 12 against 10 is removed.
                    for (int i = 0; i < LstStoresTotal.Count; i++)
                    {
                        if (LstStoresTotal[i].StockNumSum >= LstStoresTotal[i].UnderLineKc)
                        {
                            LstStoresTotal.Remove(LstStoresTotal[i]);
                            i--;
                        }
                    }
                }
                if (uper)
                {
                    // Keeps only rows above their upper limit. For example, StockNumSum 80 with
                    // UperLineKc 50 stays, and 50 against 50 is removed.
                    for (int i = 0; i < LstStoresTotal.Count; i++)
                    {
                        if (LstStoresTotal[i].StockNumSum <= LstStoresTotal[i].UperLineKc)
                        {
                            LstStoresTotal.Remove(LstStoresTotal[i]);
                            i--;
                        }
                    }
                }
            }
          #endregion
        }

        protected override void SetBaseTable()
        {
            // The base runs first, loading companies and groups with their "全部" entries, before
            // the house list is added.
            base.SetBaseTable();

            //加载库房
            LstBsHouse = base.GetBsHouse();

        }

        #endregion

    }
}
