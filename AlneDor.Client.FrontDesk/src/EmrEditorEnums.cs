namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 病历文书目录
    /// </summary>
    public enum VispatientCatalogIdEMR
    {
        /// <summary>
        /// 客户服务表（周报）
        /// </summary>
        WEEK_EMR = 4
    }

    /// <summary>
    /// 编辑器工具栏
    /// </summary>
    public enum EFTOOLBARS
    {
        EFTOOLBARS_TOTAL = 4
    }

    /// <summary>
    /// 编辑器工具栏子项
    /// </summary>
    public enum EFTOOLBARSSUB
    {
        EFTOOLBARSSUB_STAND = 0
    }

    /// <summary>
    /// 编辑器文档状态
    /// </summary>
    public enum SetDocumentStatu
    {
        NoAudit = 1,
        Printing = 2
    }

    /// <summary>
    /// 编辑器打印方式
    /// </summary>
    public enum Printtype
    {
        Print = 0
    }

    /// <summary>
    /// 编辑器另存的文件类型
    /// </summary>
    public enum EfileType
    {
        JPGfile = 22,
        PDFfile = 24
    }
}
