/*
 * Saves a new or edited patient together with one clinic visit from the booking form, then resets
 * the form. Each save path reads the server time and copies form fields (sex, birth date, age,
 * phone, ID card) onto BsPatientInfo. It copies patient and selected-slot data onto Ouhosinfo,
 * decides from the slot's date whether the visit is a future booking or today's registration, runs
 * a SaveCheck overload, and calls the business layer. On success the returned IDs are written
 * back, refresh events are published and the patient cache is renewed. ResetCommandClick rebuilds
 * BsPatientInfo before Ouhosinfo, because the new visit copies name, phone and adviser from the
 * patient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using Global = AlneDor.Config.Global;
using MessageBox = AlneDor.Toolkit.MessageBox;

namespace AlneDor.ViewModel.OuPatient
{
    #region 2016-4-21   挂号

    /// <summary>
    /// 新病人挂号
    /// </summary>
    public partial class FrmNewBookingViewModel : ViewModelBase
    {
        #region 保存重写

        /// <summary>
        /// 保存病人信息
        /// </summary>
        private void SavePatientExcute()
        {
            // 获取服务器时间
            DateTime serverTime = DBClientService.GetServerTime();

            #region 处理病人信息

            // Form-level values are pushed onto the patient entity here, so the save sends what
            // the form shows. The patient type is always forced to outpatient, even for an
            // existing patient.
            BsPatientInfo.Sex = GetSex();
            BsPatientInfo.BirthDate = BirthDate.Date;
            BsPatientInfo.PatTypeId = (int)AdmissionType.FPATIENT;  // 默认病人类型为门诊病人
            BsPatientInfo.Age = Age;
            BsPatientInfo.ModiOperId = UserProfiles.UserID;

            // 身份证号不能为null
            if (BsPatientInfo.MedicareNo.Trim() == string.Empty)
                BsPatientInfo.MedicareNo = " ";

            // 酒店唯一号不能为null
            if (BsPatientInfo.WebUserCode == null || BsPatientInfo.WebUserCode.Trim() == string.Empty)
                BsPatientInfo.WebUserCode = " ";


            // 处理手机号和固定电话的位置
            if (TemMobileOrPhone.Length == 11 && TemMobileOrPhone.Substring(0, 1) == "1")
                BsPatientInfo.Mobile = TemMobileOrPhone;
            else
                BsPatientInfo.Phone = TemMobileOrPhone;

            // Only a value of 15 or 18 characters replaces the stored ID card number. Any other
            // length leaves the previous value on the entity.
            if (IdCardNo.Length == 15 || IdCardNo.Length == 18)
                BsPatientInfo.IdCardNo = IdCardNo;


            // ID 0 marks a patient not yet saved, so creator, creation time and location are
            // stamped only once, on the first save.
            if (BsPatientInfo.ID == 0)   // 新增需要赋值的字段
            {
                BsPatientInfo.OperID = UserProfiles.UserID;
                BsPatientInfo.OperTime = serverTime;
                BsPatientInfo.LocationId = UserProfiles.LocationID;
            }

            // Both flags are recomputed from the current detail list on every save: type 2 sets
            // IsLL and type 3 sets IsTj. A flag stored earlier is cleared when no matching detail
            // is listed now.
            Ouhosinfo.IsLL = UspOuRecipeDtlList.Where(t => t.LsRepType == 2).Count() > 0;
            Ouhosinfo.IsTj = UspOuRecipeDtlList.Where(t => t.LsRepType == 3).Count() > 0;

            #endregion

            #region  处理诊所病人信息

            // A new visit gets its creator and creation time. An existing pre-registration gets a
            // fresh OperTime.
            if (Ouhosinfo.ID == 0)
            {
                Ouhosinfo.OperId = UserProfiles.UserID;
                Ouhosinfo.OperTime = serverTime;
            }
            else if (Ouhosinfo.ID > 0 && Ouhosinfo.IsPreReg)
            {
                Ouhosinfo.OperTime = serverTime;
            }

            Ouhosinfo.Name = BsPatientInfo.Name;
            Ouhosinfo.Sex = BsPatientInfo.Sex;
            Ouhosinfo.AgeString = AgeString;
            Ouhosinfo.Age = Age;
            Ouhosinfo.BookingTel = TemMobileOrPhone;
            // OperId and RegDept are overwritten with the current user and location on every save,
            // whatever the branch above set.
            Ouhosinfo.OperId = UserProfiles.UserID;
            Ouhosinfo.RegDept = UserProfiles.LocationID;

            // SelectRegTime is moved to the chosen slot's start, so the booking-or-today decision
            // and the refresh events below follow the slot, not the earlier date selection.
            SelectRegTime = CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start;

            Ouhosinfo.TimeBegin = CurrentClinicAppointmentCollection.EmptyClinicAppointment.StartShortTime;
            Ouhosinfo.TimeEnd = CurrentClinicAppointmentCollection.EmptyClinicAppointment.EndShortTime;
            Ouhosinfo.DoctorId = SelectDoctorId;
            
            // Confirmed purposes are stored twice: as IDs joined by "|" (IDs 3 and 7 give "3|7")
            // and as names joined by a full-width comma. With none confirmed, both fields keep
            // their previous values.
            var selectedObjects = LstBsObjective.FindAll(t => t.IsConfirm);
            if (selectedObjects.Count > 0)
            {
                Ouhosinfo.BookingPurpose = selectedObjects.Count > 0 ? string.Join("|", selectedObjects.Select(t => t.ID)) : " ";
                Ouhosinfo.CnBookingPurpose = selectedObjects.Count > 0 ? string.Join("，", selectedObjects.Select(t => t.Name)) : " ";
            }
            
            // A slot on a later calendar day than the server date is a booking. Its time goes to
            // PRERegTime and RegTime is set to MinValue. A slot today or earlier is handled as a
            // registration.
            if (SelectRegTime.Date > serverTime.Date)    // 预约
            {
                Ouhosinfo.PRERegTime = CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start;
                Ouhosinfo.RegTime = DateTime.MinValue;
                Ouhosinfo.IsPreReg = true;
            }
            else if (SelectRegTime.Date <= serverTime.Date)   // 当天
            {
                // For a visit that already exists as a booking with a set PRERegTime, the checks
                // below turn it into a plain registration by clearing PRERegTime and IsPreReg.
                Ouhosinfo.RegTime = SelectRegTime;
                if (Ouhosinfo.ID == 0)
                {
                    Ouhosinfo.IsPreReg = false;
                    Ouhosinfo.PRERegTime = DateTime.MinValue;
                }
                if (Ouhosinfo.PRERegTime.Date > DateTime.MinValue.Date && Ouhosinfo.IsPreReg)
                {
                    Ouhosinfo.PRERegTime = DateTime.MinValue;
                    Ouhosinfo.IsPreReg = false;
                }
                if (Ouhosinfo.RegDept == 0)
                {
                    Ouhosinfo.RegDept = UserProfiles.LocationID; //默认挂号诊所是当前登录诊所
                }
            }
            #endregion
            // Validation runs after all fields are filled because SaveCheck reads the assembled
            // Ouhosinfo and BsPatientInfo.
            if (!SaveCheck()) return;    // 保存检查信息

            // isEdit must be captured before the save, because Ouhosinfo.ID is overwritten with
            // the returned visit ID afterwards.
            bool isEdit = Ouhosinfo.ID == 0 ? false : true;


            _returnValue = OuPatientBusiness.SaveRegPatient(BsPatientInfo, Ouhosinfo);

            if (_returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");
                // A saved visit is removed from the global list of today's bookings, matched by
                // its ID.
                if (Global.LstTodayPreOuhosInfo.Count > 0)
                {
                    Global.LstTodayPreOuhosInfo.Remove("ID", Ouhosinfo.ID.ToString());
                }
                string[] arrStr = null;
                // Returns arrives either as a string array or as its JSON text. In both cases
                // index 0 is the patient ID, index 1 the card number and index 2 the visit ID, so
                // three elements are required.
                if (_returnValue.Returns is string[])
                    arrStr = _returnValue.Returns as string[];
                else
                    arrStr = new DrameTix.Tool.SerializerReverse().Json<string[]>(_returnValue.Returns.ToString());
                BsPatientInfo.ID = Convert.ToInt32(arrStr[0]);
                BsPatientInfo.CardNo = arrStr[1];
                Ouhosinfo.ID = Convert.ToInt32(arrStr[2]);

                // 缓存
                UtilsLocCache.RenewCacheEntity(Utils.BsPatientConvertToCache(BsPatientInfo));

                // 发送P2P消息
                EventAggregatorInstance.Publish<int>(BsPatientInfo.ID, "P2P通知刷新--新建病人刷新缓存-Send");
                // A visit for today (by the local clock) notifies its doctor unless that doctor is
                // the logged-in user. A visit without a doctor publishes ID 0.
                if (SelectRegTime.Date == System.DateTime.Now.Date && (Ouhosinfo.DoctorId != UserProfiles.DoctorID || Ouhosinfo.DoctorId == 0))
                {
                    EventAggregatorInstance.Publish(Ouhosinfo.DoctorId, "P2P通知刷新--当天完成挂号");
                }

                // Status 1 refreshes the booking list only. Status 2 refreshes charging views, and
                // only for today's visits or edits.
                if (ViewModelStatus == 1)  // 挂号
                    EventAggregatorInstance.Publish("", "FrmNewBookingViewModel-BookingViewModel-刷新今日病人");
                else if (ViewModelStatus == 2  // 划价收费
                    && (SelectRegTime.Date == System.DateTime.Now.Date || isEdit))
                {
                    EventAggregatorInstance.Publish<int>(Ouhosinfo.ID, "FrmNewBookingViewModel-刷新今日病人");
                    EventAggregatorInstance.Publish("", "FrmSimplifiedChargeViewModel-RefreshAllPatient");
                }

                // 挂号以后
                ResetCommandClick(null);
                // On success this path always clears the form and closes the window.
                CloseThisWindowEx(null);
            }
            else
            {
                // A save error naming the index IX_BA_PATIENT_2 is shown as a duplicate card
                // number message. Any other error text is shown unchanged.
                if (_returnValue.ErrorMsg.Contains("IX_BA_PATIENT_2"))
                    FrmMessageRemind.Show("卡号重复，请核对卡号或重新保存试试！");
                else
                    FrmMessageRemind.Show(_returnValue.ErrorMsg);
            }
        }

        /// <summary>
        /// 保存前检查
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private bool SaveCheck(DateTime time)
        {
            // The first chain stops at the first failing rule, so at most one of these messages
            // appears. The time-range check below is evaluated independently and can add a second
            // message.
            var saveIsPermit = true;
            if (BsPatientInfo.Name == "")
            {
                FrmMessageRemind.Show("姓名不能为空！");
                saveIsPermit = false;
            }
            else if (BsPatientInfo.BirthDate.Date > time.Date)
            {
                FrmMessageRemind.Show("出生日期不能大于或等于今天！");
                saveIsPermit = false;
            }
            else if (Ouhosinfo.Name.Trim() == "")
            {
                FrmMessageRemind.Show("姓名不能为空！");
                saveIsPermit = false;
            }
            else if (Ouhosinfo.RegDept == 0)
            {
                FrmMessageRemind.Show("诊所不能为空！");
                saveIsPermit = false;
            }
            // Both values are "H:mm"-style strings parsed as time spans. For example, "10:00"
            // against "09:30" compares 10h with 9h30m and refuses the save.
            if (TimeSpan.Parse(Ouhosinfo.TimeBegin) > TimeSpan.Parse(Ouhosinfo.TimeEnd))
            {
                FrmMessageRemind.Show("挂号开始时间不能大于结束时间！", new TimeSpan(0, 0, 2));
                saveIsPermit = false;
            }
            else if ((Ouhosinfo.DiagnDept != 0 || Ouhosinfo.IsCharge) && SelectRegTime.Date > time.Date && Ouhosinfo.ID > 0)
            {
                // Moving a visit that is already diagnosed or charged to a later day needs the
                // named permission among the modules of the user's role. The role ID string is
                // parsed as a single integer.
                var roleModule = LoginServices.GetRoleModule(int.Parse(UserProfiles.UserRoleIDs))
                    .FindAll(t => t.Name == "允许修改已收费挂号信息").FirstOrDefault();
                if (!roleModule.IsChecked)
                {
                    FrmMessageRemind.Show("此次挂号已就诊（或已收费），不允许更改为预约！");
                    saveIsPermit = false;
                }
            }
            return saveIsPermit;
        }

        public bool IsChargeCheck()
        {
            bool result = true;
            // Applies only to existing visits that are both diagnosed and charged.
            // SavePatientExcute2 calls this before copying the new slot onto Ouhosinfo, so the
            // stored times are compared with the newly selected slot.
            if (Ouhosinfo.DiagnDept != 0 && Ouhosinfo.IsCharge && Ouhosinfo.ID > 0)
            {
                // The save is refused if the selected date matches neither the registration nor
                // the booking date, or if either slot time differs. For example, a charged
                // 09:00–09:30 visit dragged to 10:00 on the same day fails the TimeBegin test.
                if ((SelectRegTime.Date != Ouhosinfo.RegTime.Date &&
                         SelectRegTime.Date != Ouhosinfo.PRERegTime.Date) ||
                         Ouhosinfo.TimeBegin != CurrentClinicAppointmentCollection.EmptyClinicAppointment.StartShortTime ||
                         Ouhosinfo.TimeEnd != CurrentClinicAppointmentCollection.EmptyClinicAppointment.EndShortTime)
                {
                    FrmMessageRemind.Show("此次挂号已收费，不允许更改就诊时间！");
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// 保存病人信息
        /// </summary>
        private void SavePatientExcute2()
        {
            // Checks run in order: module permission, the charged-visit time lock, then required
            // ID card and phone. Each failure returns before anything is modified.
            if (!IsCanAccessThisModule("前台咨询", "挂号(预约)", "编辑"))
            {
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            if (!IsChargeCheck())
                return;
            //防止在没有离开框的情况点击保存按钮，造成身份证和电话为空
            if (string.IsNullOrWhiteSpace(IdCardNo))
            {
                FrmMessageRemind.Show("身份证不能为空！");
                return;
            }
            if (string.IsNullOrWhiteSpace(TemMobileOrPhone))
            {
                FrmMessageRemind.Show("电话不能为空！");
                return;
            }
            // 获取服务器时间
            DateTime serverTime = DBClientService.GetServerTime();

            #region 处理病人信息

            // Unlike SavePatientExcute, AgeString is also stored on the patient.
            BsPatientInfo.Sex = GetSex();
            BsPatientInfo.BirthDate = BirthDate.Date;
            BsPatientInfo.PatTypeId = (int)AdmissionType.FPATIENT;  // 默认病人类型为门诊病人
            BsPatientInfo.Age = Age;
            BsPatientInfo.AgeString = AgeString;
            // 身份证号不能为null
            if (string.IsNullOrWhiteSpace(BsPatientInfo.MedicareNo))
                BsPatientInfo.MedicareNo = " ";

            // 酒店唯一号不能为null
            if (string.IsNullOrWhiteSpace(BsPatientInfo.WebUserCode))
                BsPatientInfo.WebUserCode = " ";


            // 处理手机号和固定电话的位置
            if (TemMobileOrPhone.Length == 11 && TemMobileOrPhone.Trim().Length == 11 && TemMobileOrPhone.Substring(0, 1) == "1")
                BsPatientInfo.Mobile = TemMobileOrPhone;
            else
                BsPatientInfo.Phone = TemMobileOrPhone;

            // Any non-blank ID card value is stored here, without the 15/18 length rule used by
            // SavePatientExcute.
            BsPatientInfo.IdCardNo = IdCardNo;


            if (BsPatientInfo.ID == 0)   // 新增需要赋值的字段
            {
                BsPatientInfo.OperID = UserProfiles.UserID;
                BsPatientInfo.LocationId = UserProfiles.LocationID;
                // _isNewRecord remembers that the patient was new, so the card-print prompt can be
                // offered after the save assigns an ID. It stays set if the save fails.
                _isNewRecord = true;
            }
            BsPatientInfo.ModiOperId = UserProfiles.UserID;

            // 重新调阅的挂号不列出已存的明细，已有的标记不因此清掉
            Ouhosinfo.IsLL = Ouhosinfo.IsLL || UspOuRecipeDtlList.Where(t => t.LsRepType == (int)RepType.慢病处方).Count() > 0;
            Ouhosinfo.IsTj = Ouhosinfo.IsTj || UspOuRecipeDtlList.Where(t => t.LsRepType == (int)RepType.体检指引).Count() > 0;

            #endregion

            #region  处理诊所病人信息

            // Name, sex, age and phone are copied from the patient to the visit, and RegDept is
            // always the current location.
            Ouhosinfo.Name = BsPatientInfo.Name;
            Ouhosinfo.Sex = BsPatientInfo.Sex;
            Ouhosinfo.AgeString = AgeString;
            Ouhosinfo.Age = Age;
            Ouhosinfo.BookingTel = TemMobileOrPhone;
            Ouhosinfo.OperId = UserProfiles.UserID;
            Ouhosinfo.RegDept = UserProfiles.LocationID;

            Ouhosinfo.TimeBegin = CurrentClinicAppointmentCollection.EmptyClinicAppointment.StartShortTime;
            Ouhosinfo.TimeEnd = CurrentClinicAppointmentCollection.EmptyClinicAppointment.EndShortTime;
            Ouhosinfo.DoctorId = SelectDoctorId;
            // The time-span ID is derived from the slot start, and is also what CheckCanOuhosinfo
            // uses to look up doctor limits.
            Ouhosinfo.TimeSpanId = Utils.GetTimeSpanID(CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start);
            Ouhosinfo.EndMenstruationTime = BsPatientInfo.EndMenstruationTime;
            // Registerd is the default status. The booking branches below overwrite it with
            // Prebooking.
            Ouhosinfo.AdviserStatus = (int)AdviserStatus.Registerd;

            // Unlike SavePatientExcute, this test reads the slot start directly. SelectRegTime is
            // not reassigned in this method.
            if (CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start.Date > serverTime.Date)    // 预约
            {
                Ouhosinfo.PRERegTime = CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start;
                Ouhosinfo.RegTime = DateTime.MinValue;
                Ouhosinfo.IsPreReg = true;
                Ouhosinfo.AdviserStatus = (int)AdviserStatus.Prebooking;
            }
            else    // 当天
            {
                // A booking not yet arrived stays one even when moved to today or earlier:
                // RegTime stays at MinValue and the slot start becomes the new booking time.
                if (Ouhosinfo.IsPreReg && Ouhosinfo.RegTime == DateTime.MinValue)  // 预约
                {
                    Ouhosinfo.PRERegTime = CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start;
                    Ouhosinfo.RegTime = DateTime.MinValue;
                    Ouhosinfo.AdviserStatus = (int)AdviserStatus.Prebooking;
                }
                // An arrived booking keeps its arrival time on the slot's day.
                else if (!Ouhosinfo.IsPreReg || Ouhosinfo.RegTime.Date != CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start.Date)
                    Ouhosinfo.RegTime = CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start;
            }

            // New patients, and patients with no stored visits, always take the visit's adviser.
            // Otherwise only the visit with the smallest ID passes its adviser on. With visits 5
            // and 9, editing 5 copies it and editing 9 leaves the patient unchanged.
            if (BsPatientInfo.ID > 0)
            {
                var hosInfos = DBClientService.GetList<OuHosInfo>("PatId = @0", BsPatientInfo.ID);
                if (hosInfos != null && hosInfos.Count>0)
                {
                    var lastHosInfo = hosInfos.OrderBy(t => t.ID).FirstOrDefault();
                    if (lastHosInfo.ID == Ouhosinfo.ID)
                    {
                        BsPatientInfo.AdviserID = Ouhosinfo.AdviserID;
                    }
                }
                else
                {
                    BsPatientInfo.AdviserID = Ouhosinfo.AdviserID;
                }
            }
            else
            {
                BsPatientInfo.AdviserID = Ouhosinfo.AdviserID;
            }

            #endregion

            // Checks run after the fields are filled so that the server date passed in is the same
            // one used for the booking decision above.
            if (!SaveCheck(serverTime)) return;    // 保存检查信息
            bool isEdit = Ouhosinfo.ID == 0 ? false : true;
            
            // Patient, visit and the treatment plan from DealTreatmentPlan are saved in one call,
            // tagged with the client host name and computer GUID.
            _returnValue = OuPatientBusiness.SavePatAndHos(BsPatientInfo, Ouhosinfo, DealTreatmentPlan(), UserProfiles.HostName,
                                                        UserProfiles.ClientComputerGuid);


            if (_returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");

                #region 发送预约成功短信  根据系统配置
                // A text message is sent only for new visits whose selected date is after the
                // server date, and only when the setting IsBookingSendMessage is exactly "true".
                if (!isEdit && SelectRegTime.Date > serverTime.Date)    // 预约
                {
                    #region 发短信
                    if (Utils.GetSystemSetting("IsBookingSendMessage") == "true")
                        SendShortMessage(BsPatientInfo, Ouhosinfo);
                    #endregion

                }
                #endregion




                // Only edited visits can already be in today's global booking list, so new visits
                // skip the removal.
                if (isEdit && Global.LstTodayPreOuhosInfo.Count > 0)
                {
                    Global.LstTodayPreOuhosInfo.Remove("ID", Ouhosinfo.ID.ToString());
                }
                string[] arrStr = null;
                if (_returnValue.Returns is string[])
                    arrStr = _returnValue.Returns as string[];
                else
                    arrStr = new DrameTix.Tool.SerializerReverse().Json<string[]>(_returnValue.Returns.ToString());
                BsPatientInfo.ID = Convert.ToInt32(arrStr[0]);
                BsPatientInfo.CardNo = arrStr[1];

                // The print prompt follows the ID and card number assignment, so the printed card
                // carries the saved values. The flag is reset whether or not the user prints.
                if (_isNewRecord)
                {
                    var result = FrmMessageBox.ShowDialog(string.Format("是否打印【{0}】病人的病人资料卡？", BsPatientInfo.Name), "系统提示");
                    if (result.GetValueOrDefault() == true)
                    {
                        PrintHelper.PrintPatientCard(BsPatientInfo);
                    }
                    _isNewRecord = false;
                }

                Ouhosinfo.ID = Convert.ToInt32(arrStr[2]);

                // 发送P2P消息
                EventAggregatorInstance.Publish<int>(BsPatientInfo.ID, "P2P通知刷新--新建病人刷新缓存-Send");
                // Same doctor notification as SavePatientExcute, but "today" is the server date
                // here.
                if (SelectRegTime.Date == serverTime.Date && (Ouhosinfo.DoctorId != UserProfiles.DoctorID || Ouhosinfo.DoctorId == 0))
                {
                    EventAggregatorInstance.Publish(Ouhosinfo.DoctorId, "P2P通知刷新--当天完成挂号");
                }

                if (ViewModelStatus == 1)  // 挂号
                    EventAggregatorInstance.Publish("", "FrmNewBookingViewModel-BookingViewModel-刷新今日病人");
                else if (ViewModelStatus == 2  // 划价收费
                    && (SelectRegTime.Date == System.DateTime.Now.Date || isEdit))
                {
                    EventAggregatorInstance.Publish<int>(Ouhosinfo.ID, "FrmNewBookingViewModel-刷新今日病人");
                    EventAggregatorInstance.Publish("", "FrmSimplifiedChargeViewModel-RefreshAllPatient");
                }

                // A visit registered or booked for the local current date also refreshes the queue
                // view.
                if ((Ouhosinfo.RegTime.Date == DateTime.Now.Date) || (Ouhosinfo.PRERegTime.Date == DateTime.Now.Date))
                {
                    EventAggregatorInstance.Publish<int>(Ouhosinfo.ID, "FrmNewBookingViewModel-刷新FrmQueueSystemViewModel病人");
                }

                // IsTj is set when the visit has a physical-exam guide detail. In that case the
                // user is offered a printout of the guide.
                if (Ouhosinfo.IsTj)
                {
                    var result = FrmMessageBox.ShowDialog(string.Format("是否打印【{0}】病人的综合体检指引单？", BsPatientInfo.Name), "系统提示");
                    if (result.GetValueOrDefault() == true)
                    {
                        PrintGuideTips();
                    }
                }

                // Without a VIP card, the cache entry holds patient data only and the window stays
                // open. With a card, the entry also carries the card ID, its level name and card
                // number, and the form is then reset and closed.
                if (CurrentVipCard == null)
                {
                    UtilsLocCache.RenewCacheEntity(Utils.BsPatientConvertToCache(BsPatientInfo));
                }
                else
                {
                    UtilsLocCache.RenewCacheEntity(Utils.BsPatientConvertToCache(BsPatientInfo, CurrentVipCard.ID, UtilsLocCache.GetCacheByID<BsVipLevel>(CurrentVipCard.VipLevelID).Name, CurrentVipCard.CardNo));
                    // 挂号以后
                    ResetCommandClick(null);
                    CloseThisWindowEx(null);
                }

            }
            else
            {
                if (_returnValue.ErrorMsg.Contains("IX_BA_PATIENT_2"))
                    FrmMessageRemind.Show("卡号重复，请核对卡号或重新保存试试！");
                else
                    FrmMessageRemind.Show(_returnValue.ErrorMsg);
            }
        }

        private bool CheckCanOuhosinfo()
        {
            bool isPermit = true;
            // Format "d" on DayOfWeek gives its number, with Sunday as 0, so a Wednesday server
            // date yields 3. It is the server's current weekday, not the visit's.
            int regWeek = Int32.Parse(DBClientService.GetServerTime().DayOfWeek.ToString("d"));  // 获取挂号是所在的周
            // The limit row is looked up by doctor, time span and weekday. Visits are counted for
            // the same registration time, time span, clinic and doctor.
            var docLimitNums = OuPatientBusiness.GetDocLimitNum(Ouhosinfo.DoctorId, Ouhosinfo.TimeSpanId, regWeek);
            var regOuHosInfos = OuPatientBusiness.GetRegOuHosInfoLst(Ouhosinfo.RegTime, Ouhosinfo.TimeSpanId, Ouhosinfo.RegDept, Ouhosinfo.DoctorId);
            int count;


            // With no limit row configured, the save is always permitted.
            if (docLimitNums.Count > 0)
            {
                // The limit is reached when visits equal it: with a limit of 20 and 20 other
                // visits the count is 0 and the save is refused. The visit being saved is not
                // counted against itself.
                count = docLimitNums[0].LimitNum - regOuHosInfos.Count(t => t.ID != Ouhosinfo.ID);
                if (count <= 0)
                    isPermit = false;
            }
            return isPermit;
        }


        /// <summary>
        /// 保存前检查
        /// </summary>
        /// <returns></returns>
        private bool SaveCheck()
        {
            var saveIsPermit = true;
            // Only the server date is kept, so birth dates and booking dates are compared by day.
            var time = DBClientService.GetServerTime().Date;
            if (BsPatientInfo.Name == "")
            {
                FrmMessageRemind.Show("姓名不能为空！");
                saveIsPermit = false;
            }
            else if (BsPatientInfo.Mobile.Trim() == "" && BsPatientInfo.Phone.Trim() == "" && PhoneMustInput)
            {
                FrmMessageRemind.Show("手机号码和固定电话其中一个不能为空，请选填一个！");
                saveIsPermit = false;
            }
            else if (BsPatientInfo.BirthDate.Date > time)
            {
                FrmMessageRemind.Show("出生日期不能大于或等于今天！");
                saveIsPermit = false;
            }
            else
            {
                bool canOther = false;
                var isPrereg = Ouhosinfo.PRERegTime.Date > time;

                if (Ouhosinfo.Name.Trim() == "")
                {
                    FrmMessageRemind.Show("姓名不能为空！");
                    saveIsPermit = false;
                }
                else if (Ouhosinfo.BookingTel.Trim() == "" && PhoneMustInput)
                {
                    FrmMessageRemind.Show("电话号码不能为空！");
                    saveIsPermit = false;
                }
                else if (Ouhosinfo.RegDept == 0)
                {
                    FrmMessageRemind.Show("诊所不能为空！");
                    saveIsPermit = false;
                }
                else if (Ouhosinfo.CnBookingPurpose != null && Ouhosinfo.CnBookingPurpose.Length > 100)
                {
                    FrmMessageRemind.Show("就诊目的选择的数量过多，请重新选择！");
                    saveIsPermit = false;
                }
                else if ((Ouhosinfo.DiagnDept != 0 || Ouhosinfo.IsCharge) && SelectRegTime.Date > time && Ouhosinfo.ID > 0)
                {
                    FrmMessageRemind.Show("此次挂号已就诊（或已收费），不允许更改为预约！");
                    saveIsPermit = false;
                }
            }

            return saveIsPermit;
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="patInfo"></param>
        /// <param name="hosInfo"></param>
        private void SendShortMessage(BsPatient patInfo, OuHosInfo hosInfo)
        {
            // The message is built and sent on a background task, so the save flow does not wait
            // for the lookups or the send.
            Task.Factory.StartNew(() =>
            {
                #region 取配置发短信
                // The template is the value of the first configuration row of type
                // BookingMessageTemplate.
                string msgContent = DBClientService.GetList<BsConfig>("Type=@0", "BookingMessageTemplate").FirstOrDefault().Value;


                // The registering clinic's name is used unless a diagnosing department is set,
                // which then takes precedence.
                string diagnDeptName = UtilsLocCache.GetCacheByID<BsBedRoom>(hosInfo.RegDept).Name;
                if (hosInfo.DiagnDept > 0)
                    diagnDeptName = UtilsLocCache.GetCacheByID<BsBedRoom>(hosInfo.DiagnDept).Name;
                var objtivestr = DBClientService.GetList<OuHosPurpose>("HosId=@0", hosInfo.ID);
                var objtiveStrNames = "";
                var objtiveIds = "";
                if (objtivestr.Count > 0)
                {
                    // The separator is inserted before every name after the first: purposes 3 and
                    // 7 give "3|7". Each Purpose string is parsed as an integer to load its
                    // objective's name.
                    foreach (var item in objtivestr)
                    {
                        if (!string.IsNullOrEmpty(objtiveStrNames))
                        {
                            objtiveIds += "|";
                            objtiveStrNames += "，";
                        }

                        objtiveIds += item.Purpose;
                        objtiveStrNames += DBClientService.GetModelByID<BsObjective>(int.Parse(item.Purpose)).Name;

                    }
                }





                // Builds the room text as the medical department's description in brackets,
                // followed by the department name and the registration room address.
                string roomName = string.Format("【{0}】{1}{2}", UtilsLocCache.GetCacheByID<BsMedDept>(hosInfo.MedDeptId).Desc, diagnDeptName,
                                                hosInfo.RegRoomAddress);
                string doctorName = UtilsLocCache.GetCacheByID<BsDoctor>(hosInfo.DoctorId).Name;


                // The time shown in the text covers two hours from the visit time, e.g. 9:00 gives 9:00
                // to 11:00.
                TimeSpan sapTimeSpan = new TimeSpan(2, 0, 0);

                // Booked visits hold MinValue in RegTime, so the texted date and time come from
                // the booking time for them.
                DateTime visitTime = hosInfo.IsPreReg ? hosInfo.PRERegTime : hosInfo.RegTime;
                // The visit date is followed by the start time and the time two hours later.
                string classesTime = string.Format("{0}-{1}{2}", visitTime.ToString("yyyy年MM月dd日"),
                    visitTime.ToString("H:mm"), visitTime.Add(sapTimeSpan).ToString("H:mm"));

                // Each bracketed placeholder is replaced only if the template contains it. The
                // deadline text comes from the BookingEndTime setting.
                if (msgContent.Contains("[到达截止时间前往就诊]"))
                    msgContent = msgContent.Replace("[到达截止时间前往就诊]", Utils.GetSystemSetting("BookingEndTime"));

                if (msgContent.Contains("[医生]"))
                    msgContent = msgContent.Replace("[医生]", doctorName);

                if (msgContent.Contains("[患者姓名]"))
                    msgContent = msgContent.Replace("[患者姓名]", patInfo.Name);

                // A non-empty department alias is preferred over the composed room name.
                if (msgContent.Contains("[科室]"))
                    msgContent = msgContent.Replace("[科室]", hosInfo.RegDeptAlias != "" ? hosInfo.RegDeptAlias : roomName);

                if (msgContent.Contains("[时间]"))
                    msgContent = msgContent.Replace("[时间]", classesTime);

                // The filled template is wrapped in a fixed header and footer. The result is sent
                // to the patient's Mobile field, not Phone.
                string noiselEssText = string.Format("【示例门诊】{0}。特别提醒：如果指定医生在您就诊当日由于特殊原因未能门诊，口腔预约中心会在与您联系调整就诊时间，请予以理解！", msgContent);
                #endregion

                FrmOuPatientBusiness.SendBookingShortMessage(patInfo.Mobile, noiselEssText);
            });

        }

        /// <summary>
        /// 短信推送
        /// </summary>
        /// <param name="regTime"></param>
        /// <param name="patientInfo"></param>
        /// <param name="phone"></param>
        private void PushWelcomeTextToPatien(DateTime regTime, BsPatient patientInfo, string phone)
        {
            Task.Factory.StartNew(() =>
            {
                // The location code from the cache becomes Ouloca, which is later sent as the
                // hospital code.
                LoginPerson user = new LoginPerson().Convert<LoginPerson>();
                user.ClientHead.LocationId = UserProfiles.LocationID;
                user.ClientHead.Ouloca = UtilsLocCache.GetCacheByID<BsLocation>(UserProfiles.LocationID).Code;

                List<PushWelcomeTextToPatientInfo> lstObj = new List<PushWelcomeTextToPatientInfo>();

                #region 添加推送预约信息

                // One push record is built. The phone goes into MpiNo, and the registration time
                // is formatted with the "f" pattern (long date, short time, current culture).
                PushWelcomeTextToPatientInfo obj = new PushWelcomeTextToPatientInfo
                {
                    PatName = patientInfo.Name,
                    MpiNo = phone,
                    HospitalAreaName = UtilsLocCache.GetCacheByID<BsLocation>(AlneDor.Config.UserProfiles.LocationID).Name,
                    AppointmentTypeDept = UtilsLocCache.GetCacheByID<BsLocation>(AlneDor.Config.UserProfiles.LocationID).Name,
                    ReservationTime = regTime.ToString("f"),
                    TransferUrlFirst = null,
                    TransferTitleSecond = " ",
                    TransferDesc = " ",
                    TransferUrlSecond = null,
                    TransferTitleFirst = "线上预约"
                };

                #endregion

                #region 添加推送默认值

                obj.IsPush = true;
                obj.MedicalEnvironment = true;
                obj.UserPortrait = false;
                obj.HospitalCode = user.ClientHead.Ouloca;

                #endregion

                lstObj.Add(obj);

                // The business call receives the list with a single entry.
                var returObj = FrmOuPatientBusiness.PushWelComeTextToPatientInfo(lstObj);

                #region P2P通知刷新

                string idlist = "";
                string messageTitle = "医生通知";
                string messageContent = "线上预约-" + patientInfo.Name;
                // SavePushMessage records the notification and returns the ID list, which is then
                // sent to this host.
                idlist = SavePushMessage(Global.LocationConfig.ID, UserProfiles.UserID, UserProfiles.LocationID, idlist, messageTitle, messageContent);

                // A failed send is logged instead of thrown, so it does not end the background
                // task with an exception.
                try
                {
                    MessageSender.Send(UserProfiles.HostName, idlist);
                }
                catch (Exception ex)
                {
                    FrmLogHelp.WriteLog("P2P推送异常：", ex);
                }
                #endregion
            });
        }
        /// <summary>
        /// 重置按钮
        /// </summary>
        /// <param name="param"></param>
        private void ResetCommandClick(object param)
        {
            // 获取服务器时间
            DateTime serverTime = DBClientService.GetServerTime();

            // Clears search text, form inputs, the current patient ID and arrears before the
            // entities are rebuilt.
            _CanLoadExistPatient = true;
            SearchConditionOldReg = "";
            SearchCondition = "";
            TemMobileOrPhone = "";    // 病人信息
            IdCardNo = "";
            SelectDoctorId = 0;
            CaseHistoryType = 0;
            CurrentArrears = 0;
            _currentPatID = 0;
            // AddNewPatient must run first: AddOuHosInfo copies the name, phone and adviser from
            // the freshly created BsPatientInfo.
            AddNewPatient();    // 实例化病人信息
            AddOuHosInfo();     //  实例化诊所病人信息
            if (SetBabyClick != null)
                SetBabyClick();
            StartTime = DateTime.MinValue;   // 初始化开始时间

            // 通知schedule控件将显示时间重置为当前时间的当天
            if (_currentRadScheduler != null)
            {
                // The scheduler returns to the server's date, and bookings are reloaded with
                // SelectDoctorId already reset to 0.
                _currentRadScheduler.View.StartDate = serverTime.Date;
                SelectRegTime = serverTime.Date;
                GetSelectDateBookingPatientAndSetRadSchedulerSource(_currentRadScheduler, SelectRegTime, SelectDoctorId);   // 重新加载预约信息
            }
            CurrentVipCard = null;
            StartTime = DateTime.MinValue;
        }

        /// <summary>
        /// 实例化病人信息
        /// </summary>
        private void AddNewPatient()
        {
            // 获取服务器时间
            DateTime serverTime = DBClientService.GetServerTime();
            // BirthDate starts at MinValue, the same value the save paths treat as unset.
            BsPatientInfo = new BsPatient
            {
                PatTypeId = (int)AdmissionType.FPATIENT,    // 门诊病人
                BirthDate = DateTime.MinValue        // 初始化为最小值
            };

            // SetSex reads Sex from the new patient, so it selects Other unless the constructor
            // sets "M" or "F".
            SetSex();
            BirthDate = DateTime.MinValue;   // 初始化病人出生日期
            Age = 0;    // 初始化年龄
            Months = 0;
            Days = 0;
        }

        /// <summary>
        /// 实例化诊所病人信息
        /// </summary>
        private void AddOuHosInfo()
        {
            // BookingTel takes Mobile when it is non-blank, otherwise Phone.
            Ouhosinfo = new OuHosInfo()
            {
                Name = BsPatientInfo.Name.Trim(),  // 初始化病人姓名
                BookingTel = BsPatientInfo.Mobile.Trim() == string.Empty ? BsPatientInfo.Phone : BsPatientInfo.Mobile,  // 初始化联系电话
                IsPreReg = false,
                RegDept = UserProfiles.LocationID,   // 挂号诊所
                PatTypeId = (int)AdmissionType.FPATIENT,   // 默认病人类型为门诊病人
                AdviserID = BsPatientInfo.AdviserID        // 初始化指引员
            };

            // Clearing the detail lists matters because the save paths derive IsLL and IsTj from
            // UspOuRecipeDtlList. Without this, a previous patient's details would set the new
            // visit's flags.
            OuRecipeList.Clear();
            OuRecipeDtlList.Clear();
            TjSummaryList.Clear();
            UspOuRecipeDtlList.Clear();
        }

        /// <summary>
        /// 初始化性别
        /// </summary>
        private void SetSex()
        {
            // All three flags are cleared first, so exactly one ends up true. Any value other than
            // "M" or "F", including null, selects Other.
            Male = false;
            Female = false;
            Other = false;
            if (BsPatientInfo.Sex == "M")
                Male = true;
            else if (BsPatientInfo.Sex == "F")
                Female = true;
            else
                Other = true;
        }

        /// <summary>
        /// 获取Doctor
        /// </summary>
        /// <param name="locationID"></param>
        /// <param name="preDateTime"></param>
        /// <param name="timeSpanID"></param>
        private void GetOuDoctorList(int locationID, DateTime preDateTime, int timeSpanID)
        {
            if (IsEnableSchedule)
            {
                // With scheduling enabled, the doctor list is fetched for the date with zero
                // filters. It is then narrowed to this time span and location, and cancelled
                // entries are dropped.
                _lstOuDoctor = AlneDor.Config.Service.OuPatient.GetOuDoctorList(0, preDateTime, 0);
                var lstuspOuDoctorQry = _lstOuDoctor.FindAll(t => t.TimeSpanId == timeSpanID && t.OuLocationId == locationID && !t.IsCancel).Distinct().ToList();
                // An empty entry is placed first, and the bound property is assigned only once the
                // list is complete.
                lstuspOuDoctorQry.Insert(0, new uspOuDoctorQry());
                LstuspOuDoctorQry = lstuspOuDoctorQry;
            }
            else
            {

                GetAllDoctor(locationID);
            }

        }

        #endregion
    }

    #endregion
}
