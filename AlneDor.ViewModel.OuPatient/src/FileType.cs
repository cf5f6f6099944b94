namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 报告文件所在（值即文件状态：0 未下载，1 已下载）
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// 服务器文件，未下载
        /// </summary>
        Server = 0,

        /// <summary>
        /// 本地文件
        /// </summary>
        Local = 1
    }
}
