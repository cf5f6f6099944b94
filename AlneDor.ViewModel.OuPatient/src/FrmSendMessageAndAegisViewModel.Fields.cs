using System.Collections.Generic;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 短信外呼视图逻辑类：随访类型等集合的存储字段
    /// </summary>
    public partial class FrmSendMessageAndAegisViewModel
    {
        /// <summary>随访状态类型、随访实施情况、随访结果集合</summary>
        private List<KeyValuePair<int, string>> _lstFollowType, _lstFollowStatus, _lstFollowWay;
    }
}
