/// <summary>
/// Names six request steps with fixed values from 0 to 5.
/// </summary>
public enum ERequestStep
{
    mzghsk = 0,
    mzgh = 1,
    mzghcx = 2,
    mzsfsk = 3,
    mzsf = 4,
    mzsfcx = 5,
}
