/*
 * Creates, updates, deletes and lists insurance sequence records for a patient through stored
 * procedures. A shared private step adds the common fields, so insert and update send the same
 * parameter set, and update adds the ID in front. Every method works on the parameter collection
 * inherited from YbCommonDAL and then calls its execute wrappers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace AlneDor.YBInterface
{
    public class YbPatSeqInfoDAL : YbCommonDAL
    {
        /// <summary>
        /// Adds the eleven non-ID fields. Callers must check the entity for null first, because a
        /// null here would throw on the first property access.
        /// </summary>
        private void AddParameters(YbPatSeqInfo ybPatSeqInfo)
        {
            _sqlHelper.AddParameter("@MzRegId", ybPatSeqInfo.MzRegId);
            _sqlHelper.AddParameter("@HospId", ybPatSeqInfo.HospId);
            _sqlHelper.AddParameter("@YbSeq", ybPatSeqInfo.YbSeq);
            _sqlHelper.AddParameter("@F1", ybPatSeqInfo.F1);
            _sqlHelper.AddParameter("@F2", ybPatSeqInfo.F2);
            _sqlHelper.AddParameter("@F3", ybPatSeqInfo.F3);
            _sqlHelper.AddParameter("@F4", ybPatSeqInfo.F4);
            _sqlHelper.AddParameter("@F5", ybPatSeqInfo.F5);
            _sqlHelper.AddParameter("@F6", ybPatSeqInfo.F6);
            _sqlHelper.AddParameter("@F7", ybPatSeqInfo.F7);
            _sqlHelper.AddParameter("@F8", ybPatSeqInfo.F8);
        }
        public int Create(YbPatSeqInfo ybPatSeqInfo)
        {
            try
            {
                // A null entity returns -1 without adding parameters or running the insert.
                if (ybPatSeqInfo == null)
                    return -1;

                AddParameters(ybPatSeqInfo);

                return ExecuteNonQuery("[dbo].[YbPatSeq_Insert]");
            }
            catch (Exception oe)
            {
                throw oe;
            }
        }

        /// <summary>
        /// 更新YbPatSeqInfo实体数据
        /// </summary>
        /// <param name="ybPatSeqInfo"></param>
        /// <returns></returns>
        public int Modify(YbPatSeqInfo ybPatSeqInfo)
        {
            try
            {
                if (ybPatSeqInfo == null)
                    return -1;

                //添加参数
                _sqlHelper.AddParameter("@ID", ybPatSeqInfo.ID);
                AddParameters(ybPatSeqInfo);

                return ExecuteNonQuery("[dbo].[YbPatSeq_Update]");
            }
            catch (Exception oe)
            {
                throw oe;
            }
        }
         #region 删除
        /// <summary>
        /// 根据ID删除YbPatSeq记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int Remove(int id)
        {
            try
            {
                // An ID of 0 returns -1 without reaching the database. Any other value, negative
                // ones included, is sent to the delete procedure.
                if (id == 0)
                    return -1;
                //添加参数
                _sqlHelper.AddParameter("@ID", id);
                return ExecuteNonQuery("[dbo].[YbPatSeq_Delete]");
            }
            catch (Exception oe)
            {
                throw oe;
            }
        }
        #endregion
        /// <summary>
        /// 根据住院ID查询YbPatSeqInfo列表
        /// </summary>
        /// <param name="hospid"></param>
        /// <returns></returns>
        public List<YbPatSeqInfo> YbPatSeq_SelectByHospId(int hospid)
        {
            try
            {
                _sqlHelper.AddParameter("HospId", hospid);
                List<YbPatSeqInfo> list = new List<YbPatSeqInfo>();
                // Each row read becomes one YbPatSeqInfo. The using block closes the reader, and
                // no rows give an empty list.
                using (IDataReader reader = ExecuteReader("[dbo].[YbPatSeq_SelectByHospId]"))
                {
                    while (reader.Read())
                    {
                        var ybpatseqinfo = new YbPatSeqInfo(reader);
                        list.Add(ybpatseqinfo);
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
