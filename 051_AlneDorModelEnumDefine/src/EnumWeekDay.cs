namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 星期
    /// </summary>
    public enum EnumWeekDay
    {

    }
}
