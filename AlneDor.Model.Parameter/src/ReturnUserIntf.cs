using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 用户接口返回值
    /// </summary>
    [Serializable]
    public class ReturnUserIntf
    {
        public int ErrorCode { get; set; }

        public string ErrorMsg { get; set; }

        public DrameTix.API.Models.UserInfo UserInfo { get; set; }
    }
}
