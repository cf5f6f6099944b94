/*
 * Codes 1 to 9 are listed first, but 死亡补发病 takes 0, making it the default value.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 诊断依据
    /// </summary>
    public enum EnumLsIllBase
    {
        临床=1,
        X线CT超声内窥镜=2,
        手术尸检无病理=3,
        生化免疫=4,
        细胞学血片=5,
        病理原发=6,
        病理继发=7,
        尸检有病理=8,
        不详=9,
        死亡补发病=0

    }
}
