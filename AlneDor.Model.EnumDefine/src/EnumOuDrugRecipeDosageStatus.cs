/*
 * NotIssue is 1 and Issue is 2, the same as in EnumOuDrugRecipeIssueStatus.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumOuDrugRecipeDosageStatus
    {
        NotIssue=1,
        Issue=2
    }
}
