/*
 * Deletes an inventory check together with its detail rows as one committed action, and deletes
 * attendance records for a given month. The check's details are removed first, matched by BillId,
 * and then the header row is removed by its id.
 */
using System;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.HuRmSystem;
using System.Transactions;
using System.Linq.Expressions;
using AlneDor.Model;

namespace AlneDor.Business.HuRmSystem
{
   public class HuDataBusiness: IHuDataBusiness
    {
        private DBServiceBase _db = new DBServiceBase();

       public void DeleteHuCheck(int HuRmCheckId)
       {
           Action action = () =>
           {
               _db.Delete<HuCheckDtl>(t => t.BillId == HuRmCheckId, false);
               _db.DeleteModelByID<HuCheck>(HuRmCheckId);
           };
           _db.Commit(action);
       }
      
       public void DeleteAFAttendanceRecord(int AttendenceMonth)
       {
           _db.Delete<AFAttendanceRecord>(t =>t.AttendanceMonth == AttendenceMonth, false);
       }
    }
}
