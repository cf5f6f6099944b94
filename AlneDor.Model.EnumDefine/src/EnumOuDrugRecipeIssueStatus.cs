/*
 * Issue is 2 here, but it is 1 in EnumInDrugRecipeIssueStatus.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumOuDrugRecipeIssueStatus
    {
        NotIssue=1,
        Issue=2,
        Back=3
    }
}
