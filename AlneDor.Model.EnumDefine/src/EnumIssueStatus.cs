/*
 * All is 3, after Issue and NoIssue, rather than zero.
 */
namespace AlneDor.Model.EnumDefine
{
   /// <summary>
    /// 处方
   /// </summary>
    public enum EnumIssueStatus
    {
        Issue=1,
        NoIssue=2,
        All=3
    }
}
