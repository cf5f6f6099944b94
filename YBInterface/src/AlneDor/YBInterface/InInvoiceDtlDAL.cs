/*
 * Loads the invoice detail rows for one inpatient through a stored procedure and turns each row
 * into an InInvoiceDtlInfo. Unlike the other data classes here, it does not inherit YbCommonDAL.
 * Its constructor clears the parameters of a static helper that all instances share. The query
 * method takes its own helper from the data repository and passes that helper's parameters to the
 * call.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using AlneDor.Config.Service;
using System.Data.Common;
using AlneDor.Framework.Services;
using Model;

namespace AlneDor.YBInterface
{
  public  class InInvoiceDtlDAL
    {
        private static ISqlHelper sqlHelper = DBClientService.DataRepository().SqlHelper;
        /// <summary>
        /// 清除SqlHelper参数集合
        /// </summary>
        public InInvoiceDtlDAL()
        {
            sqlHelper.Parameters.Clear();
        }
        /// <summary>
        /// 根据ID查询发票细目
        /// </summary>
        /// <param name="InPatientInfoID"></param>
        /// <returns></returns>
        public List<InInvoiceDtlInfo> InInvoiceDtl_SelectByHospId(int InPatientInfoID)
        {
            //创建SqlHelper工具
            ISqlHelper sh = AlneDor.Config.Service.DBClientService.DataRepository().SqlHelper;

            // The inpatient ID is sent under the name @HospId, the name the procedure is called
            // with.
            sh.AddParameter("@HospId", InPatientInfoID);

            //定义发票细目列表
            List<InInvoiceDtlInfo> list = new List<InInvoiceDtlInfo>();

            //调用SP查询出当前患者发票细目列表
            using (IDataReader reader = sh.ExecuteReader("[dbo].[InInvoiceDtl_SelectByHospId]", sh.Parameters))
            {
                //循环读出的列表并填充到数据实体然后放置到范型集合中
                while (reader.Read())
                {
                    InInvoiceDtlInfo ManyinfO = new InInvoiceDtlInfo(reader);
                    list.Add(ManyinfO);
                }
            }
            // With no rows the loop never runs and an empty list is returned.
            return list;
        }
    }
}
