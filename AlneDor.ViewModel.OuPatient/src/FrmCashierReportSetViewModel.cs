/*
 * Backs a settings screen where the user picks which receipt template and which clinical-waste
 * template are in use, previews each with sample data, nudges print margins and saves the result.
 * The constructor starts a background QR-code lookup and subscribes to a message. That message, or
 * a one-second fallback task, sets _tempType and runs Init, which loads printers, the saved
 * template names, the active template list, the sample data and the tree. Double-clicking a tree
 * leaf sets ReportFileName and _stateNo, and the print, refresh, save and margin commands then
 * branch on those two values. Per-report paper settings live in ReportSettings.xml: GetDeviceInfo
 * reads them into Device and SaveReportSettingFile writes them back. Previews go out through the
 * ShowReportViewer delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Drawing.Printing;
using Microsoft.Reporting.WinForms;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Reports;
using AlneDor.Toolkit;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Utilities;
using AlneDor.Framework.Services;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Drawing;
using AlneDor.WebInterface;
using AlneDor.Model.Parameter;
using AlneDor.Client.Base;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// View model for the template settings screen. Its state is a small set of fields that the
    /// commands read in turn: the current template name, the mode (_stateNo), the sample data lists
    /// and the report parameter lists.
    /// </summary>
    public class FrmCashierReportSetViewModel : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// True only after GetDeviceInfo has found or created an XML entry for the current receipt
        /// template. SaveExcute writes printer and margin changes only while this is set. Choosing
        /// a waste template clears it.
        /// </summary>
        private bool _canSet = false;
        /// <summary>
        /// Set by ReportChanged when a matching "CashierNewEMP…" sub-report file exists. ShowReport
        /// and PrintTestExcute then pass _subDataSource along.
        /// </summary>
        private bool _hasSubReport = false;
        /// <summary>
        /// File-name stem of the selected template. It is also the element name looked up in
        /// ReportSettings.xml and the Value of a tree leaf.
        /// </summary>
        private string _reportFileName;
        /// <summary>
        /// Full path of the candidate sub-report file that ReportChanged checks on disk.
        /// </summary>
        private string _reportPath;
        /// <summary>
        /// Receipt template name currently saved in GblSetting. ForeachPropertyNode compares leaves
        /// against it to set IsUsing.
        /// </summary>
        private string _chargeReportName;
        /// <summary>
        /// Waste template name currently saved in GblSetting. It marks the IsUsing leaf under the
        /// waste root.
        /// </summary>
        private string _wasteReportName;
        /// <summary>
        /// Path of ReportSettings.xml, set by GetDeviceInfo. SaveReportSettingFile loads this path,
        /// so GetDeviceInfo has to run first for the current report.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// Screen mode. "" shows both template kinds, "收据" only receipts and "废物" only waste. It
        /// stays null until the subscription or the constructor's fallback task sets it.
        /// </summary>
        private string _tempType;

        /// <summary>
        /// Starts at 0 and is set only by TreeViewNodeDoubleClickExecute. Until a leaf is
        /// double-clicked, PrintTestExcute, RefreshView and SaveExcute fall through without doing
        /// anything.
        /// </summary>
        private int _stateNo;//1为收据模板设置，2为废物处理设置
        /// <summary>
        /// Paper and printer settings for the current report. The margin commands edit them, and
        /// SaveReportSettingFile persists them.
        /// </summary>
        private DeviceInfo _device = new DeviceInfo();
        /// <summary>
        /// GblSetting row keyed "CashierReportFileName". Its SetValue is the saved receipt template
        /// name, and SaveExcute updates it in place.
        /// </summary>
        private GblSetting _reportSet1;
        /// <summary>
        /// GblSetting row keyed "WasteReportFileName", holding the saved waste template name.
        /// </summary>
        private GblSetting _reportSet2;
        /// <summary>
        /// Names of installed printers, filled by GetSystemPrinter.
        /// </summary>
        private List<string> _printerLst = new List<string>();
        /// <summary>
        /// Active templates loaded from the database and sorted by Name. TemplateType 1 puts a
        /// template under the receipt root and 2 under the waste root.
        /// </summary>
        private List<BsReportTemplate> _lstReportFile = new List<BsReportTemplate>();
        /// <summary>
        /// Sample detail lines fed to a receipt's sub-report through _subDataSource.
        /// </summary>
        private List<uspOuInvoiceDtlQry> _lstUspOuInvoiceDtl = new List<uspOuInvoiceDtlQry>();
        /// <summary>
        /// Sample receipt rows with two charge categories per row, used by most receipt previews
        /// and prints.
        /// </summary>
        private List<uspOuInvoiceInvItemGoupSumQryTwoPoints> _lstOuInvoiceDtTwoPoints = new List<uspOuInvoiceInvItemGoupSumQryTwoPoints>();
        /// <summary>
        /// Rows built by InitReportData from every active invoice item, paired two per row. Only
        /// CashierNewAll120x93 uses them.
        /// </summary>
        private List<uspOuInvoiceInvItemGoupSumQryTwoPoints> _lstAllPrintTwoPoints = new List<uspOuInvoiceInvItemGoupSumQryTwoPoints>();
        /// <summary>
        /// Base receipt parameters (clinic name, memo, time, address, telephone). Branches that
        /// need more parameters add them to a deep copy so this list is not modified.
        /// </summary>
        private List<ReportParameter> _parameterList = new List<ReportParameter>();
        /// <summary>
        /// Copy of _parameterList plus the QR-code, IsPut and logo parameters, rebuilt on each
        /// preview or print of the 241-wide templates.
        /// </summary>
        private List<ReportParameter> _parameterList1 = new List<ReportParameter>();
        /// <summary>
        /// Parameter set for CashierNew130x100. It is created on first use and reused afterwards.
        /// </summary>
        private List<ReportParameter> _parameterList2;
        /// <summary>
        /// Waste report parameters, rebuilt by SetClinicWasteReportParameter each time it runs.
        /// </summary>
        private List<ReportParameter> _wasteParameterList;
        /// <summary>
        /// Sub-report data sources. ReportChanged replaces the contents with one source when the
        /// sub-report file exists.
        /// </summary>
        private List<ReportDataSource> _subDataSource = new List<ReportDataSource>();
        /// <summary>
        /// Data source of the last receipt preview.
        /// </summary>
        private ReportDataSource _data1;
        /// <summary>
        /// Data source of the last waste preview. RefreshView shows it again without rebuilding it.
        /// </summary>
        private ReportDataSource _data2;
        /// <summary>
        /// Active invoice items, ordered by their OrderBy field, that InitReportData pairs into
        /// _lstAllPrintTwoPoints.
        /// </summary>
        private List<BsInvMzItem> _lstBsInvMzItem = new List<BsInvMzItem>();
        /// <summary>
        /// One empty waste record per day of the current month, from SetClinicWasteReportData. It
        /// is null until first built.
        /// </summary>
        private List<AFClinicalWasteRecord> _wasteInfo;
        /// <summary>
        /// Root and leaf nodes of the template tree. The tree is rebuilt, not edited, whenever
        /// selection or the saved template changes.
        /// </summary>
        private List<TreeViewNode> _lstTreeItems;

        private BitmapImage _photoQRcode;//二维码图片
        /// <summary>
        /// Runs the web lookup for the QR-code URL off the UI thread. Its completion handler turns
        /// the URL into ImgString.
        /// </summary>
        private BackgroundWorker bwGetBitmapImage = null;
        /// <summary>
        /// The 400×400 QR bitmap made from the returned URL. It is only kept here after being
        /// encoded into ImgString.
        /// </summary>
        private Bitmap BmPhotoQRcode = null;
        private bool _isPut = false;//打印是否包含洒落二维码
        #endregion

        #region  Public PropertyChanged
        /// <summary>
        /// 显示报表
        /// </summary>
        public Action<ReportDataSource, List<ReportParameter>, List<ReportDataSource>> ShowReportViewer;
        /// <summary>
        /// 二维码 数据 Value
        /// </summary>
        public BitmapImage PhotoQRcode
        {
            get { return _photoQRcode; }
            // Cleared by the worker's completion handler when no URL came back. Otherwise the
            // handler leaves it unchanged.
            set { SetProperty(ref _photoQRcode, value); }
        }

        /// <summary>
        /// 二维码图片（base64）
        /// </summary>
        public string ImgString { get; set; }

        /// <summary>
        /// 是否勾选带洒落二维码打印
        /// </summary>
        public bool IsPut
        {
            get { return _isPut; }
            // Saved as the "IsPrintCode" GblSetting through bool.ToString(), which gives "True" or
            // "False", and read back with Convert.ToBoolean.
            set { SetProperty(ref _isPut, value); }
        }

        /// <summary>
        /// Assigning a new list, instead of editing the old one, lets SetProperty raise the change
        /// that redraws the tree.
        /// </summary>
        public List<TreeViewNode> LstTreeItems
        {
            get { return _lstTreeItems; }
            set { SetProperty(ref _lstTreeItems, value); }
        }

        public List<BsReportTemplate> LstReportFile
        {
            get { return _lstReportFile; }
            set { SetProperty(ref _lstReportFile, value); }
        }

        /// <summary>
        /// Bound to the printer and margin controls, so they are enabled only when an XML entry
        /// exists for the current receipt template.
        /// </summary>
        public bool CanSet
        {
            get { return _canSet; }
            set { SetProperty(ref _canSet, value); }
        }

        /// <summary>
        /// GetSystemPrinter appends to this list in place rather than assigning a new one.
        /// </summary>
        public List<string> LstPrinter
        {
            get { return _printerLst; }
            set { SetProperty(ref _printerLst, value); }
        }

        /// <summary>
        /// The margin commands replace this with a modified copy instead of editing it in place.
        /// </summary>
        public DeviceInfo Device
        {
            get { return _device; }
            set { SetProperty(ref _device, value); }
        }

        /// <summary>
        /// Set from a tree double-click or from the saved setting in "收据" and "废物" modes. The
        /// preview, print, save and XML lookups all key on it.
        /// </summary>
        public string ReportFileName
        {
            get { return _reportFileName; }
            set { SetProperty(ref _reportFileName, value); }
        }

        /// <summary>
        /// These commands are created in InitCommand, and each one forwards to a private handler
        /// below.
        /// </summary>
        public ICommand SaveReportSetCommand { get; private set; }

        public ICommand LayoutButtonClickCommand { get; private set; }

        public ICommand PrintTestCommand { get; private set; }

        public ICommand ReductionButtonClickCommand { get; private set; }

        public ICommand TreeViewNodeDoubleClickCommand { get; private set; }
        #endregion

        #region 初始化
        /// <summary>
        /// Creates the QR worker and starts it at once. The IsBusy check only guards the start of
        /// this freshly created worker.
        /// </summary>
        private void InitGlobalVariables()
        {
            bwGetBitmapImage = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
            bwGetBitmapImage.DoWork += bwGetBitmapImage_DoWork;
            bwGetBitmapImage.RunWorkerCompleted += bwGetBitmapImage_RunWorkerCompleted;
            if (!bwGetBitmapImage.IsBusy)
            {
                bwGetBitmapImage.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on completion of DoWork. A URL result becomes a 400×400 QR bitmap, and its base64
        /// PNG goes to ImgString, which the 241-wide templates receive as the "PhotoQRcode"
        /// parameter. A null result clears PhotoQRcode and leaves ImgString null. An error or
        /// cancellation leaves both untouched.
        /// </summary>
        private void bwGetBitmapImage_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
            {
                if (e.Result != null)
                {
                    BmPhotoQRcode = QRCode.CreateQuickMark(e.Result.ToString(), 400, 400); 
                    ImgString = Convert.ToBase64String(ImageDatabytes(BmPhotoQRcode));
                }
                else
                    PhotoQRcode = null;
            }
        }

        /// <summary>
        /// Sets e.Result only when the "IsEnableWebInterface" setting is "1", a user is logged in
        /// (non-zero UserID), ThirdUserCode is non-empty and the call returns ErrorCode 0. In every
        /// other case Result stays null.
        /// </summary>
        private void bwGetBitmapImage_DoWork(object sender, DoWorkEventArgs e)
        {
            //二维码
            if (Utils.GetSystemSetting("IsEnableWebInterface") == "1")
            {
                UserInterface Userinterface = new UserInterface();
                if (UserProfiles.UserID != 0)
                {
                    if (UserProfiles.ThirdUserCode != "")
                    {
                        ReturnValue v = Userinterface.PermanentQRcode("0");
                        if (v.ErrorCode == 0)
                        {
                            string url = v.Returns.ToString();
                            e.Result = url;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 二维码：image到字节流
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        private static byte[] ImageDatabytes(Bitmap img)
        {
            // Encodes the bitmap as PNG into a memory stream and returns its bytes. The base64
            // form of these bytes is what the report receives.
            Bitmap bmp = img;
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Flush();
                byte[] data = ms.ToArray();
                return data;
            }
        }
        #endregion

        /// <summary>
        /// The order matters. The QR worker starts first, then the subscription is registered, and
        /// last the fallback task is started.
        /// </summary>
        public FrmCashierReportSetViewModel()
        {
            InitGlobalVariables();
            InitSubscribe();
            // If no message has set _tempType within one second, this thread-pool task switches to
            // the combined "" mode and runs Init itself.
            var task = new System.Threading.Tasks.Task(() =>
            {
                //load订阅指令未执行时，用此方法来取得tempType的值
                System.Threading.Thread.Sleep(1000);
                if (_tempType == null)
                {
                    _tempType = "";
                    Init();
                }
            });
            task.Start();
        }

        #region overrides
        /// <summary>
        /// Wires each bound command to its handler. RefreshCommand comes from the base class and
        /// redraws the current preview.
        /// </summary>
        protected override void InitCommand()
        {
            PrintTestCommand = new ViewModelCommand(parameter =>
            {
                PrintTestExcute();
            });

            SaveReportSetCommand = new ViewModelCommand(parameter =>
            {
                SaveExcute();
            });

            RefreshCommand = new ViewModelCommand(parameter =>
            {
                RefreshView();
            });

            LayoutButtonClickCommand = new ViewModelCommand(parameter =>
            {
                LayoutButtonClickExcute(parameter);
            });

            ReductionButtonClickCommand = new ViewModelCommand(parameter =>
            {
                ReductionDeviceInfo();
            });

            TreeViewNodeDoubleClickCommand = new ViewModelCommand(parameter =>
            {
                TreeViewNodeDoubleClickExecute(parameter);
            });

        }
        #endregion

        #region 窗体关闭检查
        /// <summary>
        /// 窗体关闭检查
        /// </summary>
        /// <returns></returns>
        public bool CheckBeforeReturnParentWindow()
        {
            // Returns true to let the window close. Only _reportSet1 is compared when it is
            // loaded, which covers the "" and "收据" modes. The selection counts as changed if
            // ReportFileName differs from the saved template, or if IsPut differs from the saved
            // "IsPrintCode" flag. Answering yes saves and returns false, and answering no returns
            // true.
            if (_reportSet1 != null)
            {
                if (ReportFileName != null && ReportFileName.Length > 0)
                {
                    // For example, with "CashierNew80x120" saved, IsPrintCode "False" and
                    // "CashierNew120x93" selected, the names differ, so the user is asked whether
                    // to save.
                    if (!(_reportSet1.SetValue == ReportFileName && IsPut == Convert.ToBoolean(Config.Service.DBClientService.GetList<GblSetting>("KeyNum = @0", "IsPrintCode").FirstOrDefault().SetValue)))
                    {
                        var result = FrmMessageBox.ShowDialog("是否保存当前修改？", "系统提示");
                        if (result.HasValue && (bool)result)
                        {
                            SaveExcute();
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            else if (_reportSet2 != null)
            {
                // Reached only when _reportSet1 was never loaded, as in "废物" mode. The same name
                // and IsPut comparison is made against the saved waste template.
                if (ReportFileName != null && ReportFileName.Length > 0 )
                {
                    if (!(_reportSet2.SetValue == ReportFileName && IsPut == Convert.ToBoolean(Config.Service.DBClientService.GetList<GblSetting>("KeyNum = @0", "IsPrintCode").FirstOrDefault().SetValue)))
                    {
                        var result = FrmMessageBox.ShowDialog("是否保存当前修改？", "系统提示");
                        if (result.HasValue && (bool)result)
                        {
                            SaveExcute();
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            else return true;
        }
        #endregion

        #region Commands Execute
        /// <summary>
        /// Sends the current template to the printer, using the same data and parameter choices
        /// that ShowReport uses for the preview. Unlike the preview, it never adds a Logo
        /// parameter.
        /// </summary>
        private void PrintTestExcute()
        {
            //开始打印
            if (_stateNo == 1)
            {
                // These four templates have no preview and no test print, so the method stops
                // here.
                if (ReportFileName == "TaoDaDataSource1" || ReportFileName == "TaoDaDataSource2" || ReportFileName == "TaoDaDataSource3" || ReportFileName == "TaoDaDataSource4")
                {
                    FrmMessageRemind.Show("此报表暂无预览！");
                    return;
                }

                // Only this template prints the rows built from every active invoice item.
                if (ReportFileName == "CashierNewAll120x93")
                {
                    ReportHelper.Print(ReportFileName, _lstAllPrintTwoPoints, _parameterList);
                }
                else if (ReportFileName == "CashierNew241x120" || ReportFileName == "CashierNew241x139")
                {
                    // The QR parameters go onto a copy so that _parameterList itself never gains
                    // them, even across repeated prints.
                    _parameterList1 = _parameterList.DeepClone() as List<ReportParameter>;
                    _parameterList1.Add(new ReportParameter("PhotoQRcode", ImgString));
                    _parameterList1.Add(new ReportParameter("IsPut", IsPut.ToString()));
                    ReportHelper.Print(ReportFileName, _lstOuInvoiceDtTwoPoints, _parameterList1, _subDataSource);
                }
                else if (ReportFileName == "CashierNew130x100")
                {
                    // Built the same way as in ShowReport. Whichever of the two runs first creates
                    // the list, and RegTime keeps the time of that first call.
                    if (_parameterList2 == null)
                    {
                        _parameterList2 = new List<ReportParameter>();
                        _parameterList2.Add(new ReportParameter("Cash", "0"));
                        _parameterList2.Add(new ReportParameter("Memo", ""));
                        _parameterList2.Add(new ReportParameter("RegTime", DateTime.Now.ToString()));
                        _parameterList2.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
                        _parameterList2.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));
                        _parameterList2.Add(new ReportParameter("Sex", "F"));
                        _parameterList2.Add(new ReportParameter("OuHosTime", DateTime.Now.ToString()));
                    }
                    _data1 = new ReportDataSource(ReportFileName, _lstOuInvoiceDtTwoPoints);
                    ReportHelper.Print(ReportFileName, _lstOuInvoiceDtTwoPoints, _parameterList2, _subDataSource);
                }
                else if (_hasSubReport)
                {
                    // _subDataSource was filled by ReportChanged for this template when its
                    // "CashierNewEMP…" file exists.
                    ReportHelper.Print(ReportFileName, _lstOuInvoiceDtTwoPoints, _parameterList, _subDataSource);
                }
                else
                {
                    ReportHelper.Print(ReportFileName, _lstOuInvoiceDtTwoPoints, _parameterList);
                }
            }
            else if (_stateNo == 2)
            {
                // Waste mode prints the per-day records with the waste parameters.
                ReportHelper.Print(ReportFileName, _wasteInfo, _wasteParameterList);
            }
        }

        /// <summary>
        /// Root nodes have ParentId "G0" and are ignored. Leaves carry their root's ID as text: "1"
        /// for receipt templates and "2" for waste templates. That value decides which setup runs
        /// and which _stateNo is set.
        /// </summary>
        private void TreeViewNodeDoubleClickExecute(object parameter)
        {
            if (parameter != null)
            {
                TreeViewNode tempNode = parameter as TreeViewNode;
                switch (tempNode.ParentId)
                {
                    case "G0":
                        break;
                    case "1":
                        // ReportChanged must run before ShowReport, because it decides
                        // _hasSubReport and fills _subDataSource. GetDeviceInfo loads Device and
                        // _filePath for the new template, and rebuilding the tree moves the
                        // IsSelected mark.
                        ReportFileName = tempNode.Value.ToString();
                        ReportChanged();
                        GetDeviceInfo();
                        ShowReport();
                        _stateNo = 1;
                        LstTreeItems = BinderTreeView();
                        break;
                    case "2":
                        ReportFileName = tempNode.Value.ToString();
                        CanSet = false;//废物处理不能设置打印机和边距
                        Device = new DeviceInfo();
                        // The daily records are built on the first waste selection only. Later
                        // selections rebuild just the parameters, because the parameter set
                        // depends on which waste template is chosen.
                        if (_wasteInfo == null || _wasteInfo.Count == 0)
                        {
                            SetClinicWasteReportData();
                        }
                        else
                        {
                            SetClinicWasteReportParameter();
                        }
                        // The waste preview gets no sub-report sources.
                        _data2 = new ReportDataSource(ReportFileName, _wasteInfo);
                        ShowReportViewer(_data2, _wasteParameterList, null);
                        _stateNo = 2;
                        LstTreeItems = BinderTreeView();
                        break;
                }
            }
        }

        /// <summary>
        /// Called by RefreshCommand and after each margin step. Receipt mode redraws with the
        /// existing data. Waste mode rebuilds the daily records and parameters, then shows the last
        /// _data2 again.
        /// </summary>
        private void RefreshView()
        {
            switch (_stateNo)
            {
                case 1:
                    ShowReport();
                    break;

                case 2:
                    SetClinicWasteReportData();
                    ShowReportViewer(_data2,_wasteParameterList, null);
                    break;
            }
        }

        /// <summary>
        /// Each click moves the printed content by 0.1 by taking it from one margin and giving it
        /// to the opposite margin, so their sum stays the same. For example, top 0.5 and bottom 0.5
        /// become 0.4 and 0.6 after "Up". A move stops when the margin it would shrink is exactly
        /// 0.
        /// </summary>
        private void LayoutButtonClickExcute(object parameter)
        {
            if (parameter as string == "Up")
            {
                //上移
                if (Device.MarginTop == decimal.Parse("0"))
                {
                    FrmMessageRemind.Show("已经到顶了！上边距不能为负数！");
                    return;
                }
                else
                {
                    // Decimal arithmetic keeps the 0.1 steps exact, so a margin such as 0.3
                    // reaches exactly 0 after three steps and the equality check above catches it.
                    Device.MarginTop = Device.MarginTop - decimal.Parse("0.1");
                    Device.MarginBottom = Device.MarginBottom + decimal.Parse("0.1");
                    // Device is replaced with a copy, so bindings receive a new object instead of
                    // the one that was just mutated.
                    Device = Device.DeepClone() as DeviceInfo;
                    RefreshView();
                }
            }
            else if (parameter as string == "Down")
            {
                //下移
                if (Device.MarginBottom == decimal.Parse("0"))
                {
                    FrmMessageRemind.Show("已经到底了！下边距不能为负数！");
                    return;
                }
                else
                {
                    // "Down" is the mirror case: 0.1 moves from the bottom margin to the top
                    // margin, and the move is refused once the bottom margin is 0.
                    Device.MarginTop = Device.MarginTop + decimal.Parse("0.1");
                    Device.MarginBottom = Device.MarginBottom - decimal.Parse("0.1");
                    Device = Device.DeepClone() as DeviceInfo;
                    RefreshView();
                }
            }
            else if (parameter as string == "Left")
            {
                //左移
                if (Device.MarginLeft == decimal.Parse("0"))
                {
                    FrmMessageRemind.Show("已经到最左边了！左边距不能为负数！");
                    return;
                }
                else
                {
                    // "Left" moves 0.1 from the left margin to the right margin.
                    Device.MarginLeft = Device.MarginLeft - decimal.Parse("0.1");
                    Device.MarginRight = Device.MarginRight + decimal.Parse("0.1");
                    Device = Device.DeepClone() as DeviceInfo;
                    RefreshView();
                }
            }
            else if (parameter as string == "Right")
            {
                //右移
                if (Device.MarginRight == decimal.Parse("0"))
                {
                    FrmMessageRemind.Show("已经到最右了！右边距不能为负数！");
                    return;
                }
                else
                {
                    // "Right" moves 0.1 from the right margin to the left margin. With
                    // CashierNew210x85's default right margin of 0, the first "Right" click is
                    // refused.
                    Device.MarginLeft = Device.MarginLeft + decimal.Parse("0.1");
                    Device.MarginRight = Device.MarginRight - decimal.Parse("0.1");
                    Device = Device.DeepClone() as DeviceInfo;
                    RefreshView();
                }
            }

        }

        /// <summary>
        /// Requires edit permission on the template-settings module. The work then splits by
        /// _stateNo. If the selected template differs from the saved one, the GblSetting row is
        /// updated first and the XML paper settings are written only when CanSet is true. Otherwise
        /// only the XML settings are written, again only when CanSet is true.
        /// </summary>
        private void SaveExcute()
        {
            // The permission check runs before anything is written, so a user without it changes
            // neither the database nor ReportSettings.xml.
            if (!IsCanAccessThisModule("前台咨询", "打印模板设置", "编辑"))
            {
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            //保存打印模板
            switch (_stateNo)
            {
                case 1:
                    // A template change is written only when the row was loaded and its stored
                    // value actually differs from the selection.
                    if (_reportSet1 != null && _reportSet1.SetValue != ReportFileName)
                    {
                        _reportSet1.SetValue = ReportFileName;
                        _reportSet1.IsModify = true;
                        _reportSet1.ModiTime = System.DateTime.Now;
                        // _chargeReportName is updated only after the database accepts the change,
                        // so the tree's IsUsing mark moves only on success.
                        if (Config.Service.DBClientService.Update(_reportSet1))
                        {
                            _chargeReportName = _reportSet1.SetValue;
                            GblSetting tempReportSet;
                            // Along with the template, the QR-code flag is stored as "True" or
                            // "False" under the "IsPrintCode" key.
                            tempReportSet = Config.Service.DBClientService.GetList<GblSetting>("KeyNum = @0", "IsPrintCode").FirstOrDefault();
                            tempReportSet.KeyNum = "IsPrintCode";
                            tempReportSet.SetValue = IsPut.ToString();
                            if (Config.Service.DBClientService.Update(tempReportSet))
                            {
                                LstTreeItems = BinderTreeView();
                                FrmMessageRemind.Show("选择模板成功！");
                            }
                            else
                                FrmMessageRemind.Show("选择模板失败！");
                        }
                        else
                            FrmMessageRemind.Show("选择模板失败！");
                        // Refreshes the cached global setting for "CashierReportFileName", whether
                        // or not the update succeeded.
                        Utils.RefreshGblSetting("CashierReportFileName");
                        //窗口设置保存
                        if (CanSet)
                        {
                            if (!SaveReportSettingFile())
                            {
                                FrmMessageRemind.Show("设置失败！");
                            }
                        }
                    }
                    else
                    {
                        //窗口设置保存
                        if (CanSet)
                        {
                            // When the template is unchanged, IsPrintCode is saved only after the
                            // XML write succeeds, and only while CanSet is true.
                            if (SaveReportSettingFile())
                            {
                                GblSetting tempReportSet;
                                tempReportSet = Config.Service.DBClientService.GetList<GblSetting>("KeyNum = @0", "IsPrintCode").FirstOrDefault();
                                tempReportSet.KeyNum = "IsPrintCode";
                                tempReportSet.SetValue = IsPut.ToString();
                                if (Config.Service.DBClientService.Update(tempReportSet))
                                {
                                    LstTreeItems = BinderTreeView();
                                    FrmMessageRemind.Show("设置成功！");
                                }
                                else
                                    FrmMessageRemind.Show("设置失败！");
                            }
                            else
                                FrmMessageRemind.Show("设置失败！");
                        }
                    }
                    break;
                case 2:
                    // Waste mode updates only the template row. No QR-code flag is stored here.
                    if (_reportSet2 != null && _reportSet2.SetValue != _reportFileName)
                    {
                        _reportSet2.SetValue = _reportFileName;
                        _reportSet2.IsModify = true;
                        _reportSet2.ModiTime = System.DateTime.Now;
                        if (Config.Service.DBClientService.Update(_reportSet2))
                        {
                            // After a successful update, the tree's IsUsing mark moves to the new
                            // waste template.
                            _wasteReportName = _reportSet2.SetValue;
                            LstTreeItems = BinderTreeView();
                            FrmMessageRemind.Show("选择模板成功！");
                        }
                        else
                            FrmMessageRemind.Show("选择模板失败！");
                        // Refreshes the same "CashierReportFileName" cache key that the receipt
                        // branch uses.
                        Utils.RefreshGblSetting("CashierReportFileName");
                        if (CanSet)
                        {
                            if (!SaveReportSettingFile())
                            {
                                FrmMessageRemind.Show("设置失败！");
                            }
                        }
                    }
                    else
                    {
                        if (CanSet)
                        {
                            if (SaveReportSettingFile())
                            {
                                FrmMessageRemind.Show("设置成功！");
                            }
                            else
                                FrmMessageRemind.Show("设置失败！");
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 保存报表设置
        /// </summary>
        private bool SaveReportSettingFile()
        {
            // A PageWidth of 0 means no paper settings were loaded into Device, so nothing is
            // written and the method reports failure. The method writes into the existing XML
            // element named after ReportFileName.
            if (_device.PageWidth == 0)
            {
                return false;
            }
            try
            {
                //将纸张设置存到xml配置文档中
                XmlDocument doc = new XmlDocument();
                // Relies on _filePath having been set by GetDeviceInfo.
                doc.Load(_filePath);
                XmlNode node = doc.SelectSingleNode("ReportSettings");
                //这个报表的设置
                XmlNode childNode = node.SelectSingleNode(ReportFileName);
                //修改打印机后所有报表设置都改变
                foreach (XmlNode item in node.ChildNodes)
                {
                    // The printer choice is copied into every report element, while the page size,
                    // margins, orientation and copies change only for the current report.
                    item["PrinterName"].InnerText = Device.PrinterName;
                }
                childNode["PageWidth"].InnerText = Device.PageWidth.ToString();
                childNode["PageHeight"].InnerText = Device.PageHeight.ToString();
                childNode["MarginTop"].InnerText = Device.MarginTop.ToString();
                childNode["MarginBottom"].InnerText = Device.MarginBottom.ToString();
                childNode["MarginLeft"].InnerText = Device.MarginLeft.ToString();
                childNode["MarginRight"].InnerText = Device.MarginRight.ToString();
                // "Z" marks landscape and "H" portrait, the same encoding that GetDeviceInfo reads
                // back.
                childNode["Orientation"].InnerText = Device.Landscape ? "Z" : "H";
                childNode["Copies"].InnerText = Device.Copies.ToString();
                doc.Save(_filePath);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and turned into a false return. Examples are an
                // unreadable file or a missing child element.
                FrmMessageRemind.Show(ex.Message);
                return false;
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// GetReportFileName must run before GetLstReportFile, because the tree built there marks
        /// leaves by the saved template names. In "" mode ReportFileName stays null, so no preview
        /// is shown and no waste parameters are built yet. Each mode prepares only the data its own
        /// tree section needs.
        /// </summary>
        private void Init()
        {
            GetSystemPrinter();
            GetReportFileName();
            GetLstReportFile();
            switch (_tempType)
            {
                case "":
                    // Sample receipt data and waste records are prepared for whichever leaf the
                    // user picks later.
                    InitReportData();
                    SetClinicWasteReportData();
                    break;
                case "收据":
                    // In receipt mode the saved template is shown at once. ReportChanged runs
                    // before ShowReport, for the same reason as in the double-click handler.
                    InitReportData();
                    ReportChanged();
                    GetDeviceInfo();
                    ShowReport();
                    break;

                case "废物":
                    SetClinicWasteReportData();
                    // In waste mode the saved waste template is previewed with the daily records
                    // just built.
                    _data2 = new ReportDataSource(ReportFileName, _wasteInfo);
                    ShowReportViewer(_data2, _wasteParameterList, null);
                    break;

            }
        }

        /// <summary>
        /// 订阅
        /// </summary>
        private void InitSubscribe()
        {
            // Listens for the message under this key. Its string payload becomes _tempType, and
            // Init runs again with that mode.
            EventAggregatorInstance.Subscribe(this, "FrmCashierReportSetViewModel", (string receipt) => //声明收据模板订阅指令
            {
                _tempType = receipt;
                Init();
            });
        }

        /// <summary>
        /// 获取报表名称
        /// </summary>
        private void GetReportFileName()
        {
            // Loads the GblSetting rows that the current mode needs. "" loads both the receipt and
            // waste rows and the IsPut flag, but selects no template. "收据" and "废物" also set
            // ReportFileName to the saved template. When a row is missing, a message is shown and
            // the method returns, so the fields after that point stay unset.
            switch (_tempType)
            {
                case "":
                    string tempStr1 = "CashierReportFileName";
                    _reportSet1 = Config.Service.DBClientService.GetList<GblSetting>("KeyNum = @0", tempStr1).FirstOrDefault();
                    if (_reportSet1 == null)
                    {
                        FrmMessageRemind.Show("参数:" + tempStr1 + "获取失败！");
                        return;
                    }
                    // Convert.ToBoolean accepts "True" or "False" in any letter case, which
                    // matches what SaveExcute writes with bool.ToString().
                    IsPut = Convert.ToBoolean(Config.Service.DBClientService.GetList<GblSetting>("KeyNum = @0", "IsPrintCode").FirstOrDefault().SetValue.ToString());
                    _chargeReportName = _reportSet1.SetValue;
                    string tempStr11 = "WasteReportFileName";
                    _reportSet2 = Config.Service.DBClientService.GetList<GblSetting>("KeyNum = @0", tempStr11).FirstOrDefault();
                    if (_reportSet2 == null)
                    {
                        FrmMessageRemind.Show("参数:" + tempStr11 + "获取失败！");
                        return;
                    }
                    _wasteReportName = _reportSet2.SetValue;
                    break;
                case "收据":
                    string tempStr2 = "CashierReportFileName";
                    _reportSet1 = Config.Service.DBClientService.GetList<GblSetting>("KeyNum = @0", tempStr2).FirstOrDefault();
                    if (_reportSet1 == null)
                    {
                        FrmMessageRemind.Show("参数:" + tempStr2 + "获取失败！");
                        return;
                    }
                    // Selecting the saved template here makes the first preview and the tree's
                    // IsSelected mark start on it.
                    ReportFileName = _reportSet1.SetValue;
                    _chargeReportName = _reportSet1.SetValue;
                    break;

                case "废物":
                    string tempStr3 = "WasteReportFileName";
                    _reportSet2 = Config.Service.DBClientService.GetList<GblSetting>("KeyNum = @0", tempStr3).FirstOrDefault();
                    if (_reportSet2 == null)
                    {
                        FrmMessageRemind.Show("参数:" + tempStr3 + "获取失败！");
                        return;
                    }
                    ReportFileName = _reportSet2.SetValue;
                    _wasteReportName = _reportSet2.SetValue;
                    break;
            }
        }

        /// <summary>
        /// 获取系统打印机
        /// </summary>
        private void GetSystemPrinter()
        {
            // Adds the name of every installed printer. An exception whose message mentions RPC is
            // replaced by a guidance dialog. Any other exception is rethrown to the caller.
            try
            {
                foreach (var item in PrinterSettings.InstalledPrinters)
                {
                    LstPrinter.Add(item.ToString());
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("RPC"))
                {
                    MessageBox.Show("请确认启动了Print Spooler和RPC服务：控制面板->管理工具->服务->找到Print Spooler服务和remote procedure call (rpc)->对这两个服务进行操作：双击打开，在启动类型里选择自动后，点击确定->重新启动电脑。如果有任何疑问请与客服联系。", "系统提示");
                }
                else
                {
                    throw ex;
                }
            }
        }

        private void GetLstReportFile()
        {
            // Loads the active templates in Name order, then rebuilds the tree because the leaves
            // come from this list.
            LstReportFile = Config.Service.DBClientService.GetList<BsReportTemplate>("IsActive").OrderBy(m => m.Name).ToList();
            LstTreeItems = BinderTreeView();
        }
        /// <summary>
        /// 树控件定义
        /// </summary>
        /// <returns></returns>
        private List<TreeViewNode> BinderTreeView()
        {
            // Adds one root for each template kind the mode allows: 1 for receipt templates and 2
            // for waste templates. Any other _tempType value, including null, returns an empty
            // list.
            List<TreeViewNode> nodes = new List<TreeViewNode>();
            switch (_tempType)
            {
                case "":
                    BuildNode(nodes, 1, "收据模板");
                    BuildNode(nodes, 2, "废物处理模板");
                    break;
                case "收据":
                    BuildNode(nodes, 1, "收据模板");
                    break;
                case "废物":
                    BuildNode(nodes, 2, "废物处理模板");
                    break;
            }
            return nodes;
        }

        private void BuildNode(List<TreeViewNode> nodes, int id, string name)
        {
            // Roots are marked with ParentId "G0", which the double-click handler ignores. They
            // are shown bold and blue.
            TreeViewNode node = new TreeViewNode()
            {
                ID = id,
                ParentId = "G0",
                Name = name,
                SetFontWeight = System.Windows.FontWeights.Bold,
                SetForeground = System.Windows.Media.Colors.Blue
            };

            ForeachPropertyNode(node, id);
            nodes.Add(node);
        }
        /// <summary>
        /// Adds one leaf for each template whose TemplateType equals the root ID. Each leaf's
        /// ParentId is that ID as text, which is the value the double-click handler switches on.
        /// For example, with "CashierNew80x120" saved and "CashierNew120x93" selected, the first
        /// leaf gets IsUsing and the second gets IsSelected.
        /// </summary>
        private void ForeachPropertyNode(TreeViewNode node, int pid)
        {
            //获取该类型的模板报表
            var reportFiles = LstReportFile.FindAll(t => t.TemplateType == pid);
            if (reportFiles.Count > 0)
            {
                foreach (var rl in reportFiles)
                {
                    TreeViewNode tempNode = new TreeViewNode() { ID = rl.ID, Name = rl.Name, ParentId = node.ID.ToString(), Value = rl.FileName };
                    // IsUsing is checked against the saved name of the matching kind only, so a
                    // receipt leaf never matches the waste setting.
                    if ((pid == 1 && tempNode.Value == _chargeReportName) || (pid == 2 && tempNode.Value == _wasteReportName))
                    {
                        tempNode.IsUsing = true;
                    }
                    if (tempNode.Value == ReportFileName)
                    {
                        tempNode.IsSelected = true;
                    }
                    node.Children.Add(tempNode);
                }
            }
        }

        /// <summary>
        /// 还原设置
        /// </summary>
        private void ReductionDeviceInfo()
        {
            // Restores the built-in default paper settings for the known receipt templates and
            // redraws the preview. These values match the ones GetDeviceInfo writes when it
            // creates a missing XML entry. Nothing is saved here until SaveExcute runs. An unknown
            // name leaves Device unchanged and shows no preview.
            switch (ReportFileName)
            {
                // Each case sets the page size from the template name: "58x140" gives width 5.8
                // and height 14. Landscape is false, which is stored as "H".
                case "CashierNew58x140":
                    //5.8*14
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("5.8"),
                        PageHeight = decimal.Parse("14"),
                        MarginTop = decimal.Parse("0.5"),
                        MarginBottom = decimal.Parse("0.5"),
                        MarginLeft = decimal.Parse("0.2"),
                        MarginRight = decimal.Parse("0.2"),
                        Landscape = false,
                        Copies = short.Parse("1"),
                    };
                    ShowReport();
                    break;
                case "CashierNew75x105":
                    //7.5*10.5
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("7.5"),
                        PageHeight = decimal.Parse("10.5"),
                        MarginTop = decimal.Parse("0.5"),
                        MarginBottom = decimal.Parse("0.5"),
                        MarginLeft = decimal.Parse("0.3"),
                        MarginRight = decimal.Parse("0.2"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                case "CashierNew80x120":
                    //8*12
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("8"),
                        PageHeight = decimal.Parse("12"),
                        MarginTop = decimal.Parse("0.5"),
                        MarginBottom = decimal.Parse("0.5"),
                        MarginLeft = decimal.Parse("0.2"),
                        MarginRight = decimal.Parse("0.2"),
                        Landscape = false,
                        Copies = short.Parse("1"),
                    };
                    ShowReport();
                    break;
                case "CashierNew120x93":
                    //12*9.3
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("12"),
                        PageHeight = decimal.Parse("9.3"),
                        MarginTop = decimal.Parse("0.3"),
                        MarginBottom = decimal.Parse("0.2"),
                        MarginLeft = decimal.Parse("0.5"),
                        MarginRight = decimal.Parse("0.5"),
                        Landscape = false,
                        Copies = short.Parse("1"),
                    };
                    ShowReport();
                    break;
                case "CashierNewAll120x93":
                    //12*9.3
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("12"),
                        PageHeight = decimal.Parse("9.3"),
                        MarginTop = decimal.Parse("0.3"),
                        MarginBottom = decimal.Parse("0.2"),
                        MarginLeft = decimal.Parse("1"),
                        MarginRight = decimal.Parse("1"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                case "CashierNew120x150":
                    //12*15
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("12"),
                        PageHeight = decimal.Parse("15"),
                        MarginTop = decimal.Parse("1"),
                        MarginBottom = decimal.Parse("1"),
                        MarginLeft = decimal.Parse("0.5"),
                        MarginRight = decimal.Parse("0.5"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                // This template has a larger top margin than the others: 2.5 at the top and 0.5 at
                // the bottom.
                case "CashierNew130x100":
                    //13*10
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("13"),
                        PageHeight = decimal.Parse("10"),
                        MarginTop = decimal.Parse("2.5"),
                        MarginBottom = decimal.Parse("0.5"),
                        MarginLeft = decimal.Parse("1"),
                        MarginRight = decimal.Parse("1"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                case "CashierNew132x190":
                    //13.2*19
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("13.2"),
                        PageHeight = decimal.Parse("19"),
                        MarginTop = decimal.Parse("1"),
                        MarginBottom = decimal.Parse("1"),
                        MarginLeft = decimal.Parse("1"),
                        MarginRight = decimal.Parse("1"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                case "CashierNew155x87":
                    //15.5*8.7
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("15.5"),
                        PageHeight = decimal.Parse("8.7"),
                        MarginTop = decimal.Parse("0.3"),
                        MarginBottom = decimal.Parse("0.2"),
                        MarginLeft = decimal.Parse("0.5"),
                        MarginRight = decimal.Parse("0.5"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                case "CashierNew155x93":
                    //15.5*9.3
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("15.5"),
                        PageHeight = decimal.Parse("9.3"),
                        MarginTop = decimal.Parse("0.3"),
                        MarginBottom = decimal.Parse("0.2"),
                        MarginLeft = decimal.Parse("0.5"),
                        MarginRight = decimal.Parse("0.5"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                case "CashierNew200x130":
                    //20*13
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("20"),
                        PageHeight = decimal.Parse("13"),
                        MarginTop = decimal.Parse("0.5"),
                        MarginBottom = decimal.Parse("0.5"),
                        MarginLeft = decimal.Parse("2.5"),
                        MarginRight = decimal.Parse("2.5"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                // The right margin starts at 0, so the "Right" margin command refuses immediately
                // until a "Left" step adds some margin back.
                case "CashierNew210x85":
                    //21*8.5
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("21"),
                        PageHeight = decimal.Parse("8.5"),
                        MarginTop = decimal.Parse("0.3"),
                        MarginBottom = decimal.Parse("0.2"),
                        MarginLeft = decimal.Parse("0.5"),
                        MarginRight = decimal.Parse("0"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                case "CashierNew241x93":
                    //24.1*9.3
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("24.1"),
                        PageHeight = decimal.Parse("9.3"),
                        MarginTop = decimal.Parse("0.3"),
                        MarginBottom = decimal.Parse("0.2"),
                        MarginLeft = decimal.Parse("2"),
                        MarginRight = decimal.Parse("2"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                case "CashierNew241x120":
                    //24.1*12
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("24.1"),
                        PageHeight = decimal.Parse("12"),
                        MarginTop = decimal.Parse("1"),
                        MarginBottom = decimal.Parse("1"),
                        MarginLeft = decimal.Parse("2"),
                        MarginRight = decimal.Parse("2"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                case "CashierNew241x139":
                    //24.1*13.9
                    Device = new DeviceInfo
                    {
                        ReportName = ReportFileName,
                        PrinterName = "Microsoft XPS Document Writer",
                        PaperName = "testPaper",
                        PageWidth = decimal.Parse("24.1"),
                        PageHeight = decimal.Parse("13.9"),
                        MarginTop = decimal.Parse("1"),
                        MarginBottom = decimal.Parse("1"),
                        MarginLeft = decimal.Parse("2"),
                        MarginRight = decimal.Parse("2"),
                        Landscape = false,
                        Copies = short.Parse("1")
                    };
                    ShowReport();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取报表的打印设置
        /// </summary>
        public void GetDeviceInfo()
        {
            // Loads the current report's paper settings from ReportSettings.xml in the config
            // folder into Device, and sets CanSet. When a known receipt template has no entry yet,
            // defaults are written to the file first. After this call Device is not null, unless
            // the file is missing.
            _filePath = Path.Combine(AppSettings.ConfigFilesPath, "ReportSettings.xml");
            if (!File.Exists(_filePath))
            {
                // When the file is missing, the method returns early and leaves Device, CanSet and
                // the preview as they were.
                FrmMessageRemind.Show("未找到报表设置文件：ReportSettings.xml", "系统提示！");
                return;
            }

            var doc = XDocument.Load(_filePath);
            var reportNodes = doc.Element("ReportSettings").Elements(ReportFileName);
            // CashierNewA4 and CashierNew241x93NDtl never get an entry created. Without one they
            // fall through to the last branch, which gives a blank DeviceInfo and CanSet false.
            if (reportNodes.Count() == 0 && ReportFileName != "CashierNewA4" && ReportFileName != "CashierNew241x93NDtl")
            {
                //将ReportName添加到Xml文件里
                try
                {
                    //将纸张设置存到xml配置文档中
                    XmlDocument doc1 = new XmlDocument();
                    doc1.Load(_filePath);
                    XmlNode node = doc1.SelectSingleNode("ReportSettings");
                    //这个报表的设置
                    XmlNode childNode = doc1.CreateNode(XmlNodeType.Element, ReportFileName, "");
                    XmlNode child1 = doc1.CreateNode(XmlNodeType.Element, "ReportName", "");
                    XmlNode child2 = doc1.CreateNode(XmlNodeType.Element, "PrinterName", "");
                    XmlNode child3 = doc1.CreateNode(XmlNodeType.Element, "PaperName", "");
                    XmlNode child4 = doc1.CreateNode(XmlNodeType.Element, "PageWidth", "");
                    XmlNode child5 = doc1.CreateNode(XmlNodeType.Element, "PageHeight", "");
                    XmlNode child6 = doc1.CreateNode(XmlNodeType.Element, "MarginTop", "");
                    XmlNode child7 = doc1.CreateNode(XmlNodeType.Element, "MarginBottom", "");
                    XmlNode child8 = doc1.CreateNode(XmlNodeType.Element, "MarginLeft", "");
                    XmlNode child9 = doc1.CreateNode(XmlNodeType.Element, "MarginRight", "");
                    XmlNode child10 = doc1.CreateNode(XmlNodeType.Element, "Orientation", "");
                    XmlNode child11 = doc1.CreateNode(XmlNodeType.Element, "Copies", "");
                    childNode.AppendChild(child1);
                    childNode.AppendChild(child2);
                    childNode.AppendChild(child3);
                    childNode.AppendChild(child4);
                    childNode.AppendChild(child5);
                    childNode.AppendChild(child6);
                    childNode.AppendChild(child7);
                    childNode.AppendChild(child8);
                    childNode.AppendChild(child9);
                    childNode.AppendChild(child10);
                    childNode.AppendChild(child11);
                    // Each known template fills the new element with its defaults, appends it,
                    // saves the file and loads the same defaults into Device through
                    // ReductionDeviceInfo, then enables CanSet.
                    switch (ReportFileName)
                    {
                        #region
                        case "CashierNew58x140":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "5.8";
                            childNode["PageHeight"].InnerText = "14";
                            childNode["MarginTop"].InnerText = "0.5";
                            childNode["MarginBottom"].InnerText = "0.5";
                            childNode["MarginLeft"].InnerText = "0.2";
                            childNode["MarginRight"].InnerText = "0.2";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            // ReductionDeviceInfo also redraws the preview, so a first-time
                            // template is shown with its default paper settings.
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew75x105":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "7.5";
                            childNode["PageHeight"].InnerText = "10.5";
                            childNode["MarginTop"].InnerText = "0.5";
                            childNode["MarginBottom"].InnerText = "0.5";
                            childNode["MarginLeft"].InnerText = "0.3";
                            childNode["MarginRight"].InnerText = "0.2";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew80x120":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "8";
                            childNode["PageHeight"].InnerText = "12";
                            childNode["MarginTop"].InnerText = "0.5";
                            childNode["MarginBottom"].InnerText = "0.5";
                            childNode["MarginLeft"].InnerText = "0.2";
                            childNode["MarginRight"].InnerText = "0.2";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew120x93":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "12";
                            childNode["PageHeight"].InnerText = "9.3";
                            childNode["MarginTop"].InnerText = "0.3";
                            childNode["MarginBottom"].InnerText = "0.2";
                            childNode["MarginLeft"].InnerText = "0.5";
                            childNode["MarginRight"].InnerText = "0.5";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNewAll120x93":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "12";
                            childNode["PageHeight"].InnerText = "9.3";
                            childNode["MarginTop"].InnerText = "0.3";
                            childNode["MarginBottom"].InnerText = "0.2";
                            childNode["MarginLeft"].InnerText = "1";
                            childNode["MarginRight"].InnerText = "1";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew120x150":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "12";
                            childNode["PageHeight"].InnerText = "15";
                            childNode["MarginTop"].InnerText = "1";
                            childNode["MarginBottom"].InnerText = "1";
                            childNode["MarginLeft"].InnerText = "0.5";
                            childNode["MarginRight"].InnerText = "0.5";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew130x100":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "13";
                            childNode["PageHeight"].InnerText = "10";
                            childNode["MarginTop"].InnerText = "2.5";
                            childNode["MarginBottom"].InnerText = "0.5";
                            childNode["MarginLeft"].InnerText = "1";
                            childNode["MarginRight"].InnerText = "1";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew132x190":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "13.2";
                            childNode["PageHeight"].InnerText = "19";
                            childNode["MarginTop"].InnerText = "1";
                            childNode["MarginBottom"].InnerText = "1";
                            childNode["MarginLeft"].InnerText = "1";
                            childNode["MarginRight"].InnerText = "1";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew155x87":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "15.5";
                            childNode["PageHeight"].InnerText = "8.7";
                            childNode["MarginTop"].InnerText = "0.3";
                            childNode["MarginBottom"].InnerText = "0.2";
                            childNode["MarginLeft"].InnerText = "0.5";
                            childNode["MarginRight"].InnerText = "0.5";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew155x93":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "15.5";
                            childNode["PageHeight"].InnerText = "9.3";
                            childNode["MarginTop"].InnerText = "0.3";
                            childNode["MarginBottom"].InnerText = "0.2";
                            childNode["MarginLeft"].InnerText = "0.5";
                            childNode["MarginRight"].InnerText = "0.5";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew200x130":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "20";
                            childNode["PageHeight"].InnerText = "13";
                            childNode["MarginTop"].InnerText = "0.5";
                            childNode["MarginBottom"].InnerText = "0.5";
                            childNode["MarginLeft"].InnerText = "2.5";
                            childNode["MarginRight"].InnerText = "2.5";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew210x85":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "21";
                            childNode["PageHeight"].InnerText = "8.5";
                            childNode["MarginTop"].InnerText = "0.3";
                            childNode["MarginBottom"].InnerText = "0.2";
                            childNode["MarginLeft"].InnerText = "0.5";
                            childNode["MarginRight"].InnerText = "0";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew241x93":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "24.1";
                            childNode["PageHeight"].InnerText = "9.3";
                            childNode["MarginTop"].InnerText = "0.3";
                            childNode["MarginBottom"].InnerText = "0.2";
                            childNode["MarginLeft"].InnerText = "2";
                            childNode["MarginRight"].InnerText = "2";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew241x120":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "24.1";
                            childNode["PageHeight"].InnerText = "12";
                            childNode["MarginTop"].InnerText = "1";
                            childNode["MarginBottom"].InnerText = "1";
                            childNode["MarginLeft"].InnerText = "2";
                            childNode["MarginRight"].InnerText = "2";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        case "CashierNew241x139":
                            childNode["ReportName"].InnerText = ReportFileName;
                            childNode["PrinterName"].InnerText = "Microsoft XPS Document Writer";
                            childNode["PaperName"].InnerText = "testPaper";
                            childNode["PageWidth"].InnerText = "24.1";
                            childNode["PageHeight"].InnerText = "13.9";
                            childNode["MarginTop"].InnerText = "1";
                            childNode["MarginBottom"].InnerText = "1";
                            childNode["MarginLeft"].InnerText = "2";
                            childNode["MarginRight"].InnerText = "2";
                            childNode["Orientation"].InnerText = "H";
                            childNode["Copies"].InnerText = "1";
                            node.AppendChild(childNode);
                            doc1.Save(_filePath);
                            ReductionDeviceInfo();
                            CanSet = true;
                            break;
                        #endregion
                        default:
                            // For an unrecognised template, the element built above is never
                            // appended or saved, and Device ends up blank.
                            Device = null;
                            CanSet = false;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // A failed write leaves a blank Device and disables the settings controls.
                    FrmMessageRemind.Show("添加报表设置出错：" + ex.Message);
                    Device = null;
                    CanSet = false;
                }
            }
            else if (reportNodes.Count() > 0)
            {
                // Maps each matching element to a DeviceInfo. If there are duplicates,
                // FirstOrDefault keeps the first. ReportName is not read back from the file.
                var settingsList = from el in doc.Element("ReportSettings").Elements(ReportFileName)
                                   select new DeviceInfo
                                   {
                                       PrinterName = el.Element("PrinterName").Value,
                                       PaperName = el.Element("PaperName").Value,
                                       PageWidth = decimal.Parse(el.Element("PageWidth").Value),
                                       PageHeight = decimal.Parse(el.Element("PageHeight").Value),
                                       MarginBottom = decimal.Parse(el.Element("MarginBottom").Value),
                                       MarginTop = decimal.Parse(el.Element("MarginTop").Value),
                                       MarginLeft = decimal.Parse(el.Element("MarginLeft").Value),
                                       MarginRight = decimal.Parse(el.Element("MarginRight").Value),
                                       Landscape = el.Element("Orientation").Value == "Z",
                                       Copies = short.Parse(el.Element("Copies").Value)
                                   };
                Device = settingsList.ToList().FirstOrDefault();
                CanSet = true;
            }
            else
            {
                Device = null;
                CanSet = false;
            }
            // Replacing null with a blank DeviceInfo means the bindings and the margin commands
            // always have an object to work with.
            if (Device == null)
            {
                Device = new DeviceInfo();
            }
        }

        /// <summary>
        /// Builds the sample data for receipt previews: two fixed rows with two categories each,
        /// two detail lines, the base parameters, and rows that pair up every active invoice item.
        /// Each call appends to the lists rather than replacing them.
        /// </summary>
        private void InitReportData()
        {
            uspOuInvoiceInvItemGoupSumQryTwoPoints item = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
            item.FirstName = "手术费";
            item.FirstAmount = 300;
            item.PatientName = "张三";
            item.MedicalRecordNo = "2015052523";
            item.InvoNo = "31238";
            item.SumAmount = 862;
            item.AmountTally = 0;
            item.AmountPay = 1000;
            item.Doctor = "李四";
            item.CapitalAmout = Utilities.Common.ConvertToCn(1000);
            item.Beneficiary = "王五";
            item.Nurse = "王五";
            item.PreviousArrears = 100;
            item.DiscountNum = 1;
            // Change given is the payment minus the total minus previous arrears, clamped at 0:
            // 1000 − 862 − 100 = 38.
            double num = item.AmountPay - item.SumAmount - item.PreviousArrears;
            item.BackAmout = num > 0 ? num : 0;
            item.SecondName = "药品";
            item.SecondAmount = 178;
            _lstOuInvoiceDtTwoPoints.Add(item);
            item = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
            item.FirstName = "卫生材料";
            item.FirstAmount = 120;
            item.PatientName = "张三";
            item.MedicalRecordNo = "2015052523";
            item.InvoNo = "31238";
            item.SumAmount = 862;
            item.AmountTally = 0;
            item.AmountPay = 1000;
            item.Doctor = "李四";
            item.CapitalAmout = Utilities.Common.ConvertToCn(1000);
            item.Beneficiary = "王五";
            item.Nurse = "王五";
            item.PreviousArrears = 100;
            item.DiscountNum = 1;
            num = item.AmountPay - item.SumAmount - item.PreviousArrears;
            item.BackAmout = num > 0 ? num : 0;
            item.SecondName = "其他";
            item.SecondAmount = 264;
            _lstOuInvoiceDtTwoPoints.Add(item);

            // The detail sample keeps Amount = Totality × Price: 4 × 16 = 64 and 2 × 100 = 200.
            uspOuInvoiceDtlQry item1 = new uspOuInvoiceDtlQry();
            item1.Amount = 64;
            item1.Totality = 4;
            item1.UnitDiagName = "支";
            item1.Name = "牙胶尖";
            item1.Price = 16;
            _lstUspOuInvoiceDtl.Add(item1);
            item1 = new uspOuInvoiceDtlQry();
            item1.Amount = 200;
            item1.Totality = 2;
            item1.UnitDiagName = "支";
            item1.Name = "修复液";
            item1.Price = 100;
            _lstUspOuInvoiceDtl.Add(item1);

            _parameterList.Add(new ReportParameter("ClinicName",UserProfiles.LocationName));
            _parameterList.Add(new ReportParameter("Memo", ""));
            _parameterList.Add(new ReportParameter("RegTime", DateTime.Now.ToString()));
            _parameterList.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
            _parameterList.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));

            // Two items go on each row, in OrderBy order. Even indexes fill the First columns and
            // odd indexes fill the Second columns. A row is added once its Second column is
            // filled, or when an even index is the last item. With five items, the rows are {0,1},
            // {2,3} and {4}. With no items the list stays empty.
            _lstBsInvMzItem = Config.Service.DBClientService.GetList<BsInvMzItem>("IsActive").OrderBy(t => t.OrderBy).ToList();
            uspOuInvoiceInvItemGoupSumQryTwoPoints res = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
            for (int i = 0; i < _lstBsInvMzItem.Count; i++)
            {
                // Only the first row carries the patient and invoice fields. Later rows hold just
                // category names and amounts.
                if (i == 0)
                {
                    res.FirstName = _lstBsInvMzItem[0].Name;
                    res.FirstAmount = 300;
                    res.PatientName = "张三";
                    res.MedicalRecordNo = "2015052523";
                    res.InvoNo = "31238";
                    res.SumAmount = 862;
                    res.AmountTally = 0;
                    res.AmountPay = 1000;
                    res.Doctor = "李四";
                    res.CapitalAmout = Utilities.Common.ConvertToCn(1000);
                    res.Beneficiary = "王五";
                    res.Nurse = "王五";
                    res.PreviousArrears = 100;
                    res.DiscountNum = 1;
                    double changeAmount = res.AmountPay - res.SumAmount - res.PreviousArrears;
                    res.BackAmout = changeAmount > 0 ? changeAmount : 0;
                    // With a single active item, the half-filled first row is added and the method
                    // ends.
                    if (i == _lstBsInvMzItem.Count - 1)//如果是最后一项直接保存
                    {
                        _lstAllPrintTwoPoints.Add(res);
                        return;
                    }
                    continue;
                }
                else if (i == 1)
                {
                    res.SecondName = _lstBsInvMzItem[1].Name;
                    res.SecondAmount = 178;
                    _lstAllPrintTwoPoints.Add(res);
                    // A new row object is created only when more items follow, so the row just
                    // added is never changed afterwards.
                    if (i != _lstBsInvMzItem.Count - 1)//如果不是最后一项再new一次
                    {
                        res = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                    }
                    else//如果是最后一项不需要返回
                    {
                        continue;
                    }
                }
                else
                {
                    if (i % 2 == 0)
                    {
                        res.FirstName = _lstBsInvMzItem[i].Name;
                        // Amounts from index 2 on are (i − 2) × 100, except when (i − 2) is a
                        // multiple of 3, which gives 0. For indexes 2 to 6 that is 0, 100, 200, 0
                        // and 400.
                        res.FirstAmount = (i - 2) % 3 == 0 ? 0 : (i - 2) * 100;
                        if (i == _lstBsInvMzItem.Count - 1)
                        {
                            _lstAllPrintTwoPoints.Add(res);
                            return;
                        }
                    }
                    // An odd index completes the row and adds it to the list.
                    if (i % 2 == 1)
                    {
                        res.SecondName = _lstBsInvMzItem[i].Name;
                        res.SecondAmount = (i - 2) % 3 == 0 ? 0 : (i - 2) * 100;
                        _lstAllPrintTwoPoints.Add(res);
                        if (i != _lstBsInvMzItem.Count - 1)//如果不是最后一项再new一次
                        {
                            res = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                        }
                        else//如果是最后一项不需要返回
                        {
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 计算并获取报表
        /// </summary>
        private void ReportChanged()
        {
            // Names shorter than 10 characters are skipped, and _hasSubReport keeps its previous
            // value.
            if (ReportFileName == null || ReportFileName.Length < 10)
                return;
            // Swaps the first 10 characters for "CashierNewEMP". For example, "CashierNew80x120"
            // becomes "CashierNewEMP80x120", looked up as ReportFiles\CashierNewEMP80x120.rdlc
            // under the application folder.
            string tempStr = "CashierNewEMP" + ReportFileName.Substring(10, ReportFileName.Length - 10);
            _reportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportFiles\\" + tempStr + ".rdlc");
            if (File.Exists(_reportPath))
            {
                // When the sub-report file exists, the sources are reset to one source named after
                // it, holding the sample detail lines. When it does not exist, only the flag
                // changes and _subDataSource keeps its old contents.
                _subDataSource.Clear();
                //生成子报表参数的数据源
                _subDataSource.Add(new ReportDataSource(tempStr, _lstUspOuInvoiceDtl));
                _hasSubReport = true;
            }
            else
            {
                _hasSubReport = false;
            }
        }

        /// <summary>
        /// 显示报表
        /// </summary>
        public void ShowReport()
        {
            // Chooses the data and parameters for the preview by template name. The 241-wide
            // templates get the QR-code, IsPut and logo parameters. CashierNew130x100 gets its own
            // parameter set. The others use the base list, with a logo added for the A4 and
            // 241-wide names. Sub-report sources are passed only when a branch needs them.
            if (ReportFileName == "TaoDaDataSource1" || ReportFileName == "TaoDaDataSource2" || ReportFileName == "TaoDaDataSource3" || ReportFileName == "TaoDaDataSource4")
            {
                FrmMessageRemind.Show("此报表暂无预览！");
                return;
            }
            // Only this template is previewed with the rows that pair every active invoice item.
            if (ReportFileName == "CashierNewAll120x93")
            {
                //查询数据
                _data1 = new ReportDataSource(ReportFileName, _lstAllPrintTwoPoints);
                ShowReportViewer(_data1, _parameterList, null);
            }
            else if (ReportFileName == "CashierNew241x120" || ReportFileName == "CashierNew241x139")
            {
                _parameterList1 = _parameterList.DeepClone() as List<ReportParameter>;
                _parameterList1.Add(new ReportParameter("PhotoQRcode", ImgString));
                _parameterList1.Add(new ReportParameter("IsPut", IsPut.ToString()));

                //查询数据
                _data1 = new ReportDataSource(ReportFileName, _lstOuInvoiceDtTwoPoints);
                // The logo is added only when the hospital has one, as base64 of its stored bytes.
                if (UserProfiles.HospitalLogo != null)
                {
                    _parameterList1.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                }
                // _subDataSource is passed here whether or not the sub-report file was found.
                ShowReportViewer(_data1, _parameterList1, _subDataSource);
            }
            else if (ReportFileName == "CashierNew130x100")
            {
                // Created on the first preview or print and then reused, so its RegTime and
                // OuHosTime keep the time of that first call.
                if (_parameterList2 == null)
                {
                    _parameterList2 = new List<ReportParameter>();
                    _parameterList2.Add(new ReportParameter("Cash", "0"));
                    _parameterList2.Add(new ReportParameter("Memo", ""));
                    _parameterList2.Add(new ReportParameter("RegTime", DateTime.Now.ToString()));
                    _parameterList2.Add(new ReportParameter("Address", UserProfiles.LocationAddress));
                    _parameterList2.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));
                    _parameterList2.Add(new ReportParameter("Sex", "F"));
                    _parameterList2.Add(new ReportParameter("OuHosTime", DateTime.Now.ToString()));
                }
                _data1 = new ReportDataSource(ReportFileName, _lstOuInvoiceDtTwoPoints);
                ShowReportViewer(_data1, _parameterList2, _subDataSource);
            }
            else if (_hasSubReport)
            {
                _data1 = new ReportDataSource(ReportFileName, _lstOuInvoiceDtTwoPoints);
                // The logo goes on a copy of the base list, so _parameterList stays free of it
                // across template switches.
                if (UserProfiles.HospitalLogo != null && (_reportFileName == "CashierNewA4" || _reportFileName.Contains("CashierNew241x")))
                {
                    var list = _parameterList.DeepClone() as List<ReportParameter>;
                    list.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                    ShowReportViewer(_data1, list, _subDataSource);
                }
                else
                {
                    ShowReportViewer(_data1, _parameterList, _subDataSource);
                }
            }
            else
            {
                _data1 = new ReportDataSource(ReportFileName, _lstOuInvoiceDtTwoPoints);
                // Same logo rule as above, for templates without a sub-report, with a null guard
                // on the name.
                if (UserProfiles.HospitalLogo != null && (_reportFileName == "CashierNewA4" || (_reportFileName != null && _reportFileName.Contains("CashierNew241x"))))//A4及24.1宽的收据需要带LOGO打印
                {
                    var list = _parameterList.DeepClone() as List<ReportParameter>;
                    list.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));
                    ShowReportViewer(_data1, list, null);
                }
                else
                {
                    ShowReportViewer(_data1, _parameterList, null);
                }
            }
        }

        /// <summary>
        /// 初始化废物报表数据
        /// </summary>
        private void SetClinicWasteReportData()
        {
            // Waste parameters are built only once a template name is known. In "" mode at
            // start-up only the daily records are created.
            var now = DateTime.Now;
            if (ReportFileName != null)
            {
                SetClinicWasteReportParameter();
            }
            _wasteInfo = new List<AFClinicalWasteRecord>();
            // One record per day of the current month, numbered from 1. A leap-year February gives
            // 29 records and December gives 31.
            var daysInMonth = DateTime.DaysInMonth(now.Year, now.Month);
            for (int day = 1; day <= daysInMonth; day++)
            {
                var wasteReport = new AFClinicalWasteRecord();
                wasteReport.RecordDay = day;
                _wasteInfo.Add(wasteReport);
                wasteReport = null;
            }
        }

        /// <summary>
        /// 废物处理指令参数
        /// </summary>
        private void SetClinicWasteReportParameter()
        {
            // Every waste template gets the clinic name and the current year ("Nian") and month
            // ("Yue"). ClinicalWasteBlank1 also gets three fixed sample values for the receiving
            // unit, the supervising unit and the contact. ClinicalWasteBlank and any other name
            // get only the base three.
            var now = DateTime.Now;
            _wasteParameterList = new List<ReportParameter>();
            _wasteParameterList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            _wasteParameterList.Add(new ReportParameter("Nian", now.Year.ToString()));
            _wasteParameterList.Add(new ReportParameter("Yue", now.Month.ToString()));
            switch (ReportFileName)
            {
                case "ClinicalWasteBlank":

                    break;
                case "ClinicalWasteBlank1":
                    _wasteParameterList.Add(new ReportParameter("ReceiveUnit", "示例固体废物处理有限公司"));
                    _wasteParameterList.Add(new ReportParameter("SuperviseUnit", "示例市环境保护局监制"));
                    _wasteParameterList.Add(new ReportParameter("Contact", "0000-0000000、13800000000赵六"));
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
