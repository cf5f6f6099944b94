/*
 * Eight trace codes 1 to 8; codes 4 to 8 each record one Modi change.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumItemTraceType
    {
        Active=1,
        InActive=2,
        AddNew=3,
        ModiSpec=4,
        ModiCompany=5,
        ModiManufacturer=6,
        ModiName=7,
        ModiUnit=8
    }
}
