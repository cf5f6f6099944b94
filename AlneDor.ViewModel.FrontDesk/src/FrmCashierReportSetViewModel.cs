/*
 * Drives a settings screen for choosing the cashier receipt template and tuning its page layout,
 * with live preview and test printing from fixed in-code invoice rows. After construction, Init
 * runs either when an event-aggregator message supplies the template type or after a one-second
 * fallback. Init loads printers, the saved template name from the current location record, and the
 * active template list, then builds the tree and preview data. Double-clicking a template loads
 * its page settings from ReportSettings.xml, creating default entries when missing, and shows the
 * preview. Saving writes the template name back to the location record and, when allowed, the page
 * settings back to the XML file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Custom.UspModel.Ou;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Toolkit;
using AlneDor.Utilities;
using Microsoft.Reporting.WinForms;
using System.Windows.Media;
using System.Drawing.Printing;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using System.Windows;

using System.Threading.Tasks;
using System.Threading;
using System.Windows.Media.Imaging;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    ///修该报表设置ViewModel
    /// </summary>
    public class FrmCashierReportSetViewModel : ViewModelBase
    {
        #region 字段

        /// <summary>
        /// Milliseconds the constructor's background task waits for the subscription message before
        /// falling back to the default initialisation.
        /// </summary>
        private const int SLEEPTIME = 1000;
        /// <summary>
        /// ParentId given to the root tree node; double-click handling matches it and ignores
        /// clicks on the root.
        /// </summary>
        private const string GO = "G0";
        /// <summary>
        /// These four strings must equal the command parameter passed to
        /// BtnLayoutAdjustmentClickCommand; any other parameter falls to the default case and does
        /// nothing.
        /// </summary>
        private const string UPMOVE = "Up";
        private const string DOWNMOVE = "Down";
        private const string LEFTMOVE = "Left";
        private const string RIGHTMOVE = "Right";
        private const string STRINGEMPTY = "";
        /// <summary>
        /// Set only by ReportChanged, after it checks whether a CashierNewEMP child .rdlc file
        /// exists for the chosen template; stays false in the "" mode, where ReportChanged is not
        /// run from Init.
        /// </summary>
        private bool _hasSubReport = false;
        /// <summary>
        /// Detail rows for the child report; ReportChanged wraps this list in the child data
        /// source, and InitReportData refills it in place, so that data source sees the refilled
        /// rows.
        /// </summary>
        private List<uspOuInvoiceDtlQry> _uspOuInvoiceDtlList = new List<uspOuInvoiceDtlQry>();
        /// <summary>
        /// Two-column rows for the main report, filled by InitMainReportData; every template except
        /// CashierNewAll120x93 and CashierNew186x102 previews and prints from this list.
        /// </summary>
        private List<uspOuInvoiceInvItemGoupSumQryTwoPoints> _ouInvoiceDtTwoPointsList = new List<uspOuInvoiceInvItemGoupSumQryTwoPoints>();
        /// <summary>
        /// Rows built by LoadPrintDataInfo, one per pair of active BsInvMzItem records; only
        /// CashierNewAll120x93 uses them.
        /// </summary>
        private List<uspOuInvoiceInvItemGoupSumQryTwoPoints> _allPrintTwoPointsList = new List<uspOuInvoiceInvItemGoupSumQryTwoPoints>();//全打印数据源
        /// <summary>
        /// Location record for the logged-in location; its CashierReport column holds the saved
        /// template name, and a null here blocks saving and the unsaved-changes prompt.
        /// </summary>
        private BsLocation _bsLocation;
        private string _reportFileName;
        /// <summary>
        /// Last saved template name, kept apart from ReportFileName so the tree can mark the saved
        /// one (IsUsing) separately from the selected one, and so a failed update can roll the
        /// record back.
        /// </summary>
        private string _chargeReportName;
        /// <summary>
        /// Path of the child .rdlc probed by ReportChanged.
        /// </summary>
        private string _reportTemplatePath;
        /// <summary>
        /// Shared report parameters rebuilt by InitReportData; callers that need extra parameters
        /// deep-clone it first so these stay unchanged.
        /// </summary>
        private List<ReportParameter> _parameterList = new List<ReportParameter>();
        //扩展参数集合
        private List<ReportParameter> _reportParameterList = new List<ReportParameter>();
        /// <summary>
        /// Built once, on first use, by AddParameterToList for CashierNew130x100 and reused
        /// afterwards, so its time values stay from that first build.
        /// </summary>
        private List<ReportParameter> _reportExtendParameterList;
        //子报表数据集合
        public Action<ReportDataSource, List<ReportParameter>, List<ReportDataSource>> ShowReportViewer;
        /// <summary>
        /// Child report data sources; ReportChanged clears and refills it only when the child file
        /// exists, otherwise the earlier contents stay.
        /// </summary>
        private List<ReportDataSource> _childReportDataSourceList = new List<ReportDataSource>();
        /// <summary>
        /// Main data source last built for preview or print; it is replaced on each ShowReport.
        /// </summary>
        private ReportDataSource _reportDataSource;
        /// <summary>
        /// Active BsInvMzItem records ordered by OrderBy; LoadPrintDataInfo pairs them into rows
        /// and SetAllPrintInfo reads the first one.
        /// </summary>
        private List<BsInvMzItem> _bsInvMzItemList = new List<BsInvMzItem>();

        private BitmapImage _photoQRcode;
        private bool _isPrintQRcode = false;
        private List<BsReportTemplate> _reportFileList = new List<BsReportTemplate>();
        /// <summary>
        /// Tree bound to the view, rebuilt by BinderTreeView after init, double-click and save so
        /// the IsUsing and IsSelected flags follow the latest names.
        /// </summary>
        private List<TreeViewNode> _treeItemsList;
        /// <summary>
        /// True only after Device was read from, or newly written to, ReportSettings.xml; save
        /// writes the settings file back only while it is true.
        /// </summary>
        private bool _isCanChangeReportSet = false;
        private List<string> _printerList = new List<string>();
        private DeviceInfo _device = new DeviceInfo();
        /// <summary>
        /// Full path of ReportSettings.xml under AppSettings.ConfigFilesPath, set by GetDeviceInfo
        /// and reused by the XML writers, so those must run after it.
        /// </summary>
        private string _templateFilePath;
        /// <summary>
        /// Null until a subscription message or the fallback timer sets it; "" and "收据" are the two
        /// values the switches handle.
        /// </summary>
        private string _printTemplateType;
        /// <summary>
        /// Becomes 1 only when a template is double-clicked; print test and refresh preview do
        /// nothing until then.
        /// </summary>
        private int _printTemplateStateNo;

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmCashierReportSetViewModel()
        {
            // Subscribe before starting the timer so a message arriving early sets
            // _printTemplateType and the fallback then sees it is no longer null.
            InitSubscribe();

            // Wait one second for the subscription message to choose the template type. If nothing
            // has set the type by then, initialise in the default "" mode. The wait runs on a
            // thread-pool thread; the check and Init are run on the UI thread.
            Task task = new Task(() =>
            {
                // Runs on a thread-pool thread, so the one-second wait does not block the UI.
                Thread.Sleep(SLEEPTIME);
                // Invoke runs the check and Init on the UI thread and blocks this worker until
                // they finish, so the null check and the subscription handler cannot run at the
                // same time.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Null means no message arrived within the second; if one arrives later, its
                    // handler runs Init again with the received type.
                    if (_printTemplateType == null)
                    {
                        _printTemplateType = string.Empty;
                        Init();
                    }
                }));
            });
            // The task is created unstarted, so it only runs from this call.
            task.Start();
        }
        #endregion

        #region 属性
        public BitmapImage PhotoQRcode
        {
            get { return _photoQRcode; }
            set { SetProperty(ref _photoQRcode, value); }
        }

        /// <summary>
        /// Passed as the PhotoQRcode report parameter for the CashierNew241x120 and
        /// CashierNew241x139 templates.
        /// </summary>
        public string ImgString { get; set; }

        /// <summary>
        /// Its string form becomes the IsPut parameter for those two templates.
        /// </summary>
        public bool IsPrintQRcode
        {
            get { return _isPrintQRcode; }
            set { SetProperty(ref _isPrintQRcode, value); }
        }

        public List<TreeViewNode> TreeItemsList
        {
            get { return _treeItemsList; }
            set
            {
                SetProperty(ref _treeItemsList, value);
            }
        }
        public List<BsReportTemplate> ReportFileList
        {
            get { return _reportFileList; }
            set
            {
                SetProperty(ref _reportFileList, value);
            }
        }

        /// <summary>
        /// Reflects whether the current Device came from ReportSettings.xml; GetDeviceInfo and
        /// SetReportFile set it.
        /// </summary>
        public bool IsCanChangeReportSet
        {
            get { return _isCanChangeReportSet; }
            set
            {
                SetProperty(ref _isCanChangeReportSet, value);
            }
        }

        public List<string> PrinterList
        {
            get { return _printerList; }
            set
            {
                SetProperty(ref _printerList, value);
            }
        }

        /// <summary>
        /// Current page settings for the selected template; margin moves replace it with a deep
        /// copy so the setter receives a new reference each time.
        /// </summary>
        public DeviceInfo Device
        {
            get
            {
                return _device;
            }

            set
            {
                SetProperty(ref _device, value);
            }
        }

        public string ReportFileName
        {
            get { return _reportFileName; }
            set { SetProperty(ref _reportFileName, value); }
        }

        /// <summary>
        /// 保存并返回视图
        /// </summary>
        public ICommand BtnSaveReportSetClickCommand { get; private set; }

        /// <summary>
        /// 报表调整
        /// </summary>
        public ICommand BtnLayoutAdjustmentClickCommand { get; private set; }

        /// <summary>
        /// 打印测试按钮事件
        /// </summary>
        public ICommand BtnPrintTestClickCommand { get; private set; }

        /// <summary>
        /// 恢复默认设置
        /// </summary>
        public ICommand BtnReductionClickCommand { get; private set; }

        /// <summary>
        /// 打印模板树控件鼠标双击事件
        /// </summary>
        public ICommand TvwPrintMouseDoubleClickCommand { get; private set; }

        #endregion

        #region 方法

        //订阅方法
        private void InitSubscribe()
        {
            //由于挂号打印模板和住院收费公共一个视图，在这边通过字符串参数为VIEW选择对应的内容。
            base.EventAggregatorInstance.Subscribe<string>(this, "FrmCashierReportSetViewModel", delegate(string receipt)
            {
                // The handler may be called from a non-UI thread, so the field update and Init are
                // marshalled to the dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Setting this before Init matters: Init, BinderTreeView and the fallback
                    // timer all branch on it.
                    _printTemplateType = receipt;

                    Init();
                }));
            });
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Printers, the saved name and the template list are loaded first because the switch
            // below and BinderTreeView depend on ReportFileName and ReportFileList.
            GetSystemPrinter();
            GetReportFileName();
            GetLstReportFile();

            ////由于挂号打印模板和住院收费公共一个视图，在这边通过字符串参数为VIEW选择对应的内容。
            switch (_printTemplateType)
            {
                // In the "" mode only the data is prepared; no template settings are loaded and no
                // preview is shown.
                case "":
                    InitReportData();//初始化数据

                    break;
                // For a receipt the saved template is previewed at once: child report check, page
                // settings, then display. _printTemplateStateNo stays 0, so print test and refresh
                // still wait for a double-click.
                case "收据":

                    InitReportData();//初始化数据
                    ReportChanged();

                    GetDeviceInfo();
                    ShowReport();
                    break;
            }
        }

        // 取得反射字段对应报表
        private void GetReportFileName()
        {
            // A null result means no row for this location; ReportFileName then keeps its earlier
            // value.
            _bsLocation = DBClientService.GetModelByID<BsLocation>(UserProfiles.LocationID);

            if (_bsLocation == null)
            {
                FrmMessageRemind.Show("你还没有设置过收费模板！");
            }
            else
            {
                // Both names start equal; they diverge when the user double-clicks another
                // template and realign after a successful save.
                ReportFileName = _bsLocation.CashierReport;
                _chargeReportName = _bsLocation.CashierReport;
            }
        }

        /// <summary>
        /// 取得打印机信息
        /// </summary>
        private void GetSystemPrinter()
        {
            try
            {
                // The list is cleared first, so each Init lists the installed printers once.
                PrinterList.Clear();
                foreach (var printer in PrinterSettings.InstalledPrinters)
                {
                    // The list is cleared first, so each Init lists the installed printers once.
                    PrinterList.Add(printer.ToString());
                }
            }
            catch (Exception ex)
            {
                // Only failures whose message mentions RPC are shown to the user as a service
                // hint; every other exception is rethrown to the caller.
                if (ex.Message.Contains("RPC"))
                {
                    AlneDor.Toolkit.MessageBox.Show("请确认启动了Print Spooler和RPC服务：控制面板->管理工具->服务->找到Print Spooler服务和remote procedure call (rpc)->对这两个服务进行操作：双击打开，在启动类型里选择自动后，点击确定->重新启动电脑。如果有任何疑问请与客服联系。", "系统提示");
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 取得报表模板文件
        /// </summary>
        private void GetLstReportFile()
        {
            // Only active templates, sorted by name, so children appear alphabetically under the
            // root.
            ReportFileList = DBClientService.GetList<BsReportTemplate>("IsActive").OrderBy(m => m.Name).ToList();
            // Built after ReportFileList is set because ForeachPropertyNode filters that list.
            TreeItemsList = BinderTreeView();
        }

        //创建根节点
        private List<TreeViewNode> BinderTreeView()
        {
            // Any _printTemplateType other than "" or "收据" yields an empty list and so an empty
            // tree.
            List<TreeViewNode> treeViewNodeList = new List<TreeViewNode>();
            ////由于挂号打印模板和住院收费公共一个视图，在这边通过判断反射字段区分对应的模板类型。
            switch (_printTemplateType)
            {
                // Both cases build the same single root with ID 1, so children get ParentId "1",
                // which the double-click handler matches.
                case "":
                    BuildNode(treeViewNodeList, 1, "收据模板");
                    break;
                case "收据":
                    BuildNode(treeViewNodeList, 1, "收据模板");
                    break;
            }

            return treeViewNodeList;
        }

        /// <summary>
        /// Creates a bold blue root node with the given id and attaches one child per template of
        /// that template type.
        /// </summary>
        private void BuildNode(List<TreeViewNode> treeViewNodeList, int id, string name)
        {
            TreeViewNode tmp = new TreeViewNode()
            {
                ID = id,
                ParentId = GO,
                Name = name,
                SetFontWeight = FontWeights.Bold,
                SetForeground = Colors.Blue
            };
            // Children are attached before the root is added; the id doubles as the TemplateType
            // filter.
            ForeachPropertyNode(tmp, id);
            treeViewNodeList.Add(tmp);
        }

        //递归属性节点
        private void ForeachPropertyNode(TreeViewNode treeViewNode, int templateTypeId)
        {
            // Templates whose TemplateType matches the root's id; with no match the root has no
            // children.
            List<BsReportTemplate> reportFileFilterList = ReportFileList.FindAll(t => t.TemplateType == templateTypeId);

            if (reportFileFilterList.Count > 0)
            {
                foreach (BsReportTemplate reportFile in reportFileFilterList)
                {
                    TreeViewNode tmp = new TreeViewNode()
                    {
                        ID = reportFile.ID,
                        Name = reportFile.Name,
                        ParentId = treeViewNode.ID.ToString(),
                        Value = reportFile.FileName
                    };

                    // 当前选中的报表对象UsingReport
                    if (templateTypeId == 1)
                    {
                        // IsUsing marks the saved template (only under type 1), while IsSelected
                        // below marks the one currently chosen; both are true when the choice is
                        // saved.
                        if (tmp.Value == _chargeReportName)
                        {
                            tmp.IsUsing = true;
                        }
                    }

                    // Compared by file name, so every template sharing the selected FileName is
                    // marked selected.
                    if (tmp.Value == ReportFileName)
                    {
                        tmp.IsSelected = true;
                    }

                    treeViewNode.Children.Add(tmp);
                }
            }
        }

        /// <summary>
        /// 初始化命令的委托
        /// </summary>
        protected override void InitCommand()
        {
            //打印测试命令
            this.BtnPrintTestClickCommand = new ViewModelCommand(delegate(object parameter)
            {
                PrintTestExcute();
            });
            //选择模版命令
            this.BtnSaveReportSetClickCommand = new ViewModelCommand(delegate(object parameter)
            {
                BtnSaveReportSetClickExcute();
            });
            //刷新预览命令
            base.RefreshCommand = new ViewModelCommand(delegate(object parameter)
            {
                // Refresh is wired to the base class's RefreshCommand rather than a property of
                // its own.
                BtnRefreshPreviewExcute();
            });
            //报表位置调整
            BtnLayoutAdjustmentClickCommand = new ViewModelCommand(delegate(object parameter)
            {
                BtnLayoutAdjustmentClickExcute(parameter);
            });
            //报表恢复默认
            BtnReductionClickCommand = new ViewModelCommand(delegate(object parameter)
            {
                BtnReductionClickExcute();
            });
            //打印模板类型节点双击事件
            TvwPrintMouseDoubleClickCommand = new ViewModelCommand(delegate(object parameter)
            {
                TvwPrintMouseDoubleClickExecute(parameter);
            });
        }

        /// <summary>
        /// 当前选择模板未保存返回父窗体校验
        /// </summary>
        /// <returns></returns>
        public bool CheckBeforeReturnParentWindow()
        {
            //首先判断当前数据是否已修改,是否需要确认保存
            if (ReportFileName != null && ReportFileName.Length > 0)
            {
                //若选择模版没有保存，返回父窗体前，询问是否保存
                if (_bsLocation != null && _bsLocation.CashierReport != ReportFileName)
                {
                    // Returns false after saving so the caller stays on this screen; declining the
                    // prompt falls through and returns true.
                    if (FrmMessageBox.ShowDialog("是否保存当前修改？", "系统提示") == true)
                    {
                        BtnSaveReportSetClickExcute();
                        // The save result does not change this return value.
                        return false;
                    }
                }
            }
            // True means leaving is allowed: no name chosen, no location record, the choice
            // already saved, or the user declined to save.
            return true;
        }

        /// <summary>
        /// 打印测试执行函数
        /// </summary>
        private void PrintTestExcute()
        {
            //未选择模板类型时，打印测试无法预览
            if (_printTemplateStateNo != 1)
            {
                // The state is set to 1 only by double-clicking a template, so until then this
                // command does nothing, even in the receipt mode.
                return;
            }

            // The branches below mirror SeReportTemplateParameter and ShowReport, so a print
            // matches what the preview shows for the same template.
            bool isNoPrint = ReportFileName == "TaoDaDataSource1" || ReportFileName == "TaoDaDataSource2" || ReportFileName == "TaoDaDataSource3" || ReportFileName == "TaoDaDataSource4";
            if (isNoPrint)
            {
                FrmMessageRemind.Show("此报表暂无预览！");
            }
            else if (ReportFileName == "CashierNewAll120x93")
            {
                // This template prints the paired item rows from LoadPrintDataInfo instead of the
                // main rows.
                ReportHelper.Print(ReportFileName, _allPrintTwoPointsList, _parameterList);
            }
            else if (ReportFileName == "CashierNew241x120" || ReportFileName == "CashierNew241x139")
            {
                // Copy first so the QR parameters are added only to this print and do not build up
                // in _parameterList on each run.
                _reportParameterList = _parameterList.DeepClone() as List<ReportParameter>;
                _reportParameterList.Add(new ReportParameter("PhotoQRcode", ImgString));
                _reportParameterList.Add(new ReportParameter("IsPut", IsPrintQRcode.ToString()));
                ReportHelper.Print(ReportFileName, _ouInvoiceDtTwoPointsList, _reportParameterList, _childReportDataSourceList);
            }

            else if (ReportFileName == "CashierNew186x102")
            {
                // Uses its own single-row uspOuCashierInfo data and no parameters.
                ReportHelper.Print(ReportFileName, SetPrintData());
            }

            else if (ReportFileName == "CashierNew130x100")
            {
                // Builds the extended parameters once, then reuses them on later prints and
                // previews.
                if (_reportExtendParameterList == null)
                {
                    AddParameterToList();
                }
                _reportDataSource = new ReportDataSource(ReportFileName, _ouInvoiceDtTwoPointsList);
                ReportHelper.Print(ReportFileName, _ouInvoiceDtTwoPointsList, _reportExtendParameterList, _childReportDataSourceList);
            }
            else if (_hasSubReport)
            {
                // Only when ReportChanged found a child .rdlc are the child data sources passed
                // along.
                ReportHelper.Print(ReportFileName, _ouInvoiceDtTwoPointsList, _parameterList, _childReportDataSourceList);
            }
            else
            {
                ReportHelper.Print(ReportFileName, _ouInvoiceDtTwoPointsList, _parameterList);
            }
        }

        /// <summary>
        /// 打印模板列表双击事件
        /// </summary>
        /// <param name="selectedTreeViewNode"></param>
        private void TvwPrintMouseDoubleClickExecute(object selectedTreeViewNode)
        {
            // A null node is ignored; any non-null object that is not a TreeViewNode makes
            // applyNode null.
            if (selectedTreeViewNode == null)
            {
                return;
            }
            TreeViewNode applyNode = selectedTreeViewNode as TreeViewNode;
            // Root nodes carry GO and are ignored; template nodes under root 1 carry "1".
            switch (applyNode.ParentId)
            {
                case GO:
                    break;
                // Order matters: ReportChanged sets the child report state, GetDeviceInfo loads or
                // creates page settings (which can already preview), then ShowReport previews with
                // both.
                case "1":
                    ReportFileName = applyNode.Value.ToString();
                    ReportChanged();
                    GetDeviceInfo();
                    ShowReport();
                    // From here on print test and refresh preview are enabled.
                    _printTemplateStateNo = 1;
                    // Rebuilding re-marks IsSelected on the node just chosen.
                    TreeItemsList = BinderTreeView();
                    break;
            }
        }

        /// <summary>
        /// 刷新预览事件
        /// </summary>
        private void BtnRefreshPreviewExcute()
        {
            // Redraws the preview with the current Device and data only after a template was
            // double-clicked.
            if (_printTemplateStateNo == 1)
            {
                ShowReport();
            }
        }

        /// <summary>
        /// 移动模板比例事件
        /// </summary>
        /// <param name="moveDirection"></param>
        private void BtnLayoutAdjustmentClickExcute(object moveDirection)
        {
            // Each move shifts the page content by 0.1 while keeping the sum of the opposite
            // margins; e.g. Up from top 0.5 and bottom 0.5 gives top 0.4 and bottom 0.6.
            switch (moveDirection as String)
            {
                case UPMOVE:
                    // The guard checks only for exactly 0; the margin in the direction of travel
                    // is the one reduced.
                    if (Device.MarginTop == decimal.Parse("0"))
                    {
                        FrmMessageRemind.Show("已经到顶了！上边距不能为负数！");
                        return;
                    }
                    //现有属性值减少，打印值相反，暂且和界面显示相同
                    else
                    {
                        // Decimal arithmetic keeps 0.1 steps exact, so a margin of 0.3 reaches
                        // exactly 0 after three moves.
                        Device.MarginTop = Device.MarginTop - decimal.Parse("0.1");
                        Device.MarginBottom = Device.MarginBottom + decimal.Parse("0.1");
                        // Assigning a deep copy replaces the reference through the setter after
                        // the in-place edits, then the preview is redrawn.
                        Device = Device.DeepClone() as DeviceInfo;
                        BtnRefreshPreviewExcute();
                    }
                    break;

                case DOWNMOVE:
                    if (Device.MarginBottom == decimal.Parse("0"))
                    {
                        FrmMessageRemind.Show("已经到底了！下边距不能为负数！");
                        return;
                    }
                    else
                    {
                        Device.MarginTop = Device.MarginTop + decimal.Parse("0.1");
                        Device.MarginBottom = Device.MarginBottom - decimal.Parse("0.1");
                        Device = Device.DeepClone() as DeviceInfo;
                        BtnRefreshPreviewExcute();
                    }
                    break;

                case LEFTMOVE:
                    if (Device.MarginLeft == decimal.Parse("0"))
                    {
                        FrmMessageRemind.Show("已经到最左边了！左边距不能为负数！");
                        return;
                    }
                    else
                    {
                        Device.MarginLeft = Device.MarginLeft - decimal.Parse("0.1");
                        Device.MarginRight = Device.MarginRight + decimal.Parse("0.1");
                        Device = Device.DeepClone() as DeviceInfo;
                        BtnRefreshPreviewExcute();
                    }
                    break;

                case RIGHTMOVE:
                    if (Device.MarginRight == decimal.Parse("0"))
                    {
                        FrmMessageRemind.Show("已经到最右了！右边距不能为负数！");
                        return;
                    }
                    else
                    {
                        Device.MarginLeft = Device.MarginLeft + decimal.Parse("0.1");
                        Device.MarginRight = Device.MarginRight - decimal.Parse("0.1");
                        Device = Device.DeepClone() as DeviceInfo;
                        BtnRefreshPreviewExcute();
                    }
                    break;

                // Any other parameter, including null, does nothing.
                default: return;
            }
        }

        /// <summary>
        /// 保存模板
        /// </summary>
        private void BtnSaveReportSetClickExcute()
        {
            //门诊收费保存收费模板
            if (!IsCanAccessThisModule("前台咨询", "打印模板设置", "编辑"))
            {
                return;
            }
            else if (ReportFileName == null || ReportFileName == string.Empty)
            {
                return;
            }
            else if (_bsLocation == null)
            {
                // No saved location record to write the template name to.
                FrmMessageRemind.Show("选择模板失败！");
            }
            else
            {
                // The record is changed in memory before Update; on failure the name is rolled
                // back below, while the modifier fields keep their new values.
                _bsLocation.IsModify = true;
                _bsLocation.CashierReport = ReportFileName;
                _bsLocation.ModiOperId = UserProfiles.UserID;
                _bsLocation.ModiTime = DBClientService.GetServerTime();
                // Update's boolean result alone decides success or rollback.
                bool result = DBClientService.Update(_bsLocation);
                if (result)
                {
                    // Realign the selected and saved names and rebuild the tree so IsUsing moves
                    // to the saved template.
                    ReportFileName = _bsLocation.CashierReport;
                    _chargeReportName = _bsLocation.CashierReport;
                    TreeItemsList = BinderTreeView();

                    FrmMessageRemind.Show("选择模板成功！");
                }
                else
                {
                    // Restore the last saved name so the in-memory record matches the database
                    // again.
                    _bsLocation.CashierReport = _chargeReportName;
                    FrmMessageRemind.Show("选择模板失败！");
                }

                //保存报表设置文件
                if (_isCanChangeReportSet)
                {
                    // The settings file is written whenever settings were loaded, whether or not
                    // the database update above succeeded.
                    if (!SaveReportSettingFile())
                    {
                        FrmMessageRemind.Show("设置失败！");
                    }
                }
            }
        }

        /// <summary>
        /// 保存模板设置文件
        /// </summary>
        /// <returns></returns>
        private bool SaveReportSettingFile()
        {
            // A zero page width is treated as no settings to write and reported as a failure.
            if (_device.PageWidth == 0)
            {
                return false;
            }
            else
            {
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // No resolver, so loading does not fetch external resources such as DTDs.
                    xmlDocument.XmlResolver = null;

                    xmlDocument.Load(_templateFilePath);
                    XmlNode rootNode = xmlDocument.SelectSingleNode("ReportSettings");
                    // The element named after the template holds its page settings; if it is
                    // missing, the indexers below fail and the catch reports the error.
                    XmlNode childNode = rootNode.SelectSingleNode(ReportFileName);
                    // The printer name is shared: it is written into every report's element, not
                    // just the selected one.
                    foreach (XmlNode xmlNode in rootNode.ChildNodes)
                    {
                        xmlNode["PrinterName"].InnerText = Device.PrinterName;
                    }
                    childNode["PageWidth"].InnerText = Device.PageWidth.ToString();
                    childNode["PageHeight"].InnerText = Device.PageHeight.ToString();
                    childNode["MarginTop"].InnerText = Device.MarginTop.ToString();
                    childNode["MarginBottom"].InnerText = Device.MarginBottom.ToString();
                    childNode["MarginLeft"].InnerText = Device.MarginLeft.ToString();
                    childNode["MarginRight"].InnerText = Device.MarginRight.ToString();
                    // Orientation is stored as "Z" for landscape and "H" otherwise, the same codes
                    // GetDeviceInfo reads back.
                    childNode["Orientation"].InnerText = (Device.Landscape ? "Z" : "H");
                    childNode["Copies"].InnerText = Device.Copies.ToString();

                    xmlDocument.Save(_templateFilePath);

                    return true;
                }
                catch (Exception ex)
                {
                    FrmMessageRemind.Show(ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// 恢复默认设置
        /// </summary>
        private void BtnReductionClickExcute()
        {
            // Resets Device to built-in defaults for known names and always redraws the preview;
            // an unknown name keeps the current Device. Argument order is width, height, top,
            // bottom, left, right; e.g. CashierNew80x120 gets width 8, height 12, margins 0.5,
            // 0.5, 0.2, 0.2.
            switch (ReportFileName)
            {
                //零售报表
                case "CashierNew58x140":
                    NewDevice(decimal.Parse("5.8"), decimal.Parse("14"), decimal.Parse("0.5"), decimal.Parse("0.5"), decimal.Parse("0.2"), decimal.Parse("0.2"));
                    break;
                case "CashierNew75x105":
                    NewDevice(decimal.Parse("7.5"), decimal.Parse("10.5"), decimal.Parse("0.5"), decimal.Parse("0.5"), decimal.Parse("0.3"), decimal.Parse("0.2"));
                    break;
                case "CashierNew80x120":
                    NewDevice(decimal.Parse("8"), decimal.Parse("12"), decimal.Parse("0.5"), decimal.Parse("0.5"), decimal.Parse("0.2"), decimal.Parse("0.2"));
                    break;
                case "CashierNew120x93":
                    NewDevice(decimal.Parse("12"), decimal.Parse("9.3"), decimal.Parse("0.3"), decimal.Parse("0.2"), decimal.Parse("0.5"), decimal.Parse("0.5"));
                    break;
                case "CashierNewAll120x93":
                    NewDevice(decimal.Parse("12"), decimal.Parse("9.3"), decimal.Parse("0.3"), decimal.Parse("0.2"), decimal.Parse("1"), decimal.Parse("1"));
                    break;
                case "CashierNew120x150":
                    NewDevice(decimal.Parse("12"), decimal.Parse("15"), decimal.Parse("1"), decimal.Parse("1"), decimal.Parse("0.5"), decimal.Parse("0.5"));
                    break;
                case "CashierNew130x100":
                    NewDevice(decimal.Parse("13"), decimal.Parse("10"), decimal.Parse("2.5"), decimal.Parse("0.5"), decimal.Parse("1"), decimal.Parse("1"));
                    break;
                case "CashierNew132x190":
                    NewDevice(decimal.Parse("13.2"), decimal.Parse("19"), decimal.Parse("1"), decimal.Parse("1"), decimal.Parse("1"), decimal.Parse("1"));
                    break;
                case "CashierNew155x87":
                    NewDevice(decimal.Parse("15.5"), decimal.Parse("8.7"), decimal.Parse("0.3"), decimal.Parse("0.2"), decimal.Parse("0.5"), decimal.Parse("0.5"));
                    break;
                case "CashierNew155x93":
                    NewDevice(decimal.Parse("15.5"), decimal.Parse("9.3"), decimal.Parse("0.3"), decimal.Parse("0.2"), decimal.Parse("0.5"), decimal.Parse("0.5"));
                    break;
                case "CashierNew200x130":
                    NewDevice(decimal.Parse("20"), decimal.Parse("13"), decimal.Parse("0.5"), decimal.Parse("0.5"), decimal.Parse("2.5"), decimal.Parse("2.5"));
                    break;
                case "CashierNew210x85":
                    NewDevice(decimal.Parse("21"), decimal.Parse("8.5"), decimal.Parse("0.3"), decimal.Parse("0.2"), decimal.Parse("0.5"), decimal.Parse("0"));
                    break;
                case "CashierNew241x93":
                    NewDevice(decimal.Parse("24.1"), decimal.Parse("9.3"), decimal.Parse("0.3"), decimal.Parse("0.2"), decimal.Parse("2"), decimal.Parse("2"));
                    break;
                case "CashierNew241x120":
                    NewDevice(decimal.Parse("24.1"), decimal.Parse("12"), decimal.Parse("1"), decimal.Parse("1"), decimal.Parse("2"), decimal.Parse("2"));
                    break;
                case "CashierNew241x139":
                    NewDevice(decimal.Parse("24.1"), decimal.Parse("13.9"), decimal.Parse("1"), decimal.Parse("1"), decimal.Parse("2"), decimal.Parse("2"));
                    break;
                case "CashierNew186x102":
                    NewDevice(decimal.Parse("14.5"), decimal.Parse("10.2"), decimal.Parse("0"), decimal.Parse("0"), decimal.Parse("0"), decimal.Parse("0"));
                    break;
            }
            // Runs for every name, so the preview is redrawn even when no defaults matched.
            ShowReport();
        }

        /// <summary>
        /// Replaces Device with a new object for the current template: default printer and paper
        /// names, portrait, one copy, and the given sizes.
        /// </summary>
        private void NewDevice(decimal pageWidth, decimal pageHeight, decimal marginTop, decimal marginBottom, decimal marginLeft, decimal marginRight)
        {
            Device = new DeviceInfo()
            {
                ReportName = ReportFileName,//打印报表名称
                PrinterName = "Microsoft XPS Document Writer",//默认的打印机
                PaperName = "testPaper",//纸张名称,默认自定义纸张
                PageWidth = pageWidth, //页面宽度
                PageHeight = pageHeight,//页面高度
                MarginTop = marginTop,//上边距
                MarginBottom = marginBottom,//下边距
                MarginLeft = marginLeft,//左边距
                MarginRight = marginRight,//右边距
                Landscape = false,
                Copies = short.Parse("1"),//打印份数，默认1
            };
        }

        /// <summary>
        /// 获取打印设置信息
        /// </summary>
        public void GetDeviceInfo()
        {
            // Sets the path that SaveReportSettingFile, SetReportFile and InitXmlDocument later
            // read, so this must run before them.
            _templateFilePath = Path.Combine(AppSettings.ConfigFilesPath, "ReportSettings.xml");

            if (!(File.Exists(_templateFilePath)))
            {
                // With no file, Device keeps its previous value and IsCanChangeReportSet is
                // unchanged.
                FrmMessageRemind.Show("未找到报表设置文件：ReportSettings.xml", "系统提示！");
            }
            else
            {
                // The root must be named ReportSettings; a different root makes Element return
                // null and the next call fails.
                XDocument xlsDocument = XDocument.Load(_templateFilePath);
                var xElement = xlsDocument.Element("ReportSettings").Elements(ReportFileName);

                // Defaults are written when the template has no element, except CashierNewA4 and
                // CashierNew241x93NDtl; CashierNew186x102 always takes this path even when an
                // element exists.
                if ((xElement.Count() == 0 && ReportFileName != "CashierNewA4" && ReportFileName != "CashierNew241x93NDtl") || ReportFileName == "CashierNew186x102")
                {
                    try
                    {
                        // SetReportFile writes the element, resets Device via
                        // BtnReductionClickExcute and previews, so a later ShowReport by the
                        // caller shows it a second time.
                        SetReportFile();
                    }
                    catch (Exception ex)
                    {
                        FrmMessageRemind.Show("添加报表设置出错：" + ex.Message);
                        // On failure page editing is disabled; the null check below then gives
                        // Device an empty object.
                        Device = null;
                        IsCanChangeReportSet = false;
                    }
                }
                else if (xElement.Count() > 0)
                {
                    // Every child element must exist and parse, or this throws out of
                    // GetDeviceInfo; Orientation "Z" maps to landscape.
                    var devices = (from xdata in xlsDocument.Element("ReportSettings").Elements(ReportFileName)
                                   select new DeviceInfo
                                   {
                                       PrinterName = xdata.Element("PrinterName").Value,
                                       PaperName = xdata.Element("PaperName").Value,
                                       PageWidth = decimal.Parse(xdata.Element("PageWidth").Value),
                                       PageHeight = decimal.Parse(xdata.Element("PageHeight").Value),
                                       MarginBottom = decimal.Parse(xdata.Element("MarginBottom").Value),
                                       MarginTop = decimal.Parse(xdata.Element("MarginTop").Value),
                                       MarginLeft = decimal.Parse(xdata.Element("MarginLeft").Value),
                                       MarginRight = decimal.Parse(xdata.Element("MarginRight").Value),
                                       Landscape = (xdata.Element("Orientation").Value == "Z"),
                                       Copies = short.Parse(xdata.Element("Copies").Value)
                                   });
                    //Device只能有一个，取第一个（多个时界面显示没有保存成功）
                    Device = devices.ToList().FirstOrDefault();
                    // Only settings read from the file can be saved back.
                    IsCanChangeReportSet = true;
                }
                else
                {
                    // Reached for CashierNewA4 or CashierNew241x93NDtl with no element: no
                    // settings, editing disabled.
                    Device = null;
                    IsCanChangeReportSet = false;
                }

                // Device is never left null after this method once the file exists, so bindings
                // and the margin commands have an object.
                if (Device == null)
                {
                    Device = new DeviceInfo();
                }
            }
        }

        /// <summary>
        /// 添加模板设置文件
        /// </summary>
        private void SetReportFile()
        {
            XmlDocument xmlDocument;
            XmlNode xmlParentNode;
            XmlNode xmlNode;
            // Loads the file and builds a detached element named after the template with empty
            // child elements, in the order SetXmlNode fills them.
            InitXmlDocument(out xmlDocument, out xmlParentNode, out xmlNode);

            //零售报表
            if (ReportFileName == "CashierNew58x140")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "5.8", "14", "0.5", "0.5", "0.2", "0.2");
            }
            else if (ReportFileName == "CashierNew186x102")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "14.5", "10.2", "0", "0", "0", "0");
            }
            else if (ReportFileName == "CashierNew75x105")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "7.5", "10.5", "0.5", "0.5", "0.3", "0.2");
            }
            else if (ReportFileName == "CashierNew80x120")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "8", "12", "0.5", "0.5", "0.2", "0.2");
            }
            else if (ReportFileName == "CashierNew120x93")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "12", "9.3", "0.3", "0.2", "0.5", "0.5");
            }
            else if (ReportFileName == "CashierNewAll120x93")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "12", "9.3", "0.3", "0.2", "1", "1");
            }
            else if (ReportFileName == "CashierNew120x150")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "12", "15", "1", "1", "0.5", "0.5");
            }
            else if (ReportFileName == "CashierNew130x100")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "13", "10", "2.5", "0.5", "1", "1");
            }
            else if (ReportFileName == "CashierNew132x190")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "13.2", "19", "1", "1", "1", "1");
            }
            else if (ReportFileName == "CashierNew155x87")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "15.5", "8.7", "0.3", "0.2", "0.5", "0.5");
            }
            else if (ReportFileName == "CashierNew155x93")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "15.5", "9.3", "0.3", "0.2", "0.5", "0.5");
            }
            else if (ReportFileName == "CashierNew200x130")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "20", "13", "0.5", "0.5", "2.5", "2.5");
            }
            else if (ReportFileName == "CashierNew210x85")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "21", "8.5", "0.3", "0.2", "0.5", "0");
            }
            else if (ReportFileName == "CashierNew241x93")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "24.1", "9.3", "0.3", "0.2", "2", "2");
            }
            else if (ReportFileName == "CashierNew241x120")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "24.1", "12", "1", "1", "2", "2");
            }
            else if (ReportFileName == "CashierNew241x139")
            {
                SetXmlNode(xmlDocument, xmlParentNode, xmlNode, "24.1", "13.9", "1", "1", "2", "2");
            }
            else
            {
                // Unknown names get no element; the detached node is discarded and nothing is
                // saved.
                Device = null;
                IsCanChangeReportSet = false;
            }
        }

        /// <summary>
        /// Fills the detached element, appends it under the root and saves the file, then applies
        /// matching defaults to Device and previews. The sizes arrive as strings and are written as
        /// given, so they must match what NewDevice uses in BtnReductionClickExcute.
        /// </summary>
        private void SetXmlNode(XmlDocument xmlDocument, XmlNode xmlParentNode, XmlNode xmlNode, string pageWidth, string pageHeight, string marginTop, string marginBottom, string marginLeft, string marginRight)
        {
            xmlNode["ReportName"].InnerText = ReportFileName;
            xmlNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
            xmlNode["PaperName"].InnerText = "testPaper";
            xmlNode["PageWidth"].InnerText = pageWidth;
            xmlNode["PageHeight"].InnerText = pageHeight;
            xmlNode["MarginTop"].InnerText = marginTop;
            xmlNode["MarginBottom"].InnerText = marginBottom;
            xmlNode["MarginLeft"].InnerText = marginLeft;
            xmlNode["MarginRight"].InnerText = marginRight;
            xmlNode["Orientation"].InnerText = "H";
            xmlNode["Copies"].InnerText = "1";

            // Appending and saving here means a later GetDeviceInfo finds the element and reads it
            // instead.
            xmlParentNode.AppendChild(xmlNode);
            xmlDocument.Save(_templateFilePath);

            // Device comes from BtnReductionClickExcute's built-in table, not from the XML just
            // written; it also redraws the preview.
            BtnReductionClickExcute();//需要预览
            IsCanChangeReportSet = true;
        }

        /// <summary>
        /// Loads ReportSettings.xml and returns its document, the ReportSettings root and a new
        /// element named after ReportFileName holding empty setting children.
        /// </summary>
        private void InitXmlDocument(out XmlDocument xmlDocument, out XmlNode xmlParentNode, out XmlNode xmlNode)
        {
            xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(_templateFilePath);
            xmlParentNode = xmlDocument.SelectSingleNode("ReportSettings");
            // The element name is the template name, so ReportFileName must be a valid XML name or
            // CreateNode throws.
            xmlNode = xmlDocument.CreateNode(XmlNodeType.Element, ReportFileName, string.Empty);
            XmlNode rpName = xmlDocument.CreateNode(XmlNodeType.Element, "ReportName", string.Empty);
            XmlNode prName = xmlDocument.CreateNode(XmlNodeType.Element, "PrinterName", string.Empty);
            XmlNode pnName = xmlDocument.CreateNode(XmlNodeType.Element, "PaperName", string.Empty);
            XmlNode pgwName = xmlDocument.CreateNode(XmlNodeType.Element, "PageWidth", string.Empty);
            XmlNode pghName = xmlDocument.CreateNode(XmlNodeType.Element, "PageHeight", string.Empty);
            XmlNode mtName = xmlDocument.CreateNode(XmlNodeType.Element, "MarginTop", string.Empty);
            XmlNode mbName = xmlDocument.CreateNode(XmlNodeType.Element, "MarginBottom", string.Empty);
            XmlNode mlName = xmlDocument.CreateNode(XmlNodeType.Element, "MarginLeft", string.Empty);
            XmlNode mrName = xmlDocument.CreateNode(XmlNodeType.Element, "MarginRight", string.Empty);
            XmlNode ornName = xmlDocument.CreateNode(XmlNodeType.Element, "Orientation", string.Empty);
            XmlNode cpName = xmlDocument.CreateNode(XmlNodeType.Element, "Copies", string.Empty);
            xmlNode.AppendChild(rpName);
            xmlNode.AppendChild(prName);
            xmlNode.AppendChild(pnName);
            xmlNode.AppendChild(pgwName);
            xmlNode.AppendChild(pghName);
            xmlNode.AppendChild(mtName);
            xmlNode.AppendChild(mbName);
            xmlNode.AppendChild(mlName);
            xmlNode.AppendChild(mrName);
            xmlNode.AppendChild(ornName);
            xmlNode.AppendChild(cpName);
        }

        /// <summary>
        /// 初始化打印数据
        /// </summary>
        private void InitReportData()
        {
            // Every list is cleared first so repeated Init calls do not stack duplicate rows or
            // parameters.
            _uspOuInvoiceDtlList.Clear();
            _parameterList.Clear();
            _ouInvoiceDtTwoPointsList.Clear();
            _allPrintTwoPointsList.Clear();
            // Adds the two main-report rows before the detail rows and parameters below.
            InitMainReportData();

            // Two fixed detail rows for the child report; each Amount equals Totality times Price,
            // e.g. 4 × 16 = 64.
            uspOuInvoiceDtlQry xx = new uspOuInvoiceDtlQry();
            xx.Amount = 64;
            xx.Totality = 4;
            xx.UnitDiagName = "支";
            xx.Name = "牙胶尖";
            xx.Price = 16;
            _uspOuInvoiceDtlList.Add(xx);

            xx = new uspOuInvoiceDtlQry();
            xx.Amount = 200;
            xx.Totality = 2;
            xx.UnitDiagName = "支";
            xx.Name = "修复液";
            xx.Price = 100;
            _uspOuInvoiceDtlList.Add(xx);

            // The lists are cleared at the start of InitReportData, so each call builds one set.
            _parameterList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            _parameterList.Add(new ReportParameter("Memo", String.Empty));
            _parameterList.Add(new ReportParameter("RegTime", DBClientService.GetServerTime().ToString()));
            _parameterList.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
            _parameterList.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));

            // Reads active items from the database to build the paired rows for
            // CashierNewAll120x93.
            LoadPrintDataInfo();
        }

        /// <summary>
        /// 加载二联打印数据以及全打印数据
        /// </summary>
        private void LoadPrintDataInfo()
        {
            // Ordered by OrderBy so pairing follows the configured item order.
            _bsInvMzItemList = DBClientService.GetList<BsInvMzItem>("IsActive").OrderBy(t => t.OrderBy).ToList();

            // Row being filled; each row holds two items, First for even and Second for odd
            // indexes.
            uspOuInvoiceInvItemGoupSumQryTwoPoints tmpPrintInfo = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
            // An empty item list skips the loop and leaves _allPrintTwoPointsList empty. Trace
            // with five items: row 1 gets items 0 and 1; row 2 gets items 2 and 3; row 3 gets item
            // 4 alone and is added at the last index.
            for (int i = 0; i < _bsInvMzItemList.Count; i++)
            {
                //全打印只要数据源的名称和总额
                if (i == 0)
                {
                    // Only the first row carries the patient and payment fields; later rows have
                    // just names and amounts.
                    SetAllPrintInfo(tmpPrintInfo);
                    if (i == _bsInvMzItemList.Count - 1)
                    {
                        _allPrintTwoPointsList.Add(tmpPrintInfo);
                        break;
                    }
                }

                else if (i == 1)
                {
                    // With a single item the loop ends at index 0, so this index only runs when
                    // there are at least two.
                    tmpPrintInfo.SecondName = _bsInvMzItemList[1].Name;
                    tmpPrintInfo.SecondAmount = 178;
                    _allPrintTwoPointsList.Add(tmpPrintInfo);
                    if (i == _bsInvMzItemList.Count - 1)
                    { }
                    else
                    {
                        // A new row is started only when more items follow; after the last index
                        // nothing more is added.
                        tmpPrintInfo = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                    }
                }
                else
                {
                    if (i % 2 == 0)
                    {
                        tmpPrintInfo.FirstName = _bsInvMzItemList[i].Name;
                        // Amounts follow the index: (i - 2) divisible by 3 gives 0, otherwise (i -
                        // 2) × 100; e.g. i = 2 gives 0, i = 4 gives 200, i = 5 gives 0.
                        tmpPrintInfo.FirstAmount = (i - 2) % 3 == 0 ? 0 : (i - 2) * 100;
                        if (i == _bsInvMzItemList.Count - 1)
                        {
                            _allPrintTwoPointsList.Add(tmpPrintInfo);
                            break;
                        }
                    }
                    if (i % 2 == 1)
                    {
                        tmpPrintInfo.SecondName = _bsInvMzItemList[i].Name;
                        tmpPrintInfo.SecondAmount = (i - 2) % 3 == 0 ? 0 : (i - 2) * 100;
                        // A row is added once its second item is set, or above at an even last
                        // index when it holds only a first item.
                        _allPrintTwoPointsList.Add(tmpPrintInfo);
                        if (i == _bsInvMzItemList.Count - 1)
                        { }
                        else
                        {
                            tmpPrintInfo = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置全打印数据
        /// </summary>
        private void SetAllPrintInfo(uspOuInvoiceInvItemGoupSumQryTwoPoints allPrintInfo)
        {
            // Requires at least one item; the caller invokes it only at index 0.
            allPrintInfo.FirstName = _bsInvMzItemList[0].Name;
            allPrintInfo.FirstAmount = 300;
            allPrintInfo.PatientName = "王小平";
            allPrintInfo.MedicalRecordNo = "2015052523";
            allPrintInfo.InvoNo = "31238";
            allPrintInfo.SumAmount = 862;
            allPrintInfo.AmountTally = 0;
            allPrintInfo.AmountPay = 1000;
            allPrintInfo.Doctor = "刘一鸣";
            allPrintInfo.CapitalAmout = Utilities.Common.ConvertToCn(1000);
            allPrintInfo.Beneficiary = "赵文华";
            allPrintInfo.Nurse = "赵文华";
            allPrintInfo.PreviousArrears = 100;
            allPrintInfo.DiscountNum = 1;
            // Change due is pay minus total minus previous arrears, floored at 0: 1000 − 862 − 100
            // = 38.
            double tmp = allPrintInfo.AmountPay - allPrintInfo.SumAmount - allPrintInfo.PreviousArrears;
            allPrintInfo.BackAmout = tmp > 0 ? tmp : 0;
        }

        /// <summary>
        /// 初始化主报表中的数据
        /// </summary>
        private void InitMainReportData()
        {
            // Two fixed rows repeating the same header fields, each with two fee items; only the
            // item names and amounts differ between them.
            uspOuInvoiceInvItemGoupSumQryTwoPoints tmpPrintInfo = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
            tmpPrintInfo.FirstName = "手术费";
            tmpPrintInfo.FirstAmount = 300;
            tmpPrintInfo.PatientName = "王小平";
            tmpPrintInfo.MedicalRecordNo = "2015052523";
            tmpPrintInfo.InvoNo = "31238";
            tmpPrintInfo.SumAmount = 862;
            tmpPrintInfo.AmountTally = 0;
            tmpPrintInfo.AmountPay = 1000;
            tmpPrintInfo.Doctor = "刘一鸣";
            tmpPrintInfo.CapitalAmout = Utilities.Common.ConvertToCn(1000);
            tmpPrintInfo.Beneficiary = "赵文华";
            tmpPrintInfo.Nurse = "赵文华";
            tmpPrintInfo.PreviousArrears = 100;
            tmpPrintInfo.DiscountNum = 1;
            // 1000 − 862 − 100 = 38, so BackAmout is 38; a negative result would be stored as 0.
            double tmp = tmpPrintInfo.AmountPay - tmpPrintInfo.SumAmount - tmpPrintInfo.PreviousArrears;
            tmpPrintInfo.BackAmout = tmp > 0 ? tmp : 0;
            tmpPrintInfo.SecondName = "药品";
            tmpPrintInfo.SecondAmount = 178;
            _ouInvoiceDtTwoPointsList.Add(tmpPrintInfo);

            // A new object is needed; reusing the first would make both list entries the same row.
            tmpPrintInfo = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
            tmpPrintInfo.FirstName = "卫生材料";
            tmpPrintInfo.FirstAmount = 120;
            tmpPrintInfo.PatientName = "王小平";
            tmpPrintInfo.MedicalRecordNo = "2015052523";
            tmpPrintInfo.InvoNo = "31238";
            tmpPrintInfo.SumAmount = 862;
            tmpPrintInfo.AmountTally = 0;
            tmpPrintInfo.AmountPay = 1000;
            tmpPrintInfo.Doctor = "刘一鸣";
            tmpPrintInfo.CapitalAmout = Utilities.Common.ConvertToCn(1000);
            tmpPrintInfo.Beneficiary = "赵文华";
            tmpPrintInfo.Nurse = "赵文华";
            tmpPrintInfo.PreviousArrears = 100;
            tmpPrintInfo.DiscountNum = 1;
            tmp = tmpPrintInfo.AmountPay - tmpPrintInfo.SumAmount - tmpPrintInfo.PreviousArrears;
            tmpPrintInfo.BackAmout = tmp > 0 ? tmp : 0;
            tmpPrintInfo.SecondName = "其他";
            tmpPrintInfo.SecondAmount = 264;
            _ouInvoiceDtTwoPointsList.Add(tmpPrintInfo);
        }

        /// <summary>
        /// 选择模板改变时
        /// </summary>
        private void ReportChanged()
        {
            // Names shorter than "CashierNew" (10 characters) are skipped, leaving _hasSubReport
            // and the child sources as they were.
            if (ReportFileName == null || ReportFileName.Length < 10)
            {
                return;
            }

            // Swaps the first ten characters for "CashierNewEMP"; e.g. CashierNew80x120 becomes
            // CashierNewEMP80x120, which is then looked up under ReportFiles.
            string childReportFileName = "CashierNewEMP" + ReportFileName.Substring(10, ReportFileName.Length - 10);

            // Resolved against the application base directory, not the config files path.
            _reportTemplatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"ReportFiles\" + childReportFileName + ".rdlc");

            if (File.Exists(_reportTemplatePath))
            {
                // Only when the child file exists are the child sources replaced; otherwise the
                // earlier list stays but _hasSubReport is false.
                _childReportDataSourceList.Clear();
                _childReportDataSourceList.Add(new ReportDataSource(childReportFileName, _uspOuInvoiceDtlList));
                _hasSubReport = true;
            }
            else
            {
                _hasSubReport = false;
            }
        }

        /// <summary>
        /// Splits a Chinese capital amount into per-unit digit fields of the given object and
        /// returns that same object; the amount converted is a fixed 1230, not a value from the
        /// argument.
        /// </summary>
        private uspOuCashierInfo GetCapitalAmount(uspOuCashierInfo uspOuCashierInfo)
        {
            // The digit fields are read from this string by position, so they depend on the format
            // ConvertToCn returns.
            string chineseNumber = Utilities.Common.ConvertToCn(Convert.ToDecimal(1230));

            int subInt = 0;

            // Index of the character before the unit; a missing unit gives IndexOf −1, so subInt
            // becomes −2 and the field is left unset.
            subInt = chineseNumber.IndexOf("仟") - 1; //取出汉字“仟”的位置

            // Takes the single character right before the unit, which is read as that place's
            // digit.
            if (subInt > -2)//取出汉字仟前的字符
            {
                uspOuCashierInfo.Qian = chineseNumber.Substring(subInt, 1);
            }
            subInt = chineseNumber.IndexOf("佰") - 1; //取出汉字“佰”的位置
            if (subInt > -2)//取出汉字佰前的字符
            {
                uspOuCashierInfo.Bai = chineseNumber.Substring(subInt, 1);
            }

            subInt = chineseNumber.IndexOf("拾") - 1; //取出汉字“拾”的位置
            if (subInt > -2)//取出汉字拾前的字符
            {
                uspOuCashierInfo.Shi = chineseNumber.Substring(subInt, 1);
            }
            subInt = chineseNumber.IndexOf("元") - 1; //取出汉字“元”的位置
            if (subInt > -2)//取出汉字元前的字符
            {
                uspOuCashierInfo.Yuan = chineseNumber.Substring(subInt, 1);
                // When the character before 元 is another unit character, no separate digit stands
                // in the ones place, so Yuan is blanked.
                if (uspOuCashierInfo.Yuan == "仟" || uspOuCashierInfo.Yuan == "佰" || uspOuCashierInfo.Yuan == "拾")
                {
                    uspOuCashierInfo.Yuan = string.Empty;
                }
            }
            subInt = chineseNumber.IndexOf("角") - 1; //取出汉字“角”的位置
            if (subInt > -2)//取出汉字角前的字符
            {
                uspOuCashierInfo.Jiao = chineseNumber.Substring(subInt, 1);
            }
            subInt = chineseNumber.IndexOf("分") - 1; //取出汉字“分”的位置
            if (subInt > -2)//取出汉字分前的字符
            {
                uspOuCashierInfo.Fen = chineseNumber.Substring(subInt, 1);
            }

            return uspOuCashierInfo;
        }
        #endregion

        #region 公有方法
        /// <summary>
        /// Shows the preview of the current template via the ShowReportViewer callback set by the
        /// view. Templates handled in SeReportTemplateParameter are shown there; the rest take the
        /// child report and logo branches here.
        /// </summary>
        public void ShowReport()
        {
            // False means SeReportTemplateParameter has already shown the report or refused
            // preview, so nothing more is done.
            if (!SeReportTemplateParameter())
            {
            }
            else if (_hasSubReport)
            {
                // Main report always uses the two-column rows under the template's own name as
                // data source name.
                _reportDataSource = new ReportDataSource(ReportFileName, _ouInvoiceDtTwoPointsList);
                // A logo is passed as a Base64 string parameter only for CashierNewA4 and the
                // CashierNew241x family, and only when the profile has one.
                if (UserProfiles.HospitalLogo != null && (_reportFileName == "CashierNewA4" || _reportFileName.Contains("CashierNew241x")))
                {
                    var tempParameterList = _parameterList.DeepClone() as List<ReportParameter>;
                    tempParameterList.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                    ShowReportViewer(_reportDataSource, tempParameterList, _childReportDataSourceList);
                }
                else
                {
                    // Without a logo, CashierNewA4 gets its own data source list: an empty
                    // "tjseef" set plus the main rows again, in place of the child list.
                    if (ReportFileName == "CashierNewA4")
                    {
                        List<ReportDataSource> dataSourceList = new List<ReportDataSource>();
                        // Empty list so that data set still exists for the report but has no rows.
                        dataSourceList.Add(new ReportDataSource("tjseef", new List<uspOuInvoiceDtlQry>()));
                        dataSourceList.Add(new ReportDataSource("CashierNewA4", _ouInvoiceDtTwoPointsList));
                        ShowReportViewer(_reportDataSource, _parameterList, dataSourceList);
                    }
                    else
                    ShowReportViewer(_reportDataSource, _parameterList, _childReportDataSourceList);
                }
            }
            else
            {
                // No child report: the same logo rule applies but no extra data sources are
                // passed.
                _reportDataSource = new ReportDataSource(ReportFileName, _ouInvoiceDtTwoPointsList);
                if (UserProfiles.HospitalLogo != null && (_reportFileName == "CashierNewA4" || (_reportFileName != null && _reportFileName.Contains("CashierNew241x"))))
                {
                    var tempParameterList = _parameterList.DeepClone() as List<ReportParameter>;
                    tempParameterList.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                    ShowReportViewer(_reportDataSource, tempParameterList, null);
                }
                else
                {
                    ShowReportViewer(_reportDataSource, _parameterList, null);
                }
            }
        }

        /// <summary>
        /// Returns false when it has handled the template itself, showing the report or a
        /// no-preview message, and true when ShowReport should handle it. Returns true for a null
        /// name too.
        /// </summary>
        private bool SeReportTemplateParameter()
        {
            // These four templates have no preview; only a message is shown.
            bool isNoPrint = ReportFileName == "TaoDaDataSource1" || ReportFileName == "TaoDaDataSource2" || ReportFileName == "TaoDaDataSource3" || ReportFileName == "TaoDaDataSource4";
            if (isNoPrint)
            {
                FrmMessageRemind.Show("此报表暂无预览！");
                return false;
            }

            else if (ReportFileName == "CashierNewAll120x93")
            {
                // Uses the paired item rows and shared parameters, without child sources.
                _reportDataSource = new ReportDataSource(ReportFileName, _allPrintTwoPointsList);
                ShowReportViewer(_reportDataSource, _parameterList, null);
                return false;
            }
            else if (ReportFileName == "CashierNew186x102")
            {
                List<AlneDor.Model.Custom.UspModel.Ou.uspOuCashierInfo> TempList = SetPrintData();
                _reportDataSource = new ReportDataSource(ReportFileName, TempList);
                // Passes an empty parameter list; this template takes its data only from the
                // uspOuCashierInfo row.
                ShowReportViewer(_reportDataSource, new List<ReportParameter>(), null);
                return false;
            }
            else if (ReportFileName == "CashierNew241x120" || ReportFileName == "CashierNew241x139")
            {
                // Works on a copy so the QR and logo parameters are not added to _parameterList;
                // the copy is rebuilt on every preview.
                _reportParameterList = _parameterList.DeepClone() as List<ReportParameter>;
                _reportParameterList.Add(new ReportParameter("PhotoQRcode", ImgString));
                _reportParameterList.Add(new ReportParameter("IsPut", IsPrintQRcode.ToString()));
                _reportDataSource = new ReportDataSource(ReportFileName, _ouInvoiceDtTwoPointsList);
                if (UserProfiles.HospitalLogo != null)
                {
                    _reportParameterList.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                }
                ShowReportViewer(_reportDataSource, _reportParameterList, _childReportDataSourceList);
                return false;
            }
            else if (ReportFileName == "CashierNew130x100")
            {
                // The extended list is built once and reused, so later previews keep its first
                // time values.
                if (_reportExtendParameterList == null)
                {
                    AddParameterToList();
                }
                _reportDataSource = new ReportDataSource(ReportFileName, _ouInvoiceDtTwoPointsList);
                ShowReportViewer(_reportDataSource, _reportExtendParameterList, _childReportDataSourceList);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the parameter set for CashierNew130x100, which differs from _parameterList: it
        /// adds Cash, Sex and OuHosTime and has no ClinicName.
        /// </summary>
        private void AddParameterToList()
        {
            // A new list each call, but callers invoke this only while the field is still null.
            _reportExtendParameterList = new List<ReportParameter>();

            _reportExtendParameterList.Add(new ReportParameter("Cash", "0"));
            _reportExtendParameterList.Add(new ReportParameter("Memo", String.Empty));
            _reportExtendParameterList.Add(new ReportParameter("RegTime", DBClientService.GetServerTime().ToString()));
            _reportExtendParameterList.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
            _reportExtendParameterList.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));
            _reportExtendParameterList.Add(new ReportParameter("Sex", "F"));
            _reportExtendParameterList.Add(new ReportParameter("OuHosTime", DBClientService.GetServerTime().ToString()));
        }

        /// <summary>
        /// 赋值
        /// </summary>
        private List<uspOuCashierInfo> SetPrintData()
        {
            // Builds one fixed uspOuCashierInfo row for the CashierNew186x102 template, with date
            // parts from the server clock and capital digits from GetCapitalAmount.
            List<uspOuCashierInfo> TempList = new List<uspOuCashierInfo>();
            AlneDor.Model.Custom.UspModel.Ou.uspOuCashierInfo Temp = new uspOuCashierInfo();
            Temp.CureCost = 300.0;
            Temp.OtherCost = 129.0;
            Temp.HerbalMedicineCost = 393.0;
            Temp.PatName = "张飞";
            Temp.SerialNumber = "xiliehao0001";
            Temp.MedicineCost = 342;
            Temp.TollCollector = "管理员";
            Temp.TotalMoney = Utilities.Common.ConvertToCn(1000);
            Temp.CheckCost = 342;
            // The server time is read three times, once per date part.
            Temp.Year = DBClientService.GetServerTime().Year.ToString();
            Temp.Month = DBClientService.GetServerTime().Month.ToString();
            Temp.Day = DBClientService.GetServerTime().Day.ToString();

            // GetCapitalAmount fills the digit fields on this same object and returns it.
            Temp = GetCapitalAmount(Temp);
            TempList.Add(Temp);
            return TempList;
        }
        #endregion
    }
}
