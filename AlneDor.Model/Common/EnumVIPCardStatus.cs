namespace AlneDor.Model
{
    /// <summary>
    /// 会员卡状态
    /// </summary>
    public enum EnumVIPCardStatus
    {

    }
}
