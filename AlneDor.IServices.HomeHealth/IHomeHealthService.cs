using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.IServices.HomeHealth
{
    /// <summary>
    /// 居家健康服务接口
    /// </summary>
    public interface IHomeHealthService
    {
        List<UspReferralHistoryInquiry> GetpReferralHistory(uspHisOuPatientQry currentPatient);
        List<OuOrderInfo> GetOrderInfoList();
        ReturnValue SaveOrderInfo(OuOrderInfo ouOrderInfo);
    }
}
