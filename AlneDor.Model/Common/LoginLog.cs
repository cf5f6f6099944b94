using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 登录日志
    /// </summary>
    [Serializable]
    public class LoginLog : BaseModel
    {

    }
}
