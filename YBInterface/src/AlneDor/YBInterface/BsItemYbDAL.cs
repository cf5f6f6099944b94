/*
 * Reads the insurance item rows for one item and tally group through a stored procedure and
 * returns them as BsItemYb objects. It adds both parameters to the collection inherited from
 * YbCommonDAL, which the base constructor clears, and runs the query on that same instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AlneDor.Model;

namespace AlneDor.YBInterface
{
    public class BsItemYbDAL: YbCommonDAL
    {
        /// <summary>
        /// 根据itemId和TallyGroupId查询BsItemYb列表
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="tallyGroupId"></param>
        /// <returns></returns>
        public List<BsItemYb> BsItemYb_SelectByItemIdAndTallyGroupId(int itemId, int tallyGroupId)
        {
            try
            {
                // An empty result still returns this empty list rather than null.
                var bsItemYbs = new List<BsItemYb>();
                //添加业务参数
                _sqlHelper.AddParameter("@ItemId", itemId);
                _sqlHelper.AddParameter("@TallyGroupId", tallyGroupId);
                //调用SP查询出医保项目列表
                using (IDataReader reader = ExecuteReader("[dbo].[BsItemYb_SelectByItemIdAndTallyGroupId]"))
                {
                    //循环读出的列表并填充数据实体
                    while (reader.Read())
                    {
                        var bsItemYb = new BsItemYb(reader);
                        bsItemYbs.Add(bsItemYb);
                    }
                }
                return bsItemYbs;
            }
            catch (Exception oe)
            {
                throw oe;
            }
        }
    }
}
