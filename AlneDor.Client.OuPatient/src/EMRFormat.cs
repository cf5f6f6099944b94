namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 病历编辑器另存的文件类型（FileSaveAs 的 nFileType）
    /// </summary>
    public static class EMRFormat
    {
        /// <summary>
        /// 图片
        /// </summary>
        public const short JPG = 22;

        /// <summary>
        /// PDF文档
        /// </summary>
        public const short PDF = 24;
    }
}
