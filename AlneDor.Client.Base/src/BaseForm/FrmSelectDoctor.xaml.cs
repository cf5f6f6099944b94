/*
 * A WPF dialog that makes the user pick a doctor and, where shown, an adviser in the nurse combo,
 * then returns both as BsUser objects. Each constructor sets the title, the confirm text and which
 * controls are visible. The three-argument constructor loads the day's adviser schedule on a
 * background task, fills the nurse combo on the UI thread and preselects an adviser. After that it
 * turns on a check that reacts when the user picks an adviser who is stopped. On OK, the
 * selections are copied into DoctorID and NurseID and DialogResult is set to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading.Tasks;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Utilities;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config.Common;
namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// FrmSelectDoctor.xaml 的交互逻辑
    /// </summary>
    public partial class FrmSelectDoctor : Window
    {
        /// <summary>
        /// Callback run on every nurse combo selection change. It stays null until the schedule
        /// list is bound and the default adviser is selected. It is also set to null while the code
        /// changes the selection itself, so those changes do not run the stopped-adviser check
        /// again.
        /// </summary>
        private Action SelectionAdviserChangedCommand = null;
        /// <summary>
        /// Backing fields for DoctorID and NurseID. Only Btn_OK_Click writes them, through the
        /// private setters.
        /// </summary>
        private BsUser _doctorID;
        private BsUser _nurseID;

        /// <summary>
        /// One row of the nurse combo: a scheduled adviser for one day, made from a schedule entry
        /// plus the user's name from the cache. A row built with default values (ID 0, AdviserId 0)
        /// is used as the blank leading entry.
        /// </summary>
        [Serializable]
        public class uspAdviserQry
        {
            private int _iD = 0;
            private string _name = "";
            private string _details = "";
            private int _adviserId = 0;
            private DateTime _scheduleDate = DateTime.MinValue;
            private int _sortNO = 0;
            private int _bookTotal = 0;
            private DateTime _bookLastTime = DateTime.MinValue;
            private bool _isStop = false;
            public uspAdviserQry()
            { }

            public int ID
            {
                get { return _iD; }
                set { _iD = value; }
            }
            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }
            public string Details
            {
                get { return _details; }
                set { _details = value; }
            }
            public int AdviserId
            {
                get { return _adviserId; }
                set { _adviserId = value; }
            }
            public DateTime ScheduleDate
            {
                get { return _scheduleDate; }
                set { _scheduleDate = value; }
            }
            public int SortNO
            {
                get { return _sortNO; }
                set { _sortNO = value; }
            }
            public int BookTotal
            {
                get { return _bookTotal; }
                set { _bookTotal = value; }
            }
            public DateTime BookLastTime
            {
                get { return _bookLastTime; }
                set { _bookLastTime = value; }
            }
            /// <summary>
            /// 是否停班
            /// </summary>
            public bool IsStop
            {
                get { return _isStop; }
                set { _isStop = value; }
            }
        }

        public FrmSelectDoctor()
        {
            InitializeComponent();
            cbxDcotor.IsShowGear = false;
        }

        /// <summary>
        /// ID values passed in by the constructors. The code shown here only stores them.
        /// </summary>
        public int DoctorId { get; set; }

        public int NurseId { get; set; }

        /// <summary>
        /// 初始化，预约用
        /// </summary>
        /// <param name="doctorID"></param>
        /// <param name="nurseID"></param>
        public FrmSelectDoctor(int doctorID, int nurseID)
        {
            DoctorId = doctorID;
            NurseId = nurseID;
            InitializeComponent();
            // Makes the window its own DataContext, so XAML bindings can reach properties such as
            // DoctorId.
            this.DataContext = this;
            this.tbTitle.Text = "预约信息确认";
            this.tbConfirm.Text = "确认到达";
        }
        /// <summary>
        /// 初始化，复诊计划用
        /// </summary>
        /// <param name="docid"></param>
        public FrmSelectDoctor(int docid)
        { 
            InitializeComponent();
            cbxDcotor.IsShowGear = false;
            tbTitle.Text = "请选择医生";
            this.cbxNurse.Visibility = Visibility.Hidden;
            this.txtNurse.Visibility = Visibility.Hidden;
            // Selects the doctor by value. It only takes effect if the combo's items contain an
            // entry with that value.
            cbxDcotor.SelectedValue = docid;
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 确定按钮的加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // The type test also rejects null. Without a doctor the dialog shows a message and
            // stays open.
            if (cbxDcotor.SelectedItem != null && cbxDcotor.SelectedItem is BsUser)
                DoctorID = cbxDcotor.SelectedItem as BsUser;
            else
            {
                FrmMessageRemind.Show("请选择医生!");
                return;
            }
            // The adviser is optional. With no selection, NurseID stays null. Picking the blank
            // leading row gives an empty BsUser, because its AdviserId is 0.
            if (cbxNurse.SelectedItem != null && cbxNurse.SelectedItem is uspAdviserQry)
            {
                var t = cbxNurse.SelectedItem as uspAdviserQry;
                var ad = AdviserQryAsBsUser(t);
                NurseID = ad;
            }
            this.DialogResult = true;
            this.Close();
        }
        /// <summary>
        /// A null row or an AdviserId of 0 or less gives a new empty BsUser. Otherwise the user is
        /// loaded through DBClientService by AdviserId.
        /// </summary>
        private BsUser AdviserQryAsBsUser(uspAdviserQry adviserQry)
        {
            var b = new BsUser();
            if (adviserQry == null)
                return b;
            if (adviserQry.AdviserId > 0)
            {
                b = DBClientService.GetModelByID<BsUser>(adviserQry.AdviserId);
            }
            return b;
        }
        /// <summary>
        /// 初始化信息
        /// </summary>
        /// <param name="doctorID">医生ID</param>
        /// <param name="nurseID">顾问ID</param>
        /// <param name="date">日期</param>
        public FrmSelectDoctor(int doctorID, int nurseID, DateTime date)
        {
            InitializeComponent();
            // Returns at once, because the list loads on a background task. The nurse combo is
            // empty until the UI callback runs.
            this.GetAdviserList(date, nurseID);
            DoctorId = doctorID;
            this.DataContext = this;
            this.tbTitle.Text = "预约信息确认";
            this.tbConfirm.Text = "确认到达";
            // Subscribed here, but it does nothing until GetAdviserList sets
            // SelectionAdviserChangedCommand at the end of its UI callback.
            cbxNurse.SelectionChanged += new SelectionChangedEventHandler(cbxNurse_SelectionChanged);
        }

        void cbxNurse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectionAdviserChangedCommand != null)
                SelectionAdviserChangedCommand();
        }

        /// <summary>
        /// 根据时间查询默认顾问
        /// </summary>
        /// <param name="date"></param>
        private void GetAdviserList(DateTime date, int nurseID)
        {
            Task task;
            // Cleared first, so selection changes made while the list is being reloaded are
            // ignored.
            SelectionAdviserChangedCommand = null;
            // Prepares the DispatcherHelper used below to run the binding code on the UI thread.
            DispatcherHelper.Initialize();
            task = Task.Factory.StartNew(() =>
            {
                try
                {
                    var TempList = new List<uspAdviserQry>();
                    // The start and end dates are both the given date, so only that day's schedule
                    // is queried, ordered by SortNO.
                    var alist = AlneDor.Config.Business.OuScheduleBusiness.SearchAdviserScheduleQry(date, date, 0).OrderBy(t => t.SortNO).ToList();
                    if (alist != null && alist.Count > 0)
                    {
                        // Schedule entries whose adviser is not in the cached user list are
                        // dropped.
                        var blist = UtilsLocCache.GetCacheAll<BsUser>(true);
                        foreach (var item in alist)
                        {
                            var adv = blist.Find(t => t.ID == item.AdviserId);
                            if (adv != null)
                            {
                                var row = new uspAdviserQry();
                                row.ID = item.ID;
                                row.AdviserId = item.AdviserId;
                                row.Name = adv.Name;
                                // Shows the name plus a stopped marker. Otherwise it shows the
                                // name, the sort number and the booking count, for example sort 2
                                // and total 5.
                                row.Details = adv.Name + (item.IsStop ? "  停班" : "  (序号：" + item.SortNO + ")  (接待个数：" + item.BookTotal + ")");
                                row.ScheduleDate = item.ScheduleDate;
                                row.SortNO = item.SortNO;
                                row.BookTotal = item.BookTotal;
                                row.BookLastTime = item.BookLastTime;
                                row.IsStop = item.IsStop;
                                TempList.Add(row);
                            }
                        }
                        // The blank row is added only when the schedule had entries, which lets
                        // the user choose no adviser. An empty schedule leaves the list empty.
                        TempList.Insert(0, new uspAdviserQry());
                    }
                    // The combo may only be touched on the UI thread, so binding and selection
                    // happen in this callback, with TempList passed in as list.
                    DispatcherHelper.CheckBeginInvokeOnUI<List<uspAdviserQry>>(list =>
                    {
                        cbxNurse.ItemsSource = list;
                        uspAdviserQry ad = null;
                        // An adviser requested by the caller is looked up in the list. If that
                        // adviser is stopped, a warning is shown but the adviser stays selected.
                        // If the adviser is missing, the message depends on whether the user
                        // exists in the cache, and the automatic pick below is used.
                        if (nurseID > 0)
                        {
                            ad = list.FirstOrDefault(t => t.AdviserId == nurseID);
                            if (ad != null)
                            {
                                if (ad.IsStop)
                                {
                                    FrmMessageRemind.Show(string.Format("【{0}】顾问【{1}】停班，请选择其他顾问！", ad.Name, ad.ScheduleDate.ToString("yyyy-MM-dd")), "系统提示");
                                }
                            }
                            else
                            {
                                var stran = UtilsLocCache.GetCacheByID<BsUser>(nurseID);
                                if (stran != null && stran.ID > 0)
                                {
                                    FrmMessageRemind.Show(string.Format("【{0}】顾问【{1}】没有排班，请选择其他顾问！", stran.Name, date.ToString("yyyy-MM-dd")), "系统提示");
                                }
                                else
                                    FrmMessageRemind.Show("没有该用户！", "系统提示");
                            }
                        }
                        if (ad != null)
                            cbxNurse.SelectedItem = ad;
                        else
                        {
                            // The automatic pick skips stopped advisers and the blank row (ID 0),
                            // then takes the fewest bookings, breaking ties by the lowest SortNO.
                            // Example: A has total 3 and sort 1, B has total 2 and sort 5, so B is
                            // chosen.
                            var allowList = list.Where(t => !t.IsStop && t.ID > 0).ToList();
                            if (allowList.Count > 0)
                                cbxNurse.SelectedItem = allowList.OrderBy(t => t.BookTotal).ThenBy(t => t.SortNO).FirstOrDefault();
                        }
                        // Turned on only after the first selection, so preselecting an adviser
                        // never triggers the stopped warning.
                        SelectionAdviserChangedCommand = SelectionAdviserChanged;
                    }, TempList);
                }
                catch (Exception ex) { FrmShowError.Show(ex); }
            });
        }

        /// <summary>
        /// Runs only for real rows (ID above 0). Picking a stopped adviser shows a warning and
        /// replaces the choice with the same automatic pick used at load. If no adviser is allowed,
        /// the selection is cleared.
        /// </summary>
        private void SelectionAdviserChanged()
        {
            if (this.cbxNurse.ItemsSource is List<uspAdviserQry>)
            {
                var items = this.cbxNurse.ItemsSource as List<uspAdviserQry>;
                // This checks the adviser just picked in the combo box.
                var cad = this.cbxNurse.SelectedItem as uspAdviserQry;
                if (cad != null && cad.ID > 0)
                {
                    if (cad.IsStop)
                    {
                        FrmMessageRemind.Show(string.Format("【{0}】顾问【{1}】停班，请选择其他顾问！", cad.Name, cad.ScheduleDate.ToString("yyyy-MM-dd")), "系统提示");
                        // Cleared so that setting SelectedItem below does not call this method
                        // again. The finally block turns the check back on even if the assignment
                        // throws.
                        SelectionAdviserChangedCommand = null;
                        try
                        {
                            var allowList = items.Where(t => !t.IsStop && t.ID > 0).ToList();
                            this.cbxNurse.SelectedItem = allowList.Count > 0 ? allowList.OrderBy(t => t.BookTotal).ThenBy(t => t.SortNO).FirstOrDefault() : null;
                        }
                        finally
                        {
                            SelectionAdviserChangedCommand = SelectionAdviserChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The chosen doctor. It stays null unless OK succeeded, for example when the window is
        /// closed with the back button.
        /// </summary>
        public BsUser DoctorID
        {
            get
            {
                return _doctorID;
            }
            private set
            {
                _doctorID = value;
            }
        }

        /// <summary>
        /// The chosen adviser. It is null when nothing was selected and an empty BsUser when the
        /// blank row was picked.
        /// </summary>
        public BsUser NurseID
        {
            get
            {
                return _nurseID;
            }
            private set
            {
                _nurseID = value;
            }
        }
    }
}
