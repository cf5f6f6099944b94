/*
 * Handles the input side of the outpatient booking form. It looks up an existing patient by phone
 * and then either reopens today's registration or prepares a new one with defaults from history.
 * It also recomputes the birth date from age fields, opens the patient-detail and VIP views, flags
 * VIP objectives by a search string, loads the day's advisers on a background task, and builds the
 * package/item tree. The methods share BsPatientInfo, Ouhosinfo, SelectRegTime, SelectDoctorId and
 * _CanLoadExistPatient. After in-place edits, Ouhosinfo and LstBsObjective are reassigned to a
 * deep clone, so their setters receive a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.ObjectModel;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Framework.Services;
using AlneDor.Toolkit.Telerik.Windows.Controls;
using AlneDor.Config.Business;
using AlneDor.Model.Custom;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Utilities;
using DrameTix.Tool;
using AlneDor.Model.Parameter;
using System.Windows.Controls;

namespace AlneDor.ViewModel.OuPatient
{
    #region 门诊预约

    /// <summary>
    /// 门诊预约
    /// </summary>
    public partial class FrmNewBookingViewModel : ViewModelBase
    {
        /// <summary>
        /// 加载病人信息
        /// </summary>
        /// <param name="param"></param>
        private void CheckTelephone(object param)
        {
            // Null or blank input does nothing. _CanLoadExistPatient is set false once a patient
            // has been loaded here, so later phone edits skip the lookup.
            if (param == null || param.ToString().Trim() == "") return;
            if (!_CanLoadExistPatient) return;

            string Telephone = param.ToString().Trim();
            // The same trimmed value is passed for @0 and @1, so a match on either Mobile or Phone
            // counts. Only active, unhidden patients of the current location are returned.
            List<BsPatient> BsPatientLst = Config.Service.DBClientService.GetList<BsPatient>("(Mobile = @0 or Phone =@1) and IsActive and !IsHide and LocationId=@2", Telephone, Telephone, UserProfiles.LocationID);
            if (BsPatientLst.Count > 0)
            {
                // Nothing is loaded unless the user confirms. Declining leaves the form and the
                // flag unchanged.
                if (FrmMessageBox.ShowDialog("该病人有建档记录，是否调阅？", "系统提示") == true)
                {
                    // The server's date, not the local clock, decides what "today" is for the
                    // registration checks below.
                    DateTime serverTime = Config.Service.DBClientService.GetServerTime().Date;
                    // Several matches open a picker. Cancelling it returns before any field is
                    // set, and _CanLoadExistPatient stays true.
                    if (BsPatientLst.Count > 1)
                    {
                        BsPatient _bsPatient = FrmSelectPatient.SelectShow(BsPatientLst);
                        if (_bsPatient != null)
                        {
                            BsPatientInfo = _bsPatient;
                            _CanLoadExistPatient = false;
                        }
                        else
                            return;
                    }
                    else
                    {
                        BsPatientInfo = BsPatientLst[0];
                        _CanLoadExistPatient = false;
                    }
                    // These calls run only after BsPatientInfo holds the chosen patient, since
                    // each reads from it.
                    CheckVipCard(BsPatientInfo.ID);                         //判断该病人是否有VIP卡,
                    SetSex();                                               //赋值性别
                    SetBirthDate(BsPatientInfo.BirthDate);                  //重新计算年龄
                    if (SetBabyClick != null)
                        SetBabyClick();                                     //设置宝宝参数
                    // Mobile is shown only when it is 11 characters long and starts with "1". Any
                    // other value falls back to Phone.
                    if (BsPatientInfo.Mobile.Trim() != string.Empty && BsPatientInfo.Mobile.Trim().Length == 11 && BsPatientInfo.Mobile.Trim().Substring(0, 1) == "1")
                    {
                        TemMobileOrPhone = BsPatientInfo.Mobile;            //加载病人电话
                    }
                    else
                    {
                        TemMobileOrPhone = BsPatientInfo.Phone;             //加载病人电话
                    }
                    IdCardNo = BsPatientInfo.IdCardNo;                      //加载病人身份证
                    //查询选择的病人今日是否挂号 
                    if (SelectRegTime.Date >= serverTime)
                    {
                        List<OuHosInfo> ouhosinfolist = OuPatientBusiness.GetOuHosInfoLstByPatID(BsPatientInfo.ID, serverTime);
                        if (ouhosinfolist.Count > 0 && SelectRegTime.Date == serverTime)
                        {
                            // Only the first registration the query returns is offered. It is
                            // reused only when its RegDept equals the current location.
                            OuHosInfo _Ouhosinfo = ouhosinfolist[0];
                            if (_Ouhosinfo.RegDept == UserProfiles.LocationID)
                            {
                                if (FrmMessageBox.ShowDialog("该病人今天已挂过号，是否调阅最近一次挂号信息？", "系统提示") == true)
                                {
                                    // Assigned first so GetPatientChargeInfo and the
                                    // doctor/schedule steps below work on this registration.
                                    Ouhosinfo = _Ouhosinfo;
                                    // SelectRegTime is set before the clone and the doctor change,
                                    // so the later schedule reload uses the registration's date
                                    // (a booking not yet arrived has no RegTime: its booked time).
                                    SelectRegTime = Ouhosinfo.RegTime == DateTime.MinValue ? Ouhosinfo.PRERegTime : Ouhosinfo.RegTime;
                                    Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                                    GetPatientChargeInfo(Ouhosinfo.ID);                                 //该患者本次挂号记录收费状态
                                    // When the registration's doctor differs, SelectDoctorId is
                                    // changed. When it is the same, the scheduler source is
                                    // reloaded explicitly for that doctor and date.
                                    if (SelectDoctorId != Ouhosinfo.DoctorId)
                                        SelectDoctorId = Ouhosinfo.DoctorId;                            //选择医生为该患者挂号医生  
                                    else
                                        GetSelectDateBookingPatientAndSetRadSchedulerSource(_currentRadScheduler, SelectRegTime, SelectDoctorId);
                                    // Returning here skips AddOuHosInfo, so the existing
                                    // registration is kept instead of a new one being created.
                                    return;
                                }
                            }
                        }
                    }
                    // From here a fresh registration is prepared and then defaulted from the
                    // patient's last registration, if any.
                    AddOuHosInfo();         //新增Ouhosinfo
                    OuHosInfo temp = GetPatientLastOuHosInfo(BsPatientInfo.ID);                //上一次的挂号记录 
                    if (temp != null)
                    {
                        // Department and doctor are taken from history only while RegDept still
                        // equals the current location. The doctor is selected only if it is still
                        // in LstuspOuDoctorQry; otherwise SelectDoctorId keeps its value.
                        if (Ouhosinfo.RegDept == UserProfiles.LocationID)
                        {
                            Ouhosinfo.RegDept = temp.RegDept;
                            if (LstuspOuDoctorQry.Find(_uspOuDoctorQry_t => { return _uspOuDoctorQry_t.OperId == temp.DoctorId; }) != null)   //判断该医生已停用
                                SelectDoctorId = temp.DoctorId;

                        }
                        // Any previous registration copies its RegTypeId and marks this one as a
                        // return visit.
                        Ouhosinfo.RegTypeId = temp.RegTypeId;
                        Ouhosinfo.IsReturnVisit = true;
                    }
                    else
                    {
                        // A DoctorId of 0 means the patient has no own doctor, so no default is
                        // applied.
                        if (BsPatientInfo.DoctorId != 0)
                        {
                            BsUser _BsUserTemp = UtilsLocCache.GetCacheByID<BsUser>(BsPatientInfo.DoctorId);
                            BsUserLocation _BsUserLocationTemp = Config.Service.DBClientService.Get<BsUserLocation>("OperId =@0 and LocationId = @1", BsPatientInfo.DoctorId, UserProfiles.LocationID);
                            // With no history, the patient's own doctor is used only if linked to
                            // this location. _BsUserTemp comes from the cache, and its RegTypeId
                            // is copied only when the user is found there.
                            if (_BsUserLocationTemp != null)
                            {
                                Ouhosinfo.RegDept = UserProfiles.LocationID;
                                SelectDoctorId = BsPatientInfo.DoctorId;
                                if (_BsUserTemp != null)
                                    Ouhosinfo.RegTypeId = _BsUserTemp.RegTypeId;
                            }
                        }
                    }
                    // Reassigned after the field edits above, so the setter receives a new
                    // instance.
                    Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                }
            }
        }
        /// <summary>
        /// 计算病人年龄
        /// </summary>
        private void BirthDateSelectionChangedCommandEvent()
        {
            // Recomputes the age fields and then writes the chosen date back to the patient
            // record.
            SetBirthDate(BirthDate.Date);
            BsPatientInfo.BirthDate = BirthDate.Date;
        }
        /// <summary>
        /// 年龄改变
        /// </summary>
        private void AgeChangedEvent()
        {
            // When no birth date exists yet and an age was typed, Months and Days are set from the
            // local date. For example, on 15 March this gives Months = 2 and Days = 14, which are
            // then passed with Age to GetBirthDate.
            if (BirthDate == DateTime.MinValue && Age != 0)
            {
                DateTime serverTime = DateTime.Now.Date;
                Days = serverTime.Day - 1;
                Months = serverTime.Month - 1;
            }
            BirthDate = GetBirthDate().Date;
        }

        /// <summary>
        /// 通过年龄，月，天数计算生日
        /// </summary>
        /// <returns></returns>
        private DateTime GetBirthDate()
        {
            // Uses the server date as the reference. Age, Months and Days are passed to
            // CalculateBirthday as strings.
            DateTime serverTime = Config.Service.DBClientService.GetServerTime().Date;
            return CalBirthday.CalculateBirthday(Age.ToString(), Months.ToString(), Days.ToString(), serverTime);
        }
        /// <summary>
        /// 修改按钮（数据准备，触发外部事件处理）
        /// </summary>
        /// <param name="obj"></param>
        private void OpenPatientInfoExcute(object obj)
        {
            // Nothing happens when no action is attached. The patient ID is published only after
            // the action returns, and only for a saved patient (ID > 0).
            if (OpenPatientInfoAction != null)
            {
                OpenPatientInfoAction();
                if (BsPatientInfo != null && BsPatientInfo.ID > 0)
                    EventAggregatorInstance.Publish<int>(BsPatientInfo.ID, "FrmNewBookingViewModel-NewRegViewModel-修改病人");
            }

        }
        /// <summary>
        /// 打开病人详细页
        /// </summary>
        private void OpenPatientDetails()
        {
            if (BsPatientInfo != null && BsPatientInfo.ID > 0)
            {
                // The detail window is resolved by its type name through RoleModuleTreeHelper,
                // given the patient ID as a parameter, cast to Window and shown modally.
                uspHisOuPatientQry _uspHisOuPatientQry = new uspHisOuPatientQry
                {
                    PatId = BsPatientInfo.ID
                };
                FrameworkElement _FrmPatientAllInfo =
                    RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.OuPatient.FrmPatientAllInfo_2",
                        _uspHisOuPatientQry);
                (_FrmPatientAllInfo as Window).ShowDialog();
            }
        }
        /// <summary>
        /// 打开会员管理
        /// </summary>
        private void OpenVIPManagement()
        {
            if (BsPatientInfo != null && BsPatientInfo.ID > 0)
            {
                // The VIP view is created and shown in the layout first. The current patient is
                // then published under the "NewRegViewModel-BsPatient" key.
                LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.OuPatient.VIPManagement");
                EventAggregatorInstance.Publish<BsPatient>(BsPatientInfo, "NewRegViewModel-BsPatient");
            }

        }

        /// <summary>
        /// 模糊查询vip特惠项目数据（vip号和名字）
        /// </summary>
        /// <param name="str"></param>
        void SetLstBsObjective(string str)
        {
            // A blank search clears every IsConfirm flag. Otherwise each entry is flagged when its
            // Name or Code contains the text (case-sensitive), e.g. "A1" flags Code "A12". The
            // list is then reassigned as a deep clone.
            if (LstBsObjective == null) return;
            if (string.IsNullOrWhiteSpace(str))
            {
                LstBsObjective.ForEach(t => t.IsConfirm = false);
                LstBsObjective = LstBsObjective.DeepClone() as List<BsObjective>;
            }
            else if (LstBsObjective != null && LstBsObjective.Count > 0)
            {
                LstBsObjective.ForEach(t => t.IsConfirm = (t.Name.Contains(str) || t.Code.Contains(str)));
                LstBsObjective = LstBsObjective.DeepClone() as List<BsObjective>;
            }
        }
        /// <summary>
        /// 加载顾问信息
        /// </summary>
        void GetAdviserList()
        {
            // The selection command is removed while loading and recreated at the end of the UI
            // callback. Until then, changes in the adviser list are not handled.
            SelectionAdviserChangedCommand = null;
            AdviserList.Clear();
            // Prepares DispatcherHelper so the background task can post its result back with
            // CheckBeginInvokeOnUI.
            DispatcherHelper.Initialize();
            Task _Task = Task.Factory.StartNew(() =>
            {
                try
                {
                    ObservableCollection<uspAdviserQry> TempList = new ObservableCollection<uspAdviserQry>();
                    // Reads adviser schedules for the single day SelectRegTime and orders them by
                    // SortNO.
                    List<OuAdviserSchedule> LstOuAdviserSchedule = OuScheduleBusiness.SearchAdviserScheduleQry(SelectRegTime, SelectRegTime, 0).OrderBy(t => t.SortNO).ToList();
                    if (LstOuAdviserSchedule != null && LstOuAdviserSchedule.Count > 0)
                    {
                        // Adviser names come from the cached user list. Schedules whose AdviserId
                        // has no cached user are skipped.
                        List<BsUser> LstTempBsUser = UtilsLocCache.GetCacheAll<BsUser>(true);
                        foreach (var item in LstOuAdviserSchedule)
                        {
                            BsUser Tempitem = LstTempBsUser.Find(t => { return t.ID == item.AdviserId; });
                            if (Tempitem != null)
                            {
                                uspAdviserQry AdviserItem = new uspAdviserQry();
                                AdviserItem.ID = item.ID;
                                AdviserItem.AdviserId = item.AdviserId;
                                AdviserItem.Name = Tempitem.Name;
                                // A stopped adviser shows only the stop marker. Others show their
                                // sort number and booking total.
                                AdviserItem.Details = Tempitem.Name + (item.IsStop ? "  停班" : "  (序号：" + item.SortNO + ")  (接待个数：" + item.BookTotal + ")");
                                AdviserItem.ScheduleDate = item.ScheduleDate;
                                AdviserItem.SortNO = item.SortNO;
                                AdviserItem.BookTotal = item.BookTotal;
                                AdviserItem.BookLastTime = item.BookLastTime;
                                AdviserItem.IsStop = item.IsStop;
                                TempList.Add(AdviserItem);
                            }
                        }
                        // A blank entry is put first, but only when the schedule query returned
                        // rows. With no rows the list stays empty.
                        TempList.Insert(0, new uspAdviserQry());
                    }

                    // The built list is handed to the UI thread as the callback's argument. The
                    // adviser list and Ouhosinfo are changed only there.
                    DispatcherHelper.CheckBeginInvokeOnUI(lstAdviser =>
                    {
                        AdviserList = lstAdviser;
                        List<uspAdviserQry> AdviserSchList = lstAdviser.Where(t => !t.IsStop).ToList();

                        // A saved registration (ID > 0) keeps its adviser unless that adviser is
                        // stopped or not scheduled. A new registration always gets the default
                        // pick.
                        if (Ouhosinfo.ID > 0)                   //挂号的患者修改顾问选项时
                        {
                            if (Ouhosinfo.AdviserID > 0)
                            {
                                uspAdviserQry _seleAdviser = lstAdviser.FirstOrDefault(t => t.AdviserId == Ouhosinfo.AdviserID);
                                if (_seleAdviser != null)
                                {
                                    if (_seleAdviser.IsStop)            //判断所选择的顾问是否停班   
                                    {
                                        FrmMessageRemind.Show(string.Format("【{0}】顾问【{1}】停班，请选择其他顾问！", _seleAdviser.Name, _seleAdviser.ScheduleDate.ToString("yyyy-MM-dd")), "系统提示");
                                        // The replacement is the unstopped entry with the lowest
                                        // BookTotal, with ties broken by lowest SortNO. For
                                        // example, (BookTotal 3, SortNO 1) loses to (BookTotal 2,
                                        // SortNO 5). The adviser becomes 0 when no unstopped entry
                                        // exists.
                                        Ouhosinfo.AdviserID = AdviserSchList.Count > 0 ? AdviserSchList.OrderBy(t => t.BookTotal).ThenBy(t => t.SortNO).FirstOrDefault().AdviserId : 0;  //默认顾问为空
                                    }
                                }
                                else
                                {
                                    // An adviser missing from the day's schedule is looked up in
                                    // the user cache to name them in the message. Unknown IDs only
                                    // produce a "no such user" message and keep the AdviserID.
                                    BsUser item = UtilsLocCache.GetCacheByID<BsUser>(Ouhosinfo.AdviserID);
                                    if (item != null && item.ID > 0)
                                    {
                                        FrmMessageRemind.Show(string.Format("【{0}】顾问【{1}】没有排班，请选择其他顾问！", item.Name, SelectRegTime.ToString("yyyy-MM-dd")), "系统提示");
                                        Ouhosinfo.AdviserID = AdviserSchList.Count > 0 ? AdviserSchList.OrderBy(t => t.BookTotal).ThenBy(t => t.SortNO).FirstOrDefault().AdviserId : 0;  //默认顾问为空
                                    }
                                    else
                                        FrmMessageRemind.Show("没有该用户！", "系统提示");
                                }
                            }
                        }
                        else
                            Ouhosinfo.AdviserID = AdviserSchList.Count > 0 ? AdviserSchList.OrderBy(t => t.BookTotal).ThenBy(t => t.SortNO).FirstOrDefault().AdviserId : 0;
                        // Reassigned as a clone after AdviserID may have changed, then the
                        // selection command is re-enabled.
                        Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                        SelectionAdviserChangedCommand = new ViewModelCommand(obj =>
                        {
                            SelectionAdviserChanged(obj);
                        });
                    }, TempList);
                }
                catch (Exception ex)
                {
                    // This catch only covers the background part. Code inside the posted UI
                    // callback runs later, outside this try.
                    FrmShowError.Show(ex);
                }
            });
        }

        #region 加载树状结构
        /// <summary>
        /// 加载项目
        /// </summary>
        void GetItems()
        {
            // IsDownLoad stays false until the task finishes and is set true even after an error.
            ItemsList.Clear();
            IsDownLoad = false;
            // The sex code matched against package Sex strings is "F" when Male is set, "M" when
            // Female is set, and "O" otherwise.
            string sex = "O";
            if (Male)
                sex = "F";
            else if (Female)
                sex = "M";
            DispatcherHelper.Initialize();
            Task _Task = Task.Factory.StartNew(() =>
            {
                try
                {
                    List<BsXdRp> XdRpList = new List<BsXdRp>();
                    List<BsItem> _ItemList = new List<BsItem>();

                    // When Genre is not 1, the matching packages' detail items are loaded into
                    // XdRpDtlList, which SetTreeView reads. Genre 1 additionally requires a
                    // nonzero UserID and does not reload details.
                    if (Genre != 1)
                    {
                        XdRpList = BsXdRpList.FindAll(t =>
                        {
                            return t.IsActive && !t.IsHide && !t.IsOnlyEmployed && t.Sex.Contains(sex);
                        });
                        XdRpDtlList = DispensaryBusiness.GetListAvailabItemByPackages(XdRpList.Select(t => t.ID).ToList());
                    }
                    else
                    {
                        XdRpList = BsXdRpList.FindAll(t =>
                        {
                            return t.IsActive && !t.IsHide && !t.IsOnlyEmployed && t.Sex.Contains(sex) && t.UserID != 0;
                        });
                    }

                    // Genre 0 builds the tree from BsXdRpList and XdRpDtlList. Other genres pass
                    // the filtered packages and an empty item list to LoadItem.
                    ItemsList = Genre == 0 ? SetTreeView() : LoadItem(XdRpList, _ItemList);
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
                IsDownLoad = true;
            });


        }
        /// <summary>
        /// 将BsXdRp结构转换成BsItem结构
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        BsItem BsXdRpToBsItem(BsXdRp item)
        {
            // Package prices map to PriceDiag and VIPPrice. The pinyin and wubi codes are computed
            // from the name rather than copied.
            BsItem _BsItem = new BsItem();
            _BsItem.ID = item.ID;
            _BsItem.Name = item.Name;
            _BsItem.Code = item.Code;
            _BsItem.FeeMzId = item.FeeMzId;
            _BsItem.PriceDiag = item.Amount;
            _BsItem.VIPPrice = item.VIPAmount;
            _BsItem.PyCode = SpellCodeHelper.GetFirstPYLetter(item.Name);
            _BsItem.WbCode = PyWbHelper.SixBitWBCode(item.Name);
            return _BsItem;
        }
        /// <summary>
        /// 加载树状结构
        /// </summary>
        List<BsItem> SetTreeView(int treeNodeID = 0)
        {
            // Builds three node levels: open-type groups, their packages, and each package's
            // items. The groups are ordered personal, current location, then public. Only the
            // level-2 package items are returned.
            CurItemsTreeNode.Clear();
            List<BsItem> LstBstItem = new List<BsItem>();
            List<KeyValuePair<int, string>> KeyValuePairlsOpenType = new List<KeyValuePair<int, string>>();
            List<ItemsTreeNodeTempate> LstItemsTreeNodeTempate = new List<ItemsTreeNodeTempate>();
            List<BsXdRp> XdRpList = new List<BsXdRp>();
            // The personal group and personal packages are included only when a doctor is
            // selected.
            if (SelectDoctorId > 0)
            {
                KeyValuePairlsOpenType.Add(new KeyValuePair<int, string>(1, "个人"));       //个人
                // A package's FeeMzId must equal the ID of the MzFeetyList entry whose Code is
                // Genre + 1 as text (Genre 0 → "1"). First throws if no such entry exists and any
                // package is tested. Type 1 must belong to the doctor, type 2 to this location,
                // and type 3 is always kept.
                XdRpList = BsXdRpList.FindAll(t => t.FeeMzId == MzFeetyList.First(m => m.Code == (Genre + 1).ToString()).ID && ((t.LsOpenType == 1 && t.UserID == SelectDoctorId) ||
                    (t.LsOpenType == 2 && t.LocationId == UserProfiles.LocationID) || (t.LsOpenType == 3)));
            }
            else
            {
                XdRpList = BsXdRpList.FindAll(t => t.FeeMzId == MzFeetyList.First(m => m.Code == (Genre + 1).ToString()).ID && ((t.LsOpenType == 2 && t.LocationId == UserProfiles.LocationID) || (t.LsOpenType == 3)));
            }
            KeyValuePairlsOpenType.Add(new KeyValuePair<int, string>(2, "当前机构"));     //当前机构
            KeyValuePairlsOpenType.Add(new KeyValuePair<int, string>(3, "公共"));       //公共
            foreach (var openTypeItem in KeyValuePairlsOpenType)
            {
                // Each group shows its package count only when it has packages.
                List<BsXdRp> XdRpSumList = XdRpList.FindAll(t => t.LsOpenType == openTypeItem.Key);
                ItemsTreeNodeTempate _dtl_1 = new ItemsTreeNodeTempate
                {
                    NodeLv = 1,
                    BsItemInfo = new BsItem() { ID = openTypeItem.Key, Name = openTypeItem.Value },
                    Custom = XdRpSumList.Count > 0 ? "(套餐数:" + XdRpSumList.Count + ")" : "",
                    IsSelected = false
                };
                List<ItemsTreeNodeTempate> LstItemsTreeNodeTempateDtl = new List<ItemsTreeNodeTempate>();
                foreach (BsXdRp xdRpItem in XdRpSumList)
                {
                    // A package node starts selected only when treeNodeID is positive and equals
                    // the package ID.
                    ItemsTreeNodeTempate _dtl_2 = new ItemsTreeNodeTempate
                    {
                        NodeLv = 2,
                        IsSelected = treeNodeID > 0 ? xdRpItem.ID == treeNodeID : false
                    };
                    List<ItemsTreeNodeTempate> _dtl_2_ItemsTreeNodeTempateDtl = new List<ItemsTreeNodeTempate>();
                    List<BsItem> LstBsItem = XdRpDtlList.FindAll(t => { return t.XdRpID == xdRpItem.ID; });
                    // The package's Amount and VIPAmount are overwritten in BsXdRpList with the
                    // sums of its items. For example, items 10.00 and 25.50 give Amount 35.50.
                    xdRpItem.Amount = LstBsItem.Sum(t => t.PriceDiag);
                    xdRpItem.VIPAmount = LstBsItem.Sum(t => t.VIPPrice);
                    BsItem _BsItem = BsXdRpToBsItem(xdRpItem);
                    LstBstItem.Add(_BsItem);
                    _dtl_2.BsItemInfo = _BsItem;
                    _dtl_2.Custom = "(原￥" + xdRpItem.Amount.ToString("0.00") + ") (会￥" + xdRpItem.VIPAmount.ToString("0.00") + ")";
                    foreach (BsItem _BsItemDtl in LstBsItem)
                    {
                        ItemsTreeNodeTempate _dtl_3 = new ItemsTreeNodeTempate
                        {
                            NodeLv = 3,
                            BsItemInfo = _BsItemDtl,
                            Custom = "(原￥" + _BsItemDtl.PriceDiag.ToString("0.00") + ") (会￥" + _BsItemDtl.VIPPrice.ToString("0.00") + ")",
                            IsSelected = false
                        };
                        _dtl_2_ItemsTreeNodeTempateDtl.Add(_dtl_3);
                    }
                    _dtl_2.ItemsTreeNodeDtl = _dtl_2_ItemsTreeNodeTempateDtl;
                    LstItemsTreeNodeTempateDtl.Add(_dtl_2);
                }
                _dtl_1.ItemsTreeNodeDtl = LstItemsTreeNodeTempateDtl;
                LstItemsTreeNodeTempate.Add(_dtl_1);
            }
            // The tree is published in one assignment after it is fully built.
            CurItemsTreeNode = LstItemsTreeNodeTempate;
            return LstBstItem;
        }
        /// <summary>
        /// 个人套餐转换成表格结构
        /// </summary>
        /// <param name="tjPackageInfo"></param>
        /// <returns></returns>
        BsItem TjPackageToBsItem(TjPackage tjPackageInfo)
        {
            // Spec carries the package's Sex, LsRpType its UseRange, and Memo its Comments. PyCode
            // and WbCode are copied as stored instead of being computed as in BsXdRpToBsItem.
            BsItem _BsItem = new BsItem
            {
                ID = tjPackageInfo.ID,
                Code = tjPackageInfo.Code,
                Name = tjPackageInfo.Name,
                PriceDiag = tjPackageInfo.PackagePrice,
                VIPPrice = tjPackageInfo.VIPAmount,
                Spec = tjPackageInfo.Sex,
                LsRpType = tjPackageInfo.UseRange,
                Memo = tjPackageInfo.Comments,
                PyCode = tjPackageInfo.PyCode,
                WbCode = tjPackageInfo.WbCode
            };
            return _BsItem;
        }
        #endregion
    }

    #endregion
}
