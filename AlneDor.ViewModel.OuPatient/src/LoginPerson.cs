namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 登录人（推送接口的调用者信息）
    /// </summary>
    public class LoginPerson
    {
        /// <summary>
        /// 客户端信息头
        /// </summary>
        public ClientHead ClientHead { get; set; } = new ClientHead();

        /// <summary>
        /// 转为指定的登录人类型
        /// </summary>
        public T Convert<T>() where T : LoginPerson
        {
            return (T)this;
        }
    }

    /// <summary>
    /// 客户端信息头
    /// </summary>
    public class ClientHead
    {
        /// <summary>
        /// 机构ID
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string Ouloca { get; set; }
    }
}
