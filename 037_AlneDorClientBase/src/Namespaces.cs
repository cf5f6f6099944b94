// 程序中引用而此处没有公开类型的命名空间：各放一个内部类，使 using 指令成立。

namespace AlneDor.Client.Base.Automatic
{
    /// <summary>
    /// 自动处理
    /// </summary>
    static class AutomaticNamespace
    {
    }
}

namespace AlneDor.Client.Base.Auxiliary
{
    /// <summary>
    /// 辅助
    /// </summary>
    static class AuxiliaryNamespace
    {
    }
}

namespace AlneDor.Client.Base.BaseControl.Domain
{
    /// <summary>
    /// 基础控件领域对象
    /// </summary>
    static class DomainNamespace
    {
    }
}

namespace AlneDor.Client.Base.BaseForm.Components.PriraTiaDictComponents
{
    /// <summary>
    /// 字典组件
    /// </summary>
    static class PriraTiaDictComponentsNamespace
    {
    }
}

namespace AlneDor.Client.Base.BaseForm.ToolBarCommand.QueryViewCommand
{
    /// <summary>
    /// 查询工具栏命令
    /// </summary>
    static class QueryViewCommandNamespace
    {
    }
}

namespace AlneDor.Client.Base.BaseService
{
    /// <summary>
    /// 基础服务
    /// </summary>
    static class BaseServiceNamespace
    {
    }
}

namespace AlneDor.Client.Base.BaseWin
{
    /// <summary>
    /// 基础窗体
    /// </summary>
    static class BaseWinNamespace
    {
    }
}

namespace AlneDor.Client.Base.BaseWindow
{
    /// <summary>
    /// 基础窗口
    /// </summary>
    static class BaseWindowNamespace
    {
    }
}

namespace AlneDor.Client.Base.CacheData
{
    /// <summary>
    /// 缓存数据
    /// </summary>
    static class CacheDataNamespace
    {
    }
}

namespace AlneDor.Client.Base.ClientBusiness
{
    /// <summary>
    /// 客户端业务
    /// </summary>
    static class ClientBusinessNamespace
    {
    }
}

namespace AlneDor.Client.Base.ClientHelper
{
    /// <summary>
    /// 客户端帮助类
    /// </summary>
    static class ClientHelperNamespace
    {
    }
}

namespace AlneDor.Client.Base.ClientHelper.Win32
{
    /// <summary>
    /// 系统接口
    /// </summary>
    static class Win32Namespace
    {
    }
}

namespace AlneDor.Client.Base.ComConvert
{
    /// <summary>
    /// 通用转换
    /// </summary>
    static class ComConvertNamespace
    {
    }
}

namespace AlneDor.Client.Base.Commond
{
    /// <summary>
    /// 公共命令
    /// </summary>
    static class CommondNamespace
    {
    }
}

namespace AlneDor.Client.Base.Commond.CommonCls
{
    /// <summary>
    /// 公共命令类
    /// </summary>
    static class CommonClsNamespace
    {
    }
}

namespace AlneDor.Client.Base.Constant
{
    /// <summary>
    /// 常量
    /// </summary>
    static class ConstantNamespace
    {
    }
}

namespace AlneDor.Client.Base.Constants
{
    /// <summary>
    /// 常量
    /// </summary>
    static class ConstantsNamespace
    {
    }
}

namespace AlneDor.Client.Base.Control
{
    /// <summary>
    /// 控件
    /// </summary>
    static class ControlNamespace
    {
    }
}

namespace AlneDor.Client.Base.ControlBase
{
    /// <summary>
    /// 控件基类
    /// </summary>
    static class ControlBaseNamespace
    {
    }
}

namespace AlneDor.Client.Base.Controls
{
    /// <summary>
    /// 控件
    /// </summary>
    static class ControlsNamespace
    {
    }
}

namespace AlneDor.Client.Base.Converter
{
    /// <summary>
    /// 转换器
    /// </summary>
    static class ConverterNamespace
    {
    }
}

namespace AlneDor.Client.Base.DataItemHelper
{
    /// <summary>
    /// 数据项帮助类
    /// </summary>
    static class DataItemHelperNamespace
    {
    }
}

namespace AlneDor.Client.Base.DataItemHelper.DiagnosticData
{
    /// <summary>
    /// 诊断数据
    /// </summary>
    static class DiagnosticDataNamespace
    {
    }
}

namespace AlneDor.Client.Base.DialogEx
{
    /// <summary>
    /// 扩展对话框
    /// </summary>
    static class DialogExNamespace
    {
    }
}

namespace AlneDor.Client.Base.Enums
{
    /// <summary>
    /// 枚举
    /// </summary>
    static class EnumsNamespace
    {
    }
}

namespace AlneDor.Client.Base.ExceptionHandling
{
    /// <summary>
    /// 异常处理
    /// </summary>
    static class ExceptionHandlingNamespace
    {
    }
}

namespace AlneDor.Client.Base.ExtensionTools
{
    /// <summary>
    /// 扩展工具
    /// </summary>
    static class ExtensionToolsNamespace
    {
    }
}

namespace AlneDor.Client.Base.Extra
{
    /// <summary>
    /// 附加功能
    /// </summary>
    static class ExtraNamespace
    {
    }
}

namespace AlneDor.Client.Base.Finalization
{
    /// <summary>
    /// 资源释放
    /// </summary>
    static class FinalizationNamespace
    {
    }
}

namespace AlneDor.Client.Base.FocusControler
{
    /// <summary>
    /// 焦点控制
    /// </summary>
    static class FocusControlerNamespace
    {
    }
}

namespace AlneDor.Client.Base.FrontDesk
{
    /// <summary>
    /// 前台
    /// </summary>
    static class FrontDeskNamespace
    {
    }
}

namespace AlneDor.Client.Base.Helper
{
    /// <summary>
    /// 帮助类
    /// </summary>
    static class HelperNamespace
    {
    }
}

namespace AlneDor.Client.Base.ItemCha
{
    /// <summary>
    /// 项目（茶）
    /// </summary>
    static class ItemChaNamespace
    {
    }
}

namespace AlneDor.Client.Base.ItemXueW
{
    /// <summary>
    /// 项目（穴位）
    /// </summary>
    static class ItemXueWNamespace
    {
    }
}

namespace AlneDor.Client.Base.ItemsCategory
{
    /// <summary>
    /// 项目类别
    /// </summary>
    static class ItemsCategoryNamespace
    {
    }
}

namespace AlneDor.Client.Base.Models
{
    /// <summary>
    /// 模型
    /// </summary>
    static class ModelsNamespace
    {
    }
}

namespace AlneDor.Client.Base.NetPrinter
{
    /// <summary>
    /// 网络打印
    /// </summary>
    static class NetPrinterNamespace
    {
    }
}

namespace AlneDor.Client.Base.OuSystem
{
    /// <summary>
    /// 门诊
    /// </summary>
    static class OuSystemNamespace
    {
    }
}

namespace AlneDor.Client.Base.Print
{
    /// <summary>
    /// 打印
    /// </summary>
    static class PrintNamespace
    {
    }
}

namespace AlneDor.Client.Base.PrintTemplate
{
    /// <summary>
    /// 打印模板
    /// </summary>
    static class PrintTemplateNamespace
    {
    }
}

namespace AlneDor.Client.Base.Printer
{
    /// <summary>
    /// 打印机
    /// </summary>
    static class PrinterNamespace
    {
    }
}

namespace AlneDor.Client.Base.Printer.Rdlc
{
    /// <summary>
    /// 报表打印
    /// </summary>
    static class RdlcNamespace
    {
    }
}

namespace AlneDor.Client.Base.Reports
{
    /// <summary>
    /// 报表
    /// </summary>
    static class ReportsNamespace
    {
    }
}

namespace AlneDor.Client.Base.SelectItemTool
{
    /// <summary>
    /// 项目选择工具
    /// </summary>
    static class SelectItemToolNamespace
    {
    }
}

namespace AlneDor.Client.Base.UI
{
    /// <summary>
    /// 界面
    /// </summary>
    static class UINamespace
    {
    }
}

namespace AlneDor.Client.Base.UserControls
{
    /// <summary>
    /// 用户控件
    /// </summary>
    static class UserControlsNamespace
    {
    }
}

namespace AlneDor.Client.Base.Util
{
    /// <summary>
    /// 工具
    /// </summary>
    static class UtilNamespace
    {
    }
}

namespace AlneDor.Client.Base.Utilities
{
    /// <summary>
    /// 工具
    /// </summary>
    static class UtilitiesNamespace
    {
    }
}

namespace AlneDor.Client.Base.View
{
    /// <summary>
    /// 视图
    /// </summary>
    static class ViewNamespace
    {
    }
}

namespace AlneDor.Client.Base.ViewModel
{
    /// <summary>
    /// 视图模型
    /// </summary>
    static class ViewModelNamespace
    {
    }
}

namespace AlneDor.Client.Base.WebChromiumLib
{
    /// <summary>
    /// 网页浏览
    /// </summary>
    static class WebChromiumLibNamespace
    {
    }
}

namespace AlneDor.Client.Base.WindowService
{
    /// <summary>
    /// 窗口服务
    /// </summary>
    static class WindowServiceNamespace
    {
    }
}

namespace AlneDor.Client.Base.Windows
{
    /// <summary>
    /// 窗口
    /// </summary>
    static class WindowsNamespace
    {
    }
}

namespace AlneDor.Client.CommonModel
{
    /// <summary>
    /// 客户端公用模型
    /// </summary>
    static class CommonModelNamespace
    {
    }
}

namespace AlneDor.Client.Base.BaseControl.EntGrid
{
    /// <summary>
    /// 表格控件
    /// </summary>
    static class EntGridNamespace
    {
    }
}

namespace AlneDor.Client.CommonModel.CommonBase
{
    /// <summary>
    /// 公用基础类
    /// </summary>
    static class CommonBaseNamespace
    {
    }
}

namespace AlneDor.Client.CommonModel.CommonBase.TreeViewItems
{
    /// <summary>
    /// 树节点
    /// </summary>
    static class TreeViewItemsNamespace
    {
    }
}

namespace AlneDor.Client.CommonModel.ControlCommon
{
    /// <summary>
    /// 控件公用类
    /// </summary>
    static class ControlCommonNamespace
    {
    }
}

namespace AlneDor.Client.CommonModel.PersistProcess
{
    /// <summary>
    /// 保存处理
    /// </summary>
    static class PersistProcessNamespace
    {
    }
}

namespace AlneDor.Client.CommonModel.Util
{
    /// <summary>
    /// 工具
    /// </summary>
    static class UtilNamespace
    {
    }
}

namespace AlneDor.Client.CommonModel.Util.BaseClient
{
    /// <summary>
    /// 客户端基础工具
    /// </summary>
    static class BaseClientNamespace
    {
    }
}
