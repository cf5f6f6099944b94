/*
 * Eight symptom codes from 1 to 8, three of them rash types.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsClincSymptom
    {
        局部淋巴结损害=1,
        皮疹硬下疳=2,
        皮疹扁平湿疣=3,
        其它皮疹=4,
        粘膜症状=5,
        神经症状=6,
        心血管症状=7,
        骨骼症状=8
    }
}
