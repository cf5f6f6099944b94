namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 护士站医嘱类型
    /// </summary>
    public enum EnumAdviceTypeForCenterRoom
    {
        //今日
        Today=1,
        //以往
        OtherToday=2
        
    }
}
