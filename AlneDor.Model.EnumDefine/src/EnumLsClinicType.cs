/*
 * Seven clinical types coded 1 to 7, with 肝硬化 last at 7.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 实验室结果确诊病例分类
    /// </summary>
    public enum EnumLsClinicType
    {
        急黄肝 = 1,
        急无黄肝 = 2,
        慢迁肝 = 3,
        慢活肝 = 4,
        重肝 = 5,
        瘀胆肝 = 6,
        肝硬化 = 7,
    }

}
