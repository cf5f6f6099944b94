/*
 * Runs read-only queries over inventory bills, store logs and stock requests, either through a
 * stored procedure or through LINQ queries on the data repository. The stored-procedure query uses
 * the shared static db's SQL helper, while the LINQ queries use the instance's own base
 * repository. SearchBillList picks one bill table by a numeric type and projects every table into
 * the same BillInfoBase shape. The two GetHuStockReq lookups add a registration label built from
 * the visit record and the patient record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using System.Data;
using AlneDor.Framework.Services;
using AlneDor.IServices.HuRmSystem;
using System.Linq.Expressions;
using AlneDor.Model.Custom;





namespace AlneDor.Services.HuRmSystem
{
    public partial class HuRmBillQueryService : DBServiceBase, IHuRmBillQueryService
    {
        /// <summary>
        /// Static, so every service instance shares this one DBServiceBase and its SqlHelper for
        /// the stored-procedure call below.
        /// </summary>
        private static DBServiceBase db = new DBServiceBase();
        //列表查询
        public List<uspSelectHuNotAuthorizeQry> GetUspSelectHuNotAuthorize(int locationId, int HouseId)
        {
            // Anonymous PL/SQL block that calls the procedure with named arguments; the procedure
            // returns its rows through the cv_1 cursor.
            string sql = @"begin
                         uspSelectHuNotAuthorize(v_HouseId => :v_HouseId,
                        cv_1 => :cv_1);
                        end;";

            ISqlHelper sqlHelper = db.DataRepository.SqlHelper;

            // Only HouseId is passed to the procedure.
            sqlHelper.AddParameter(":v_HouseId", HouseId);

            // The RefCursor out parameter carries the procedure's result set back, so it must be
            // registered before execution.
            sqlHelper.AddOutParameter(":cv_1", OracleDbType.RefCursor);


            DataTable dt = sqlHelper.ExecuteDataTable(sql, sqlHelper.Parameters);

            // Rows of the returned table are converted into the query class before returning.
            return dt.TableToList<uspSelectHuNotAuthorizeQry>();



        }
        /// <summary>
        /// Maps category codes 1 to 8 to fixed labels; any other value, including 0 or negatives,
        /// gets the default label.
        /// </summary>
        private string GetLsRpType(int LsRpType)
        {
            string result = "";
            switch (LsRpType)
            {
                case 1: result = "中成药"; break;
                case 2: result = "西药"; break;
                case 3: result = "中药"; break;
                case 4: result = "检验"; break;
                case 5: result = "检查"; break;
                case 6: result = "手术"; break;
                case 7: result = "治疗"; break;
                case 8: result = "床位"; break;
                default: result = "其他"; break;
            }
            return result;
        }

        public List<uspHuStoreLogBatchActtypeSumQry> GetuspHuStoreLogBatchActtypeSum(int HouseId, DateTime LastCheckDate, DateTime CurrentCheckDate)
        {
            // Both date bounds are inclusive here, unlike SearchBillList's half-open range; the
            // query runs only when ToList is called.
            var result = from hus in base.DataRepository.GetQueryable<HuStoreLog>()
                         where hus.HappenTime >= LastCheckDate && hus.HappenTime <= CurrentCheckDate && hus.HouseId == HouseId
                         group hus by new { hus.LsActType, hus.InBatchId } into husGroup
                         select new uspHuStoreLogBatchActtypeSumQry
                         {
                             // One row per (action type, inbound batch) pair. TotalRetail sums
                             // quantity times retail price, so log rows of 3 at 2.5 and 2 at 4.0
                             // give 15.5.
                             ID=husGroup.Key.InBatchId,
                             TotalRetail = husGroup.Sum(t=>t.HappenNum*t.RetailPrice),
                             lsacttype=husGroup.Key.LsActType
                         };
            return result.ToList();
        }

        /// <summary>
        /// 高值耗材条码查询
        /// </summary>
        /// <param name="TypeToId"></param>
        /// <param name="BeginTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="TypeId"></param>
        /// <returns></returns>
        public List<BillInfoBase> SearchBillList(KeyValuePair<int,int> TypeToId, DateTime BeginTime, DateTime EndTime, int TypeId)
        {
            // TypeId selects the table: 1 HuStock, 2 HuOut, 3 HuBack, 4 HuStockReq, 5 RmAppDrug.
            // Every branch keeps OperTime in [BeginTime, EndTime) and sorts by BillNo descending.
            switch (TypeId)
            {
                //1入库2出库3退库4领用5交易
               
                    //入库
                 case 1:
                    var receiptBills = from hus in base.DataRepository.GetQueryable<HuStock>()
                             where hus.HouseId == TypeToId.Value && hus.OperTime >= BeginTime && hus.OperTime < EndTime
                             orderby hus.BillNo descending
                             select new BillInfoBase
                             {
                                 // Cases 1 to 3 filter only on TypeToId.Value as the house id, so
                                 // TypeToId.Key has no effect on them. The status label is the
                                 // reviewed text only when IsSign equals true, and the unreviewed
                                 // text otherwise.
                                 BillId = hus.BillNo,
                                 OperTime = hus.OperTime,
                                 Memo = hus.Memo,
                                 ISSIGN = hus.IsSign,
                                 SIGNOperId = hus.SignOperId,
                                 SIGNTime = hus.SignTime,
                                 Stauts = hus.IsSign == true ? "已审核" : "未审核"
                             };

                    return receiptBills.ToList();
                //出库
                case 2:
                    var issueBills = from huo in base.DataRepository.GetQueryable<HuOut>()
                              where huo.HouseId == TypeToId.Value && huo.OperTime >= BeginTime && huo.OperTime < EndTime
                              orderby huo.BillNo descending
                              select new BillInfoBase
                              {
                                  // Same projection as case 1, but Memo comes from OutMemo.
                                  BillId = huo.BillNo,
                                  OperTime = huo.OperTime,
                                  Memo = huo.OutMemo,
                                  ISSIGN = huo.IsSign,
                                  SIGNOperId = huo.SignOperId,
                                  SIGNTime = huo.SignTime,
                                  Stauts = huo.IsSign == true ? "已审核" : "未审核"
                              };

                    return issueBills.ToList();
                //退库
                case 3:
                    var returnBills = from hub in base.DataRepository.GetQueryable<HuBack>()
                              where hub.HouseId == TypeToId.Value && hub.OperTime >= BeginTime && hub.OperTime < EndTime
                              orderby hub.BillNo descending
                              select new BillInfoBase
                              {
                                  // HuBack supplies no memo, so Memo keeps its default.
                                  BillId = hub.BillNo,
                                  OperTime = hub.OperTime,
                                  ISSIGN = hub.IsSign,
                                  SIGNOperId = hub.SignOperId,
                                  SIGNTime = hub.SignTime,
                                  Stauts = hub.IsSign == true ? "已审核" : "未审核"
                              };

                    return returnBills.ToList();

                case 4:
                    // Key 1 filters on PatId and any other key filters on HouseId; a Value of 0
                    // matches any positive id. For example, Key 1 with Value 0 keeps rows with
                    // PatId > 0, and Key 2 with Value 7 keeps rows with HouseId == 7.
                    var requisitionBills = from hus in base.DataRepository.GetQueryable<HuStockReq>()
                              where (TypeToId.Key == 1 ?
                              //未绑定病区情况下
                                      (TypeToId.Value == 0 ? hus.PatId > 0: hus.PatId == TypeToId.Value) :
                              //绑定病区情况下
                                      (TypeToId.Value == 0 ? hus.HouseId > 0:hus.HouseId == TypeToId.Value)) && hus.OperTime >= BeginTime && hus.OperTime < EndTime
                              orderby hus.BillNo descending
                              select new BillInfoBase
                              {
                                  // Sign fields and status are not filled for stock requests; Memo
                                  // comes from ApplyIdea.
                                  BillId = hus.BillNo,
                                  OperTime = hus.OperTime,
                                  Memo = hus.ApplyIdea,
                              };
                    return requisitionBills.ToList();

                //交易
                case 5:
                    var transactionBills = from rm in base.DataRepository.GetQueryable<RmAppDrug>()
                              where rm.HouseId == TypeToId.Value && rm.OperTime >= BeginTime && rm.OperTime < EndTime
                              orderby rm.BillNo descending
                              select new BillInfoBase
                              {
                                  // Only bill number and time are projected for this table.
                                  BillId = rm.BillNo,
                                  OperTime = rm.OperTime,
                              };
                    return transactionBills.ToList();
                default:
                    // An unknown TypeId yields null rather than an empty list, so callers must
                    // check for it.
                    return null;

            }
        }


        /// <summary>
        /// 根据申领单号查询病人信息
        /// </summary>
        /// <param name="BillNo"></param>
        /// <returns></returns>
        public HuStockReq GetHuStockReqByBillNo(string BillNo)
        {
            // This initial instance is replaced at once by the query result on the next line.
            HuStockReq hs = new HuStockReq();
            hs = GetList<HuStockReq>(t => t.BillNo == BillNo).FirstOrDefault();
            // A missing bill, or one whose ID is not positive, ends in a fresh empty HuStockReq,
            // so callers never get null.
            if (hs != null && hs.ID > 0)
            {
                if (hs.MzRegId > 0)
                {
                    // The registration id is resolved through OuHosInfo; the label is built only
                    // when that record has a non-empty MzRegNo.
                    OuHosInfo ouhos = GetModelByID<OuHosInfo>(hs.MzRegId);
                    if (ouhos != null && !string.IsNullOrEmpty(ouhos.MzRegNo))
                    {
                        hs.MzRegNo = ouhos.MzRegNo;
                        // The name in parentheses comes from the BsPatient record when it has one,
                        // and from the visit record otherwise, so MzRegNo becomes something like
                        // "M001(Name)".
                        BsPatient pat = GetModelByID<BsPatient>(ouhos.PatId);
                        if (pat != null && !string.IsNullOrEmpty(pat.Name))
                            hs.MzRegNo += string.Format("({0})", pat.Name);
                        else
                            hs.MzRegNo += string.Format("({0})", ouhos.Name);
                    }
                }
            }
            else
                hs = new HuStockReq();
            return hs;
        }

        /// <summary>
        /// 根据ID查询病人影响
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public HuStockReq GetHuStockReqByID(int id)
        {
            // Same enrichment as GetHuStockReqByBillNo, but the request is loaded by primary key;
            // a missing record again gives an empty HuStockReq.
            HuStockReq hs = new HuStockReq();
            hs = GetModelByID<HuStockReq>(id);
            if (hs != null && hs.ID > 0)
            {
                if (hs.MzRegId > 0)
                {
                    // When MzRegId is not positive or the visit has no MzRegNo, the request is
                    // returned with MzRegNo as loaded.
                    OuHosInfo ouhos = GetModelByID<OuHosInfo>(hs.MzRegId);
                    if (ouhos != null && !string.IsNullOrEmpty(ouhos.MzRegNo))
                    {
                        hs.MzRegNo = ouhos.MzRegNo;
                        BsPatient pat = GetModelByID<BsPatient>(ouhos.PatId);
                        if (pat != null && !string.IsNullOrEmpty(pat.Name))
                            hs.MzRegNo += string.Format("({0})", pat.Name);
                        else
                            hs.MzRegNo += string.Format("({0})", ouhos.Name);
                    }
                }
            }
            else
                hs = new HuStockReq();
            // The returned object is never null; an ID of 0 marks a request that was not found.
            return hs;
        }

    }
}
