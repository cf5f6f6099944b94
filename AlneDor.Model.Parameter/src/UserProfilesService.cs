using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 服务端使用的当前用户信息
    /// </summary>
    [Serializable]
    public class UserProfilesService : BaseModel
    {
        public int UserID { get; set; }
    }
}
