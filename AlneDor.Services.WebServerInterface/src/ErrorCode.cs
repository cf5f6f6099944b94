namespace AlneDor.Services.WebServerInterface
{
    /// <summary>
    /// 接口服务的返回码（ReturnValue.ErrorCode）：0 为调用完成，-1 为出错
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// 调用完成
        /// </summary>
        Success = 0,

        /// <summary>
        /// 出错
        /// </summary>
        Error = -1
    }
}
