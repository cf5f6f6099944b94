using System;
using System.Collections.Generic;
using AlneDor.Framework.Services;
using AlneDor.IServices.HomeHealth;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.HomeHealth
{
    /// <summary>
    /// 居家健康服务：转诊历史、订单管理
    /// </summary>
    public class HomeHealthService : DBServiceBase, IHomeHealthService
    {
        /// <summary>
        /// 病人的转诊历史（存储过程 UspReferralHistoryInquiry）
        /// </summary>
        /// <param name="currentPatient">当前病人</param>
        /// <returns>转诊记录，新的在前</returns>
        public List<UspReferralHistoryInquiry> GetpReferralHistory(uspHisOuPatientQry currentPatient)
        {
            return QueryEntity<UspReferralHistoryInquiry>(new { PatId = currentPatient.PatId });
        }

        /// <summary>
        /// 全部有效订单（撤销的订单 IsActive 为 false，不再列出）
        /// </summary>
        /// <returns>订单列表</returns>
        public List<OuOrderInfo> GetOrderInfoList()
        {
            return GetList<OuOrderInfo>(t => t.IsActive);
        }

        /// <summary>
        /// 保存订单：ID 为 0 的新增，其余修改；成功时 ErrorCode 为 1，Returns 为订单 ID，出错时为 -1
        /// </summary>
        /// <param name="ouOrderInfo">订单</param>
        /// <returns>保存结果</returns>
        public ReturnValue SaveOrderInfo(OuOrderInfo ouOrderInfo)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                if (ouOrderInfo.ID == 0)
                {
                    ouOrderInfo.ID = Add(ouOrderInfo);
                }
                else
                {
                    Update(ouOrderInfo);
                }
                rv.ErrorCode = 1;
                rv.Returns = ouOrderInfo.ID;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }
    }
}
