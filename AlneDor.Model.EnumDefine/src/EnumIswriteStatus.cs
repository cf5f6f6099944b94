/*
 * Same 1 and 2 as EnumAuthStatus, but 3 is Cancel rather than Back.
 */
namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 审核状态
   /// </summary>
    public enum EnumIswriteStatus
    {

        NotAuth=1,
		Auth=2,
        Cancel=3,
        Delete=4

    }

}
