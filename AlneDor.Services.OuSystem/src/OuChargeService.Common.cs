using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊收费服务：各部分共用的存取方法
    /// </summary>
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
        /// <summary>
        /// 当前登录员工所在科室（服务端没有登录信息，为 0）
        /// </summary>
        private int _curLocId;

        /// <summary>
        /// 本服务的数据存取（与本服务同一连接、同一事务）
        /// </summary>
        private DBServiceBase _db
        {
            get { return this; }
        }

        /// <summary>
        /// 本服务的数据存取（与本服务同一连接、同一事务）
        /// </summary>
        private OuChargeService repository
        {
            get { return this; }
        }

        /// <summary>
        /// 取实体的查询
        /// </summary>
        private IQueryable<T> GetQueryable<T>() where T : class
        {
            return DataRepository.GetQueryable<T>();
        }

        /// <summary>
        /// 保存实体：ID 为 0 的新增，否则修改
        /// </summary>
        private void AddModel(object model)
        {
            Save(model);
        }

        /// <summary>
        /// 修改实体
        /// </summary>
        private void UpdateModel(object model)
        {
            Update(model);
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        private void DeleteModel(object model)
        {
            Delete(model);
        }

        /// <summary>
        /// 保存实体：ID 为 0 的新增，否则只修改 fields 所列字段（逗号分隔）
        /// </summary>
        private int Save<T>(T entity, string fields) where T : class
        {
            if (Convert.ToInt32(entity.GetType().GetProperty("ID").GetValue(entity, null)) == 0)
                return Add(entity);
            return Update(entity, fields.Split(','));
        }

        /// <summary>
        /// 保存主表与一条明细：明细的外键 foreignKey 设为主表主键
        /// </summary>
        private int SaveChild<TMain, TChild>(TMain main, TChild child, string foreignKey, bool isTran) where TMain : class where TChild : class
        {
            return base.SaveChild(main, new List<TChild> { child }, foreignKey, isTran);
        }

        /// <summary>
        /// 保存实体，返回 keyName 字段的值
        /// </summary>
        private object SaveChild<T>(T entity, string keyName) where T : class
        {
            Save(entity);
            return entity.GetType().GetProperty(keyName).GetValue(entity, null);
        }

        /// <summary>
        /// 记下将被修改的记录（表、记录 ID、修改人）
        /// </summary>
        private void ModifyRecordInLog(List<ModifyInLogObjectInfo> lstObject, int modifierId)
        {
            foreach (ModifyInLogObjectInfo item in lstObject)
            {
                Add(new ReceiptsDataModifyLog
                {
                    TableId = item.TableDefine,
                    RowId = item.ID,
                    RowValue = modifierId.ToString(),
                    IsActive = true
                });
            }
        }

        /// <summary>
        /// 删除本次重新收费的发票明细
        /// </summary>
        private void deleteInvoDtl(int[] invoDtlIds, int mzRegId)
        {
            List<int> invoIds = GetList<OuInvoice>(t => t.MzRegId == mzRegId).Select(t => t.ID).ToList();
            Delete<OuInvoiceDtl>(t => invoDtlIds.Contains(t.ID) && invoIds.Contains(t.InvoId), false);
        }
    }
}
