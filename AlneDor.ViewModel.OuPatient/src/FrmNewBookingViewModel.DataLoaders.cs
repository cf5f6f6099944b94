/*
 * Loads and prepares the data behind the new-booking form: the day's bookings for a location and
 * doctor, SMS notices sent on booking and on arrival, doctor, consultant and adviser lists,
 * consultation objectives, exam and treatment items, recipe detail lines with prices, exam group
 * prices and VIP packages. The slower loaders query through DispatcherHelper.RunAsync and then set
 * UI-bound properties inside CheckBeginInvokeOnUI. Their exceptions are shown with FrmShowError
 * instead of being thrown to the caller. GetRecipe fills OuRecipeList, TjSummaryList and
 * UspOuRecipeDtlList (the last through SetUspOuRecipeDtlList), and GetUspOuRecipeDtl and
 * GetBsTjGroupList read all three. GetBsXdRpData fills XDItemList, which CheckDefaultOpenType then
 * tests, and GetDoctor fills the LstDoctorQry list that GetOuDoctorQry searches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit.Telerik.Windows.Controls;
using AlneDor.WebInterface;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.Presenter;
using AxEHREDITORLib;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmNewBookingViewModel : ViewModelBase
    {
        #region 加载预约排班表
        /// <summary>
        /// Builds the scheduler's appointment collection for one day, location and doctor, then
        /// places the blank booking slot, scrolls to it and refreshes the SelectedFullDate label.
        /// The query runs off the UI thread and every property change is queued back to the UI
        /// thread.
        /// </summary>
        public void GetData(int locationId,RadScheduler radScheduler, DateTime selectRegTime,int doctorId)
        {
            DispatcherHelper.RunAsync(() =>
            {
                try
                {
                    // Start and end are both the selected day's date, so only that single day's
                    // bookings are fetched.
                    List<uspOuHosInfoEx> selectList = OuPatientBusiness.GetLstOuHosInfoEx(locationId, doctorId, selectRegTime.Date, selectRegTime.Date);
                    // Property and control updates are marshalled back because the scheduler and
                    // its bound collection belong to the UI thread.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {

                        // The slot counts as a new appointment when the booking is unsaved (ID 0),
                        // when the chosen day differs from the booking's own day, or when the
                        // doctor differs. The booking's day is PRERegTime for a pre-registration
                        // and RegTime otherwise, so false means the loaded booking sits on this
                        // day for this doctor.
                        bool isNewAppointment = false;
                        // 判断选择时间是否大于医生所在班表时间 跳转到排班班表所属时间
                        if (this.Ouhosinfo.ID == 0)
                        {
                            isNewAppointment = true;
                        }
                        else if ((selectRegTime.Date != this.Ouhosinfo.RegTime.Date && !this.Ouhosinfo.IsPreReg) || (selectRegTime.Date != this.Ouhosinfo.PRERegTime.Date && this.Ouhosinfo.IsPreReg))
                        {
                            isNewAppointment = true;
                        }
                        else if (this.Ouhosinfo.DoctorId != doctorId)
                        {
                            isNewAppointment = true;
                        }

                        // The booking ID is passed only for a saved booking. Otherwise 0 is
                        // passed, so the collection ties no existing record to the slot.
                        if (this.Ouhosinfo.ID > 0)
                        {
                            CurrentClinicAppointmentCollection = new ClinicAppointmentCollection(radScheduler.Categories, selectRegTime, selectList, isNewAppointment, this.Ouhosinfo.ID, false,SelectedFullDate);
                        }
                        else
                        {
                            CurrentClinicAppointmentCollection = new ClinicAppointmentCollection(radScheduler.Categories, selectRegTime, selectList, isNewAppointment, 0, false, SelectedFullDate);
                        }
                        //判断排班返回是否需要指定开始时间
                        if (StartTime != DateTime.MinValue)
                        {
                            // A StartTime with a non-zero hour on the selected day moves the blank
                            // slot there with a fixed 30-minute length, e.g. 14:00 gives a
                            // 14:00-14:30 slot. A midnight StartTime leaves the slot where the
                            // collection placed it.
                            if (StartTime.Hour != 0 && SelectRegTime.Date == StartTime.Date)
                            {
                                CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start = StartTime;
                                CurrentClinicAppointmentCollection.EmptyClinicAppointment.End = StartTime.AddMinutes(30);
                            }
                            // SelectRegTime takes StartTime on the same day. On any other day it
                            // follows the blank slot's start, so the form's time always points at
                            // a real slot.
                            if (SelectRegTime.Date == StartTime.Date)
                            {
                                SelectRegTime = StartTime;
                            }
                            else
                            {
                                SelectRegTime = CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start;
                            }
                            // Selecting the blank slot highlights it in the scheduler whenever a
                            // StartTime was requested.
                            _currentRadScheduler.SelectedAppointment = CurrentClinicAppointmentCollection.EmptyClinicAppointment;
                        }
                        if (CurrentClinicAppointmentCollection.EmptyClinicAppointment != null)
                        {
                            // Scrolls the day view so the blank slot's start time is visible. The
                            // null check is needed because the collection may hold no blank slot.
                            _currentRadScheduler.ScrollVerticalOffsetToTimeSpan(CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start);
                        }
                        // The label is rebuilt from the view start date plus the blank slot's
                        // short start and end times, e.g. "2024-05-06 09:00-09:30", and assigned
                        // only when it differs so change notification is not raised for an equal
                        // value. Nothing is assigned when there is no blank slot.
                        if (CurrentClinicAppointmentCollection.EmptyClinicAppointment != null && SelectedFullDate != _currentRadScheduler.View.StartDate.ToString("yyyy-MM-dd") + " " + CurrentClinicAppointmentCollection.EmptyClinicAppointment.StartShortTime + "-" + CurrentClinicAppointmentCollection.EmptyClinicAppointment.EndShortTime)
                        {
                            SelectedFullDate = _currentRadScheduler.View.StartDate.ToString("yyyy-MM-dd") + " " + CurrentClinicAppointmentCollection.EmptyClinicAppointment.StartShortTime + "-" + CurrentClinicAppointmentCollection.EmptyClinicAppointment.EndShortTime;
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Failures of the background query are reported in an error dialog and the
                    // scheduler keeps its previous collection.
                    FrmShowError.Show(ex);
                }
            });
        }

        #endregion

        #region 发送约诊短信

        /// <summary>
        /// Fills the active booking SMS template (type 2) with patient, clinic, time, doctor and
        /// note values, sends it, and writes a communication log entry only when sending succeeds.
        /// All work runs off the UI thread, and errors are shown rather than thrown.
        /// </summary>
        private void BookingInforWenList(BsPatient patInfo, OuHosInfo hosInfo)
        {
            DispatcherHelper.RunAsync(() =>
            {
                try
                {
                    // The patient's mobile is used if, once trimmed, it has 11 characters and
                    // starts with "1". Such an 11-character number with another first digit yields
                    // an empty string and does not fall back. Only a patient mobile of another
                    // length lets BookingTel be tried under the same two tests.
                    string PatientMobile = patInfo.Mobile.Trim().Length == 11 ? patInfo.Mobile.Trim().Substring(0, 1) == "1" ? patInfo.Mobile.Trim() : "" : hosInfo.BookingTel.Trim().Length == 11 ? hosInfo.BookingTel.Trim().Substring(0, 1) == "1" ? hosInfo.BookingTel.Trim() : "" : "";
                    // No SMS is attempted without a patient name or a usable number, and nothing
                    // is shown to the user in that case.
                    if (!string.IsNullOrWhiteSpace(patInfo.Name) && PatientMobile != "")
                    {
                        // Sorting descending on IsDefault puts templates marked default first, so
                        // FirstOrDefault picks a default one when one exists and otherwise any
                        // active type-2 template.
                        List<BsInformationTmp> bsInformationTmpList = DBClientService.GetList<BsInformationTmp>("Type = 2 && IsActive").OrderByDescending(t => t.IsDefault).ToList();
                        BsInformationTmp bsInformationTmp = bsInformationTmpList.FirstOrDefault();
                        if (bsInformationTmp != null)
                        {
                            // Splitting on 【 and 】 leaves each placeholder name as its own
                            // element. For example "【病人姓名】您好" becomes "", "病人姓名", "您好", and after
                            // the placeholder is replaced the join gives the name followed by 您好,
                            // with the brackets gone.
                            string[] sArray = bsInformationTmp.Content.Split(new char[2] { '【', '】' });
                            for (int i = 0; i < sArray.Count(); i++)
                            {
                                if (sArray[i] == "病人姓名")
                                {
                                    sArray[i] = patInfo.Name;
                                }
                                else if (sArray[i] == "诊所名称")
                                {
                                    // The clinic name is wrapped in square brackets in the message
                                    // text.
                                    sArray[i] = "[" + UserProfiles.LocationName + "]";
                                }
                                else if (sArray[i] == "诊所电话")
                                {
                                    sArray[i] = UserProfiles.HospitalTelephone;
                                }
                                else if (sArray[i] == "预约时间")
                                {
                                    // Gives the pre-registration date as yyyy-MM-dd, then
                                    // "[TimeBegin-TimeEnd]" when both are set, e.g. a date
                                    // followed by [09:00-09:30]. With only TimeBegin it gives
                                    // [09:00], and without TimeBegin it gives the date alone, even
                                    // if TimeEnd is set.
                                    sArray[i] = hosInfo.PRERegTime.ToString("yyyy-MM-dd") + (!string.IsNullOrWhiteSpace(hosInfo.TimeBegin) ? ("[" + hosInfo.TimeBegin + (!string.IsNullOrWhiteSpace(hosInfo.TimeEnd) ? "-" + hosInfo.TimeEnd : "") + "]") : "");
                                }
                                else if (sArray[i] == "预约医生")
                                {
                                    // The doctor placeholder becomes the cached user's name plus
                                    // 医生. It stays empty when DoctorId is 0 or less or the user is
                                    // not in the local cache.
                                    string userName = "";
                                    if (hosInfo.DoctorId > 0)
                                    {
                                        BsUser userInfo = UtilsLocCache.GetCacheByID<BsUser>(hosInfo.DoctorId);
                                        if (userInfo != null)
                                        {
                                            userName = userInfo.Name + "医生";
                                        }
                                    }
                                    sArray[i] = userName;
                                }
                                else if (sArray[i] == "预约备注")
                                {
                                    sArray[i] = hosInfo.Comments;
                                }
                            }
                            // Joining with no separator glues the text pieces and the replaced
                            // values back into one message.
                            string strMsg = string.Join("", sArray);
                            // An ErrorCode of 0 from the send call is treated as success; any
                            // other value counts as failure.
                            ReturnValue ret = CommonServices.SendMessage(PatientMobile, strMsg, UserProfiles.LocationName);
                            if (ret.ErrorCode == 0)
                            {
                                FrmMessageRemind.Show("预约短信通知发送成功！");
                                // The log row records type 2, the operator, the server time, the
                                // number used and the full message text.
                                OuCommunicateLog log = new OuCommunicateLog();
                                log.PatID = hosInfo.PatId;
                                log.Name = patInfo.Name;
                                log.Phone = PatientMobile;
                                log.Type = 2;
                                log.OperId = UserProfiles.UserID;
                                log.OperTime = DBClientService.GetServerTime();
                                log.Comments = strMsg;
                                log.NotifyType = (int)NotifyType.SMS;
                                DBClientService.Add(log);
                            }
                            else
                            {
                                // On failure the user is told, and no communication log is
                                // written.
                                FrmMessageRemind.Show("预约短信通知发送失败！");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });
        }
        #endregion
        #region 发送欢迎用语（预约患者到诊的时候发送）
        /// <summary>
        /// Sends the welcome SMS (template type 7) when a booked patient arrives, after checking
        /// the system setting, the phone length, the template and the remaining SMS quota. Each
        /// failed check produces its own message to the user. Work runs off the UI thread.
        /// </summary>
        public void SendSms(DateTime regTime, BsPatient patientInfo, string phone)
        {
            DispatcherHelper.RunAsync(() =>
            {
                try
                {
                    #region 推送欢迎用语

                    // Matches only when regTime is exactly today's midnight value. A regTime
                    // carrying a time of day never matches, and nothing is sent or shown.
                    if (regTime == System.DateTime.Now.Date)
                    {
                        // The setting must equal the lowercase string "true" exactly; any other
                        // value skips the whole welcome message without any notice.
                        if (Utils.GetSystemSetting("IsBookingSendMessage") == "true")
                        {
                            // Only the length is tested here: the number is neither trimmed nor
                            // checked for a leading "1" before sending.
                            if (phone.Length == 11)
                            {
                                // Takes the first type-7 template with no IsActive or IsDefault
                                // filter, so the database's order decides which template is used
                                // when several exist.
                                BsInformationTmp informationTmp = DBClientService.GetList<BsInformationTmp>("Type=@0", 7).FirstOrDefault();
                                if (informationTmp != null)
                                {
                                    // Only the clinic-name placeholder is replaced here. Any other
                                    // bracketed name stays in the message as plain text, with its
                                    // brackets removed by the split.
                                    string[] sArray = informationTmp.Content.Split(new char[2] { '【', '】' });
                                    for (int i = 0; i < sArray.Count(); i++)
                                    {
                                        if (sArray[i] == "诊所名称")
                                        {
                                            if (!string.IsNullOrWhiteSpace(UserProfiles.LocationName))
                                            {
                                                sArray[i] = UserProfiles.LocationName;
                                            }
                                            else
                                            {
                                                sArray[i] = "";
                                            }
                                        }
                                    }
                                    string messageContent = string.Join("", sArray);
                                    // A template made only of placeholders with a blank clinic
                                    // name joins to an empty text, which is reported as a missing
                                    // welcome message.
                                    if (!string.IsNullOrWhiteSpace(messageContent))
                                    {
                                        UserInterface inter = new UserInterface();
                                        // The quota call's Returns value is converted to an int,
                                        // and sending goes ahead only when that count is above
                                        // zero.
                                        ReturnValue retVal = inter.EnableSmgNum();
                                        if (Convert.ToInt32(retVal.Returns) > 0)
                                        {
                                            ReturnValue ret = CommonServices.SendMessage(phone, messageContent, UserProfiles.LocationName);
                                            if (ret.ErrorCode == 0)
                                            {
                                                OuCommunicateLog log = new OuCommunicateLog();
                                                log.OperId = UserProfiles.UserID;
                                                log.OperTime = DBClientService.GetServerTime();
                                                log.NotifyType = (int)NotifyType.SMS;
                                                log.Type = 7;
                                                log.Name = patientInfo.Name;
                                                log.PatID = patientInfo.ID;
                                                log.Phone = phone;
                                                log.Comments = messageContent;
                                                // The successful send is logged as type 7 through
                                                // the business layer, with the patient's own ID.
                                                OuPatientBusiness.SaveSmsOuCommunicateLogToDatabase(log);

                                                FrmMessageRemind.Show("欢迎用语短信推送成功！", "提示");
                                            }
                                            else
                                            {
                                                FrmMessageRemind.Show("欢迎用语短信推送失败！", "提示");
                                            }
                                        }
                                        else
                                        {

                                            FrmMessageRemind.Show("剩余短信数量不足，欢迎用语推送失败！", "提示");
                                        }

                                    }
                                    else
                                    {
                                        FrmMessageRemind.Show("您还没有设置推送到病人手机的欢迎用语，推送失败！", "提示");
                                    }
                                }
                                else
                                {
                                    FrmMessageRemind.Show("获取推送到病人手机的欢迎用语失败！", "提示");
                                }
                            }
                            else
                            {
                                FrmMessageRemind.Show("要推送的病人手机号码格式不正确，欢迎用语推送失败！", "提示");
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });
        }
        #endregion
        #region 检索挂号级别时，取可以预约的挂号级别
        /// <summary>
        /// Returns true when the booking's doctor is in LstDoctorQry. The list is filled by
        /// GetDoctor, so GetDoctor must have run before this call.
        /// </summary>
        public bool GetOuDoctorQry(OuHosInfo temp)
        {
            return LstDoctorQry.Exists(t => t.ID == temp.DoctorId);

        }
        #endregion

        #region 检索挂号级别时，取可以预约的挂号级别
        public bool GetDoctor(int locationID, int timeSpanID)
        {
            // Replaces LstDoctorQry with the location's users, then reports whether any of them is
            // bound to this location and time span and not cancelled.
            LstDoctorQry = Service.OuPatient.GetBsUserWitnGroup(locationID);
            return LstDoctorQry.Exists(t => t.LocationId == locationID && t.TimeSpanId == timeSpanID && t.IsCancel == false);
        }
        #endregion

        #region 检索咨询医生
        /// <summary>
        /// Sets LstConsultant to the active users marked IsRecipe whose IDs appear in the
        /// semicolon-separated BsUserList. The cache lookup uses locationID as a BsUser ID, and a
        /// miss there, or a null BsUserList, sets the list to null.
        /// </summary>
        public void GetConsultant(int locationID)
        {
            BsUser user = UtilsLocCache.GetCacheByID<BsUser>(locationID);
            if (BsUserList != null && user != null)
            {
                // IDs are compared as whole strings against ID.ToString(), so an entry "12"
                // matches only user 12. Empty entries from a trailing ';' match no user.
                string[] IDs = BsUserList.Split(';');
                // The full user table is loaded and filtered in memory.
                List<BsUser> list = DBClientService.GetList<BsUser>();
                LstConsultant = list.FindAll(t => IDs.Contains(t.ID.ToString()) && t.IsRecipe == true && t.IsActive == true);
            }
            else
            {
                LstConsultant = null;
            }
        }

        /// <summary>
        /// Same lookup as GetConsultant but keeps active users with IsRecipe false, and stores the
        /// result in LstAllDoctor, or null under the same conditions.
        /// </summary>
        public void GetAllDoctor(int locationId)
        {
            BsUser user = UtilsLocCache.GetCacheByID<BsUser>(locationId);
            if (BsUserList != null && user != null)
            {
                string[] IDs = BsUserList.Split(';');
                List<BsUser> list = DBClientService.GetList<BsUser>();
                LstAllDoctor = list.FindAll(t => IDs.Contains(t.ID.ToString()) && t.IsRecipe == false && t.IsActive == true);
            }
            else
            {
                LstAllDoctor = null;
            }
        }
        #endregion

        #region 检索当前科室下的顾问名单

        /// <summary>
        /// Used as the LocationId filter when GetAdviser and GetConsultationObjective load the
        /// adviser list.
        /// </summary>
        public int AllDoctor { get; set; }

        public void GetAdviser()
        {
            // Loads active users with IsRecipe false at the location held in AllDoctor.
            LstAdviser = DBClientService.GetList<BsUser>("LocationId=@0 && IsActive==true && IsRecipe==false", AllDoctor);

        }

        #endregion
        #region 加载会诊单

        /// <summary>
        /// 加载会诊目的
        /// </summary>
        public void GetConsultationObjective()
        {
            // Reloads the type-11 objective dictionary, so any IsConfirm marks on earlier items
            // are lost with the old list.
            LstConsultationObjective = DBClientService.GetList<BsObjective>("Type=11");//  会诊目的字典
            // 会诊作用证明
            if (!string.IsNullOrWhiteSpace(OuhosinfoParam.Purpose))
            {
                // Purpose is split at every non-digit character and IDs are matched as whole
                // entries, so ID 1 is not marked when Purpose contains only "12".
                string str = OuhosinfoParam.Purpose;
                // For example a Purpose of "1,3;5" gives the separators ',' and ';' and the IDs
                // "1", "3" and "5".
                string[] purposeIds = str.Split(str.Where(c => !char.IsDigit(c)).Distinct().ToArray());
                // Every objective is set explicitly, true or false. When Purpose is blank the loop
                // does not run and IsConfirm keeps whatever the loaded rows carry.
                LstConsultationObjective.ForEach(t =>
                {
                    if (purposeIds.Contains(t.ID.ToString()))
                    {
                        t.IsConfirm = true;
                    }
                    else
                    {
                        t.IsConfirm = false;
                    }
                });

            }

            // Reloads the adviser list for the location in AllDoctor, the same query as
            // GetAdviser.
            LstAdviser = DBClientService.GetList<BsUser>("LocationId=@0 && IsActive==true && IsRecipe==false", AllDoctor);
            if (CurrentRegID > 0)
            {
                // Loads the active adviser schedules of the current registration. Each pass sets
                // AdviserItem and ItemSource, so with several schedules the last one decides the
                // selection.
                LstOuAdviserSchedule = DBClientService.GetList<OuAdviserSchedule>("IsActive==true && HosRegId ==@0", CurrentRegID);
                foreach (OuAdviserSchedule item in LstOuAdviserSchedule)
                {
                    if (LstAdviser.Exists(t => t.ID == item.AdviserId))
                    {
                        //如果要预约的顾问在你可预约顾问中，那么就选中他
                        AdviserItem = item.AdviserId;
                        // A known adviser is selected from the unchanged adviser list.
                        ItemSource = LstAdviser;
                    }
                    else
                    {
                        //如果要预约的顾问不在你可预约的顾问中，那么就把他加到名单中并选中它
                        AdviserItem = item.AdviserId;
                        List<BsUser> LstDoctor = new List<BsUser>();
                        LstDoctor = LstAdviser.ToList();
                        // The missing adviser comes from the local cache and is appended to a
                        // copy, so LstAdviser itself is not changed. A cache miss adds a null
                        // entry.
                        LstDoctor.Add(UtilsLocCache.GetCacheByID<BsUser>(item.AdviserId));
                        ItemSource = LstDoctor;
                    }
                }
            }
            else
            {
                // Without a saved registration nothing is preselected, and the full adviser list
                // is offered.
                ItemSource = LstAdviser;
            }            
        }

        #endregion

        #region 加载体检单

        /// 加载体检项目
        public void GetItems()
        {
            // Picks the item source from Genre (2 or not 2) and ItemsType (0 or 1) on a worker
            // thread, then publishes it on the UI thread. Any other ItemsType leaves the list
            // empty.
            DispatcherHelper.RunAsync(() =>
            {
                try
                {
                    List<BsItem> tempBsItem = new List<BsItem>();
                    if (Genre == 2 && ItemsType == 0)
                    {
                        // Exam items depend on the patient's sex and the user's location.
                        tempBsItem = OuCharge.GetTJItems(sex, UserProfiles.LocationID);

                    }
                    else if (Genre != 2 && ItemsType == 0)
                    {
                        // The fee type is found by a Code equal to Genre + 1 as text, e.g. Genre 0
                        // looks for Code "1". First throws when no such code exists, and the error
                        // dialog then shows it.
                        tempBsItem = OuCharge.GetTreatmentItems(MzFeetyList.First(t => t.Code == (Genre + 1).ToString()).ID, UserProfiles.LocationID);
                    }
                    else if (Genre != 2 && ItemsType == 1)
                    {
                        // Tree-shaped item lists are built from root 0, with the exam variant also
                        // filtered by sex.
                        tempBsItem = SetTreeView(0);

                    }
                    else if (Genre == 2 && ItemsType == 1)
                    {
                        tempBsItem = SetTjTreeView(sex, 0);
                    }
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        ItemsList = tempBsItem;
                        // SetItems keeps this loader as the reload callback, and IsDownLoad marks
                        // the list as loaded.
                        SetItems = () => GetItems();
                        IsDownLoad = true;
                    });
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        /// 修改获取复杂项目的属性
        /// </summary>
        public void GetBsXdRpData()
        {
            // Loads the recipes of the registration, the XD detail lines and template data for
            // CurrentRpID, then restores the remark and the executing department. It runs only
            // when both IsSetItem and _isDialogResult are true.
            if (IsSetItem && _isDialogResult)
            {
                OuRecipeList = DBClientService.GetList<OuRecipe>("MzRegId = @0", CurrentRegID);
                XDItemList = DBClientService.GetList<BsXdRpDtl>("RecipeId=@0", CurrentRpID);
                RpData = DBClientService.GetList<OuceTemplateRpData>("recipeID=@0", CurrentRpID);
                OuRecipe recipe = OuRecipeList.FirstOrDefault(t => t.ID == CurrentRpID);
                if (recipe != null)
                {
                    XDRemark = recipe.Comments;
                    // A department counts as assigned when ExecDeptID is not blank and not "0".
                    // Only then is it parsed to an int for XDselectedDept.
                    XDIsAssign = !string.IsNullOrWhiteSpace(recipe.ExecDeptID) && recipe.ExecDeptID != "0";
                    if (XDIsAssign)
                    {
                        XDselectedDept = Convert.ToInt32(recipe.ExecDeptID);
                    }
                }

            }
        }
        /// <summary>
        /// 检查复杂项目的打开方式是否匹配
        /// </summary>
        ///<parameters>0-共享处方模块、1-共享处方选择项目模块、2-共享处方管理模块</parameters>
        public bool CheckDefaultOpenType(int module)
        {
            // Exceptions, including a null XDItemList, make the method return false rather than
            // throw.
            try
            {
                //从字典查询打开方式
                BsMzFeety tempBsMzFeety = new BsMzFeety();
                // Modules 0, 1 and 2 read the fee-type rows with codes '0', '3' and '6'. Any other
                // module value is tested against the freshly created, empty BsMzFeety.
                switch (module)
                {
                    case 0: tempBsMzFeety = DBClientService.GetList<BsMzFeety>("Code == '0'")?.FirstOrDefault(); break;
                    case 1: tempBsMzFeety = DBClientService.GetList<BsMzFeety>("Code == '3'")?.FirstOrDefault(); break;
                    case 2: tempBsMzFeety = DBClientService.GetList<BsMzFeety>("Code == '6'")?.FirstOrDefault(); break;
                }

                //根据模块比对
                if (tempBsMzFeety != null)
                {
                    // The fee type must be enabled for the user's role: IsActive for non-staff,
                    // IsActiveNurseDoctor for staff. Every XD line must also match: staff need
                    // open type 0 or 1, while non-staff without IsSetItem need type 2. An empty
                    // XDItemList satisfies TrueForAll.
                    return ((tempBsMzFeety.IsActive && !this.IsStaff) || (tempBsMzFeety.IsActiveNurseDoctor && this.IsStaff))
                                && XDItemList.TrueForAll(t => ((IsSetItem && t.LsOpenType == 2) || this.IsStaff) ? (t.LsOpenType == 0 || t.LsOpenType == 1) : t.LsOpenType == 2);
                }
                // A missing dictionary row for the module means no match.
                return false;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// 加载治疗项目
        public void GetTreatmentItems(ComboBox c)
        {
            // Synchronous version of the treatment branch of GetItems: it loads the fee type with
            // Code Genre + 1 and sets the same three properties on the caller's thread.
            try
            {
                List<BsItem> TreatmentItems = new List<BsItem>();
                TreatmentItems = OuCharge.GetTreatmentItems(MzFeetyList.First(t => t.Code == (Genre + 1).ToString()).ID,UserProfiles.LocationID);
                ItemsList = TreatmentItems;
                SetItems = () => GetItems();
                IsDownLoad = true;
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex);
            }
        }
        #endregion

        #region 检索处方/治疗单

        /// <summary>
        /// Rebuilds UspOuRecipeDtlList for registration mzRegID on a worker thread: recipes, exam
        /// summaries and the treatment plan are loaded, and each recipe's lines are built by
        /// SetUspOuRecipeDtlList.
        /// </summary>
        public void GetRecipe()
        {
            DispatcherHelper.RunAsync(() =>
            {
                try
                {
                    OuRecipeList = DBClientService.GetList<OuRecipe>("MzRegId = @0", mzRegID);
                    //处方单需添加配发药单计价比例，用于计算患者分担金额
                    TjSummaryList = DBClientService.GetList<TjSummary>("MzRegId = @0", mzRegID);
                    // The treatment plan rows carry the prices that SetUspOuRecipeDtlList copies
                    // onto the matching detail lines.
                    List<UspOuRecipeDtl> TreatmentPlanInfo = OuClinicDiagnosis.GetTreatmentPlanByHosID(mzRegID);
                    ObservableCollection<UspOuRecipeDtl> UspOuRecipeDtlInfo = new ObservableCollection<UspOuRecipeDtl>();
                    if (OuRecipeList.Count > 0)
                    {
                        foreach (OuRecipe ouInfo in OuRecipeList)
                        {
                            // The recipe's ID and type are passed, so each recipe's lines get
                            // their own RecipeId and the type decides the drug join.
                            UspOuRecipeDtlInfo.AddRange(SetUspOuRecipeDtlList(ouInfo.ID, TreatmentPlanInfo, ouInfo.LsRepType));

                        }
                    }
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // The list is swapped on the UI thread and Collect runs right after, so
                        // totals are computed from the new lines.
                        this.UspOuRecipeDtlList = UspOuRecipeDtlInfo;
                        this.Collect();
                    });
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
                finally
                {
                    // The command is recreated in the finally block, whether or not the load
                    // succeeded, and on the worker thread rather than through
                    // CheckBeginInvokeOnUI.
                    DataGridDoubleClickCommand = new ViewModelCommand((obj) => DataGridDoubleClickExecute(obj));
                }
            });
        }
        #endregion

        #region 收费单

        /// <summary>
        /// 检索处方（用于未诊断开药的情况）
        /// </summary>
        /// <param name="RecipeID"></param>
        /// <returns></returns>
        public List<UspOuRecipeDtl> GetUspOuRecipeDtl(int RecipeID)
        {
            // Filters the list built by GetRecipe, so it returns an empty list until that load has
            // finished.
            return this.UspOuRecipeDtlList.Where(t => t.RecipeId == RecipeID).ToList();
        }

        /// <summary>
        /// The MzRegId argument receives a recipe ID from GetRecipe and is used as the RecipeId
        /// filter and as each line's RecipeId. Lookup names come from left joins, and prices come
        /// from the matching treatment-plan row.
        /// </summary>
        public List<UspOuRecipeDtl> SetUspOuRecipeDtlList(int MzRegId, List<UspOuRecipeDtl> TreatmentPlanInfo, int LsRepType)
        {
            List<UspOuRecipeDtl> lstUspOuRecipeDtl = new List<UspOuRecipeDtl>();
            List<OuRecipeDtl> lst = DBClientService.GetList<OuRecipeDtl>("RecipeId = @0", MzRegId);
            // The whole item, fee-type, frequency and user tables are loaded each time this runs,
            // which is once per recipe in GetRecipe.
            List<BsItem> itemInfo = DBClientService.GetList<BsItem>();
            List<BsMzFeety> mzFeetyInfo = DBClientService.GetList<BsMzFeety>();
            List<BsFrequency> frequencyInfo = DBClientService.GetList<BsFrequency>();
            List<BsUser> UserInfo = DBClientService.GetList<BsUser>();
            // Type 1 recipes also join the drug table, so non-western lines take their Dress from
            // the drug's DosageId.
            if (LsRepType == 1)
            {
                List<BsDrugInfo> bsDrugInfoInfo = DBClientService.GetList<BsDrugInfo>();
                // The group joins with DefaultIfEmpty make these left joins, keeping every detail
                // line. Missing lookups become "" or 0 in the conditional fields.
                var joinResultValues = from dtl in lst
                                       join temp in itemInfo on dtl.ItemId equals temp.ID into join1
                                       from temp1 in join1.DefaultIfEmpty()
                                       join temp in bsDrugInfoInfo on temp1.DrugInfoId equals temp.ID into join2
                                       from temp2 in join2.DefaultIfEmpty()
                                       join temp in mzFeetyInfo on dtl.MzRepTypeId equals temp.ID into join9
                                       from temp9 in join9.DefaultIfEmpty()
                                       join temp in frequencyInfo on dtl.Fre equals temp.ID into join10
                                       from temp10 in join10.DefaultIfEmpty()
                                       join temp in UserInfo on dtl.RepUserId equals temp.ID into join12
                                       from temp12 in join12.DefaultIfEmpty()
                                       select new UspOuRecipeDtl
                                       {
                                           // BatchNo, TAX, ChargeRatio and ProdCategoryCode fall
                                           // back to a blank item's values when the line's item
                                           // is missing.
                                           CanModify = true,
                                           ItemID = dtl.ItemId,
                                           Quantity = dtl.Qty,
                                           Code = (temp1 == null ? "" : temp1.Code),
                                           Name = (temp1 == null ? "" : temp1.Name),
                                           Doses = dtl.DosesCnt,
                                           Dress = (dtl.IsWestern == false ? (temp2 == null ? "" : temp2.DosageId) : ""),
                                           SiUnits = dtl.SiUnits,
                                           IsWestern = dtl.IsWestern,
                                           Fre = dtl.Fre,
                                           RepType = dtl.MzRepTypeId,
                                           Days = dtl.Days,
                                           RepUserId = dtl.RepUserId,
                                           RecipeId = MzRegId,
                                           Comments = dtl.Comments,
                                           FreeCharge = dtl.FreeCharge,
                                           NeedSkinTest = dtl.NeedSkinTest,
                                           NeedSkinTestPass = dtl.NeedSkinTestPass,
                                           NeedSkinTestName = dtl.NeedSkinTestName,
                                           RecipeDtlId = dtl.ID,
                                           FeeMzId = (temp1 == null ? 0 : temp1.FeeMzId),
                                           PrintCode = (temp1 == null ? 0 : temp1.PrintCode),
                                           FrequencyName = (temp10 == null ? "" : temp10.Name),
                                           RepTypeName = (temp9 == null ? "" : temp9.Name),
                                           RepUserName = (temp12 == null ? "" : temp12.Name),
                                           HerbCount = dtl.HerbCount,
                                           SpecialUsage = dtl.SpecialUsage,
                                           PackWay = dtl.PackWay,
                                           NumberOfDays = dtl.NumberOfDays,
                                           BatchNo = (temp1 ?? new BsItem()).BatchNo,
                                           TAX = Convert.ToDecimal((temp1 ?? new BsItem()).TAX),
                                           ChargeRatio = (temp1 ?? new BsItem()).ChargeRatio,
                                           ProdCategoryCode = (temp1 ?? new BsItem()).ProdCategoryCode,
                                           IsAssist=dtl.IsAssist,
                                       };
                // ToList runs the query at once, so later changes to the loaded tables do not
                // affect the result.
                lstUspOuRecipeDtl = joinResultValues.ToList();
            }
            else
            {
                // Other recipe types use the same projection without the drug join, and Dress is
                // always empty there.
                var joinResultValues = from dtl in lst
                                       join temp in itemInfo on dtl.ItemId equals temp.ID into join1
                                       from temp1 in join1.DefaultIfEmpty()
                                       join temp in mzFeetyInfo on dtl.MzRepTypeId equals temp.ID into join9
                                       from temp9 in join9.DefaultIfEmpty()
                                       join temp in frequencyInfo on dtl.Fre equals temp.ID into join10
                                       from temp10 in join10.DefaultIfEmpty()
                                       join temp in UserInfo on dtl.RepUserId equals temp.ID into join12
                                       from temp12 in join12.DefaultIfEmpty()
                                       select new UspOuRecipeDtl
                                       {
                                           CanModify=true,
                                           ItemID = dtl.ItemId,
                                           Quantity = dtl.Qty,
                                           Code = (temp1 == null ? "" : temp1.Code),
                                           Name = (temp1 == null ? "" : temp1.Name),
                                           Doses = dtl.DosesCnt,
                                           Dress = (dtl.IsWestern == false ? "" : ""),
                                           SiUnits = dtl.SiUnits,
                                           IsWestern = dtl.IsWestern,
                                           Fre = dtl.Fre,
                                           RepType = dtl.MzRepTypeId,
                                           Days = dtl.Days,
                                           RepUserId = dtl.RepUserId,
                                           RecipeId = MzRegId,
                                           Comments = dtl.Comments,
                                           FreeCharge = dtl.FreeCharge,
                                           NeedSkinTest = dtl.NeedSkinTest,
                                           NeedSkinTestPass = dtl.NeedSkinTestPass,
                                           NeedSkinTestName = dtl.NeedSkinTestName,
                                           RecipeDtlId = dtl.ID,
                                           FeeMzId = (temp1 == null ? 0 : temp1.FeeMzId),
                                           PrintCode = (temp1 == null ? 0 : temp1.PrintCode),
                                           FrequencyName = (temp10 == null ? "" : temp10.Name),
                                           RepTypeName = (temp9 == null ? "" : temp9.Name),
                                           RepUserName = (temp12 == null ? "" : temp12.Name),
                                           HerbCount = dtl.HerbCount,
                                           SpecialUsage = dtl.SpecialUsage,
                                           PackWay = dtl.PackWay,
                                           NumberOfDays = dtl.NumberOfDays,
                                           BatchNo = (temp1 ?? new BsItem()).BatchNo,
                                           TAX = Convert.ToDecimal((temp1 ?? new BsItem()).TAX),
                                           ChargeRatio = (temp1 ?? new BsItem()).ChargeRatio,
                                           ProdCategoryCode = (temp1 ?? new BsItem()).ProdCategoryCode,
                                       };
                lstUspOuRecipeDtl = joinResultValues.ToList();
            }

            //从治疗单获取项目价格信息
            foreach (UspOuRecipeDtl item in lstUspOuRecipeDtl)
            {
                // A plan row matches on ItemID, RecipeId and RecipeDtlId together, and the first
                // match supplies amount, dosage name, overlay values and price. Lines without a
                // match keep default prices.
                UspOuRecipeDtl newItem = TreatmentPlanInfo.Where(t => t.ItemID == item.ItemID && t.RecipeId == item.RecipeId && t.RecipeDtlId == item.RecipeDtlId).ToList().FirstOrDefault();
                if (newItem != null)
                {
                    item.Amount = newItem.Amount;
                    item.DosageName = newItem.DosageName;
                    item.OverlayAmount = newItem.OverlayAmount;
                    item.OverlayPrice = newItem.OverlayPrice;
                    item.Price = newItem.Price;
                }

            }
            foreach (UspOuRecipeDtl item in lstUspOuRecipeDtl)
            {
                UspOuRecipeDtl newItem = TreatmentPlanInfo.Where(t => t.ItemID == item.ItemID && t.RecipeId == item.RecipeId && t.RecipeDtlId == item.RecipeDtlId).ToList().FirstOrDefault();
                if (newItem != null)
                {
                    item.Amount = newItem.Amount;
                }
            }
            return lstUspOuRecipeDtl;
        }

        /// <summary>
        /// 体检组合项目价格相关处理
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public List<BsTjGroup> GetBsTjGroupList(int i)
        {
            //项目字典信息
            List<UspOuRecipeDtl> BsItemInfo = UspOuRecipeDtlList.Where(t => t.LsRepType == i).ToList();
            // TjLocationId stays 0 unless an exam summary matches, and a 0 leads to the
            // gender-filtered price branch.
            int TjLocationId = 0;
            if (BsItemInfo.Count > 0)
            {
                //处方项目信息
                List<OuRecipe> OuRecipeInfo = OuRecipeList.FindAll(t => t.LsRepType == i);
                // Prices are reworked only when the loaded recipes include this type. Otherwise
                // the lines are converted with the prices they already have.
                if (OuRecipeInfo.Count > 0)
                {
                    //处方药品信息
                    List<OuRecipeDtl> OuRecipeDtlInfo = DBClientService.GetList<OuRecipeDtl>().FindAll(t => t.LsRepType == i);
                    if (OuRecipeDtlInfo.Count > 0)
                    {
                        BsItemInfo.ForEach(item =>
                        {
                            // The full detail table is filtered in memory, and First throws when a
                            // line's detail row is absent. This method has no catch, so the
                            // exception reaches the caller.
                            item.Price = OuRecipeDtlInfo.First(t => t.ID == item.RecipeDtlId).Price;
                            item.OverlayPrice = OuRecipeDtlInfo.First(t => t.ID == item.RecipeDtlId).OverlayPrice;
                        });
                    }
                    // Summaries match a recipe on registration ID and location. ForEach overwrites
                    // the variable, so the last match wins.
                    TjSummaryList.Where(t => OuRecipeInfo.Exists(t2 => t2.MzRegId == t.MzRegID && t2.LocationId == t.TjLocationID))
                    .ToList().ForEach(item => TjLocationId = item.TjLocationID);
                    //处理成人套餐价格
                    if (TjLocationId == 1000)
                    {
                        // A TjLocationId of 1000 prices every line from the whole group table. Any
                        // other value uses only rows with TitleItemCode '0' and the patient's
                        // gender.
                        List<BsTjGroup> TjGroupInfo = DBClientService.GetList<BsTjGroup>();
                        if (TjGroupInfo.Count > 0)
                        {
                            BsItemInfo.ForEach(item =>
                            {
                                // Each line takes the price of the first group whose GroupItemCode
                                // equals its Code. First throws when a code has no group.
                                item.Price = TjGroupInfo.First(t => t.GroupItemCode == item.Code).Price;
                                item.OverlayPrice = TjGroupInfo.First(t => t.GroupItemCode == item.Code).OverlayPrice;
                            });
                        }
                    }
                    else
                    {
                        //处理未成人套餐价格
                        List<BsTjGroup> TjGroupInfo = DBClientService.GetList<BsTjGroup>("TitleItemCode == '0' && GroupItemGender == @0", sex);
                        if (TjGroupInfo.Count > 0)
                        {
                            BsItemInfo.ForEach(item =>
                            {
                                item.Price = TjGroupInfo.First(t => t.GroupItemCode == item.Code).Price;
                                item.OverlayPrice = TjGroupInfo.First(t => t.GroupItemCode == item.Code).OverlayPrice;
                            });
                        }
                    }
                }
            }
            // Each line becomes a group row, with PrintCode as the title code and ComboPrintName
            // as the title name.
            return BsItemInfo.Select(item => new BsTjGroup { TitleItemCode = item.PrintCode, TitleItemName = item.ComboPrintName, GroupItemCode = item.Code, GroupItemName = item.Name, Price = item.Price, OverlayPrice = item.OverlayPrice }).ToList();
        }

        public void GetExamGroup()
        {
            // Loads all exam groups, then restores the saved selections of the current
            // registration.
            LstExamGroup = CheckItemService.GetExamGroup();

            if (CurrentRegID > 0)
            {
                // Only the first active group registration of the registration is used.
                BsExamGrpReg tempBsExamGrpReg = DBClientService.GetList<BsExamGrpReg>("hosId == @0 && isUse == @1", CurrentRegID, true).FirstOrDefault();
                if (tempBsExamGrpReg != null)
                {
                    // Both fields are comma-separated, and a null field gives a null list. With no
                    // registration or no record, both lists keep their earlier values.
                    ItemRequiredList = tempBsExamGrpReg.ItemRequired?.Split(',')?.ToList();
                    ExamGroupList = tempBsExamGrpReg.ExamGroup?.Split(',')?.ToList();
                }
            }
        }
        #endregion

        #region 通过VIP卡获取VIP套餐
        public void GetVipChargeItemsBycardID(int vipcardID)
        {
            DispatcherHelper.RunAsync(() =>
            {
                try
                {
                    // Only active VIP charge items are kept. VIPItemList is assigned on the worker
                    // thread, not through CheckBeginInvokeOnUI.
                    VIPItemList = Service.OuPatient.GetVipReckoningChargeListByCardId(vipcardID).FindAll(t => t.IsActive == true);

                }
                catch (Exception ex)
                {
                    // A failed lookup leaves VIPItemList unchanged and shows the error.
                    FrmShowError.Show(ex);
                }
            });
        }
        #endregion
    }
}
