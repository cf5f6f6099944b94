// 服务端代码引用而此处尚无公开类型的命名空间：各放一个内部类，使 using 指令成立。

namespace AlneDor.Framework.Common.Extensions
{
    /// <summary>
    /// 扩展方法
    /// </summary>
    static class ExtensionsNamespace
    {
    }
}
