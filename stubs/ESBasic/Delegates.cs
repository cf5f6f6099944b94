// 代替外部库 ESBasic 的回调委托。
namespace ESBasic
{
    /// <summary>
    /// 无参数回调
    /// </summary>
    public delegate void CbGeneric();

    public delegate void CbGeneric<T>(T obj);

    public delegate void CbGeneric<T1, T2>(T1 obj1, T2 obj2);

    public delegate void CbGeneric<T1, T2, T3>(T1 obj1, T2 obj2, T3 obj3);

    public delegate void CbGeneric<T1, T2, T3, T4>(T1 obj1, T2 obj2, T3 obj3, T4 obj4);

    /// <summary>
    /// 无参数回调
    /// </summary>
    public delegate void CbSimple();
}
