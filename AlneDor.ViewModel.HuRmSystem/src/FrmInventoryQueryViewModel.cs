/*
 * Backs the storehouse stock query screen: it summarises the totals grid and the detail grid and
 * filters total rows by stock-line flags. Each summary counts rows and sums retail and cost
 * amounts, using zeros when its list is null or empty, and is assigned through null so the view
 * always sees a change. UderOrUperLine runs the base filter first and then trims TStoresTotalList
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.IServices.HuRmSystem;
using AlneDor.Config;
using AlneDor.Framework.Services;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库存管理查询
    /// </summary>
   public class FrmInventoryQueryViewModel:SearchViewModel<uspHustoresTotalQry, uspHustoresDtailQry>
    {
        #region 公共方法、内部方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmInventoryQueryViewModel()
        {
            this.StoresTypeEnum = StoresTypeEnum.HuStores;
        }
        /// <summary>
        /// 获取传入集合的汇总信息
        /// </summary>
        protected override void GetDataGridSummary()
        {
          DataGridSummary dataGridSummary = new DataGridSummary();
          if (TStoresTotalList == null || TStoresTotalList.Count == INT_0)
          {
            dataGridSummary.RetailTotal = INT_0;
            dataGridSummary.StockTotal = INT_0;
            dataGridSummary.Rows = INT_0;
          }
          else
          {
            dataGridSummary.Rows = TStoresTotalList.Count();
            // Totals rows sum TotalRetail and TotalPrice, while detail rows below sum RetailTotal
            // and PriceTotal.
            dataGridSummary.RetailTotal = TStoresTotalList.Sum(m => m.TotalRetail);
            dataGridSummary.StockTotal = TStoresTotalList.Sum(m => m.TotalPrice);
          }

          this.DataGridSummary = null;
          this.DataGridSummary = dataGridSummary;
        }
        /// <summary>
        /// 获取传入汇总小金额
        /// </summary>
        protected override void GetDataGridDetailSummary()
        {
          DataGridSummary dataGridSummary = new DataGridSummary();
          if (TStroesDetailList == null || TStroesDetailList.Count == INT_0)
          {
            dataGridSummary.RetailTotal = INT_0;
            dataGridSummary.StockTotal = INT_0;
            dataGridSummary.Rows = INT_0;
          }
          else
          {
            dataGridSummary.Rows = TStroesDetailList.Count();
            dataGridSummary.RetailTotal = TStroesDetailList.Sum(m => m.RetailTotal);
            dataGridSummary.StockTotal = TStroesDetailList.Sum(m => m.PriceTotal);
          }
          this.DataGridSummaryDetail = null;
          this.DataGridSummaryDetail = dataGridSummary;
        }

        #region 添加
        /// <summary>
        /// 处理高于、低于高限或等于、等于或低于的集合显示
        /// </summary>
        /// <param name="uder"></param>
        /// <param name="uper"></param>
        protected override void UderOrUperLine(bool uder, bool uper)
        {
          base.UderOrUperLine(uder, uper);
          // Rows with negative StockNumSum are dropped on every call, even when neither flag is
          // set.
          TStoresTotalList = TStoresTotalList.Where(m => m.StockNumSum>=0).ToList();
          if (!uder && !uper)
          {
            return;
          }
          // With both flags set, the list is emptied: each pass removes index 0, and j-- brings
          // the loop back to 0 until nothing is left.
          if (uder && uper)
          {
            for (int j = 0; j < TStoresTotalList.Count; j++)
            {
              TStoresTotalList.Remove(TStoresTotalList[j]);
              j--;
            }
          }
          else
          {
            if (uder)
            {
              int i = 0;
              while (i < TStoresTotalList.Count)
              {
                // Keeps only rows below the under-line. Example: UnderLineKc 10 keeps a
                // StockNumSum of 4 and removes 12; i-- re-checks the row that shifts into the
                // freed slot.
                if (TStoresTotalList[i].StockNumSum >= TStoresTotalList[i].UnderLineKc)
                {
                  TStoresTotalList.Remove(TStoresTotalList[i]);
                  i--;
                }
                i++;
              }
           }
            if (uper)
            {
              for (int j = 0; j < TStoresTotalList.Count; j++)
              {
                // Keeps only rows above the upper line: UperLineKc 50 keeps 60 and removes 50 or
                // less.
                if (TStoresTotalList[j].StockNumSum <= TStoresTotalList[j].UperLineKc)
                {
                  TStoresTotalList.Remove(TStoresTotalList[j]);
                  j--;
                }
              }
            }
          }
        }
      /// <summary>
      /// 设置基础字典
      /// </summary>
      protected override void SetBaseTable()
      {
          base.SetBaseTable();
          BsHouseList = GetBsHouseList();
      }
        #endregion
        #endregion
    }
}
