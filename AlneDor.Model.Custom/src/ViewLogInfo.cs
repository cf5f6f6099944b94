using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 操作日志信息
    /// </summary>
    [Serializable]
    public class ViewLogInfo
    {
        public int EmpID { get; set; }

        public string ClientIP { get; set; }
    }
}
