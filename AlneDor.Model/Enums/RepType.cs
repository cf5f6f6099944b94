namespace AlneDor.Model
{
    /// <summary>
    /// 处方类型
    /// </summary>
    public enum RepType
    {
        慢病处方 = 2,
        体检指引 = 3
    }
}
