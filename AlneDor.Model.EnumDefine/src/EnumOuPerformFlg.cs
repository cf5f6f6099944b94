/*
 * Three outcomes coded 1 to 3, NormalCarryOut being the first.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumOuPerformFlg
    {
        NormalCarryOut=1,
        Cancel=2,
        SelfGiveUp=3
    }

   
}
