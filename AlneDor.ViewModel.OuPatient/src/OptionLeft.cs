namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 症状选项
    /// </summary>
    public class OptionLeft
    {
    }
}
