/*
 * Three codes; Cancel carries no initializer, so it takes the next value, 3.
 */
namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 停医嘱类型
   /// </summary>
    public enum EnumCancelType
    {
        Pay=1,
        Refund=2,
        Cancel
    }
}
