namespace Obmetra.DataMigration.Core.Provider
{
    /// <summary>
    /// 数据供应商,描述一个SqlServer数据供应商
    /// </summary>
    public class SqlServerProvider : DataBaseProvider
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public SqlServerProvider()
            : base()
        {
            SqlServerProviderHelper providerHelper = new SqlServerProviderHelper();
            providerHelper.TheProvider = this;
            this.ProviderHelper = providerHelper;
        }
    }
}
