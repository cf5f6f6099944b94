using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.HomeHealth
{
    /// <summary>
    /// 健康顾问首页（HomeHealthIndex）视图模型：即模块 A12 的首页视图模型 FrmHealthIndexViewModel
    /// （今日病人、历史病人、查询病人、当前病人、快捷菜单）
    /// </summary>
    public class HomeHealthViewModel : FrmHealthIndexViewModel
    {
    }
}
