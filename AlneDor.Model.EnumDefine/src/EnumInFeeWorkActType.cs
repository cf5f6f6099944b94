/*
 * Six act codes from 1 to 6, ending with ChangeLocation; zero matches none.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInFeeWorkActType
    {
        AdviceExec=1,
        FixTimeRun=2,
        FunctionLocation=3,
        OPSLocation=4,
        OutHospital=5,
        ChangeLocation=6
    }
}
