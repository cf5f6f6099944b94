/*
 * Four kinds with implicit values 0 to 3, so Default is also the enum's zero default.
 */
using System;

namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// IComparable类型
    /// </summary>
    public enum EnumCompareToType
    {
        Default,
        String,
        Number,
        DateTime
    }
}
