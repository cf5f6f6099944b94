namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 可清理资源的对象
    /// </summary>
    public interface ICleanup
    {
        /// <summary>
        /// 清理资源
        /// </summary>
        void Cleanup();
    }
}
