/*
 * Backs the outpatient scheduling screen. It fills the combo-box lists from the local cache, wires
 * every command to a handler, and reloads schedules when the area, date or tab changes.
 * TabSelectedIndex picks the target: 0 is the daily doctor list, 1 the weekly template, 2 nurse
 * scheduling, and 3 adviser scheduling. Most handlers read shared state (LocationId,
 * CurrentOuDayScheduleInfo, BsDocRegTypeInfo, CurrentNursesScheduleInfo), replace it, and then
 * call a Get…Schedule method. That method re-queries OuScheduleBusiness and assigns a new sorted
 * list, so the view is refreshed by property replacement rather than by editing lists in place.
 */
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Collections.ObjectModel;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class SchedulingViewModel : ViewModelBase
    {
        #region 属性 或 字段
        /// <summary>
        /// 界面门诊排班信息键值对
        /// </summary>
        public Dictionary<DateTime, IEnumerable> DictOuDaySchedule
        {
            get
            {
                return _dictOuDaySchedule;
            }
            set
            {
                // The view only learns of new data when a whole new dictionary is assigned here.
                // ExpandedAllTime depends on this: it assigns a deep clone so that the reference
                // changes.
                SetProperty(ref _dictOuDaySchedule, value);
            }
        }

        /// <summary>
        /// 界面护理排班信息键值对
        /// </summary>
        public Dictionary<DateTime, IEnumerable> DictNurseSchedule
        {
            get
            {
                return _dictNurseSchedule;
            }
            set
            {
                SetProperty(ref _dictNurseSchedule, value);
            }
        }
        /// <summary>
        /// 门诊诊室过滤器
        /// </summary>
        public Dictionary<string, object> RoomFilters
        {
            get { return _roomFilters; }
            set
            {
                SetProperty(ref _roomFilters, value);
            }
        }
        /// <summary>
        /// 当前选择诊区排班
        /// </summary>
        public LocationSchedule SelectedLocationSchedule
        {
            get { return _selectedLocationSchedule; }
            set
            {
                SetProperty(ref _selectedLocationSchedule, value);
            }
        }
        /// <summary>
        /// ProgressBar2进度值
        /// </summary>
        public double ProgressBarValue
        {
            get { return _progressBarValue; }
            set
            {
                SetProperty(ref _progressBarValue, value);
            }
        }

        /// <summary>
        /// 咨询师排班月份
        /// </summary>
        public DateTime AdviserScheduleMonth
        {
            get { return _adviserScheduleMonth; }
            set
            {
                SetProperty(ref _adviserScheduleMonth, value);
            }
        }

        /// <summary>
        /// 咨询师ID
        /// </summary>
        public int AdviserId
        {
            get { return _adviserId; }
            set
            {
                SetProperty(ref _adviserId, value);
            }
        }


        /// <summary>
        /// 咨询师排班列表
        /// </summary>
        public Dictionary<DateTime, IEnumerable> DictAdviserScheduleList
        {
            get
            {
                return _dictAdviserScheduleList;
            }
            set
            {
                SetProperty(ref _dictAdviserScheduleList, value);
            }
        }


        /// <summary>
        /// 咨询师列表
        /// </summary>
        public ObservableCollection<BsUser> AdviserList
        {
            get
            {
                return _adviserList;
            }
            set
            {
                // InitComboBox assigns this only when a doctor level with code "3" exists. Its
                // first entry is then a "全部" user with the default ID.
                SetProperty(ref _adviserList, value);
            }
        }

        /// <summary>
        /// 咨询师列表
        /// </summary>
        public List<BsUser> CurrentAdviserList
        {
            get
            {
                return _currentAdviserList;
            }
            set
            {
                // Nothing in this part of the class writes this list. It is kept apart from
                // AdviserList, which carries the "全部" placeholder.
                SetProperty(ref _currentAdviserList, value);
            }
        }

        /// <summary>
        /// 咨询师排班
        /// </summary>
        public DateTime AdviserScheduleDate
        {
            get { return _adviserScheduleDate; }
            set
            {
                SetProperty(ref _adviserScheduleDate, value);
            }
        }


        /// <summary>
        /// 咨询师排班列表
        /// </summary>
        public ObservableCollection<OuAdviserSchedule> AdviserDayScheduleList
        {
            get
            {
                return _adviserDayScheduleList;
            }
            set
            {
                SetProperty(ref _adviserDayScheduleList, value);
            }
        }

        /// <summary>
        /// 当前是否可以粘贴
        /// </summary>
        public bool CanAdvPaste
        {
            get { return _canAdvPaste; }
            set
            {
                SetProperty(ref _canAdvPaste, value);
            }
        }



        #endregion

        #region 公共事件

        /// <summary>
        /// 获取界面排班
        /// </summary>
        private void GetSchedule()
        {
            if (!bw.IsBusy)
                bw.RunWorkerAsync();
        }

        #endregion

        #region 公共方法
        public void InitComboBox()
        {
            // List.FindAll returns a new list, so inserting the blank placeholder at index 0
            // changes only this copy. The placeholder is added only when at least one active item
            // exists, so an empty result stays empty with no blank row.
            List<BsRegTimeSpan> timeSpanList = UtilsLocCache.GetCacheAll<BsRegTimeSpan>(true).FindAll(t => t.IsActive);
            if (timeSpanList != null && timeSpanList.Count > 0)
            {
                timeSpanList.Insert(0, new BsRegTimeSpan());
            }
            LstBsRegTimeSpan = timeSpanList;

            // This list is filtered through the cache call itself rather than through FindAll. The
            // same blank-first rule is then applied.
            List<BsLocation> locationList = UtilsLocCache.GetCache<BsLocation>(t => t.IsActive, true);
            if (locationList != null && locationList.Count > 0)
            {
                locationList.Insert(0, new BsLocation());
            }
            LstBsLocation = locationList;

            List<BsDiagRoom> diagRoomList = UtilsLocCache.GetCacheAll<BsDiagRoom>(true).FindAll(t => t.IsActive);
            if (diagRoomList != null && diagRoomList.Count > 0)
            {
                diagRoomList.Insert(0, new BsDiagRoom());
            }
            LstBsDiagRoom = diagRoomList;

            // Runs with whatever LocationId holds at this point. A value of 0 loads every active
            // doctor and nurse.
            GetDoctorAndNurseList();

            // The nurse area list gets no blank placeholder, unlike LstBsLocation. A nurse
            // schedule therefore always shows a concrete area.
            List<BsLocation> nursesLocationList = UtilsLocCache.GetCache<BsLocation>(t => t.IsActive, true);
            LstNursesLocation = nursesLocationList;
            List<BsRegTimeSpan> nursesTimeSpanList = UtilsLocCache.GetCacheAll<BsRegTimeSpan>(true).FindAll(t => t.IsActive);
            if (nursesTimeSpanList != null && nursesTimeSpanList.Count > 0)
            {
                // Here the placeholder is not blank: it has ID 0 and the name "全天". Choosing the
                // first entry picks a real option in the nurse time-span box rather than clearing
                // the selection.
                nursesTimeSpanList.Insert(0, new BsRegTimeSpan() { ID = 0, Name = "全天" });
            }
            LstNursesTimeSpan = nursesTimeSpanList;

            List<BsRegType> regTypeList = UtilsLocCache.GetCache<BsRegType>(t => t.IsActive, true);
            if (regTypeList != null && regTypeList.Count > 0)
            {
                regTypeList.Insert(0, new BsRegType());
            }
            LstBsRegType = regTypeList;

            // Sub-spans are loaded with no placeholder because no one picks them as a single combo
            // value.
            LstBsRegSpanSub = UtilsLocCache.GetCacheAll<BsRegSpanSub>(true).FindAll(t => t.IsActive);

            // The enum is found by its fully qualified type name as a string, so renaming or
            // moving EnumWeekDay would break this silently at runtime.
            LstWeekDay = EumConvertor.Convert("AlneDor.Model.EnumDefine.EnumWeekDay");

            // The level is read through DBClientService rather than the local cache. Find returns
            // the first level whose trimmed Code equals "3", or null. When it is null, the adviser
            // block is skipped and AdviserList keeps its earlier value.
            var bsDocLevel = DBClientService.GetList<BsDocLevel>("IsActive").Find(t => t.Code.Trim() == "3");
            if (bsDocLevel != null)
            {
                var list = UtilsLocCache.GetCacheAll<BsUser>(true).FindAll(t => t.IsActive && t.IsAd == true && t.DocLevId == bsDocLevel.ID);
                // The "全部" entry is inserted even when no user matches, so the adviser box always
                // has at least this one row.
                list.Insert(0, new BsUser() { Name = "全部" });
                AdviserList = list.ToObservableCollection();
            }
        }

        /// <summary>
        /// 初始化操作
        /// </summary>
        private void InitCommand()
        {
            //日期选择改变
            SelectedDateChangedCommand = new ViewModelCommand((parameter) =>
            {
                // The command parameter is ignored. SelectedDateChanged works from the SelectDate
                // property alone.
                SelectedDateChanged();
            });

            //界面日期选择改变同步，医生，护士排班界面
            SelectedDateChangedExecuteCommand = new ViewModelCommand((obj) =>
            {
                SelectedDateChangedExecute();
            });

            // For this and most commands below, the raw command parameter is passed through
            // unchanged. The handlers branch on its runtime type (a row, a DateTime, a string or
            // null).
            AddNurseScheduleCommand = new ViewModelCommand((obj) =>
            {
                AddNurseSchedule(obj);
            });
            DeleteNurseScheduleCommand = new ViewModelCommand((obj) =>
            {
                DeleteNurseSchedule(obj);
            });
            StopNurseScheduleCommand = new ViewModelCommand((obj) =>
            {
                StopNurseSchedule(obj);
            });

            CancelStopNurseScheduleCommand = new ViewModelCommand((obj) =>
            {
                CancelStopNurseSchedule(obj);
            });

            AddNewScheduleCommand = new ViewModelCommand((obj) =>
            {
                AddNewSchedule(obj);
            });
            CreateOuDayScheduleCommand = new ViewModelCommand((obj) =>
            {
                CreateOuDaySchedule(obj);
            });

            //查询指定的医生排班
            SearchScheduleCommand = new ViewModelCommand((obj) =>
            {
                // SearchSchedule takes no parameter, so any value the view binds here is dropped.
                SearchSchedule();
            });

            //诊区改变
            SelectedLocationIdChangedCommand = new ViewModelCommand((obj) =>
            {
                SelectedLocationIdChanged();
            });

            //诊区改变
            SelectedLocationChangedCommand = new ViewModelCommand((obj) =>
            {
                SelectedLocationChanged();
            });

            TimeSpanIdSelectChangeCommand = new ViewModelCommand((obj) =>
            {
                TimeSpanIdSelectChange();
            });

            ModifyScheduleCommand = new ViewModelCommand((obj) =>
            {
                ModifyShedule(obj);
            });



            SaveScheduleCommand = new ViewModelCommand((obj) =>
            {
                SaveSchedule(obj);
            });

            DeleteScheduleCommand = new ViewModelCommand((obj) =>
            {
                DeleteSchedule(obj);
            });

            DeleteLWeekDaySchedulOfLocationCommand = new ViewModelCommand((obj) =>
            {
                DeleteLWeekDaySchedulOfLocation(obj);
            });
            StopOuScheduleCommand = new ViewModelCommand((obj) =>
            {
                StopOuDaySchedule(obj);
            });

            ReStartOuScheduleCommand = new ViewModelCommand((obj) =>
            {
                ReStartOuDaySchedule(obj);
            });


            RefreshCommand = new ViewModelCommand((obj) =>
            {
                Refresh();
            });

            WeekDaySelectionChangedCommand = new ViewModelCommand((obj) =>
            {
                WeekDaySelectionChanged(obj);
            });

            ResetCommand = new ViewModelCommand((obj) =>
            {
                Reset();
            });


            CopyScheduleCommand = new ViewModelCommand((obj) =>
            {
                CopySchedule(obj);
            });

            CanPasteCommand = new ViewModelCommand((obj) =>
            {
                CanPaste();
            });

            PasteScheduleCommand = new ViewModelCommand((obj) =>
            {
                PasteSchedule(obj);
            });

            ExpandedAllTimeCommand = new ViewModelCommand((obj) =>
            {
                ExpandedAllTime();
            });

            #region 咨询师排班
            // The adviser commands below follow the same pattern. Reset, Refresh, date change and
            // Save take no parameter, while the rest forward the bound object.
            ResetAdviserScheduleCommand = new ViewModelCommand((obj) =>
            {
                ResetAdviserSchedule();
            });

            RefreshAdviserScheduleCommand = new ViewModelCommand((obj) =>
            {
                RefreshAdviserSchedule();
            });

            AddOrModAdvScheduleCommand = new ViewModelCommand((obj) =>
            {
                AddOrModAdvSchedule(obj);
            });

            SelectedAdviserScheduleDateChangedCommand = new ViewModelCommand((obj) =>
            {
                SelectedAdviserScheduleDateChanged();
            });


            AddAdviserDayScheduleCommand = new ViewModelCommand((obj) =>
            {
                AddAdviserDaySchedule(obj);
            });

            MoveUpCommand = new ViewModelCommand((obj) =>
            {
                MoveUp(obj);
            });

            MoveDownCommand = new ViewModelCommand((obj) =>
            {
                MoveDown(obj);
            });

            StopAdviserDayScheduleCommand = new ViewModelCommand((obj) =>
            {
                StopAdviserDaySchedule(obj);
            });

            CancelStopAdviserDayScheduleCommand = new ViewModelCommand((obj) =>
            {
                CancelStopAdviserDaySchedule(obj);
            });

            DeleteAdviserDayScheduleCommand = new ViewModelCommand((obj) =>
            {
                DeleteAdviserDaySchedule(obj);
            });

            SaveAdviserScheduleCommand = new ViewModelCommand((obj) =>
            {
                SaveAdviserSchedule();
            });

            DeleteAdviserScheduleCommand = new ViewModelCommand((obj) =>
            {
                DeleteAdviserSchedule(obj);
            });

            StopAdviserScheduleCommand = new ViewModelCommand((obj) =>
            {
                StopAdviserSchedule(obj);
            });
            ReStartAdviserScheduleCommand = new ViewModelCommand((obj) =>
            {
                ReStartAdviserSchedule(obj);
            });

            CopyAdviserScheduleCommand = new ViewModelCommand((obj) =>
            {
                CopyAdviserSchedule(obj);
            });

            PasteAdviserScheduleCommand = new ViewModelCommand((obj) =>
            {
                PasteAdviserSchedule(obj);
            });

            #endregion
        }

        #region 界面ControlLoaded执行操作
        /// <summary>
        /// 展开全部诊疗时间段
        /// </summary>
        private void ExpandedAllTime()
        {
            // Each branch reassigns a deep clone of the data for the current tab only, and only
            // when it has entries. The new reference makes SetProperty report a change, so the
            // view rebuilds its items. An empty collection is left alone, so nothing is redrawn.
            if (TabSelectedIndex == 0)
            {
                if (DictOuDaySchedule.Count > 0)
                    DictOuDaySchedule = DictOuDaySchedule.DeepClone() as Dictionary<DateTime, IEnumerable>;
            }
            else if (TabSelectedIndex == 1)
            {
                if (LstLocationSchedule.Count > 0)
                    LstLocationSchedule = LstLocationSchedule.DeepClone() as List<LocationSchedule>;
            }
            else if (TabSelectedIndex == 2)
            {
                if (DictNurseSchedule.Count > 0)
                    DictNurseSchedule = DictNurseSchedule.DeepClone() as Dictionary<DateTime, IEnumerable>;
            }
        }



        #endregion

        #region 医护人员列表
        /// <summary>
        /// 加载医生，护士列表
        /// </summary>
        private void GetDoctorAndNurseList()
        {
            // The "全部" entry added below has the default IsRecipe of false. Without an area filter
            // it therefore lands in LstBsNurses, not LstBsDoctor. With an area filter it survives
            // only if "0" is among the area's operator IDs.
            var list = UtilsLocCache.GetCacheAll<BsUser>(true).FindAll(t => t.IsActive);
            // When the cache returns no active users, LstBsDoctor and LstBsNurses are not touched
            // and keep the lists from the previous area.
            if (list != null && list.Count > 0)
            {

                list.Insert(0, new BsUser() { ID = 0, Name = "全部" });

                if (LocationId != 0)
                {
                    var userLocationList = UtilsLocCache.GetCache<BsUserLocation>(t => t.LocationId == LocationId, true);

                    // The area's operator IDs are matched against each user's ID.ToString(). The
                    // doctor/nurse split is the IsRecipe flag: true goes to doctors, false to
                    // nurses.
                    var IDs = userLocationList.CopyTo("OperId");
                    LstBsDoctor = list.Where(t => t.IsRecipe == true && IDs.Contains(t.ID.ToString())).ToList();
                    LstBsNurses = list.Where(t => t.IsRecipe == false && IDs.Contains(t.ID.ToString())).ToList();
                }
                else
                {
                    LstBsDoctor = list.Where(t => t.IsRecipe == true).ToList();
                    LstBsNurses = list.Where(t => t.IsRecipe == false).ToList();
                }
            }

        }


        #endregion

        #region 获取指定诊区排班
        /// <summary>
        /// 获取指定诊区排班
        /// </summary>
        /// <param name="locationID">诊区ID</param>
        public void GetSelecteLocationSchedule(int locationID)
        {
            // Returns the first schedule for the area, or null when no schedule matches. The
            // ToList before FirstOrDefault only builds an extra list and does not change the
            // result.
            SelectedLocationSchedule = LstLocationSchedule.Where(t => t.LocationID == locationID).ToList().FirstOrDefault();
        }
        #endregion


        #region 诊区改变操作
        /// <summary>
        /// An area ID of 0 means "所有诊所" and makes no database call. A nonzero ID that returns no
        /// row also falls back to "所有诊所", because the name is replaced only when a model is found.
        /// </summary>
        private string GetLocationName(int locationId)
        {
            string locationName = "所有诊所";
            if (locationId != 0)
            {
                var model = DBClientService.GetModelByID<BsLocation>(locationId);
                if (model != null)
                    locationName = model.Name;
            }
            return locationName;
        }

        /// <summary>
        /// 诊区改变
        /// </summary>
        private void SelectedLocationIdChanged()
        {
            // The staff lists are rebuilt before searching, so the doctor and nurse filters match
            // the newly selected area.
            GetDoctorAndNurseList();
            SearchSchedule();
        }

        private void SelectedLocationChanged()
        {
            // The nurse tab has its own list and schedule loaders. Every other tab shares the
            // doctor rebuild below, then branches on 0 or 1.
            if (TabSelectedIndex == 2)
            {
                GetNursesList();
                GetNursesDaySchedule();
            }
            else
            {
                // Here the doctor list is rebuilt from the area's active doctors sorted by name, with
                // no "all" entry, unlike GetDoctorAndNurseList.
                var userLocationList = UtilsLocCache.GetCache<BsUserLocation>(t => t.LocationId == LocationId, true);
                var IDs = userLocationList.CopyTo("OperId");
                var list = UtilsLocCache.GetCacheAll<BsUser>(true).OrderBy(t => t.Name).ToList();
                list = list.Where(t => t.IsActive && t.IsRecipe && IDs.Contains(t.ID.ToString())).ToList();

                LstBsDoctor = list;


                if (TabSelectedIndex == 0)
                {//排班列表界面
                 //修复选择不同诊区，医生信息没有进行清空的问题

                    if (list.Where(t => t.ID == CurrentOuDayScheduleInfo.DoctorId).Count() == 0)
                        CurrentOuDayScheduleInfo.DoctorId = 0;

                    GetDoctorsSchedule();
                }
                else if (TabSelectedIndex == 1)
                {//周排班界面
                    // This applies the same rule to the weekly template being edited, before the
                    // week schedule is re-queried for the new area.
                    if (list.Where(t => t.ID == BsDocRegTypeInfo.DoctorId).Count() == 0)
                        BsDocRegTypeInfo.DoctorId = 0;

                    GetWeekDaySchedule();
                }
            }


        }

        /// <summary>
        /// 界面的日期改变，重新获取排班信息
        /// </summary>
        private void SelectedDateChanged()
        {
            DoctorId = 0;    //日期变化，操作框 医生清空

            // DateTime.MinValue means no date has been picked yet. The server's date is used
            // rather than the local clock, so all clients agree on "today".
            if (SelectDate == DateTime.MinValue)
                SelectDate = DBClientService.GetServerTime().Date;

            GetSchedule();
        }

        /// <summary>
        /// 界面日期选择改变同步，医生，护士排班界面
        /// </summary>
        private void SelectedDateChangedExecute()
        {
            if (TabSelectedIndex == 0)
            {//排班列表界面
                GetDoctorsSchedule();
            }
            else if (TabSelectedIndex == 1)
            {//周排班界面
                GetWeekDaySchedule();
            }
            else if (TabSelectedIndex == 2)
            {//护理排班界面
                GetNursesDaySchedule();
            }
        }


        /// <summary>
        /// 获取医生排班表
        /// </summary>
        private void GetDoctorsSchedule()
        {
            // Without a current day record there is no date to query, so the list keeps its
            // previous contents.
            if (CurrentOuDayScheduleInfo == null) return;
            // The same date is passed as both range bounds, so exactly one day is loaded for the
            // current LocationId. Rows are ordered by TimeSpanId so that time slots appear in time
            // order.
            var selectDate = CurrentOuDayScheduleInfo.ScheduleDate.Date;
            //这里通过选择的日期查询指定的该天的 的排班情况
            List<uspOuDayScheduleQry> data = OuScheduleBusiness.SearchOuDayScheduleQry(selectDate, selectDate, LocationId, 0);
            LstDoctorsDaySchedule =
                  data.OrderBy(t => t.TimeSpanId).ToList();
        }

        /// <summary>
        /// 获取周排班
        /// </summary>
        private void GetWeekDaySchedule()
        {
            if (BsDocRegTypeInfo == null) return;
            var weekDay = BsDocRegTypeInfo.WeekDay;
            // Loads the weekly template rows for the current area and the weekday of
            // BsDocRegTypeInfo, ordered by time span as in GetDoctorsSchedule.
            List<uspBsDocRegTypeQry> data = OuScheduleBusiness.SearchBsDocRegTypeQry(LocationId, 0, weekDay);
            LstWeekDaySchedule =
               data.OrderBy(t => t.TimeSpanId).ToList();
        }

        #region 医生排班信息
        /// <summary>
        /// 新增医生排班
        /// </summary>
        /// <param name="param"></param>
        private void AddNewSchedule(object param)
        {
            // The permission check comes before any state is reset. A refused user keeps the
            // current form contents untouched.
            if (!IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
            {
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }

            // Server time again sets "today", for both the daily and the weekly defaults below.
            var curDate = DBClientService.GetServerTime().Date;

            if (TabSelectedIndex == 0)
            {//界面默认为当前时间
                // A day row prefills both the date and the time span. A bare DateTime prefills
                // only the date. Any other non-null type resets nothing but still reloads the day
                // list.
                if (param != null)
                {
                    if (param is uspOuDayScheduleQry)
                    {
                        uspOuDayScheduleQry sel = param as uspOuDayScheduleQry;
                        LstOuDayScheduleDtl = new List<OuDayScheduleDtl>();//每次必须清空之前的信息
                        CurrentOuDayScheduleInfo = new OuDaySchedule() { ScheduleDate = sel.ScheduleDate.Date, TimeSpanId = sel.TimeSpanId };
                    }
                    if (param is DateTime)
                    {
                        LstOuDayScheduleDtl = new List<OuDayScheduleDtl>();//每次必须清空之前的信息
                        CurrentOuDayScheduleInfo = new OuDaySchedule() { ScheduleDate = Convert.ToDateTime(param).Date };
                    }

                }
                else if (param == null)
                {
                    // Example: if the server date is the 10th and the form shows the 12th, a new
                    // record keeps the 12th and the current area. If the form shows the 8th, the
                    // new record starts on the 10th, because a past date is not offered for new
                    // entries. The today branch sets no LocationId.
                    if (CurrentOuDayScheduleInfo.ScheduleDate.Date > curDate.Date)
                    {
                        LstOuDayScheduleDtl = new List<OuDayScheduleDtl>();//每次必须清空之前的信息
                        CurrentOuDayScheduleInfo = new OuDaySchedule() { LocationId = LocationId, ScheduleDate = CurrentOuDayScheduleInfo.ScheduleDate.Date };
                    }
                    else
                    {
                        LstOuDayScheduleDtl = new List<OuDayScheduleDtl>();//每次必须清空之前的信息
                        CurrentOuDayScheduleInfo = new OuDaySchedule() { ScheduleDate = curDate };
                    }
                }

                GetDoctorsSchedule();
            }
            else if (TabSelectedIndex == 1)
            {
                if (param is uspBsDocRegTypeQry)
                {
                    uspBsDocRegTypeQry sel = param as uspBsDocRegTypeQry;
                    LstOuDocSpanSub = new List<OuDocSpanSub>();//每次必须清空之前的信息
                    BsDocRegTypeInfo = new BsDocRegType() { LocationId = sel.LocationId, TimeSpanId = sel.TimeSpanId, WeekDay = sel.WeekDay };
                }
                else if (param == null)
                {
                    // WeekDay is compared with DayOfWeek as an integer, where Sunday is 0 and
                    // Saturday is 6. Example: on a Wednesday (3), a form on 5 keeps 5, while a
                    // form on 2 moves to 3. Sunday (0) is therefore never greater than today and
                    // is always replaced by the current weekday.
                    if (BsDocRegTypeInfo.WeekDay > Convert.ToInt32(curDate.DayOfWeek))
                    {
                        LstOuDocSpanSub = new List<OuDocSpanSub>();//每次必须清空之前的信息
                        BsDocRegTypeInfo = new BsDocRegType() { LocationId = LocationId, WeekDay = BsDocRegTypeInfo.WeekDay };
                    }
                    else
                    {
                        LstOuDocSpanSub = new List<OuDocSpanSub>();//每次必须清空之前的信息
                        BsDocRegTypeInfo = new BsDocRegType() { LocationId = LocationId, WeekDay = Convert.ToInt32(curDate.DayOfWeek) };
                    }
                }
                else if (param is string)
                {//打开该诊区当天的排班
                    // The callback is optional. When nothing is attached, the weekday form is
                    // still prepared.
                    if (OpenScheduleOuDayControl != null)
                        OpenScheduleOuDayControl();
                    LstOuDocSpanSub = new List<OuDocSpanSub>();//每次必须清空之前的信息
                    LocationId = SelectedLocationSchedule.LocationID;
                    BsDocRegTypeInfo = new BsDocRegType() { LocationId = SelectedLocationSchedule.LocationID, WeekDay = Convert.ToInt32(param.ToString()) };
                }

                GetWeekDaySchedule();
            }
            else if (TabSelectedIndex == 2)
            {
                // Nurse schedules always get a concrete area. With "all areas" (0) selected, the
                // logged-in user's profile location is used instead.
                if (LocationId == 0)
                    CurrentNursesScheduleInfo.LocationId = UserProfiles.LocationID;
                else
                    CurrentNursesScheduleInfo.LocationId = LocationId;


                if (param != null)
                {
                    // In every nurse branch GetNursesList runs before the date is set, and
                    // GetNursesDaySchedule runs after it, so the schedule is read for the new
                    // date. A DateTime and a row type cannot both match, so the two ifs act as
                    // alternatives.
                    if (param is DateTime)
                    {
                        GetNursesList();
                        CurrentNursesScheduleInfo.ScheduleDate = Convert.ToDateTime(param);
                        GetNursesDaySchedule();
                    }
                    if (param is uspNursesScheduleQry)
                    {
                        var sel = param as uspNursesScheduleQry;

                        GetNursesList();
                        CurrentNursesScheduleInfo.ScheduleDate = sel.ScheduleDate;
                        GetNursesDaySchedule();
                    }
                }
                else if (param == null)
                {
                    GetNursesList();
                    CurrentNursesScheduleInfo.ScheduleDate = curDate;
                    GetNursesDaySchedule();
                }
            }
            else if (TabSelectedIndex == 3)
            {
                // The adviser tab hands the parameter straight to the adviser add-or-modify
                // handler. The permission check above still applies to it.
                AddOrModAdvSchedule(param);
            }

        }
        #endregion
        #endregion
        #endregion
    }


}
