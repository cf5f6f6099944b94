/*
 * All is zero, the default; Today is 1 and Tomorrow 2, unlike EnumDateForSearch.
 */
namespace AlneDor.Model.EnumDefine
{
   public enum EnumExecuteTime
   {
       All = 0,
       Today=1,
       Tomorrow=2
   }
}
