using System;

namespace DrameTix.API.Models
{
    /// <summary>
    /// 网站用户（患者）资料
    /// </summary>
    public class UserInfo
    {
        public string UserCode { get; set; }
        public string Name { get; set; }
        public string Sex { get; set; }
        public string Phone { get; set; }
        public DateTimeOffset BirthDate { get; set; }
    }
}
