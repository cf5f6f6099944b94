namespace AlneDor.Toolkit.Telerik.Windows.Controls
{
    /// <summary>
    /// 日历控件
    /// </summary>
    public class RadCalendar : global::Telerik.Windows.Controls.RadCalendar
    {
    }
}
