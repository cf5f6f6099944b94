namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 工作单状态
    /// </summary>
    public enum EnumWorkSheetStatus
    {

    }
}
