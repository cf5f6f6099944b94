/*
 * Issue is 1 here, whereas EnumOuDrugRecipeIssueStatus puts Issue at 2.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInDrugRecipeIssueStatus
    {
        Issue=1,
        NoIssue=2,
        IssueSome=3
    }
}
