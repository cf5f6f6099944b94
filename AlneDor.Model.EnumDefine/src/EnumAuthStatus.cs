/*
 * Three states coded 1 to 3; EnumIswriteStatus reuses 1 and 2 for the same names.
 */
namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 审核状态
   /// </summary>
    public enum EnumAuthStatus
    {

        NotAuth=1,
		Auth=2,
        Back=3

    }

}
