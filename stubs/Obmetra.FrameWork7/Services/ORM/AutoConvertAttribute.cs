// 代替外部框架 Obmetra.FrameWork7 的自动转换特性：列值与属性类型（枚举、布尔）之间自动转换；linq2db 本就按属性类型转换，此特性只作标记。
using System;

namespace Obmetra.FrameWork7.Services.ORM
{
    /// <summary>
    /// 列值自动转换为属性类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AutoConvertAttribute : Attribute
    {
    }
}
