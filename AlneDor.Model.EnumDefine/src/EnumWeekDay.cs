namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 星期
    /// </summary>
    public enum EnumWeekDay
    {
        星期一 = 1,
        星期二 = 2,
        星期三 = 3,
        星期四 = 4,
        星期五 = 5,
        星期六 = 6,
        星期日 = 7
    }
}
