/*
 * Configures a store-log query for EnumLogType.HuLog, adds BsHouseList to the base table setup,
 * and sorts log entries by HappenTime ascending.
 */
using System.Linq;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.HuRmSystem
{
    public class FrmLogQueryViewModel : StoreLogViewModel<uspHuStoreLogQry>
    {   
        public FrmLogQueryViewModel()
        {
             LogType = EnumLogType.HuLog;
        }
        protected override void SetBaseTable()
        {
            base.SetBaseTable();
            BsHouseList=GetBsHouseList();
        }
        protected override void Order()
        {
            // OrderBy is a stable ascending sort, so entries with equal HappenTime keep their
            // earlier order; a new list replaces LstStoresLog.
            LstStoresLog = LstStoresLog.OrderBy(m => m.HappenTime).ToList();
        }
    }
}
