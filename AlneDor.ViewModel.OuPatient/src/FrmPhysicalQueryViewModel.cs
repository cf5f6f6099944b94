/*
 * Backs a WPF query screen that runs one of two searches, shows the rows in bindable lists,
 * exports the grid and opens a patient's record dialog from a selected row. Both searches copy the
 * bound filter properties into a PMPatientQuery, run the database query on a background task, and
 * hand the result list back through DispatcherHelper.CheckBeginInvokeOnUI, with IsLoading shown
 * while that happens. IsChecked decides whether the date range and attach type go into the query.
 * The constructor that takes pageType sets _xmltag, which later picks the export title. The two
 * constructors also fill LstAttachType from different global lists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Framework.Services;
using System.Windows.Input;
using System.Collections.Generic;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Client.Base;
using System.Windows;
using AlneDor.Model.Custom.UspModel;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Interop;
using AlneDor.WebInterface;
using Microsoft.Reporting.WinForms;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmPhysicalQueryViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by the string constructor and empty otherwise. ExportClickExecute compares it
        /// with "FrmPhysiTestQuery" to choose the export title.
        /// </summary>
        private string _xmltag = string.Empty;
        private string _searchName = string.Empty;
        private UspOuRecipeDtl _selectedPatient = new UspOuRecipeDtl();
        private uspPhysicalTestQuery _selectedTestPatient = new uspPhysicalTestQuery();
        /// <summary>
        /// Both bounds are taken from the server clock when the object is built. Until the user or
        /// the date handlers change them, a ranged search starts and ends at that same instant.
        /// </summary>
        private DateTime _searchStartTime = DBClientService.GetServerTime();
        private DateTime _searchEndTime = DBClientService.GetServerTime();
        private string _searchItem = string.Empty;
        private int _searchDoctorId = 0;
        private string _searchPhone = string.Empty;

        /// <summary>
        /// Rows from SearchExecute. The list is replaced as a whole rather than changed in place,
        /// so the setter's SetProperty is what updates the bound grid.
        /// </summary>
        private List<UspOuRecipeDtl> _lstOuRecipeDtl = new List<UspOuRecipeDtl>();
        /// <summary>
        /// 体检工作量列表
        /// </summary>
        private List<uspPhysicalTestQuery> _lstPhysicalTest = new List<uspPhysicalTestQuery>();

        /// <summary>
        /// True by default, so both searches send the date range and attach type unless the user
        /// clears it.
        /// </summary>
        private bool _isChecked = true;
        private int _searchTjLocationId = 0;

        /// <summary>
        /// 是否正在加载数据(默认为否)
        /// </summary>
        private Visibility _isLoading = Visibility.Hidden;
        private bool _isProcessBusy = false;

        private List<BsCmmonData> _lstAttachType = new List<BsCmmonData>();

        /// <summary>
        /// Starts at 2, the same value ResetExecute restores.
        /// </summary>
        private int _selectedAttachType = 2;

        /// <summary>
        /// The commands are created first so they already exist when the view binds to them.
        /// _lstAttachType is still the empty list from its initializer at this point, so the Count
        /// check is always true here and the list always comes from Global.LstAttachType.
        /// </summary>
        public FrmPhysicalQueryViewModel()
        {
            InitCommand();
            if (LstAttachType.Count == 0)
                LstAttachType = Global.LstAttachType;
        }
        //默认为理疗工作量
        public FrmPhysicalQueryViewModel(string pageType)
        {
            // pageType is kept only for choosing the export title.
            InitCommand();
            _xmltag = pageType;

            // Same check as the other constructor, but this one takes its list from
            // Global.LstOverType instead of Global.LstAttachType.
            if (LstAttachType.Count == 0)
                LstAttachType = Global.LstOverType;
        }

        /// <summary>
        ///UserControl_Loaded事件
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 选中起始时间
        /// </summary>
        public ICommand SelectedStartDateChangedCommand { get; private set; }

        /// <summary>
        /// 选中结束时间
        /// </summary>
        public ICommand SelectedEndDateChangedCommand { get; private set; }

        /// <summary>
        /// 查找患者ICommand
        /// </summary>
        public ICommand SearchCommand { get; private set; }

        /// <summary>
        /// 重置
        /// </summary>
        public ICommand ResetCommand { get; private set; }

        /// <summary>
        /// 查看病患档案
        /// </summary>
        public ICommand PatientAllInfoClickCommand { get; private set; }

        /// <summary>
        /// 导出ICommand
        /// </summary>
        public ICommand ExportClickCommand { get; private set; }

        /// <summary>
        /// 查询理疗工作量、查询体检工作量Command
        /// </summary>
        public ICommand SearchPhysicalTestCommand { get; private set; }

        /// <summary>
        /// Each command forwards to one private Execute method. Only the record, export and
        /// physical-test commands pass the command parameter through.
        /// </summary>
        private void InitCommand()
        {
            //UserControl_Loaded事件
            UserControlLoadedCommand = new ViewModelCommand((parameter) =>
            {
                UserControlLoadedExecute();

            });

            //选中起始时间
            SelectedStartDateChangedCommand = new ViewModelCommand((parameter) =>
            {
                StartDateChangedExecute();
            });

            //选中结束时间
            SelectedEndDateChangedCommand = new ViewModelCommand((parameter) =>
            {
                EndDateChangedExecute();
            });

            //查找患者
            SearchCommand = new ViewModelCommand((parameter) =>
            {
                SearchExecute();
            });

            //重置
            ResetCommand = new ViewModelCommand((parameter) =>
            {
                ResetExecute();
            });

            //查看病患档案
            PatientAllInfoClickCommand = new ViewModelCommand((parameter) =>
            {
                PatientAllInfoClickExecute(parameter);
            });

            //导出
            ExportClickCommand = new ViewModelCommand((parameter) =>
            {
                ExportClickExecute(parameter);
            });

            //查询理疗工作量
            SearchPhysicalTestCommand = new ViewModelCommand((parameter) =>
            {
                SearchPhysicalTestExecute(parameter);
            });
        }
        #region 查询理疗工作量
        /// <summary>
        /// 查询理疗工作量，带参数，以便关于查询方法中使用
        /// </summary>
        /// <param name="parameter"></param>
        private void SearchPhysicalTestExecute(object parameter)
        {
            // Initialize is called on the command's own thread before the task starts. The
            // finished list is then passed back through CheckBeginInvokeOnUI rather than assigned
            // from inside the task.
            DispatcherHelper.Initialize();

            // The database call runs on a task so the window is not blocked while the query runs.
            Task task = Task.Factory.StartNew((obj) =>
            {
                try
                {
                    IsLoading = Visibility.Visible;
                    PMPatientQuery pm = new PMPatientQuery();
                    pm.Name = SearchName;
                    pm.ItemName = SearchItem;
                    pm.DoctorId = SearchDoctorId;
                    // Only this search sends SearchTjLocationId. SearchExecute does not.
                    pm.TjLocationId = SearchTjLocationId;

                    // When IsChecked is false, StartTime, EndTime and SelectedAttachType keep
                    // whatever values a new PMPatientQuery has.
                    if (IsChecked)
                    {
                        pm.StartTime = SearchStartTime;
                        pm.EndTime = SearchEndTime;
                        pm.SelectedAttachType = SelectedAttachType; //附加费方式
                    }

                    // The logged-in user's location is always added, whatever IsChecked is.
                    pm.LocationId = UserProfiles.LocationID;  //增加患者科室保健医院体检工作可以查看改科室医生的其他医院体检工作
                    List<uspPhysicalTestQuery> lstPhysicalTest = OuClinicDiagnosis.SearchPhysicalTestQuery(pm);
                    // The list is assigned first and the loading indicator is hidden second, both
                    // inside the UI callback.
                    DispatcherHelper.CheckBeginInvokeOnUI(
                      new Action<List<uspPhysicalTestQuery>>(
                      lstPhysicalTestQuery =>
                      {
                          LstPhysicalTest = lstPhysicalTestQuery;
                          IsLoading = Visibility.Collapsed;
                      }), lstPhysicalTest);
                }
                catch (Exception err)
                {
                    // OutOfMemoryException gets a prompt asking the user to narrow the conditions.
                    // Any other exception goes to FrmShowError. The loading indicator is hidden in
                    // both cases.
                    if (err is OutOfMemoryException)
                        FrmMessageRemind.Show("查询的数据量过大，请填写合适条件进行查询！");
                    else
                        FrmShowError.Show(err);
                    IsLoading = Visibility.Collapsed;
                }
            }, parameter);
        }
        #endregion
        #region 导出
        /// <summary>
        /// 导出
        /// </summary>
        private void ExportClickExecute(object parameter)
        {
            try
            {
                // The parameter should be the grid itself. A null value, an object that is not a
                // DataGrid, or a grid with no rows each stop the export with its own message.
                if (null == parameter)
                {
                    FrmMessageRemind.Show("导出出错：当前表格为空！");
                    return;
                }

                DataGrid dg = parameter as DataGrid;

                if (null == dg)
                {
                    FrmMessageRemind.Show("获取DataGrid失败！", "系统提示");
                    return;
                }

                if (dg.Items.Count == 0)
                {
                    FrmMessageRemind.Show("当前表格内容为空，请先查找", "系统提示");
                    return;
                }
                // Example: with _xmltag "FrmPhysiTestQuery", the title becomes the physical-test
                // title followed by today's local date as eight digits in yyyyMMdd form. Any other
                // tag keeps the physiotherapy title.
                string dgHeaderName = "理疗工作量";
                if (_xmltag == "FrmPhysiTestQuery")
                    dgHeaderName = "体检工作量";
                dgHeaderName = dgHeaderName + string.Format("{0:yyyyMMdd}", DateTime.Now);
                DataGridExport.ExportDataGrid(dg, dgHeaderName);
            }
            catch (Exception err)
            {
                // Any export failure is shown with its message and stack trace instead of leaving
                // the method.
                FrmShowError.Show("导出过程出错", err.Message + "\r\n" + err.StackTrace, "系统信息");
            }
        }
        #endregion

        #region 查询病患档案
        /// <summary>
        /// 查看病患档案
        /// </summary>
        /// <param name="parameter">客户数据（传入患者参数）</param>
        private void PatientAllInfoClickExecute(object parameter)
        {  //查询病患档案信息
            // An empty query object is always created. It is filled only when the parameter is one
            // of the two row types.
            uspHisOuPatientQry uspHisOuPatientQry = new uspHisOuPatientQry();

            if (parameter != null && parameter is UspOuRecipeDtl)
            {
                UspOuRecipeDtl UspOuRecipeDtlObj = parameter as UspOuRecipeDtl;
                // The row's ID becomes PatId, and the registration id of the row becomes the query
                // object's ID.
                uspHisOuPatientQry.PatId = UspOuRecipeDtlObj.ID;
                uspHisOuPatientQry.CardNo = UspOuRecipeDtlObj.VipCardNo;

                uspHisOuPatientQry.ID = UspOuRecipeDtlObj.MzRegId;

                uspHisOuPatientQry.Sex = UspOuRecipeDtlObj.Sex;
                uspHisOuPatientQry.PatientName = UspOuRecipeDtlObj.Name;
                // int.Parse needs Age to hold a whole number. A null or non-numeric value throws
                // out of this method before any dialog opens.
                uspHisOuPatientQry.Age = int.Parse(UspOuRecipeDtlObj.Age);
                uspHisOuPatientQry.AgeString = int.Parse(UspOuRecipeDtlObj.Age) + "岁";
                uspHisOuPatientQry.Comments = UspOuRecipeDtlObj.Memo;
                uspHisOuPatientQry.Mobile = UspOuRecipeDtlObj.Phone;
            }

            else if (parameter != null && parameter is uspPhysicalTestQuery)
            {
                // The physical-test row fills the same fields but reads PatName and MZRegID, and
                // it sets no Comments.
                uspPhysicalTestQuery UspOuRecipeDtlObj = parameter as uspPhysicalTestQuery;

                uspHisOuPatientQry.PatId = UspOuRecipeDtlObj.ID;
                uspHisOuPatientQry.CardNo = UspOuRecipeDtlObj.VipCardNo;

                uspHisOuPatientQry.ID = UspOuRecipeDtlObj.MZRegID;

                uspHisOuPatientQry.Sex = UspOuRecipeDtlObj.Sex;
                uspHisOuPatientQry.PatientName = UspOuRecipeDtlObj.PatName;
                uspHisOuPatientQry.Age = int.Parse(UspOuRecipeDtlObj.Age);
                uspHisOuPatientQry.AgeString = int.Parse(UspOuRecipeDtlObj.Age) + "岁";

                uspHisOuPatientQry.Mobile = UspOuRecipeDtlObj.Phone;
            }

            //从配置文件获取菜单绑定的窗体
            if (parameter is UspOuRecipeDtl || parameter is uspPhysicalTestQuery)
            {
                // The form is looked up by its type name string, with the query object as its only
                // argument. It is shown modally only if the lookup returns a Window; anything else
                // does nothing.
                FrameworkElement frameworkElement = RoleModuleTreeHelper.SelectFrameworkElement(
                    "AlneDor.Client.OuPatient.FrmPatientAllInfo_2", new object[] { uspHisOuPatientQry });

                var window = frameworkElement as Window;
                if (window != null)
                    window.ShowDialog();
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！"); return;
            }
        }

        #endregion

        #region UserControl_Loaded
        /// <summary>
        /// UserControl_Loaded
        /// </summary>
        private void UserControlLoadedExecute()
        {

        }
        #endregion

        #region 重置
        /// <summary>
        /// 重置，清空查询条件
        /// </summary>
        private void ResetExecute()
        {
            // The text filters, doctor, attach type and both result lists are cleared. The dates,
            // IsChecked and SearchTjLocationId keep their values.
            SearchName = string.Empty;
            SearchItem = string.Empty;
            SearchDoctorId = 0;
            SearchPhone = string.Empty;
            SelectedAttachType = 2;
            LstOuRecipeDtl = new List<UspOuRecipeDtl>();
            LstPhysicalTest = new List<uspPhysicalTestQuery>();
        }
        #endregion

        #region Search
        /// <summary>
        /// 查找命令入口
        /// </summary>
        private void SearchExecute()
        {
            // Works the same way as SearchPhysicalTestExecute, with these differences: it calls
            // SearchLLOuRecipeDtl, sends Phone only when IsChecked is true, and sends no location.
            // Every error is shown as plain message text.
            DispatcherHelper.Initialize();

            Task task = Task.Factory.StartNew((obj) =>
            {
                try
                {
                    IsLoading = Visibility.Visible;
                    PMPatientQuery pm = new PMPatientQuery();
                    pm.Name = SearchName;
                    pm.ItemName = SearchItem;
                    pm.DoctorId = SearchDoctorId;

                    if (IsChecked)
                    {
                        pm.StartTime = SearchStartTime;
                        pm.EndTime = SearchEndTime;
                        pm.Phone = SearchPhone;
                        pm.SelectedAttachType = SelectedAttachType;
                    }

                    List<UspOuRecipeDtl> lstUspOuRecipeDtl = OuClinicDiagnosis.SearchLLOuRecipeDtl(pm);
                    DispatcherHelper.CheckBeginInvokeOnUI(
                      new Action<List<UspOuRecipeDtl>>(
                      LstUspOuRecipeDtl =>
                      {
                          LstOuRecipeDtl = LstUspOuRecipeDtl;

                          IsLoading = Visibility.Collapsed;
                      }), lstUspOuRecipeDtl);
                }
                catch (Exception err)
                {
                    IsLoading = Visibility.Collapsed;
                    FrmMessageRemind.Show(err.Message);
                }
            }, null);
        }

        /// <summary>
        /// Returns false and prompts only when no range is used and the name, item and doctor
        /// filters are all empty. With IsChecked true the result is always true.
        /// </summary>
        private bool CheckSearch()
        {
            bool flag = true;
            if (IsChecked)
            {
                DateTime dtStartTime = SearchStartTime;
                DateTime dtEndTime = SearchEndTime;
                bool c = ((dtEndTime - dtStartTime).Days > 0);
            }
            else
            {
                if (string.IsNullOrEmpty(SearchName) && string.IsNullOrEmpty(SearchItem) && SearchDoctorId == 0)
                {
                    flag = false;
                    FrmMessageRemind.Show("请先输入查询条件！");
                }
            }
            return flag;
        }
        #endregion

        #region 结束时间发生变化时
        /// <summary>
        /// If the chosen end is already in the past, the end date is moved forward to the server
        /// time.
        /// </summary>
        private void EndDateChangedExecute()
        {
            // The comparison includes the time of day. An end date picked as midnight of the
            // current day is therefore earlier than the server time and is replaced by the current
            // server instant.
            DateTime serverTime = DBClientService.GetServerTime();
            if (SearchEndTime < serverTime)
            {
                SearchEndTime = serverTime;
            }

        }
        #endregion

        #region 起始时间发生变化时
        /// <summary>
        /// A start later than the server time is set back to the server time and also pulls the
        /// end date back to the server time.
        /// </summary>
        private void StartDateChangedExecute()
        {
            // Example: picking tomorrow as the start resets both bounds to the server's current
            // time. A start in the past leaves the end date as it was.
            DateTime serverTime = DBClientService.GetServerTime();
            if (SearchStartTime > serverTime)
            {
                SearchStartTime = serverTime;
                SearchEndTime = serverTime;
            }
        }
        #endregion

        #region 属性设置(搜索人员名称, 查询历史信息对象, 体检人员查询对象)
        /// <summary>
        /// 搜索人员名称
        /// </summary>
        public string SearchName
        {
            get { return _searchName; }
            set { SetProperty(ref _searchName, value); }
        }

        /// <summary>
        /// 查询历史信息对象
        /// </summary>
        public UspOuRecipeDtl SelectedPatient
        {
            get { return _selectedPatient; }
            set { SetProperty(ref _selectedPatient, value); }
        }

        /// <summary>
        /// 体检人员查询对象
        /// </summary>
        public uspPhysicalTestQuery SelectedTestPatient
        {
            get { return _selectedTestPatient; }
            set { SetProperty(ref _selectedTestPatient, value); }
        }

        /// <summary>
        /// 收费开始时间
        /// </summary>
        public DateTime SearchStartTime
        {
            get { return _searchStartTime; }
            set { SetProperty(ref _searchStartTime, value); }
        }

        /// <summary>
        /// 收费结束时间
        /// </summary>
        public DateTime SearchEndTime
        {
            get { return _searchEndTime; }
            set { SetProperty(ref _searchEndTime, value); }
        }
        /// <summary>
        /// 收费项目
        /// </summary>
        public string SearchItem
        {
            get { return _searchItem; }
            set { SetProperty(ref _searchItem, value); }
        }

        /// <summary>
        /// 0 means no doctor is chosen. ResetExecute restores 0, and CheckSearch treats 0 as an
        /// empty filter.
        /// </summary>
        public int SearchDoctorId
        {
            get { return _searchDoctorId; }
            set { SetProperty(ref _searchDoctorId, value); }
        }

        /// <summary>
        /// 手机号
        /// </summary>
        public string SearchPhone
        {
            get { return _searchPhone; }
            set { SetProperty(ref _searchPhone, value); }
        }

        /// <summary>
        /// 查询理疗适应症对象
        /// </summary>
        public List<UspOuRecipeDtl> LstOuRecipeDtl
        {
            get { return _lstOuRecipeDtl; }
            set { SetProperty(ref _lstOuRecipeDtl, value); }
        }

        /// <summary>
        /// 理疗工作量功能
        /// </summary>
        public List<uspPhysicalTestQuery> LstPhysicalTest
        {
            get { return _lstPhysicalTest; }
            set { SetProperty(ref _lstPhysicalTest, value); }
        }
        /// <summary>
        /// 是否支持区间查询
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value); }
        }

        /// <summary>
        /// Sent only by the physical-test search, and ResetExecute does not clear it.
        /// </summary>
        public int SearchTjLocationId
        {
            get { return _searchTjLocationId; }
            set { SetProperty(ref _searchTjLocationId, value); }

        }

        /// <summary>
        /// 是否正在加载数据(默认为否)
        /// </summary>
        public Visibility IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        /// <summary>
        /// 窗体使用
        /// </summary>
        public bool IsProcessBusy
        {
            get { return _isProcessBusy; }
            set { SetProperty(ref _isProcessBusy, value); }
        }

        /// <summary>
        /// Filled once by the constructor, from a different global list depending on which
        /// constructor ran.
        /// </summary>
        public List<BsCmmonData> LstAttachType
        {
            get { return _lstAttachType; }
            set { SetProperty(ref _lstAttachType, value); }
        }


        /// <summary>
        /// Sent to the query only when IsChecked is true.
        /// </summary>
        public int SelectedAttachType
        {
            get { return _selectedAttachType; }
            set { SetProperty(ref _selectedAttachType, value); }
        }

        #endregion

    }
}
