/*
 * Sixteen product codes numbered 1 to 16 without gaps; Rh红细胞悬液 is 12 and 解冻去甘油红细胞 ends the list at
 * 16.
 */
namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 血液类型
   /// </summary>
    public enum EnumLsBloodType
    {
        普通血浆=1,
        手工分悬液红细胞=2,
        手工分浓缩血小板=3,
        新鲜冰冻血浆=4,
        全血=5,
        冷沉淀=6,
        冷冻血小板=7,
        冰冻血小板=8,
        机采血小板=9,
        洗涤红细胞=10,
        手工分白细胞=11,
        Rh红细胞悬液=12,
        汇集去白细胞血小板=13,
        新鲜病毒灭活血浆=14,
        普通病毒灭活血浆=15,
        解冻去甘油红细胞=16
    }
}
