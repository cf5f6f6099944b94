/*
 * Handles the booking screen's patient-list commands: loading a registered patient on
 * double-click, opening a patient's full record, sending text or WeChat messages, editing a
 * booking, and deleting or voiding follow-up records, patient files and registrations. Loading and
 * a timer start the background workers that refill the lists, each one only when it is idle. The
 * delete commands follow one pattern: confirm in a dialog, call a service or update the entity,
 * refresh or trim the local lists, then publish the affected ID on several named event topics so
 * other screens drop the record. When the removed record belongs to the patient held in
 * BsPatientInfo, ResetCommandClick clears the display. IsEnableNewBooking decides which booking
 * deletion topic is used and turns off the double-click path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using System.Windows.Media.Animation;
using AlneDor.Model.Parameter;
using AlneDor.Config;
using System.Windows;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using System.IO.Ports;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Win32;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Toolkit;
using System.Windows.Controls;
using AlneDor.WebInterface;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class BookingViewModel : ViewModelBase
    {
        #region 老病人预约挂号列表双击命令
        /// <summary>
        /// 老病人预约挂号列表双击命令
        /// </summary>
        /// <param name="param"></param>
        private void OldPatientListDoubleClick(object param)
        {
            // A null parameter ends the command at once, and so does new-booking mode, because in
            // that mode the double-click is not used to load a patient.
            if (param == null) return;
            if (this.IsEnableNewBooking) return;
            uspHisOuPatientQry currPat = param as uspHisOuPatientQry;
            // BsPatientInfo is filled from the database by PatId before SetNewPatient runs with
            // the same ID, so SetNewPatient works with a freshly loaded patient record rather than
            // the list row.
            this.BsPatientInfo = DBClientService.GetModelByID<BsPatient>(currPat.PatId); //加载病人基本信息
            SetNewPatient(currPat.PatId);
            // Clearing this flag is done after the patient is set, so later logic that checks it
            // does not load an existing patient over the one just chosen.
            this._CanLoadExistPatient = false;
            // Two topics are published: the registration row's ID goes to the simplified charge
            // screen and the patient ID goes to the booking listeners. For example, a row with ID
            // 120 and PatId 45 publishes 120 and then 45.
            EventAggregatorInstance.Publish<int>(currPat.ID, "FrmSimplifiedChargeViewModel-PatientID");
            EventAggregatorInstance.Publish<int>(currPat.PatId, "BookingViewModel-PatID");

        }
        #endregion

        #region  加载新版本前台布局
        private void LoadExecute(object parameter)
        {
            // BackgroundWorker.RunWorkerAsync throws if the worker is already running, so every
            // worker is checked with IsBusy first. Loading starts all three list workers,
            // including the old patient list, which the timer below does not restart.
            if (!bwTodayPatient.IsBusy)    //判断bw是否正在执行
                bwTodayPatient.RunWorkerAsync();        //调用bw对应的方法     
            if (!bw.IsBusy)
                bw.RunWorkerAsync();
            if (!bwGetOldPatientList.IsBusy)
                bwGetOldPatientList.RunWorkerAsync();
            // In new-booking mode the layout is swapped for the element named by module "B13".
            // This happens only when the module list is not empty and contains that ID; otherwise
            // the layout is left as it is.
            if (this.IsEnableNewBooking)
            {
                //如果新版本的存在，则弹出 新版本的控件
                if (this.LstDisplayModule.Count > 0)
                {
                    DisplayModule modle = LstDisplayModule.Find(t => t.ID == "B13");
                    if (modle != null)
                        LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement(modle.EntityName);
                }
            }
        }
        #endregion

        /// <summary>
        /// 加载信息的时钟
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void loadPatientInfoTimer_Tick(object sender, EventArgs e)
        {
            // Each tick restarts only the two workers for the current lists, each guarded by
            // IsBusy. A tick that comes while a worker is still running skips that worker until
            // the next tick.
            if (!bw.IsBusy)
            {
                bw.RunWorkerAsync();
            }
            if (!bwTodayPatient.IsBusy)    //判断bw是否正在执行
                bwTodayPatient.RunWorkerAsync();        //调用bw对应的方法     
        }
        #region 查看病人档案信息的命令
        private void NewAddListAndFollowPatientListMenuClick(object param)
        {
            // Types are matched with GetType() == typeof, not with is, so only objects of exactly
            // BsPatient or FollowPatient open a window. Any other type, including a subclass, does
            // nothing.
            if (param == null) return;

            if (param.GetType() == typeof(BsPatient))
            {
                BsPatient bsp = param as BsPatient;
                if (bsp == null) return;

                // A query row is built by hand from the patient file so the record window gets the
                // same type as for a registered patient. Both PatId and ID are set to the
                // patient's ID, and the type and text fields get fixed values.
                uspHisOuPatientQry newPat = new uspHisOuPatientQry();
                newPat.PatId = bsp.ID;
                newPat.CardNo = bsp.CardNo;
                newPat.ID = bsp.ID;
                newPat.Sex = bsp.Sex;
                newPat.PatientName = bsp.Name;
                newPat.Age = bsp.Age;
                // The age text is the number with the year suffix appended, so Age 35 becomes
                // "35岁".
                newPat.AgeString = bsp.Age + "岁";
                newPat.PatTypeName = "自费病人";
                newPat.Comments = "";
                newPat.CnBookingPurpose = "";
                newPat.Mobile = bsp.Phone;
                // The record window is created by reflection. The assembly is loaded from its file
                // name, and the type name is matched ignoring case (the true argument). The query
                // row is passed as the single constructor argument, and the window is shown
                // modally.
                Assembly a = Assembly.LoadFrom("AlneDor.Client.OuPatient.dll");
                Window w = a.CreateInstance("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", true, System.Reflection.BindingFlags.Default, null, new object[] { newPat }, null, null) as Window;
                w.ShowDialog();
            }
            else if (param.GetType() == typeof(FollowPatient))
            {
                FollowPatient followPatient = param as FollowPatient;
                if (followPatient == null) return;
                // For a follow-up entry the query row comes from the service, using the
                // registration ID stored on the follow-up, rather than being built from fields.
                uspHisOuPatientQry patQry = OuClinicDiagnosis.GetOuPatientQry(followPatient.MzRegID);    //获取病人信息
                Assembly a = Assembly.LoadFrom("AlneDor.Client.OuPatient.dll");
                Window w = a.CreateInstance("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", true, System.Reflection.BindingFlags.Default, null, new object[] { patQry }, null, null) as Window;
                w.ShowDialog();
            }
        }
        #endregion

        #region 发送短信 微信消息公共方法
        /// <summary>
        /// 发送消息验证
        /// </summary>
        private bool SendMessageCheck()
        {
            // The web interface setting must equal exactly "1"; any other value, including a
            // missing one, shows the notice and returns false. Both message commands call this
            // check first.
            bool isTrue = true;
            if (AlneDor.Config.Common.Utils.GetSystemSetting("IsEnableWebInterface") != "1")
            {
                FrmMessageRemind.Show("您尚未开通发送短信的功能，如需开通请联系客服。");
                isTrue = false;
            }
            return isTrue;
        }
        #endregion

        /// <summary>
        /// 发送短信点击命令
        /// </summary>
        /// <param name="obj"></param>
        private void SendShortMessageExecute(object obj)
        {
            // The check runs before the null test, so even a null item can produce the "not
            // enabled" notice.
            if (!SendMessageCheck())
                return;
            if (obj != null)
            {
                // The payload is published to the send-message view model before ShowDialog,
                // because the modal call blocks and the view model has to know the target patient
                // before the window opens. If no window is found, nothing is published.
                Window w = RoleModuleTreeHelper.SelectWindow("FrmSendMessageAndAegis", true);
                if (w != null)
                {
                    SelfEventAggregator.Publish<object>(obj, typeof(FrmSendMessageAndAegisViewModel));
                    w.ShowDialog();
                }
            }
        }
        /// <summary>
        /// 检测病人是否已绑定微信公众号，如果未绑定则进行检测是否绑定
        /// </summary>
        /// <returns></returns>
        private bool WxIsBindingCheck(int PatID)
        {
            bool isTrue = true;
            // The patient is reloaded from the database, so the binding flag tested here is the
            // stored value, not the one on the caller's list item. An already-bound patient
            // returns true without any remote call.
            BsPatient patient = DBClientService.GetModelByID<BsPatient>(PatID);
            if (!patient.IsWebBinding)
            {
                // A null, empty or blank WebUserCode is reported as a missing phone number.
                if (string.IsNullOrWhiteSpace(patient.WebUserCode))
                {
                    FrmMessageRemind.Show("请先正确填写该病人基本信息的手机号码！");
                    isTrue = false;
                    return isTrue;
                }
                // The remote check is keyed on WebUserCode. ErrorCode 0 means the call worked, and
                // a returned value of "0" (after trimming) means the patient is bound. Any other
                // returned value means the patient has not followed the account. A non-zero
                // ErrorCode shows the service's own message.
                UserInterface userInterface = new UserInterface();
                ReturnValue ret = userInterface.WxIsBinding(patient.WebUserCode);
                if (ret.ErrorCode == 0)
                {
                    if (ret.Returns.ToString().Trim() == "0")
                    {
                        // Storing the binding flag means later checks for this patient take the
                        // early-return path and make no remote call.
                        patient.IsWebBinding = true;
                        DBClientService.Update(patient);
                    }
                    else
                    {
                        FrmMessageRemind.Show("检测结果：该病人没关注诊所微信公众号！");
                        isTrue = false;
                        return isTrue;
                    }
                }
                else
                {
                    FrmMessageRemind.Show(ret.ErrorMsg);
                    isTrue = false;
                    return isTrue;
                }
            }
            return isTrue;
        }
        /// <summary>
        /// 发送微信消息点击命令
        /// </summary>
        /// <param name="obj"></param>
        private void SendWeChatExecute(object obj)
        {
            // The binding check uses the flag on the passed object first and queries only when
            // that flag is false. A follow-up entry, a patient file and a registration row each
            // supply their patient ID from a different property (PatID, ID and PatId).
            if (!SendMessageCheck())
                return;

            if (obj != null)
            {
                if (obj.GetType() == typeof(FollowPatient))
                {
                    FollowPatient followPatient = obj as FollowPatient;
                    if (!followPatient.IsWebBinding)
                    {
                        if (!WxIsBindingCheck(followPatient.PatID))
                            return;
                    }
                }
                else if (obj.GetType() == typeof(BsPatient))
                {
                    BsPatient bsPatient = obj as BsPatient;
                    if (!bsPatient.IsWebBinding)
                    {
                        if (!WxIsBindingCheck(bsPatient.ID))
                            return;
                    }
                }
                else if (obj.GetType() == typeof(uspHisOuPatientQry))
                {
                    uspHisOuPatientQry ouQry = obj as uspHisOuPatientQry;
                    if (!ouQry.IsWebBinding)
                    {
                        if (!WxIsBindingCheck(ouQry.PatId))
                            return;
                    }
                }
                // An object of any other type skips the binding check and still reaches the send
                // window. Unlike the text-message command, the window is looked up with false as
                // the second argument.
                Window w = RoleModuleTreeHelper.SelectWindow("FrmSendMessageAndAegis", false);
                if (w != null)
                {
                    SelfEventAggregator.Publish<object>(obj, typeof(FrmSendMessageAndAegisViewModel));
                    w.ShowDialog();
                }
            }
        }
        #region 删除当前回访病人记录
        private void DelectReturnPatientClick(object parameter)
        {
            // The registration is loaded through the follow-up's MzRegID before the confirmation
            // dialog, because its ID and PatId are still needed for the notices after the
            // follow-up row is gone.
            if (parameter is FollowPatient)
            {
                FollowPatient followPatient = parameter as FollowPatient;
                //相等于用这的复诊删除
                OuHosInfo hosInfo = DBClientService.GetModelByID<OuHosInfo>(followPatient.MzRegID);
                if (FrmMessageBox.ShowDialog(string.Format("您确定要删除病人【{0}】" + Environment.NewLine + "【{1}】的当前回访记录？" + Environment.NewLine
                    + "删除后无法恢复", followPatient.PatientName, followPatient.FollowTime.ToString("yyyy-MM-dd")), "系统提示") == true)
                {
                    // Success means the delete reported more than zero affected rows. Only the
                    // follow-up row is removed; the registration it points to stays.
                    if (Config.Service.DBClientService.DeleteModelByID<FollowPatient>(followPatient.ID) > 0)
                    {
                        FrmMessageRemind.Show("删除成功");
                        // The follow-up list is reloaded with an empty filter rather than trimmed
                        // locally. The notices carry the registration ID, not the follow-up ID,
                        // and the booking topic is used only outside new-booking mode.
                        SearchFollowPatient("");    //刷新当前回访病人列表
                        if (this.IsEnableNewBooking == false)
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "BookingViewModel-删除病人");
                        EventAggregatorInstance.Publish<int>(hosInfo.ID, "DcindexViewModel-删除病人");
                        EventAggregatorInstance.Publish<int>(hosInfo.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                        EventAggregatorInstance.Publish<int>(hosInfo.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                        // The display is cleared only when a real patient (non-zero ID) is shown
                        // and the deleted follow-up's registration belongs to that patient.
                        if (BsPatientInfo != null && (BsPatientInfo).ID != 0 && hosInfo.PatId == BsPatientInfo.ID)
                            ResetCommandClick(null);    //清空当前病历展示区的内容
                    }
                }


            }
        }
        #endregion

        #region 删除新建病人列表中的病人档案
        /// <summary>
        /// 删除新建病人列表中的病人档案
        /// </summary>
        /// <param name="parameter"></param>
        private void DelectNewBuildPatientClick(object parameter)
        {
            //放到回收站 当对读取病历提供回收站功能
            if (parameter is BsPatient)
            {
                BsPatient patient = parameter as BsPatient;

                DateTime time = DBClientService.GetServerTime();
                // The dialog's third argument is true here and false in the registration deletes.
                // After confirmation, ReturnMessage picks the action: "1" calls the delete service
                // and "2" voids the patient file in place.
                if (
                    FrmDelectMessage.ShowDialog(
                        string.Format("确定对病人：【{0}】" + Environment.NewLine + "【{1}】的档案记录" + Environment.NewLine + "进行作废删除？",
                            patient.Name, (patient.OperTime).ToString("yyyy-MM-dd")), "系统提示", true) == true)
                {
                    if (FrmDelectMessage.ReturnMessage == "1")
                    {
                        // Mode "1" removes the patient through the service and then evicts the
                        // cached copy, so later cache lookups cannot return the removed patient.
                        ReturnValue ret = Config.Service.OuPatient.DelectBsPatient((patient).ID, UserProfiles.UserID);
                        if (ret.ErrorCode == 0)
                        {
                            UtilsLocCache.RemoveCacheEntityByID<BsPatientCache>(patient.ID);
                            FrmMessageRemind.Show("删除成功！");
                            SearchNewAddPaitent("");
                            // In new-booking mode the booking index receives 0 instead of the
                            // patient ID, so its listener gets no patient key; the other screens
                            // always get the patient ID.
                            if (this.IsEnableNewBooking)
                                EventAggregatorInstance.Publish<int>(0, "BookingIndexViewModel-删除病人");
                            else
                                EventAggregatorInstance.Publish<int>(patient.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(patient.ID, "DcindexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(patient.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(patient.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                        }
                        else
                        {
                            FrmMessageRemind.Show("删除失败！");
                        }
                    }
                    if (FrmDelectMessage.ReturnMessage == "2")
                    {
                        // Voiding is refused while any registration row exists for this patient,
                        // whatever its date, so the registrations must be removed first.
                        List<OuHosInfo> lstoh = DBClientService.GetList<OuHosInfo>("PatId = @0", new object[] { patient.ID });
                        if (lstoh.Count > 0)
                        {
                            FrmMessageRemind.Show("无法删除今日新建病人档案，请先删除病人挂号记录");
                            return;
                        }
                        // The void is a soft delete: IsActive is cleared and the operator and
                        // server time are stamped, then the whole entity is saved. Cache eviction,
                        // list refresh and notices follow only if Update returns true. This path,
                        // unlike mode "1", also clears the display when the voided patient is the
                        // one shown.
                        patient.IsActive = false;
                        patient.OperID = UserProfiles.UserID;
                        patient.OperTime = AlneDor.Config.Service.DBClientService.GetServerTime();
                        if (AlneDor.Config.Service.DBClientService.Update(patient))
                        {
                            UtilsLocCache.RemoveCacheEntityByID<BsPatientCache>(patient.ID);
                            FrmMessageRemind.Show("删除成功");
                            SearchNewAddPaitent("");
                            if (this.IsEnableNewBooking)
                                EventAggregatorInstance.Publish<int>(0, "BookingIndexViewModel-删除病人");
                            else
                                EventAggregatorInstance.Publish<int>(patient.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(patient.ID, "DcindexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(patient.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(patient.ID, "FrmSimplifiedRegPatientViewModel-删除病人");

                            if (BsPatientInfo != null)
                            {
                                if ((BsPatientInfo).ID != 0 && patient.ID == BsPatientInfo.ID)
                                    ResetCommandClick(null);    //清空当前病历展示区的内容
                            }
                        }
                    }
                }

            }

        }
        #endregion

        /// <summary>
        /// 编辑 新版本的预约挂号信息
        /// </summary>
        /// <param name="parameter"></param>
        private void EditNewPatient(object parameter)
        {

            // A parameter that is null or of another type ends the edit silently.
            uspHisOuPatientQry newPatientQry = parameter as uspHisOuPatientQry;
            if (newPatientQry == null) return;

            // The edit event is published before ShowDialog so the edit window's view model knows
            // which registration to load. If the window cannot be found, nothing is published
            // or shown.
            Window win = AlneDor.Config.RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmNewEditBooking", false);
            if (win == null) return;
            //将选中的对象，发送过去
            EventAggregatorInstance.Publish<int>(newPatientQry.ID, "FrmNewBookingViewModel-编辑预约挂号");
            win.ShowDialog();
        }
        #region 删除新建病人列表中的病人挂号信息
        private void DeleteNewPatientClick(object parameter)
        {
            if (parameter is uspHisOuPatientQry)
            {
                // The query row's ID is used as a registration key here, so the registration
                // itself is loaded up front for the later service call or update.
                DateTime time = DBClientService.GetServerTime();
                uspHisOuPatientQry newPatientQry = parameter as uspHisOuPatientQry;
                OuHosInfo hosInfo = DBClientService.GetModelByID<OuHosInfo>(newPatientQry.ID);
                // This compares against DateTime.Now down to the tick, so it almost never matches
                // and the dialog usually shows this.RegTime. When it does match, it shows
                // PreRegTime.
                DateTime rTime = newPatientQry.RegTime == DateTime.Now ? newPatientQry.PreRegTime : this.RegTime;
                if (
                    FrmDelectMessage.ShowDialog(
                        string.Format("确定删除病人【{0}】" + Environment.NewLine + "【{1}】此次就诊记录？",
                            newPatientQry.PatientName, rTime.ToString("yyyy-MM-dd")), "系统提示", false) == true)
                {
                    // Mode "1" deletes the registration through the service. On success the row is
                    // removed from the displayed list and from both backing lists, so a later
                    // filter pass on those lists does not bring it back.
                    if (FrmDelectMessage.ReturnMessage == "1")
                    {
                        ReturnValue ret = Config.Service.OuPatient.DelectOuHosInfo(hosInfo.ID, UserProfiles.UserID);
                        if (ret.ErrorCode == 0)
                        {
                            FrmMessageRemind.Show("删除成功！");
                            LstOuHosPatientQry.Remove(newPatientQry);
                            _TempHisOuPatientQry.Remove(newPatientQry);
                            _LstHisOuPatientQry.Remove(newPatientQry);
                            if (this.IsEnableNewBooking)
                                EventAggregatorInstance.Publish<int>(hosInfo.ID, "BookingIndexViewModel-删除病人");
                            else
                                EventAggregatorInstance.Publish<int>(hosInfo.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "DcindexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                        }
                        else
                        {
                            FrmMessageRemind.Show("删除失败！");
                        }
                    }
                    if (FrmDelectMessage.ReturnMessage == "2")
                    {
                        // Voiding is blocked for status 4 and for charged registrations. The
                        // wording of the notice depends on whether the recycle-bin setting equals
                        // the text "true"; the outcome is the same.
                        if (newPatientQry.PatientStatus == 4)
                        {
                            if (AlneDor.Config.Common.Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                                FrmMessageRemind.Show("已就诊的病人不允许直接作废，只允许放入回收站！", "提示");
                            else
                                FrmMessageRemind.Show("已就诊的病人不允许直接作废！", "提示");
                            return;
                        }
                        if (newPatientQry.IsCharge)
                        {
                            if (AlneDor.Config.Common.Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                                FrmMessageRemind.Show("已收费的病人不允许直接作废，只允许放入回收站！", "提示");
                            else
                                FrmMessageRemind.Show("已收费的病人不允许直接作废！", "提示");
                            return;
                        }
                        // The void is recorded on the registration itself (cancel flag, server
                        // time and operator) rather than deleting it. The lists are trimmed only
                        // when Update succeeds.
                        hosInfo.IsCancel = 1;//双清时不允许他删除
                        hosInfo.CancelTime = DBClientService.GetServerTime();
                        hosInfo.CancelOperId = UserProfiles.UserID;
                        if (Config.Service.DBClientService.Update(hosInfo))
                        {
                            FrmMessageRemind.Show("作废成功！");
                            LstOuHosPatientQry.Remove(newPatientQry);
                            _TempHisOuPatientQry.Remove(newPatientQry);
                            _LstHisOuPatientQry.Remove(newPatientQry);
                            if (this.IsEnableNewBooking)
                                EventAggregatorInstance.Publish<int>(hosInfo.ID, "BookingIndexViewModel-删除病人");
                            else
                                EventAggregatorInstance.Publish<int>(hosInfo.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "DcindexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                            // As with the follow-up delete, the display is reset only if it shows
                            // a real patient who owns the voided registration. This check appears
                            // only in the void branch.
                            if (BsPatientInfo != null)
                            {
                                if ((BsPatientInfo).ID != 0 && hosInfo.PatId == BsPatientInfo.ID)
                                    ResetCommandClick(null);    //清空当前病历展示区的内容
                            }
                        }
                        else
                        {
                            FrmMessageRemind.Show("作废失败！");
                        }
                    }
                }
            }
        }
        #endregion

        #region 删除挂号病人的挂号记录
        /// <summary>
        /// 删除挂号病人的挂号记录
        /// </summary>
        /// <param name="parameter"></param>
        private void DelectOldPatientClick(object parameter)
        {
            //放到回收站 当对挂号病人提供回收站功能
            if (parameter is uspHisOuPatientQry)
            {
                DateTime time = DBClientService.GetServerTime();
                uspHisOuPatientQry ohiqry = parameter as uspHisOuPatientQry;
                // This is the same two-mode flow as the previous method, but it works on the
                // registered-patient list and reloads that list with an empty filter instead of
                // removing the row from collections.
                OuHosInfo hosInfo = DBClientService.GetModelByID<OuHosInfo>(ohiqry.ID);
                if (
                    FrmDelectMessage.ShowDialog(
                        string.Format("确定作废病人【{0}】" + Environment.NewLine + "【{1}】此次就诊记录？",
                            ohiqry.PatientName, (ohiqry.RegTime).ToString("yyyy-MM-dd")), "系统提示", false) == true)
                {
                    if (FrmDelectMessage.ReturnMessage == "1")
                    {
                        ReturnValue ret = Config.Service.OuPatient.DelectOuHosInfo(hosInfo.ID, UserProfiles.UserID);
                        if (ret.ErrorCode == 0)
                        {
                            // After the delete, the patient's other registrations are reloaded
                            // into the search list. When the user may not see hidden illness
                            // records, rows flagged IsHideIllness are filtered out, so the list
                            // matches what this user is allowed to see.
                            if (AlneDor.Config.Global.CanSeeIllness)
                            {
                                this.LstSearchPatient = Config.Service.OuClinicDiagnosis.GetAllRegisterListByPatID(ohiqry.PatId);//通过病人的ID查找病人的挂号信息（除去当前挂的病历）
                            }
                            else
                            {
                                this.LstSearchPatient = Config.Service.OuClinicDiagnosis.GetAllRegisterListByPatID(ohiqry.PatId).Where(t => !t.IsHideIllness).ToList();
                            }
                            FrmMessageRemind.Show("删除成功！");
                            SearchOldRegisterPatientList("");
                            if (this.IsEnableNewBooking)
                                EventAggregatorInstance.Publish<int>(hosInfo.ID, "BookingIndexViewModel-删除病人");
                            else
                                EventAggregatorInstance.Publish<int>(hosInfo.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "DcindexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                        }
                        else
                        {
                            FrmMessageRemind.Show("删除失败！");
                        }
                    }
                    if (FrmDelectMessage.ReturnMessage == "2")
                    {
                        // Visited (status 4) and charged registrations cannot be voided here; the
                        // notice changes with the recycle-bin setting, and either way the method
                        // returns without any change.
                        if (ohiqry.PatientStatus == 4)
                        {
                            if (AlneDor.Config.Common.Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                                FrmMessageRemind.Show("已就诊的病人不允许直接作废，只允许放入回收站！", "提示");
                            else
                                FrmMessageRemind.Show("已就诊的病人不允许直接作废！", "提示");
                            return;
                        }
                        if (ohiqry.IsCharge)
                        {
                            if (AlneDor.Config.Common.Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                                FrmMessageRemind.Show("已收费的病人不允许直接作废，只允许放入回收站！", "提示");
                            else
                                FrmMessageRemind.Show("已收费的病人不允许直接作废！", "提示");
                            return;
                        }
                        // The registration is marked cancelled with server time and operator, and
                        // the dependent lists are refreshed only when the update reports success.
                        hosInfo.IsCancel = 1;//双清时不允许他删除
                        hosInfo.CancelTime = AlneDor.Config.Service.DBClientService.GetServerTime();
                        hosInfo.CancelOperId = AlneDor.Config.UserProfiles.UserID;
                        if (AlneDor.Config.Service.DBClientService.Update(hosInfo))
                        {
                            if (AlneDor.Config.Global.CanSeeIllness)
                            {
                                this.LstSearchPatient = Config.Service.OuClinicDiagnosis.GetAllRegisterListByPatID(ohiqry.PatId);//通过病人的ID查找病人的挂号信息（除去当前挂的病历）
                            }
                            else
                            {
                                this.LstSearchPatient = Config.Service.OuClinicDiagnosis.GetAllRegisterListByPatID(ohiqry.PatId).Where(t => !t.IsHideIllness).ToList();
                            }
                            FrmMessageRemind.Show("作废成功！");
                            SearchOldRegisterPatientList("");
                            if (this.IsEnableNewBooking)
                                EventAggregatorInstance.Publish<int>(hosInfo.ID, "BookingIndexViewModel-删除病人");
                            else
                                EventAggregatorInstance.Publish<int>(hosInfo.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "DcindexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(hosInfo.ID, "FrmSimplifiedRegPatientViewModel-删除病人");

                            if (BsPatientInfo != null)
                            {
                                if ((BsPatientInfo).ID != 0 && hosInfo.PatId == BsPatientInfo.ID)
                                    ResetCommandClick(null);    //清空当前病历展示区的内容
                            }
                        }
                        else
                        {
                            FrmMessageRemind.Show("作废失败！");
                        }
                    }
                }
            }
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 发送 病人看诊选中事件
        /// </summary>
        /// <param name="patient"></param>
        public void SendToDaySelectCurrentPatMethod(AlneDor.Model.Custom.uspHisOuPatientQry patient)
        {
            //发送当前挂挂号病人的实体类
            SelfEventAggregator.Publish<KeyValuePair<bool, uspHisOuPatientQry>>(new KeyValuePair<bool, uspHisOuPatientQry>(true, patient), Type.GetType("AlneDor.ViewModel.FrontDesk.FrmSimplifiedChargeViewModel, AlneDor.ViewModel.FrontDesk"));
        }

        #endregion
    }
}
