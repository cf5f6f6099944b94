using System.Collections.Generic;
using Obmetra.FrameWork7.Services.Context;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 迁移引擎
    /// </summary>
    public interface IMigrationEngine
    {
        /// <summary>
        /// 计划上下文
        /// </summary>
        Context PlanContext { get; }

        /// <summary>
        /// 运行计划
        /// </summary>
        void Run(string planCode);

        /// <summary>
        /// 添加运行参数；locked 的参数计入计划锁
        /// </summary>
        void AddParamter(string name, object value, bool locked = false);

        /// <summary>
        /// 取运行参数
        /// </summary>
        object GetParamter(string name);
    }

    /// <summary>
    /// 策略：在数据源或目标源运行的某个时机执行，设置按编号保存
    /// </summary>
    public interface IPolicy
    {
        /// <summary>
        /// 执行时机
        /// </summary>
        PolicyType PolicyType { get; }

        /// <summary>
        /// 所在上下文
        /// </summary>
        MigrationContext Context { get; set; }

        /// <summary>
        /// 执行
        /// </summary>
        void Run();

        /// <summary>
        /// 保存设置
        /// </summary>
        void SaveSetting(string code);

        /// <summary>
        /// 删除设置
        /// </summary>
        void DelSetting(string code);

        /// <summary>
        /// 读取设置
        /// </summary>
        void LoadSetting(string code);
    }

    /// <summary>
    /// 策略执行器
    /// </summary>
    public interface IPolicyExecution
    {
        /// <summary>
        /// 某一时机的策略
        /// </summary>
        IEnumerable<IPolicy> GetPolicys(PolicyType type);

        /// <summary>
        /// 执行某一时机的策略
        /// </summary>
        void ExcutePolicys(PolicyType type);
    }

    /// <summary>
    /// 数据源
    /// </summary>
    public interface IDataProvider : IPolicyExecution
    {
        /// <summary>
        /// 按编号初始化
        /// </summary>
        IDataProvider Initialize(string code);

        /// <summary>
        /// 取数
        /// </summary>
        object GetData();

        /// <summary>
        /// 数据源参数
        /// </summary>
        ProviderArgs GetProviderArgs();

        /// <summary>
        /// 保存数据源
        /// </summary>
        void SaveProvider(ProviderArgs args);

        /// <summary>
        /// 删除数据源
        /// </summary>
        void DeleteProvider();

        /// <summary>
        /// 数据源的表
        /// </summary>
        IList<TableInfo> GetTables();

        /// <summary>
        /// 数据源上下文
        /// </summary>
        Context ProviderContext { get; }

        /// <summary>
        /// 更新策略
        /// </summary>
        void UpdateProviderPolicy(IList<IPolicy> policies);

        /// <summary>
        /// 更新表字段
        /// </summary>
        void UpdateProviderTableField(ProviderArgs args);
    }

    /// <summary>
    /// 目标源
    /// </summary>
    public interface IDataOperator : IPolicyExecution
    {
        /// <summary>
        /// 按编号初始化
        /// </summary>
        IDataOperator Initialize(string code);

        /// <summary>
        /// 目标源上下文
        /// </summary>
        OperatorContext OperatorContext { get; }

        /// <summary>
        /// 导数
        /// </summary>
        void Excute(object data);

        /// <summary>
        /// 目标源参数
        /// </summary>
        OperatorArgs GetOperatorArgs();

        /// <summary>
        /// 保存目标源
        /// </summary>
        void SaveOperator(OperatorArgs args);

        /// <summary>
        /// 删除目标源
        /// </summary>
        void DeleteOperator();

        /// <summary>
        /// 更新策略
        /// </summary>
        void UpdateOperatorPolicy(IList<IPolicy> policies);

        /// <summary>
        /// 更新主从表关系
        /// </summary>
        void UpdateOperatorRation(Ralation ralation);
    }
}
