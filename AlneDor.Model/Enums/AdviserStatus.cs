namespace AlneDor.Model
{
    /// <summary>
    /// 顾问就诊状态（1已预约 2已到诊 3已就诊 4已收费 5已发药 6治疗结束）
    /// </summary>
    public enum AdviserStatus
    {
        /// <summary>
        /// 已预约
        /// </summary>
        Prebooking = 1,
        /// <summary>
        /// 已到诊
        /// </summary>
        Registerd = 2,
        /// <summary>
        /// 已就诊
        /// </summary>
        AdviserStatus3 = 3
    }
}
