namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 迁移策略接口
    /// </summary>
    public interface IPolicy
    {
        /// <summary>
        /// 运行策略
        /// </summary>
        void Run();
    }
}
