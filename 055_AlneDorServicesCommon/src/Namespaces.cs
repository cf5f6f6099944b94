// 服务代码引用而此处尚无公开类型的命名空间：放一个内部类，使 using 指令成立。

namespace AlneDor.Services.CommonServices
{
    /// <summary>
    /// 公共服务
    /// </summary>
    static class CommonServicesNamespace
    {
    }
}
