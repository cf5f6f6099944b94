/*
 * Updates an outpatient diagnosis and lists all diagnoses for one outpatient registration, both
 * through stored procedures. Both methods add parameters to the helper inherited from YbCommonDAL.
 * They then call its ExecuteNonQuery or ExecuteReader wrappers, which pass along whatever is in
 * that collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace AlneDor.YBInterface
{
    public class OuClincDiagDAL : YbCommonDAL
    {
         /// <summary>
        /// 更新门诊诊断
        /// </summary>
        /// <param name="ouClincDiagInfo"></param>
        /// <returns></returns>
        public int Modify(OuClincDiagInfo ouClincDiagInfo)
        {
            try
            {
                // A null entity returns -1 before any parameter is added, so nothing is sent to
                // the database.
                if (ouClincDiagInfo == null)
                    return -1;

                //添加参数
                _sqlHelper.AddParameter("@ID", ouClincDiagInfo.ID);
                _sqlHelper.AddParameter("@MzRegId", ouClincDiagInfo.MzRegId);
                _sqlHelper.AddParameter("@ListNum", ouClincDiagInfo.ListNum);
                _sqlHelper.AddParameter("@IcdId", ouClincDiagInfo.IcdId);
                _sqlHelper.AddParameter("@IllDesc", ouClincDiagInfo.IllDesc);
                _sqlHelper.AddParameter("@LsDiagType", ouClincDiagInfo.LsDiagType);
                _sqlHelper.AddParameter("@SequenceNum", ouClincDiagInfo.SequenceNum);
                _sqlHelper.AddParameter("@IcdCodeZy", ouClincDiagInfo.IcdCodeZy);
                _sqlHelper.AddParameter("@IllDescZy", ouClincDiagInfo.IllDescZy);
                _sqlHelper.AddParameter("@OperTime", ouClincDiagInfo.OperTime);
                _sqlHelper.AddParameter("@IsDocInput", ouClincDiagInfo.IsDocInput);
                

                // Returns the count reported by the helper's ExecuteNonQuery.
                return ExecuteNonQuery("[dbo].[ouClincDiag_Update]");
            }
            catch (Exception oe)
            {
                throw oe;
            }

        }
        /// <summary>
        /// 根据患者门诊号查询所有诊断列表
        /// </summary>
        /// <param name="mzRegId"></param>
        /// <returns></returns>
         public List<OuClincDiagInfo> OuClincDiag_SelectByMzRegId(int mzRegId)
        {
            try
            {
                _sqlHelper.AddParameter("@MzRegId", mzRegId);
                List<OuClincDiagInfo> list = new List<OuClincDiagInfo>();
                // The using block disposes the reader even if building an entity throws. Each row
                // becomes one OuClincDiagInfo in read order, and no rows give an empty list.
                using (IDataReader reader = ExecuteReader("[dbo].[OuClincDiag_SelectByMzRegId]"))
                {
                    while (reader.Read())
                    {
                        var ouclincdiaginfo = new OuClincDiagInfo(reader);
                        list.Add(ouclincdiaginfo);
                    }
                }
                return list;
            }
            catch (Exception oe)
            {
                throw oe;
            }
        }       
    }
}
