using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;

namespace AlneDor.Services.GblSystem
{
    public partial class DataAnalysis
    {
        #region 按存储过程分析
        /// <summary>
        /// 执行数据分析存储过程，结果转为 T 的列表
        /// </summary>
        public List<T> GetDataAnalysisInfoByProc<T>(string procName, params object[] param)
        {
            DataTable table = GetDataAnalysisInfoByProc(procName, param);
            return (List<T>)typeof(Extension).GetMethod("TableToList").MakeGenericMethod(typeof(T)).Invoke(null, new object[] { table });
        }

        /// <summary>
        /// 执行数据分析存储过程。param 只有一个 Hashtable（参数名与值）时按过程的参数名取值，否则按过程参数的顺序依次传入；
        /// 日期、整数参数的文本值转为相应类型
        /// </summary>
        public DataTable GetDataAnalysisInfoByProc(string procName, params object[] param)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(procName ?? "", @"^[A-Za-z_][A-Za-z0-9_]*$"))
                throw new ArgumentException("无效的数据库对象名：" + procName);
            ISqlHelper query = _db.DataRepository.SqlHelper;
            query.AddParameter("ProcName", procName);
            DataTable declared = query.ExecuteDataTable("select PARAMETER_NAME, DATA_TYPE from information_schema.PARAMETERS"
                + " where SPECIFIC_SCHEMA = database() and SPECIFIC_NAME = :ProcName and ROUTINE_TYPE = 'PROCEDURE' order by ORDINAL_POSITION", query.Parameters);

            IDictionary named = param != null && param.Length == 1 ? param[0] as IDictionary : null;
            ISqlHelper helper = _db.DataRepository.SqlHelper;
            List<string> names = new List<string>();
            for (int i = 0; i < declared.Rows.Count; i++)
            {
                string name = Convert.ToString(declared.Rows[i]["PARAMETER_NAME"]);
                object value = null;
                if (named != null)
                    value = named.Keys.Cast<object>().Where(k => string.Equals(Convert.ToString(k), name, StringComparison.OrdinalIgnoreCase)).Select(k => named[k]).FirstOrDefault();
                else if (param != null && i < param.Length)
                    value = param[i];
                helper.AddParameter(name, ToParameterValue(value, Convert.ToString(declared.Rows[i]["DATA_TYPE"])));
                names.Add(":" + name);
            }
            return helper.ExecuteDataTable("call " + procName + "(" + string.Join(", ", names) + ")", helper.Parameters);
        }

        /// <summary>
        /// 文本值按过程参数的类型转换
        /// </summary>
        private static object ToParameterValue(object value, string dataType)
        {
            string text = value as string;
            if (text == null)
                return value;
            if (string.IsNullOrWhiteSpace(text))
                return null;
            switch (dataType.ToLower())
            {
                case "date":
                case "datetime":
                case "timestamp":
                    DateTime time;
                    if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out time)
                        || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                        || DateTime.TryParse(text, new CultureInfo("zh-CN"), DateTimeStyles.None, out time))
                        return time;
                    return text;
                case "int":
                case "bigint":
                case "smallint":
                case "tinyint":
                    return Convert.ToInt64(text);
                default:
                    return text;
            }
        }
        #endregion

        #region 工作量、回访
        /// <summary>
        /// 诊区工作量：各医生在本诊所挂号日期在起止日期之间（含两端）的有效挂号数（loc 为 0 时不限诊所）
        /// </summary>
        public List<ReceptionReport> GetReceptionReport(int loc, DateTime beginTime, DateTime endTime)
        {
            DateTime begin = beginTime.Date;
            DateTime end = endTime.Date.AddDays(1);
            var qry = from h in _db.DataRepository.GetQueryable<OuHosInfo>()
                      join u in _db.DataRepository.GetQueryable<BsUser>() on h.DoctorId equals u.ID
                      where h.RegTime >= begin && h.RegTime < end && h.IsCancel == 0 && !h.IsHide && (loc == 0 || h.RegDept == loc)
                      group h by new { h.DoctorId, u.Name } into g
                      orderby g.Key.DoctorId
                      select new ReceptionReport { DoctorId = g.Key.DoctorId, DoctorName = g.Key.Name, ReceptionCount = g.Count() };
            return qry.ToList();
        }

        /// <summary>
        /// 回访记录：回访时间在 [beginTime, endTime) 内；诊所、医生取自挂号；loc 不大于 0 时不限诊所
        /// </summary>
        public List<uspFollowPatient> GetFollowPatient(DateTime beginTime, DateTime endTime, int loc)
        {
            var qry = from f in _db.DataRepository.GetQueryable<FollowPatient>()
                      join h in _db.DataRepository.GetQueryable<OuHosInfo>() on f.MzRegID equals h.ID into hs
                      from h in hs.DefaultIfEmpty()
                      where f.FollowTime >= beginTime && f.FollowTime < endTime && !f.IsDeleted && (h == null || !h.IsHide) && (loc <= 0 || h.RegDept == loc)
                      orderby f.FollowTime
                      select new uspFollowPatient
                      {
                          ID = f.ID,
                          MzRegID = f.MzRegID,
                          LocationID = h.RegDept,
                          DoctorID = h.DoctorId,
                          PatientName = f.PatientName,
                          FollowTime = f.FollowTime,
                          FollowContent = f.FollowContent,
                          FollowStatus = f.FollowStatus,
                          IsHideIllness = f.IsHideIllness
                      };
            return qry.ToList();
        }
        #endregion

        #region 日结
        /// <summary>
        /// 日结支付方式：本诊所当日有效发票的各支付方式金额，合计不含仍在记账的发票的记账金额（未收款，同收费单据查询；结账后计入）
        /// </summary>
        public PayWayAccountOfDaliyReport GetPayWayCountOfDaliyReport(int loc, DateTime reportDate)
        {
            DateTime begin = reportDate.Date;
            DateTime end = begin.AddDays(1);
            var invoices = _db.DataRepository.GetQueryable<OuInvoice>().Where(t => t.LocationId == loc && t.InvoTime >= begin && t.InvoTime < end && !t.IsCancel);
            var pays = (from p in _db.DataRepository.GetQueryable<OuInvoicePay>()
                        join i in invoices on p.InvoId equals i.ID
                        group p by p.PayWayName into g
                        orderby g.Key
                        select new { PayWayName = g.Key, Amount = g.Sum(t => t.Amount) }).ToList();
            double onAccount = (from p in _db.DataRepository.GetQueryable<OuInvoicePay>()
                                join i in invoices on p.InvoId equals i.ID
                                where i.IsTally && p.PayWayName == "记账"
                                select p.Amount).ToList().Sum();
            return new PayWayAccountOfDaliyReport
            {
                InvoiceCount = invoices.Count(),
                TotalAmount = pays.Sum(t => t.Amount) - onAccount,
                PayWayAccount = string.Join("  ", pays.Select(t => t.PayWayName + "：" + t.Amount.ToString("0.00")))
            };
        }

        /// <summary>
        /// 日结收费类别：本诊所当日有效发票的明细按收费大类汇总
        /// </summary>
        public List<InvItemOfDaliyReport> GetInvItemOfDaliyReport(int loc, DateTime reportDate)
        {
            DateTime begin = reportDate.Date;
            DateTime end = begin.AddDays(1);
            var qry = from d in _db.DataRepository.GetQueryable<OuInvoiceDtl>()
                      join i in _db.DataRepository.GetQueryable<OuInvoice>() on d.InvoId equals i.ID
                      join item in _db.DataRepository.GetQueryable<BsItem>() on d.ItemId equals item.ID
                      join f in _db.DataRepository.GetQueryable<BsMzFeety>() on item.FeeMzId equals f.ID
                      where i.LocationId == loc && i.InvoTime >= begin && i.InvoTime < end && !i.IsCancel
                      group d by new { f.ID, f.Name } into g
                      orderby g.Key.ID
                      select new InvItemOfDaliyReport { InvItemName = g.Key.Name, Amount = g.Sum(t => t.Amount) };
            return qry.ToList();
        }

        /// <summary>
        /// 日结附加收入：本诊所当日的充值按支付方式汇总
        /// </summary>
        public List<AncillaryRevenue> GetAncillaryRevenue(int loc, DateTime reportDate)
        {
            DateTime begin = reportDate.Date;
            DateTime end = begin.AddDays(1);
            var qry = from r in _db.DataRepository.GetQueryable<OuRecharge>()
                      where r.LocationId == loc && r.OperTime >= begin && r.OperTime < end
                      group r by r.PayWay into g
                      orderby g.Key
                      select new AncillaryRevenue { PayWay = g.Key, Amount = g.Sum(t => t.Amount) };
            return qry.ToList();
        }
        #endregion

        #region 库存报表
        // 库存流水的 LsActType 为审核时的 HuActTypeEnum；出库流水的 HappenNum 为负
        private static readonly int[] HuInTypes = { (int)HuActTypeEnum.入库单, (int)HuActTypeEnum.收入单据 };
        private static readonly int[] HuOutTypes = { (int)HuActTypeEnum.出库单, (int)HuActTypeEnum.管理性支出 };

        /// <summary>
        /// 入库汇总：期间（含起止日期）各库房各药品的入库数量与进价金额
        /// </summary>
        public List<uspHuStore> GetHuStore(DateTime beginTime, DateTime endTime)
        {
            var qry = from l in StoreLogs(beginTime, endTime, HuInTypes)
                      join item in _db.DataRepository.GetQueryable<BsItem>() on l.ItemId equals item.ID
                      group l by new { l.HouseId, l.ItemId, item.Name } into g
                      orderby g.Key.HouseId, g.Key.ItemId
                      select new uspHuStore { HouseId = g.Key.HouseId, ItemId = g.Key.ItemId, ItemName = g.Key.Name, Quantity = g.Sum(t => t.HappenNum), Amount = g.Sum(t => t.HappenNum * t.StockPrice) };
            return qry.ToList();
        }

        /// <summary>
        /// 出库汇总：期间（含起止日期）各库房各药品的出库数量与进价金额
        /// </summary>
        public List<uspHuOut> GetHuOut(DateTime beginTime, DateTime endTime)
        {
            var qry = from l in StoreLogs(beginTime, endTime, HuOutTypes)
                      join item in _db.DataRepository.GetQueryable<BsItem>() on l.ItemId equals item.ID
                      group l by new { l.HouseId, l.ItemId, item.Name } into g
                      orderby g.Key.HouseId, g.Key.ItemId
                      select new uspHuOut { HouseID = g.Key.HouseId, ItemId = g.Key.ItemId, ItemName = g.Key.Name, Quantity = g.Sum(t => -t.HappenNum), Amount = g.Sum(t => -t.HappenNum * t.StockPrice) };
            return qry.ToList();
        }

        /// <summary>
        /// 入库明细：期间（含起止日期）的每笔入库
        /// </summary>
        public List<uspHuStore> GetHuStoreDetailed(DateTime beginTime, DateTime endTime)
        {
            var qry = from l in StoreLogs(beginTime, endTime, HuInTypes)
                      join item in _db.DataRepository.GetQueryable<BsItem>() on l.ItemId equals item.ID
                      orderby l.HappenTime, l.ID
                      select new uspHuStore { ID = l.ID, HouseId = l.HouseId, ItemId = l.ItemId, ItemName = item.Name, BillNo = l.BillNo, HappenTime = l.HappenTime, Quantity = l.HappenNum, Amount = l.HappenNum * l.StockPrice };
            return qry.ToList();
        }

        /// <summary>
        /// 出库明细：期间（含起止日期）的每笔出库
        /// </summary>
        public List<uspHuOut> GetHuOutDetailed(DateTime beginTime, DateTime endTime)
        {
            var qry = from l in StoreLogs(beginTime, endTime, HuOutTypes)
                      join item in _db.DataRepository.GetQueryable<BsItem>() on l.ItemId equals item.ID
                      orderby l.HappenTime, l.ID
                      select new uspHuOut { ID = l.ID, HouseID = l.HouseId, ItemId = l.ItemId, ItemName = item.Name, BillNo = l.BillNo, HappenTime = l.HappenTime, Quantity = -l.HappenNum, Amount = -l.HappenNum * l.StockPrice };
            return qry.ToList();
        }

        /// <summary>
        /// 出入库统计：期间（含起止日期）各库房各药品的入库与出库数量
        /// </summary>
        public List<uspStockOperStatist> GetStockOperStatist(DateTime beginTime, DateTime endTime)
        {
            DateTime begin = beginTime.Date;
            DateTime end = endTime.Date.AddDays(1);
            var qry = from l in _db.DataRepository.GetQueryable<HuStoreLog>()
                      join item in _db.DataRepository.GetQueryable<BsItem>() on l.ItemId equals item.ID
                      where l.HappenTime >= begin && l.HappenTime < end && (HuInTypes.Contains(l.LsActType) || HuOutTypes.Contains(l.LsActType))
                      group l by new { l.HouseId, l.ItemId, item.Name } into g
                      orderby g.Key.HouseId, g.Key.ItemId
                      select new uspStockOperStatist
                      {
                          HouseID = g.Key.HouseId,
                          ItemId = g.Key.ItemId,
                          ItemName = g.Key.Name,
                          InQuantity = g.Sum(t => HuInTypes.Contains(t.LsActType) ? t.HappenNum : 0),
                          OutQuantity = g.Sum(t => HuOutTypes.Contains(t.LsActType) ? -t.HappenNum : 0)
                      };
            return qry.ToList();
        }

        private IQueryable<HuStoreLog> StoreLogs(DateTime beginTime, DateTime endTime, int[] actTypes)
        {
            DateTime begin = beginTime.Date;
            DateTime end = endTime.Date.AddDays(1);
            return _db.DataRepository.GetQueryable<HuStoreLog>().Where(t => t.HappenTime >= begin && t.HappenTime < end && actTypes.Contains(t.LsActType));
        }
        #endregion
    }
}
