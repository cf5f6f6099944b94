/*
 * Loads a chosen patient into the new-booking form and fills the doctor and nurse pick lists. A
 * patient arrives in one of three ways: an integer property-change event, a patient ID with a time
 * slot, or a typed name. Each path first rejects inactive or hidden patients, then fills the VIP
 * card, phone, ID card number, birth date and sex. Next it may offer to reopen today's
 * registration or an unarrived booking for the user's location. Otherwise it starts a fresh
 * registration, prefills department, doctor and visit type from the latest registration or the
 * patient's own doctor, and finishes with a deep clone. The paths share Ouhosinfo, BsPatientInfo,
 * SelectDoctorId, SelectRegTime and _CanLoadExistPatient, and they read LstuspOuDoctorQry, so the
 * doctor list must already be loaded before a patient is prefilled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit.Telerik.Windows.Controls;
using AlneDor.Utilities;
using Business = AlneDor.Config.Business;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 新建，修改预约信息ViewModel
    /// </summary>
    public partial class FrmNewBookingViewModel : ViewModelBase
    {
        /// <summary>
        /// 查询科室医生列表
        /// </summary>
        private void GetAllDoctor(int locationID)
        {
            // Each BsUser is copied into a uspOuDoctorQry row, and the finished list replaces
            // LstuspOuDoctorQry as a whole.
            List<uspOuDoctorQry> LstDoctor = new List<uspOuDoctorQry>();
            List<BsUser> LstUsers = new List<BsUser>();
            // A non-zero location takes every user linked to it through BsUserLocation, with no
            // IsActive check; zero means no department, so all active prescribing users (IsRecipe)
            // are listed instead.
            if (locationID != 0)
            {
                var cacheBsUserLocation = UtilsLocCache.GetCache<BsUserLocation>(t => t.LocationId == locationID);
                // IDs is matched against each user's ID turned into a string, so the OperId values
                // are compared in text form.
                var IDs = cacheBsUserLocation.CopyTo("OperId");
                // Users are sorted by name before the location filter, so the filtered list keeps
                // name order.
                LstUsers =UtilsLocCache.GetCacheAll<BsUser>().OrderBy(t=>t.Name).ToList();
                LstUsers=LstUsers.Where(doctor => IDs.Contains(doctor.ID.ToString())).ToList();
            }
            else
                LstUsers =UtilsLocCache.GetCacheAll<BsUser>().Where(t => t.IsRecipe && t.IsActive).OrderBy(t => t.Name).ToList();
            foreach (BsUser item in LstUsers)
            {
                // ID and OperId both take the user's ID, so lookups by either field find the same
                // doctor.
                uspOuDoctorQry tempUspOuDoctorQry = new uspOuDoctorQry();
                tempUspOuDoctorQry.Name = item.Name;
                tempUspOuDoctorQry.ID = item.ID;
                tempUspOuDoctorQry.OperId = item.ID;
                tempUspOuDoctorQry.RegTypeId = item.RegTypeId;
                tempUspOuDoctorQry.LocationId = item.LocationId;
                tempUspOuDoctorQry.DepartmentID = item.DepartmentID;
                LstDoctor.Add(tempUspOuDoctorQry);
            }
            // A blank entry is put at index 0 after sorting so it always stays first as the empty
            // choice.
            LstDoctor.Insert(0, new uspOuDoctorQry());
            LstuspOuDoctorQry = LstDoctor;
            // The selected doctor is checked again against the new list. If the registration
            // belongs to this location, its doctor is kept when present and cleared to 0 when
            // missing. A registration from another department clears the doctor, and a zero
            // DoctorId leaves the selection as it was.
            if (Ouhosinfo != null)
            {
                if (Ouhosinfo.RegDept == locationID)
                {
                    if (Ouhosinfo.DoctorId != 0)
                    {
                        List<uspOuDoctorQry> temp = LstuspOuDoctorQry.FindAll(t => t.ID == Ouhosinfo.DoctorId);
                        if (temp.Count == 0)
                            SelectDoctorId = 0;
                        else if (temp.Count>0)
                        {
                            // The match's ID equals Ouhosinfo.DoctorId; taking it from the list
                            // confirms the doctor exists for this location.
                            SelectDoctorId = temp.FirstOrDefault().ID;
                        }
                    }
                }
                else
                    SelectDoctorId = 0;
            }
        }

        /// <summary>
        /// 初始化门诊医生和护士
        /// </summary>
        private void InitDoctorAndNurse()
        {
            // Server time, not the local clock, decides which time span the outpatient doctor list
            // is loaded for.
            DateTime currentdate = DBClientService.GetServerTime();
            _timeSpanID = Utils.GetTimeSpanID(currentdate);
            //获取门诊医生
            GetOuDoctorList(UserProfiles.LocationID, SelectRegTime, _timeSpanID);
            //获取门诊医护人员
            GetAllNursesList(UserProfiles.LocationID);
        }
        /// <summary>
        /// 获取全部护士
        /// </summary>
        /// <param name="locationId"></param>
        private void GetAllNursesList(int locationId)
        {
            // Builds the nurse list the same way GetAllDoctor builds the doctor list, but it keeps
            // BsUser objects.
            List<uspOuDoctorQry> LstDoctorNurse = new List<uspOuDoctorQry>();
            List<BsUser> LstUsers = new List<BsUser>();
            // A non-zero location lists all users linked to it, prescribers included; zero lists
            // active users who are not prescribers.
            if (locationId != 0)
            {
                var cacheBsUserLocation = UtilsLocCache.GetCache<BsUserLocation>(t => t.LocationId == locationId);
                var IDs = cacheBsUserLocation.CopyTo("OperId");

                LstUsers = UtilsLocCache.GetCacheAll<BsUser>().FindAll(doctor => IDs.Contains(doctor.ID.ToString())).OrderBy(t => t.Name).ToList();
            }
            else
                LstUsers = UtilsLocCache.GetCacheAll<BsUser>().Where(t => !t.IsRecipe && t.IsActive).OrderBy(t => t.Name).ToList();
            // The blank user at index 0 is the empty choice and is added after sorting so it stays
            // first.
            LstUsers.Insert(0, new BsUser());
            LstBsUserNurse = LstUsers;
        }
        /// <summary>
        /// 查询挂号病人
        /// </summary>
        /// <param name="eventInformation"></param>
        private void SearchPatient2(EventInformation<EventArgs> eventInformation)
        {
            // Any exception is caught and thrown again to the caller.
            try
            {
                // Only an int property-changed event is handled, and its NewValue is the patient
                // ID. Any other event leaves the form untouched.
                if (eventInformation != null && eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>)
                {
                    //当前时间
                    var serverDateTime = DBClientService.GetServerTime().Date;
                    RoutedPropertyChangedEventArgs<int> tempRouted = (eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>);
                    //病人ID
                    int patID = tempRouted.NewValue;
                    // A deleted (inactive) or hidden patient only shows a message and returns
                    // before any form field changes.
                    BsPatient tempInfo = DBClientService.GetModelByID<BsPatient>(patID);
                    if (!tempInfo.IsActive || tempInfo.IsHide)
                    {
                        FrmMessageRemind.Show("该病人已被删除，无法调阅");
                        return;
                    }
                    BsPatientInfo = tempInfo;
                    _currentPatID = patID;
                    // With more than one card this can open a selection dialog before the rest of
                    // the form is filled.
                    CheckVipCard(patID);
                    //优先级:手机号->固定电话
                    if (BsPatientInfo.Mobile.Trim() != string.Empty && BsPatientInfo.Mobile.Trim().Length == 11 && BsPatientInfo.Mobile.Trim().Substring(0, 1) == "1")
                    {
                        // The mobile is used only when its trimmed value is 11 characters long and
                        // starts with '1'; the stored Mobile itself is assigned untrimmed.
                        TemMobileOrPhone = BsPatientInfo.Mobile;
                    }
                    else
                    {
                        // Otherwise the fixed phone is used, even when it is empty.
                        TemMobileOrPhone = BsPatientInfo.Phone;
                    }
                    IdCardNo = BsPatientInfo.IdCardNo;
                    SetBirthDate(BsPatientInfo.BirthDate);
                    SetSex();

                    // Lets the view react to the newly loaded patient, if a handler is attached.
                    if (SetBabyClick != null) SetBabyClick();
                    // Clearing this flag makes SearchPatientByName return at once, so typing the
                    // name does not offer the same patient again.
                    _CanLoadExistPatient = false;
                    // Past dates skip both the same-day registration check and the booking check
                    // and go straight to a fresh registration.
                    if (SelectRegTime.Date >= serverDateTime)
                    {
                        // Today's registrations for this patient; only the first entry returned is
                        // considered.
                        List<OuHosInfo> ListOuHosInfo = Business.OuPatientBusiness.GetOuHosInfoLstByPatID(BsPatientInfo.ID, serverDateTime);
                        // A future date passes the outer check but fails here and in
                        // CheckBookingPatient, so it also ends with a fresh registration.
                        if (ListOuHosInfo.Count >0 && SelectRegTime.Date == serverDateTime)
                        {
                            OuHosInfo currentOuHosInfo = ListOuHosInfo[0];
                            // A registration made in another department is ignored and a new one
                            // is started.
                            if (currentOuHosInfo.RegDept == UserProfiles.LocationID)
                            {
                                // GetValueOrDefault counts a dialog closed without an answer as
                                // No.
                                if (FrmMessageBox.ShowDialog("该病人今天已挂过号，是否调阅最近一次挂号信息？"
                                                       , "系统提示").GetValueOrDefault())
                                {
                                    Ouhosinfo = currentOuHosInfo;
                                    // The date is set before the deep clone so that date-change
                                    // handlers see the stored registration; the clone then
                                    // detaches the form from the list entry. A booking not yet
                                    // arrived has no RegTime, so its booked time is used.
                                    SelectRegTime = Ouhosinfo.RegTime == DateTime.MinValue ? Ouhosinfo.PRERegTime : Ouhosinfo.RegTime;
                                    Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                                    // Charge information is loaded for the reopened registration's
                                    // ID.
                                    GetPatientChargeInfo(Ouhosinfo.ID);
                                    // When the doctor ID is already equal, the scheduler for the
                                    // selected date and doctor is refreshed by an explicit call
                                    // instead.
                                    if (SelectDoctorId != Ouhosinfo.DoctorId)
                                        SelectDoctorId = Ouhosinfo.DoctorId;
                                    else
                                        GetSelectDateBookingPatientAndSetRadSchedulerSource(_currentRadScheduler, SelectRegTime, SelectDoctorId);
                                    // Returning here skips the fresh-registration setup and the
                                    // final clone, since the reopened record was already cloned.
                                    return;


                                }
                            }
                        }
                        //检查是否存在预约
                        if(CheckBookingPatient(serverDateTime))
                            return;
                    }

                    //清空挂号备注
                    AddOuHosInfo();

                    //最近挂号记录
                    OuHosInfo temp = GetPatientLastOuHosInfo(BsPatientInfo.ID);
                    // The latest registration in any department (see GetPatientLastOuHosInfo)
                    // marks the visit as a return visit and supplies the visit type.
                    if (temp != null)
                    {
                        // Department and doctor are copied only while the form is still on the
                        // user's own location. The doctor is copied only if it is in the current
                        // doctor list, else the selection stays as it was.
                        if (Ouhosinfo.RegDept == UserProfiles.LocationID)
                        {
                            Ouhosinfo.RegDept = temp.RegDept;
                            if (LstuspOuDoctorQry.Find(t => t.ID == temp.DoctorId) != null)
                                SelectDoctorId = temp.DoctorId;

                        }
                        // Here the visit type goes to the RegTypeID property; the name search
                        // writes Ouhosinfo.RegTypeId instead.
                        RegTypeID = temp.RegTypeId;
                        Ouhosinfo.IsReturnVisit = true;
                    }
                    else
                    {
                        // With no earlier registration, the patient's own doctor is preselected,
                        // but only if that doctor is linked to the user's location.
                        if (BsPatientInfo.DoctorId != 0)
                        {
                            BsUser tempUser = UtilsLocCache.GetCacheByID<BsUser>(BsPatientInfo.DoctorId);
                            BsUserLocation result = DBClientService.Get<BsUserLocation>("OperId =@0 and LocationId = @1",
                                                                     BsPatientInfo.DoctorId, UserProfiles.LocationID);
                            if (result != null)
                            {
                                Ouhosinfo.RegDept = UserProfiles.LocationID;
                                SelectDoctorId = BsPatientInfo.DoctorId;
                                if (tempUser != null)
                                    Ouhosinfo.RegTypeId = tempUser.RegTypeId;
                            }
                        }
                    }
                    // The prefilled registration is deep cloned, like the reopened one, before the
                    // form keeps it.
                    Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                }
            }
            catch (Exception ax)
            {
                // The caught exception is thrown again unchanged.
                throw ax;
            }
        }
        /// <summary>
        /// 搜索绑定会员卡
        /// </summary>
        /// <param name="eventInformation"></param>
        private void SearchVipCard(EventInformation<EventArgs> eventInformation)
        {
            if (eventInformation!=null&&eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>)
            {
                // NewValue carries the VIP card ID chosen in the view.
                RoutedPropertyChangedEventArgs<int> tempRou = (eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>);
                int vipCardID = tempRou.NewValue;
               // The card is cleared first, so an ID of 0 leaves the form with no card.
               CurrentVipCard =null;
                //如果为0表示未获取到会员卡消息
               if (vipCardID!=0)
               {
                   CurrentVipCard = DBClientService.GetModelByID<VipCard>(vipCardID);                
               }
            }
        }

        /// <summary>
        /// 新建预约
        /// </summary>
        private void AddNewBooking(DateTime regTime,int doctorID)
        {
            // Only the date goes into SelectRegTime, while StartTime keeps the full slot time. For
            // example, a slot at 09:30 gives SelectRegTime at midnight of that day and StartTime
            // at 09:30.
            SelectRegTime = regTime.Date;
            SelectDoctorId = doctorID;
            StartTime = regTime;

        }

        /// <summary>
        /// 根据PatID新建预约
        /// </summary>
        private void AddNewBookingByPatID(int patID, DateTime regTime, int doctorID = 0)
        {
            // Same patient check as the ID search: an inactive or hidden patient stops here with a
            // message.
            BsPatient tempInfo = DBClientService.GetModelByID<BsPatient>(patID);
            if (!tempInfo.IsActive || tempInfo.IsHide)
            {
                FrmMessageRemind.Show("该病人已被删除，无法调阅");
                return;
            }
            // Here the VIP card is checked before BsPatientInfo is assigned, the reverse of the
            // order in SearchPatient2.
            CheckVipCard(patID);
            BsPatientInfo = tempInfo;
            // Same rule as the ID search: an 11-character mobile starting with '1' wins, otherwise
            // the fixed phone is used.
            if (BsPatientInfo.Mobile.Trim() != string.Empty && BsPatientInfo.Mobile.Trim().Length == 11 && BsPatientInfo.Mobile.Trim().Substring(0, 1) == "1")
            {
                TemMobileOrPhone = BsPatientInfo.Mobile;
            }
            else
            {
                TemMobileOrPhone = BsPatientInfo.Phone;
            }
            IdCardNo = BsPatientInfo.IdCardNo;
            SetBirthDate(BsPatientInfo.BirthDate);
            SetSex();

            if (SetBabyClick != null) SetBabyClick();
            // Stops the name search from offering this patient again.
            _CanLoadExistPatient = false;

            // This path never checks today's registrations or bookings; it always starts a fresh
            // registration.
            AddOuHosInfo();
            // DateTime.MinValue means no time was given and SelectRegTime is kept. Any other value
            // is stored with its time part, unlike AddNewBooking, which keeps only the date.
            if (regTime != DateTime.MinValue)
                SelectRegTime = regTime;
            // A doctor ID of 0 means the caller chose none, so the doctor is inferred from
            // history; a non-zero ID is used directly.
            if (doctorID == 0)
            {
                //最近挂号记录
                OuHosInfo temp = GetPatientLastOuHosInfo(BsPatientInfo.ID);
                if (temp != null)
                {
                    if (Ouhosinfo.RegDept == UserProfiles.LocationID)
                    {
                        Ouhosinfo.RegDept = temp.RegDept;
                        if (LstuspOuDoctorQry.Find(t => t.ID == temp.DoctorId) != null)
                            SelectDoctorId = temp.DoctorId;

                    }
                    // This path marks a return visit but, unlike the other two, copies no visit
                    // type from the last registration.
                    Ouhosinfo.IsReturnVisit = true;
                }
                else
                {
                    if (BsPatientInfo.DoctorId != 0)
                    {
                        BsUser tempUser = UtilsLocCache.GetCacheByID<BsUser>(BsPatientInfo.DoctorId);
                        BsUserLocation result = DBClientService.Get<BsUserLocation>("OperId =@0 and LocationId = @1",
                                                                 BsPatientInfo.DoctorId, UserProfiles.LocationID);
                        if (result != null)
                        {
                            Ouhosinfo.RegDept = UserProfiles.LocationID;
                            SelectDoctorId = BsPatientInfo.DoctorId;
                            if (tempUser != null)
                                Ouhosinfo.RegTypeId = tempUser.RegTypeId;
                        }
                    }
                }
            }
            else
                SelectDoctorId = doctorID;
            // Detaches the prefilled registration through a deep clone, as the other paths do.
            Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
        }
        /// <summary>
        /// 检查会员卡
        /// </summary>
        /// <param name="patID"></param>
        private void CheckVipCard(int patID)
        {
            // Clearing first makes a patient with no cards end up with CurrentVipCard null.
            CurrentVipCard = null;
            List<VipCard> vipCardList = Config.Service.OuPatient.GetLstVipCardByPatIDOrVipCardID(patID, 0);
            if (vipCardList.Count == 1)
            {
                // A single card is taken without asking.
                CurrentVipCard = vipCardList.FirstOrDefault();
            }else if (vipCardList.Count > 1)
            {
                // Two or more cards open a picker, and whatever it returns becomes the current
                // card.
                VipCard vipcard = AlneDor.Client.Base.BaseForm.FrmSelectVipCard.SelectShow(vipCardList);
                CurrentVipCard = vipcard;
            }
        }
        /// <summary>
        /// 获取欠费信息
        /// </summary>
        private double GetCurrentArrears(int patID)
        {
            // Stays 0 when patID is 0 or the patient has no matching invoice.
            double currentarrears = 0;
            if (patID != 0)
            {
                // Only invoices at the user's location that are not hidden are read.
                List<OuInvoice> list = DBClientService.GetList<OuInvoice>("PatId=@0 and LocationId=@1 and !IsHide"
                                                                          ,patID, UserProfiles.LocationID);
                if (list.Count > 0)
                {
                    // Cancelled invoices are skipped and the highest ID is taken as the latest.
                    // For example, with invoice 5 cancelled and invoice 3 valid, the arrears come
                    // from invoice 3.
                    OuInvoice tempOuInvoice = list.FindAll(t=>!t.IsCancel).OrderByDescending(t => t.ID).FirstOrDefault();
                    if (tempOuInvoice != null)
                        currentarrears = tempOuInvoice.CurrentArrears;
                }
            }
            return currentarrears;
        }
        /// <summary>
        /// 设置病人的出生日期
        /// </summary>
        private void SetBirthDate(DateTime birdate)
        {
            // Server time is used both for the future-date check and as the reference day for the
            // age.
            DateTime today = DBClientService.GetServerTime();
            // A birth date after today only shows a warning; BirthDate and the age fields keep
            // their earlier values.
            if (birdate.Date > today.Date)
            {
                FrmMessageRemind.Show("出生日期不能大于今天！");
            }
            else
            {
                // CalBirthday splits the span from birth date to today into years, months, days
                // and a display string.
                CalBirthday detailbirthday = new CalBirthday(birdate, today);
                BirthDate = birdate.Date;
                Age = detailbirthday.Age;
                Months = detailbirthday.Months;
                Days = detailbirthday.Days;
                AgeString = detailbirthday.AgeString;

            }
        }
        /// <summary>
        /// 检查当前是否是预约
        /// </summary>
        /// <param name="currentDate"></param>
        /// <returns></returns>
        private bool  CheckBookingPatient(DateTime currentDate)
        {
            //挂当天预约号
            if (Config.Global.CanSeeIllness)
            {
                // Users who may see restricted cases get every booking for today's card number;
                // the else branch drops bookings flagged IsHideIllness.
                List<OuHosInfo> ListOuHosInfo = Business.OuPatientBusiness.GetPreOuHosInfoList(
                                DBClientService.GetServerTime().Date, BsPatientInfo.CardNo
                            );
                // Offered only when the form's selected date is the given day, normally today.
                if (ListOuHosInfo.Count > 0 && SelectRegTime.Date == currentDate)
                {
                    var item = ListOuHosInfo.FirstOrDefault();
                    // Only a booking for the user's location that has not been registered yet
                    // (RegTime still MinValue) is offered.
                    if (item.RegDept == UserProfiles.LocationID && item.RegTime == DateTime.MinValue)
                    {
                        if (FrmMessageBox.ShowDialog(
                                "该病人有预约号，是否挂预约号?"
                                , "系统提示").GetValueOrDefault())
                        {
                            // The booking object from the list becomes the form record directly,
                            // without a deep clone.
                            Ouhosinfo = item;

                            // The doctor is set before the list reload. GetAllDoctor then keeps it
                            // when the doctor is present for the booking's department and clears
                            // it to 0 when missing.
                            SelectDoctorId = Ouhosinfo.DoctorId;
                            RegTypeID = Ouhosinfo.RegTypeId;
                            GetAllDoctor(Ouhosinfo.RegDept);
                            GetPatientChargeInfo(Ouhosinfo.ID);
                            // The scheduler is shown for the booked time (PRERegTime) rather than
                            // the form's date.
                            GetSelectDateBookingPatientAndSetRadSchedulerSource(_currentRadScheduler, Ouhosinfo.PRERegTime, SelectDoctorId);
                            // True tells the caller the booking was taken, so it returns without
                            // starting a fresh registration.
                            return true;
                        }
                    }
                }
            }
            else
            {
                // Same as above, but bookings flagged IsHideIllness are filtered out first.
                List<OuHosInfo> ListOuHosInfo = Business.OuPatientBusiness.GetPreOuHosInfoList(
                               DBClientService.GetServerTime().Date, BsPatientInfo.CardNo
                           ).Where(t => !t.IsHideIllness).ToList();
                if (ListOuHosInfo.Count > 0 && SelectRegTime.Date == currentDate)
                {
                    var item = ListOuHosInfo.FirstOrDefault();
                    if (item.RegDept == UserProfiles.LocationID && item.RegTime == DateTime.MinValue)
                    {
                        if (FrmMessageBox.ShowDialog(
                                "该病人有预约号，是否挂预约号?"
                                , "系统提示").GetValueOrDefault())
                        {
                            Ouhosinfo = item;

                            SelectDoctorId = Ouhosinfo.DoctorId;
                            RegTypeID = Ouhosinfo.RegTypeId;
                            GetAllDoctor(Ouhosinfo.RegDept);
                            GetPatientChargeInfo(Ouhosinfo.ID);
                            GetSelectDateBookingPatientAndSetRadSchedulerSource(_currentRadScheduler , Ouhosinfo.PRERegTime, SelectDoctorId);
                            return true;
                        }
                    }
                }
            }
            // False means no booking was offered or the user declined, so the caller goes on to a
            // fresh registration.
            return false;
        }
        /// <summary>
        ///获取最近挂号信息
        /// </summary>
        private OuHosInfo GetPatientLastOuHosInfo(int patID)
        {
            // All of the patient's registrations in every department are read.
            List<OuHosInfo> ListOuHosInfo = DBClientService.GetList<OuHosInfo>("PatId = @0", patID);
            if (ListOuHosInfo != null && ListOuHosInfo.Count > 0)
            {
                // Sorted by RegTime, newest first; unarrived bookings have RegTime MinValue and so
                // sort last.
                ListOuHosInfo = ListOuHosInfo.OrderByDescending(t => t.RegTime).ToList();
                return ListOuHosInfo[0];
            }else
                return null;
        }
        /// <summary>
        /// 根据姓名查询已建档病人
        /// </summary>
        /// <param name="param"></param>
        private void SearchPatientByName(object param)
        {
            // An empty or whitespace name does nothing.
            if (param == null || param.ToString().Trim() == "")
                return;
            // Once a patient has been loaded, the flag blocks further prompts until something sets
            // it back.
            if (!_CanLoadExistPatient)
                return;
            string namestr = param.ToString().Trim();
            List<BsPatient> ListPatien = new List<BsPatient>();
            // An exact name match within the user's location, limited to active, unhidden
            // patients; without the CanSeeIllness permission, IsHideIllness patients are excluded
            // too.
            if (Config.Global.CanSeeIllness)
            {
                ListPatien = DBClientService.GetList<BsPatient>(
                                     "Name = @0 and IsActive and !IsHide  and LocationId=@1", namestr,UserProfiles.LocationID);
            }
            else
            {
                ListPatien = DBClientService.GetList<BsPatient>(
                                     "Name = @0 and IsActive and !IsHide and !IsHideIllness  and LocationId=@1", namestr, UserProfiles.LocationID);
            }
            if (ListPatien.Count > 0)
            {
                if (FrmMessageBox.ShowDialog("该病人有建档记录，是否调阅？", "系统提示").GetValueOrDefault())
                {
                    var serverDateTime = DBClientService.GetServerTime().Date;
                    BsPatient tempInfo;
                    // Several matches open a picker; cancelling it returns without changing the
                    // form.
                    if (ListPatien.Count > 1)
                    {
                        tempInfo = AlneDor.Client.Base.BaseForm.FrmSelectPatient.SelectShow(ListPatien);
                        if (tempInfo != null)
                        {
                            BsPatientInfo = tempInfo;
                            _CanLoadExistPatient = false;
                        }
                        else
                            return;

                    }
                    else
                    {
                        tempInfo = ListPatien.FirstOrDefault();
                        BsPatientInfo = tempInfo;
                        _CanLoadExistPatient = false;
                    }

                    // The card check runs after the patient is chosen so the picker only sees that
                    // patient's cards.
                    CheckVipCard(BsPatientInfo.ID);
                    //性别
                    SetSex();
                    //生日
                    SetBirthDate(BsPatientInfo.BirthDate);
                    if (SetBabyClick != null) SetBabyClick();
                    //优先级:手机号->固定电话
                    if (BsPatientInfo.Mobile.Trim() != string.Empty && BsPatientInfo.Mobile.Trim().Length == 11 && BsPatientInfo.Mobile.Trim().Substring(0, 1) == "1")
                    {
                        TemMobileOrPhone = BsPatientInfo.Mobile;
                    }
                    else
                    {
                        TemMobileOrPhone = BsPatientInfo.Phone;
                    }
                    IdCardNo = BsPatientInfo.IdCardNo;


                    // As in the ID search, today's registration at this location may be reopened;
                    // this path does not look for unarrived bookings.
                    if (SelectRegTime.Date >= serverDateTime)
                    {
                        List<OuHosInfo> ListOuHosInfo = Business.OuPatientBusiness.GetOuHosInfoLstByPatID(BsPatientInfo.ID, serverDateTime);
                        if (ListOuHosInfo.Count > 0 && SelectRegTime.Date == serverDateTime)
                        {
                            OuHosInfo currentOuHosInfo = ListOuHosInfo[0];
                            if (currentOuHosInfo.RegDept == UserProfiles.LocationID)
                            {
                                if (FrmMessageBox.ShowDialog("该病人今天已挂过号，是否调阅最近一次挂号信息？"
                                                       , "系统提示").GetValueOrDefault())
                                {
                                    Ouhosinfo = currentOuHosInfo;
                                    // 未到的预约没有挂号时间，用预约时间（同按卡号调阅）
                                    SelectRegTime = Ouhosinfo.RegTime == DateTime.MinValue ? Ouhosinfo.PRERegTime : Ouhosinfo.RegTime;
                                    // The deep clone detaches the form from the list entry before
                                    // charges and the scheduler are loaded.
                                    Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                                    GetPatientChargeInfo(Ouhosinfo.ID);
                                    if (SelectDoctorId != Ouhosinfo.DoctorId)
                                        SelectDoctorId = Ouhosinfo.DoctorId;
                                    else
                                        GetSelectDateBookingPatientAndSetRadSchedulerSource(_currentRadScheduler, SelectRegTime, SelectDoctorId);
                                    // Returning skips the fresh registration, whose setup would
                                    // overwrite the reopened record.
                                    return;


                                }
                            }
                        }
                    }

                    //清空挂号备注
                    AddOuHosInfo();

                    //最近挂号记录
                    OuHosInfo temp = GetPatientLastOuHosInfo(BsPatientInfo.ID);
                    // Same history prefill as the ID search, except that the visit type is written
                    // into Ouhosinfo.RegTypeId.
                    if (temp != null)
                    {
                        if (Ouhosinfo.RegDept == UserProfiles.LocationID)
                        {
                            Ouhosinfo.RegDept = temp.RegDept;
                            if (LstuspOuDoctorQry.Find(t => t.ID == temp.DoctorId) != null)
                                SelectDoctorId = temp.DoctorId;

                        }
                        Ouhosinfo.RegTypeId = temp.RegTypeId;
                        Ouhosinfo.IsReturnVisit = true;
                    }
                    else
                    {
                        // With no earlier registration, the patient's own doctor is used only when
                        // linked to the user's location.
                        if (BsPatientInfo.DoctorId != 0)
                        {
                            BsUser tempUser = UtilsLocCache.GetCacheByID<BsUser>(BsPatientInfo.DoctorId);
                           
                           BsUserLocation result = DBClientService.Get<BsUserLocation>("OperId =@0 and LocationId = @1",
                                                                    BsPatientInfo.DoctorId, UserProfiles.LocationID);
                            if (result != null)
                            {
                                Ouhosinfo.RegDept = UserProfiles.LocationID;
                                SelectDoctorId = BsPatientInfo.DoctorId;
                                if (tempUser != null)
                                    Ouhosinfo.RegTypeId = tempUser.RegTypeId;
                            }
                        }
                    }
                    // The finished registration is deep cloned before the form keeps it, as in the
                    // other paths.
                    Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                }

            }
        }
    }
}
