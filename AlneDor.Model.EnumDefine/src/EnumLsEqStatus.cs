/*
 * Four status codes 1 to 4, ending with 报废 at 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 设备状态
    /// </summary>
    public enum EnumLsEqStatus
    {
        完好=1,
        基本完好=2,
        故障=3,
        报废=4
    }
}
