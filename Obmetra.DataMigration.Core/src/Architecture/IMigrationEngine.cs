namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 迁移引擎接口
    /// </summary>
    public interface IMigrationEngine
    {
        /// <summary>
        /// 运行迁移
        /// </summary>
        string Run(string planCode);

        /// <summary>
        /// 运行环境初始化
        /// </summary>
        void Initial();
    }
}
