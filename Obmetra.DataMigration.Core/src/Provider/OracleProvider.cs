namespace Obmetra.DataMigration.Core.Provider
{
    /// <summary>
    /// 数据供应商,描述一个Oracle数据供应商
    /// </summary>
    public class OracleProvider : DataBaseProvider
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public OracleProvider()
            : base()
        {
            OracleProviderHelper providerHelper = new OracleProviderHelper();
            providerHelper.TheProvider = this;
            this.ProviderHelper = providerHelper;
        }
    }
}
