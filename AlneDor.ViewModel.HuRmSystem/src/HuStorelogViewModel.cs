/*
 * Shows stock change logs for the accounting unit. It sets the log type to HuLog and loads the
 * house list.
 */
using System.Linq;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.HuRmSystem
{
    public class HuStoreLogViewModel : StoreLogViewModel<uspHuStoreLogQry>
    {
        #region 构造函数

        public HuStoreLogViewModel()
        {
            LogType = EnumLogType.HuLog;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 基础数据转换操作
        /// </summary>
        protected override void SetBaseTable()
        {
            base.SetBaseTable();

            //加载库房
            LstBsHouse = base.GetBsHouse();

        }

        /// <summary>
        /// 排序
        /// </summary>
        protected override void Order()
        {
            // Sorts the fetched log rows by HappenTime, oldest first.
            LstStoresLog = LstStoresLog.OrderBy(m => m.HappenTime).ToList();
        }
        #endregion
    }
}
