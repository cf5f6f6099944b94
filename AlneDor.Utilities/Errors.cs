namespace AlneDor.Utilities
{
    /// <summary>
    /// 服务返回码（ReturnValue.ErrorCode）的提示文字
    /// </summary>
    public static class Errors
    {
        /// <summary>
        /// 1 为成功，0 为失败，-1 为出错，其它为未知返回码
        /// </summary>
        public static string GetErrorMessage(int errorCode)
        {
            switch (errorCode)
            {
                case 1:
                    return "保存成功！";
                case 0:
                    return "保存失败！";
                case -1:
                    return "操作出错，请重试！";
                default:
                    return "未知的返回码：" + errorCode;
            }
        }
    }
}
