/*
 * Three levels from 重要 at 1 down to 可选 at 3.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsImportantLevel
    {
        重要=1,
        次要=2,
        可选=3
    }
}
