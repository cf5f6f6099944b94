using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 用户录入记忆
    /// </summary>
    [Serializable]
    public class UserEnterMemory : BaseModel
    {
        public string AllPYCode { get; set; }
        public string Content { get; set; }
        public string FirstPYCode { get; set; }
        public int OwnerID { get; set; }
        public string Source { get; set; }
        public string WBCode { get; set; }
    }
}
