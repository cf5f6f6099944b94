// 程序中引用而此处没有公开类型的命名空间：放一个内部类，使 using 指令成立。

namespace Demo
{
    /// <summary>
    /// 示例
    /// </summary>
    static class DemoNamespace
    {
    }
}
