namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 单据号生成服务
    /// </summary>
    public interface ICodeService
    {
        void RefreshConfig();

        long Next(string configCode);

        long Next(string configCode, string cust);

        long Next(string configCode, string cust, string machineId);

        string NextCode(string configCode);

        string NextCode(string configCode, string cust);

        string NextCode(string configCode, string cust, string machineId);
    }
}
