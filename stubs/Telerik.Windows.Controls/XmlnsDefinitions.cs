// 替代外部控件库 Telerik 的 Telerik.Windows.Controls 程序集（无包源可取）：XAML 命名空间映射。
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
