namespace AlneDor.Model
{
    /// <summary>
    /// 单据状态
    /// </summary>
    public enum EmBillStatus
    {
        /// <summary>
        /// Cancellation
        /// </summary>
        Cancellation = 1,
        /// <summary>
        /// CancellationOf入账
        /// </summary>
        CancellationOfEntry = 2,
        /// <summary>
        /// 检查入
        /// </summary>
        CheckIn = 3,
        /// <summary>
        /// Request
        /// </summary>
        Request = 4,
        /// <summary>
        /// 入库
        /// </summary>
        Storage = 5,
        /// <summary>
        /// Submit入库
        /// </summary>
        SubmitStorage = 6,
        /// <summary>
        /// Used
        /// </summary>
        Used = 7,
        /// <summary>
        /// 书写Off
        /// </summary>
        WriteOff = 8
    }
}
