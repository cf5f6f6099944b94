// 替代外部控件库 Telerik 的日历控件 Telerik.Windows.Controls.RadCalendar（无包源可取）：即 WPF 的 Calendar。
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// 日历控件
    /// </summary>
    public class RadCalendar : Calendar
    {
    }
}
