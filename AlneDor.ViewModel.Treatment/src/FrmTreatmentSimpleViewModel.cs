/*
 * Runs a simplified, all-in-one clinic screen. A patient is registered, either by creating a new
 * record or by picking an existing one, and each registration saves a patient-and-visit pair. The
 * doctor then adds treatment, check and herbal items to observable prescription lists, and the
 * patient's invoice lines are sent to a modal cashier window. Commands set up in InitCommand route
 * UI events to the handlers. Search selections go through SearchItemExecute, which dispatches
 * first by parameter type and then by fee category. Rows are added or merged in the visible
 * collection and mirrored into _treatmentPlanInfo.RecipeDtlList by AddOuRecipeDtl, and
 * CheckAndCorrectUsageItem recalculates rows tied to a usage. Shared state includes
 * CurrentPatient, the PatientInfo form, the herb recipe indices, ChangeIndex, _isRun and
 * _cashierOpen.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlneDor.Model;
using System;
using System.Windows;
using AlneDor.Model.EnumDefine;
using System.Linq;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using AlneDor.Model.Custom;
using AlneDor.Framework.Services;
using AlneDor.Client.Base;
using System.Text;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Utilities;
using AlneDor.Model.Parameter;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 诊间一体化（精简）ViewModel
    /// </summary>
    public class FrmTreatmentSimpleViewModel : FrmTreatmentViewMode
    {
        /// <summary>
        /// Backing field for ChargeBPItemName. ClearData resets it to an empty string.
        /// </summary>
        private string _chargeBPItemName;
        /// <summary>
        /// Suffix that lets VerifyAgeExecuteExecute leave an 18-character entry untouched instead
        /// of stripping it to digits. Only the uppercase letter counts; a lowercase one is removed
        /// like any other non-digit.
        /// </summary>
        private const string STRING_IDCHARNO_SUFFIX_X = "X";
        /// <summary>
        /// Set to true by SetPersonHistoryOrLimitNameItem once a restriction rule has dealt with
        /// the current item, whether it was added after a prompt, declined or blocked.
        /// AddItemByBsItem adds the item as a fallback only while this is still false.
        /// SearchItemExecute resets it before every add, so one item's rules never carry over to
        /// the next.
        /// </summary>
        private bool _isRun = false;
        /// <summary>
        /// Set to true by SearchItemExecute for every non-null parameter it handles.
        /// </summary>
        private bool WestHerbIsChange = false;
        /// <summary>
        /// True only while the cashier dialog opened by OpenCashierClickExecute is showing. The
        /// charge-complete subscription in InitSubscribe reads it, so a charge made in some other
        /// cashier session does not clear this form.
        /// </summary>
        private bool _cashierOpen;
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmTreatmentSimpleViewModel()
        {
            //接诊方式加载病历0
            this.ConTabIndexEnum = TreatmentEnum.FrmTreatmentSimpleWesternPatIndex;
            // LoadData starts a background task and returns at once, so
            // OuInvoiceInvItemGoupSumList can still be unset when the constructor finishes.
            LoadData();
            // The simple form registers patients through its own fields and hides the separate
            // patient selector.
            this.IsShowSelectPatient = false;

        }
        /// <summary>
        /// 初始化静态数据
        /// </summary>
        protected override void LoadData()
        {
            // The fee-category list is built off the UI thread. LoadBsInvMzItem assigns it to the
            // property in one step at the end.
            Task.Factory.StartNew(() =>
            {
                //加载大类
                LoadBsInvMzItem();
            });
        }
        /// <summary>
        /// 订阅消息
        /// </summary>
        protected override void InitSubscribe()
        {
            //获取是否收费完成
            EventAggregatorInstance.Subscribe<bool>(this, "一键诊疗-收费完成", (returnState) =>
            {
                // Only a successful charge from the cashier window this form opened clears it. A
                // false result, or another screen's charge, leaves the patient and prescriptions in place.
                if (returnState && _cashierOpen)
                {
                    // Resets the patient, the form and every detail list, so the next patient
                    // starts from an empty screen.
                    ClearData();
                }
            });


            //病历模板
            EventAggregatorInstance.Subscribe<int>(this, "刷新病历模板", (number) =>
            {
                // Rebuilds the medical-record template tree when another screen publishes this
                // refresh message. The int payload is not used.
                PropertyNodeItemsList = LoadTreeView(false);
            });
            //处方模板
            EventAggregatorInstance.Subscribe<int>(this, "刷新处方模板维护", (number) =>
            {
                // Rebuilds the prescription template tree the same way. Again the number in the
                // message is ignored.
                RecipePropertyNodeItemsList = LoadRecipeTreeView(false);
            });
        }
        /// <summary>
        /// 命令初始化
        /// </summary>
        protected override void InitCommand()
        {
            // The base commands are created first. The assignments below then add the commands
            // that only this simplified form binds to.
            base.InitCommand();
            OpenCashierClickCommand = new ViewModelCommand(OpenCashierClickExecute);
            SearchPatientCommand = new ViewModelCommand(SearchPatientExecute);
            CreateNewPatClickCommand = new ViewModelCommand(CreateNewPatClickExecute);
            ResetPatClickCommand = new ViewModelCommand(ResetPatientClickExecute);
            IdCardNoLostFocusCommand = new ViewModelCommand(IdCardNoLostFocusExecute);
            VerifyAgeCommand = new ViewModelCommand(VerifyAgeExecuteExecute);
            ViewDetiilsClickCommand = new ViewModelCommand(ViewDetiilsClickExecute);

            // The search command passes its parameter through unchanged, because SearchItemExecute
            // works out what to do from the parameter's runtime type.
            SearchAllBsItemControlSearchItemCommand = new ViewModelCommand(
                parameter =>
                {
                    SearchItemExecute(parameter);
                }
            );
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        protected override void ClearData()
        {
            // The base reset runs first. The fields below are then replaced with new instances
            // rather than cleared, so any code still holding the old collections keeps their rows.
            base.ClearData();
            // A new plan replaces the old one. If its RecipeDtlList is null, AddOuRecipeDtl only
            // updates the visible lists until that list exists.
            _treatmentPlanInfo = new PMTreatmentPlan();
            CurrentPatient = null;
            CheckDtl = new ObservableCollection<OuRecipeDtl>();
            TreatmentDtl = new ObservableCollection<OuRecipeDtl>();
            PatientGroupList = new ObservableCollection<OuPatientGroup>();
            ChargeItemName = string.Empty;
            ChargeBPItemName = string.Empty;
            // PatientInfo is assigned null first and then a new instance, so its setter runs
            // twice, the first time with null.
            PatientInfo = null;
            PatientInfo = new uspHisOuPatientQry();
            // Disables the tabs for the emptied form.
            IsTabEnabled = false;
            // New, empty granule and Chinese-herb recipe lists. AddItemByBsItem and AddNoWestHerb
            // create a recipe again when the first item of that kind is added.
            WesternHerbList = new ObservableCollection<WestHerb>();
            ChineseHerbList = new ObservableCollection<ChineseHerb>();
        }

        /// <summary>
        /// 判断用户是男性还是女性
        /// </summary>
        /// <param name="num"></param>
        private void GetPatientSex(int num)
        {
            // Takes the sex digit from an ID number: an even digit means female and an odd digit
            // means male. For example, 4 sets PatientSexF and 7 sets PatientSexM. Only one flag is
            // set here; the other keeps whatever value it already had.
            if (num % 2 == 0)
            {
                PatientSexF = true;
            }
            else
            {
                PatientSexM = true;
            }
        }

        #region 保存患者信息

        /// <summary>
        /// 根据病人 生成OuHosInfo实例
        /// </summary>
        /// <param name="bsPatient"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        private OuHosInfo GetOuHosInfoByPatient(BsPatient bsPatient, DateTime startTime, DateTime endTime)
        {
            // Both times are formatted as 24-hour "HH:mm", so 14:05 stays "14:05" rather than
            // "2:05".
            var starttime = startTime.ToString("HH:mm");
            var endtime = endTime.ToString("HH:mm");
            // The visit is booked for the logged-in user's department and doctor. A patient with
            // no sex value is stored as EnumSex.O, and Utils.GetTimeSpanID derives the time-slot
            // ID from the start time.
            var ouHosInfo = new OuHosInfo
            {
                IsTj = false,
                Name = bsPatient.Name,
                Sex = string.IsNullOrWhiteSpace(bsPatient.Sex) ? EnumSex.O.ToString() : bsPatient.Sex,
                AgeString = bsPatient.AgeString,
                Age = bsPatient.Age,
                BookingTel = bsPatient.MobileOrPhone,
                OperId = UserProfiles.UserID,
                RegDept = UserProfiles.LocationID,
                TimeBegin = starttime,
                TimeEnd = endtime,
                DoctorId = UserProfiles.DoctorID,
                TimeSpanId = Utils.GetTimeSpanID(startTime),
                PatTypeId = bsPatient.PatTypeId
            };

            // A pre-registration keeps the start as PRERegTime and sets RegTime to
            // DateTime.MinValue as an empty value. Any other visit uses the start as its
            // registration time.
            if (ouHosInfo.IsPreReg)
            {
                ouHosInfo.PRERegTime = startTime;
                ouHosInfo.RegTime = DateTime.MinValue;
            }
            else
            {
                ouHosInfo.RegTime = startTime;
            }

            return ouHosInfo;
        }
        /// <summary>
        /// 保存病人和就诊信息
        /// </summary>
        /// <param name="bsPatient"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        private int SavePatientAndHosInfo(BsPatient bsPatient, DateTime startTime, DateTime endTime)
        {
            // Builds the visit record from the same start and end times the caller gives for the
            // registration window.
            var ouHosInfo = GetOuHosInfoByPatient(bsPatient, startTime, endTime);
            // Copies the adviser and the modifying operator onto the patient, so both records are
            // saved with the same operator data.
            bsPatient.AdviserID = ouHosInfo.AdviserID;
            bsPatient.ModiOperId = UserProfiles.UserID;

            // Saves the patient and the visit in one server call, tagged with this workstation's
            // host name and client GUID.
            var saveResult = Config.Business.OuPatientBusiness.SavePatAndHos(bsPatient, ouHosInfo, UserProfiles.HostName,
               UserProfiles.ClientComputerGuid);
            // On a nonzero error code the message is shown on the UI thread, the form is cleared,
            // the busy indicator is hidden and 0 is returned. Callers pass that 0 straight on to
            // RefreshPat.
            if (saveResult.ErrorCode != 0)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    FrmMessageRemind.Show(saveResult.ErrorMsg);
                });
                ClearData();
                IsShowBusyIndicator = false;
                return 0;
            }

            string[] saveResultVal = null;
            // The result can arrive either as a string array or as its JSON text. Both forms end
            // up as a string array.
            if (saveResult.Returns is string[])
            {
                saveResultVal = saveResult.Returns as string[];
            }
            else
            {
                saveResultVal = new DrameTix.Tool.SerializerReverse()
                    .Json<string[]>(saveResult.Returns.ToString());
            }
            // A null or empty array is handled like a server error: a generic message, a cleared
            // form and a return value of 0.
            if (saveResultVal == null || !saveResultVal.Any())
            {
                //如果失败了,弹出错误提示
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    FrmMessageRemind.Show("服务器发生错误！");
                });
                ClearData();
                IsShowBusyIndicator = false;
                return 0;
            }
            // The array needs at least three elements. Element 0 is the new patient ID and element
            // 1 the card number; both are written back into bsPatient before the local patient
            // cache is refreshed with it.
            bsPatient.ID = int.Parse(saveResultVal[0]);
            bsPatient.CardNo = saveResultVal[1];
            //刷新缓存值
            UtilsLocCache.RenewCacheEntity<BsPatientCache>(Utils.BsPatientConvertToCache(bsPatient));
            // Element 2 is the visit ID. Callers hand it to RefreshPat.
            return int.Parse(saveResultVal[2]);
        }
        /// <summary>
        /// 检测患者信息
        /// </summary>
        /// <returns></returns>
        private bool CheckNewarchives()
        {
            // New patients can only be created from an empty form. Once a stored patient with a
            // nonzero ID is selected, this path refuses to run and asks the user to press the
            // next-patient button first.
            if (CurrentPatient != null && CurrentPatient.ID != 0)
            {
                FrmMessageRemind.Show("选择患者后不能修改该患者信息，如需新增患者请点击【下一位】后输入信息！");
                return false;
            }
            // The name is the only required field. Mobile and ID card are optional, and both are
            // checked against all active patient records loaded just below.
            if (string.IsNullOrWhiteSpace(PatientInfo.PatientName))
            {
                FrmMessageRemind.Show("请正确输入所需要的患者信息！");
                return false;
            }
            //查询所有存在的实名制信息
            List<BsPatient> activePatientList = DBClientService.GetList<BsPatient>("IsActive");

            // The mobile check runs first. Because && short-circuits, the ID card check and its
            // messages only run when the mobile number passes.
            return CheckMobile(PatientInfo.Mobile, activePatientList) && CheckIdCardNo(PatientInfo.IdCardNo, activePatientList);
        }
        /// <summary>
        /// 检测手机号码
        /// </summary>
        /// <param name="mobile"></param>
        /// <returns></returns>
        private bool CheckMobile(string mobile, List<BsPatient> activePatientList)
        {
            // Reads PatientInfo.Mobile directly. CheckNewarchives passes that same value as the
            // parameter.
            if (string.IsNullOrWhiteSpace(PatientInfo.Mobile))
            {
                //手机号为可选填项,如果未输入则不与判断
                return true;
            }
            //不为空判断手机号码长度
            if (PatientInfo.Mobile.Count() > 15)
            {
                // Count() counts characters, so a 16-character entry fails here and a 15-character
                // one passes.
                FrmMessageRemind.Show("手机号码不能超过15位！");
                return false;
            }
            // Another active patient with the same mobile number blocks the save. The ID
            // comparison leaves out the record with the form's own ID; a new form carries ID 0.
            if (activePatientList.Any(t => t.Mobile == PatientInfo.Mobile && t.ID != PatientInfo.ID))
            {
                FrmMessageRemind.Show("已存在相同的手机号！");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 检查身份证号码
        /// </summary>
        /// <param name="idCardNo"></param>
        /// <returns></returns>
        private bool CheckIdCardNo(string idCardNo, List<BsPatient> activePatientList)
        {
            // A blank ID number skips every check below, including the duplicate check.
            if (string.IsNullOrWhiteSpace(idCardNo))
            {
                //身份证为可选填项,如果未输入则不与判断
                return true;
            }
            // The format is validated before anything is read from fixed positions in the string.
            if (!ValidationHelper.IsIDCard(PatientInfo.IdCardNo))
            {
                FrmMessageRemind.Show("请核对身份证是否有误！");
                return false;
            }
            //特殊逻辑:身份证位数为18位需与年龄、性别匹配
            if (PatientInfo.IdCardNo.Length == 18)
            {
                // An 18-digit ID holds the birth date, and the age must be its completed years.
                if (PatientInfo.Age != new CalBirthday(PatientInfo.IdCardNo.GetBirthdayByIdCard(), DBClientService.GetServerTime()).Age)
                {
                    FrmMessageRemind.Show("身份证信息与年龄不符合！");
                    return false;
                }

                //获取性别为单数--男，双数--女。
                string genderNumber = PatientInfo.IdCardNo.Substring(16, 1);
                //用户选择了男、但是证件显示为女的则提示
                if ((int.Parse(genderNumber) % 2 == 0 && PatientSexM) ||
                    int.Parse(genderNumber) % 2 != 0 && PatientSexF)
                {
                    // Example: a 17th character of 4 is even, so the ID means female, and choosing
                    // male reaches this message. If neither sex flag is set, no mismatch is
                    // reported.
                    FrmMessageRemind.Show("身份证信息与性别不符合！");
                    return false;
                }

            }
            // The duplicate check runs for 15- and 18-digit numbers alike and leaves out the
            // form's own ID, just as the mobile check does.
            if (activePatientList.Any(t => t.IdCardNo == PatientInfo.IdCardNo && t.ID != PatientInfo.ID))
            {
                FrmMessageRemind.Show("身份证信息已存在！");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 组装病人信息
        /// </summary>
        /// <returns></returns>
        private BsPatient SetCurrentPatientInfo()
        {
            // Always builds a new object from the form. The ID, OperTime and OperID checks below
            // fill in defaults when the new object leaves them unset.
            var patient = new BsPatient();
            var serverTime = DBClientService.GetServerTime();
            patient.Name = PatientInfo.PatientName;
            patient.Mobile = PatientInfo.Mobile;
            // Phone is filled from the mobile field too, so both hold the same number.
            patient.Phone = PatientInfo.Mobile;
            patient.IsBaby = PatientInfo.IsBaby;
            // Female is checked first, so female wins if both flags happen to be true. With
            // neither flag set the patient is stored as EnumSex.O.
            if (PatientSexF)
            {
                patient.Sex = EnumSex.F.ToString();//女
            }
            else if (PatientSexM)
            {
                patient.Sex = EnumSex.M.ToString();//男
            }
            else
            {
                patient.Sex = EnumSex.O.ToString();//其他
            }
            patient.PatTypeId = 116;//初诊
            // The ID number is trimmed before saving, so spaces typed around it are not stored.
            patient.IdCardNo = PatientInfo.IdCardNo.Trim();
            if (patient.ID == 0)
            {
                patient.LocationId = UserProfiles.LocationID;
            }
            patient.Age = PatientInfo.Age;
            patient.AgeMonth = PatientInfo.AgeMonth;
            patient.AgeDay = PatientInfo.AgeDay;
            // Age is stored as separate year, month and day numbers; the age text is left empty.
            patient.AgeString = string.Empty;
            if (patient.OperTime == DateTime.MinValue)
            {
                // Creation and modification dates come from the server clock's date part, not the
                // workstation clock.
                patient.OperTime = serverTime.Date;
            }
            if (patient.OperID == 0)
            {
                patient.OperID = UserProfiles.UserID;
            }
            patient.ModiOperId = UserProfiles.UserID;
            patient.ModiTime = serverTime.Date;
            // The birth date is worked out backwards from the entered years, months and days
            // against the server date, not read from the ID card.
            patient.BirthDate = CalBirthday.CalculateBirthday(PatientInfo.Age.ToString(), PatientInfo.AgeMonth.ToString(), PatientInfo.AgeDay.ToString(), serverTime.Date);
            return patient;
        }
        /// <summary>
        /// 赋值单项金额
        /// </summary>
        /// <param name="invoiceDtlList"></param>
        /// <returns></returns>
        private List<OuInvoiceDtl> SetOuInvoiceDtlAmountPay(List<OuInvoiceDtl> invoiceDtlList)
        {
            foreach (var OuInvoiceDtl in invoiceDtlList)
            {
                // Both amounts are set to Totality × Price × HowMany. For example, 2 × 15.5 × 3 =
                // 93.
                OuInvoiceDtl.Amount = OuInvoiceDtl.AmountPay = OuInvoiceDtl.Totality * OuInvoiceDtl.Price * OuInvoiceDtl.HowMany;
            }
            return invoiceDtlList;
        }
        /// <summary>
        /// 加载大类
        /// </summary>
        public void LoadBsInvMzItem()
        {
            //计价大类
            var invoiceInvItemGoupSumList = new List<Model.Custom.uspOuInvoiceInvItemGoupSumQry>();
            // Only active categories are taken from the local cache, sorted by their OrderBy
            // field.
            var bsInvMzItemList = UtilsLocCache.GetCache<BsInvMzItem>(t => t.IsActive, true).OrderBy(t => t.OrderBy).ToList();
            //计价大类组合
            foreach (var invMzItem in bsInvMzItemList)
            {
                // Each category becomes a summary row with only its ID and name filled in.
                var invMzItemtemp = new Model.Custom.uspOuInvoiceInvItemGoupSumQry();
                invMzItemtemp.InvItemId = invMzItem.ID;
                invMzItemtemp.Name = invMzItem.Name;
                invoiceInvItemGoupSumList.Add(invMzItemtemp);
            }
            // Assigned once after the loop, so bindings never see a half-built list.
            OuInvoiceInvItemGoupSumList = invoiceInvItemGoupSumList;
        }
        /// <summary>
        /// 根据身份证信息设置病人应当出生日期
        /// 同时计算出年龄
        /// </summary>
        /// <param name="idCardNo"></param>
        private void GetPatientBirthDate(string idCardNo)
        {
            // A 15-digit number holds a six-digit date YYMMDD starting at index 6, and the century
            // is always taken as 1900s. For example, "850312" becomes 1985-03-12. The sex digit is
            // the last character, at index 14.
            var birthdayStr = string.Empty;
            if (idCardNo.Length == 15)
            {
                string birthDay = idCardNo.Substring(6, 6);
                birthdayStr = birthDay.Substring(0, 2);
                string month = birthDay.Substring(2, 2);
                string day = birthDay.Substring(4, 2);
                var partnoStr = idCardNo.Substring(14, 1);
                GetPatientSex(int.Parse(partnoStr));
                PatientInfo.BirthDate = Convert.ToDateTime(string.Format("19{0}-{1}-{2}", birthdayStr, month, day));

            }
            else
            {
                // Any other length is read as an 18-digit number: the date YYYYMMDD starts at
                // index 6 and the sex digit is at index 16. For example, "19900725" becomes
                // 1990-07-25.
                string birthDay = idCardNo.Substring(6, 8);
                birthdayStr = birthDay.Substring(0, 4);
                string month = birthDay.Substring(4, 2);
                string day = birthDay.Substring(6, 2);
                var partnoStr = idCardNo.Substring(16, 1);
                GetPatientSex(int.Parse(partnoStr));
                // Convert.ToDateTime parses the "yyyy-MM-dd" text with the current culture's
                // rules.
                PatientInfo.BirthDate = Convert.ToDateTime(string.Format("{0}-{1}-{2}", birthdayStr, month, day));
            }
        }
        /// <summary>
        /// 根据病人id获取病人信息
        /// </summary>
        /// <param name="patientID"></param>
        /// <returns></returns>
        private BsPatient GetPatientInfo(int patientID)
        {
            // Loads the patient by ID. An inactive or hidden patient triggers a message on the UI
            // thread, but the patient is returned either way.
            var patient = DBClientService.GetModelByID<BsPatient>(patientID);
            if (!patient.IsActive || patient.IsHide)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    FrmMessageRemind.Show("该病人已被删除，无法调阅");
                });
                IsShowBusyIndicator = false;
            }
            return patient;
        }
        #endregion

        #region 搜索项目

        /// <summary>
        /// 搜索项目
        /// </summary>
        /// <param name="parameter"></param>
        private void SearchItemExecute(object parameter)
        {
            // A null parameter is ignored, and the flags below are then left as they were.
            if (parameter == null)
            {
                return;
            }
            // Both flags are reset before each add so that one item's restriction handling does
            // not affect the next item.
            _isRun = false;
            WestHerbIsChange = true;

            // Dispatches by runtime type: the search control hands over its selected item, a plain
            // item is added directly, and a tree node is expanded. Any other type does nothing.
            if (parameter is SearchAllBsItemControl)
            {
                var bsItem = (parameter as SearchAllBsItemControl).SelectBsItemInfo;

                AddItemBySearchBsItemControl(bsItem);
            }
            else if (parameter is BsItem)
            {
                var bsItem = parameter as BsItem;

                AddItemByBsItem(bsItem);
            }
            else if (parameter is ItemsTreeNodeTempate)
            {
                var treeNodeInfo = parameter as ItemsTreeNodeTempate;

                AddItemByItemsTreeNodeTempate(treeNodeInfo);
            }
        }
        /// <summary>
        /// 搜索项目
        /// </summary>
        /// <param name="bsItem"></param>
        private void AddItemBySearchBsItemControl(BsItem bsItem)
        {
            // When ItemsType is 1, the selected item is looked up among the child nodes of the
            // current tree. Only the first node that contains it is used, and all of that entry's
            // children are added instead of the item itself. If no node contains it, nothing is
            // added.
            if (ItemsType == 1)
            {
                foreach (var itemsTreeNodeTempate in CurItemsTreeNodeList)
                {
                    //如果治疗不存在人工灸，灭菌消毒物品，医疗废物处理，则说明没有子节点
                    var itemsTreeNodeTempateInfo = itemsTreeNodeTempate.ItemsTreeNodeDtl.Find(t => t.BsItemInfo.ID == bsItem.ID);
                    if (itemsTreeNodeTempateInfo == null)
                    {
                        continue;
                    }

                    foreach (var itemTreeNode in itemsTreeNodeTempateInfo.ItemsTreeNodeDtl)
                    {
                        AddBsItemByItemsGenre(itemTreeNode.BsItemInfo);
                    }
                    // Stops after the first matching node, so an item listed under several nodes
                    // is expanded only once.
                    break;
                }

                return;
            }
            AddBsItemByItemsGenre(bsItem);
        }
        /// <summary>
        /// 搜索项目
        /// </summary>
        /// <param name="bsItem"></param>
        private void AddItemByBsItem(BsItem bsItem)
        {
            //中药（颗粒） 
            if (bsItem.FeeMzId == 5521)
            {
                // Loads the prescription restriction rules stored for this granule item.
                List<BsRecipeLimit> bsLimitList = DBClientService.GetList<BsRecipeLimit>("ItemId=@0", bsItem.ID);

                // Creates a granule recipe first if none is selected or none exists, so
                // AddBsItemByFeeMzId has a recipe to add the row to.
                if (WesternHerbIndex < 0 || WesternHerbList.Count <= 0)
                {
                    //防止添加药品时新增处方
                    AddWestHerbExecute();
                }

                if (bsLimitList.Count > 0)
                {
                    // Walks the rules in order. A matching rule hands over to
                    // SetPersonHistoryOrLimitNameItem. Example: with three rules and no match, the
                    // item is added once when i reaches 2 and _isRun is still false. If rule 0
                    // matches and the doctor confirms, the item is added and _isRun blocks the
                    // fallback.
                    for (int i = 0; i < bsLimitList.Count; i++)
                    {
                        // The history test needs CurrentPatient.PersonHistory to contain the rule
                        // text. The allergy test needs CurrentPatient.Sensitive to be non-blank
                        // and then looks for the rule text in CurrentAdEmr.AllErgy.
                        if (!string.IsNullOrEmpty(CurrentPatient.PersonHistory) && bsLimitList[i].LimitName == "既往史" && CurrentPatient.PersonHistory.Contains(bsLimitList[i].LimitContent) ||
                            (bsLimitList[i].LimitName == "过敏史" && !string.IsNullOrWhiteSpace(CurrentPatient.Sensitive) && CurrentAdEmr.AllErgy.Contains(bsLimitList[i].LimitContent)))
                        {
                            SetPersonHistoryOrLimitNameItem(bsLimitList, bsItem, i);
                        }
                        else
                        {
                            //进入后开始匹配第一个无是，排除其他条件
                            if (i == bsLimitList.Count - 1 && !_isRun)
                            {
                                AddBsItemByFeeMzId(bsItem);
                            }
                        }
                    }
                    // Returns after the loop whatever happened, so the direct add below runs only
                    // for items that have no rules.
                    return;
                }
                // With no restriction rules the item goes straight into the current granule
                // recipe.
                AddBsItemByFeeMzId(bsItem);
                return;
            }
            // Every category other than granules goes through AddNoWestHerb.
            AddNoWestHerb(bsItem);
        }
        /// <summary>
        /// 搜索非中药项目
        /// </summary>
        /// <param name="bsItem"></param>
        private void AddNoWestHerb(BsItem bsItem)
        {
            //中药饮片
            if (bsItem.FeeMzId == 5400)
            {
                // Creates a Chinese-herb recipe first if none is selected or the list is empty,
                // mirroring the granule case.
                if (HerbIndex < 0 || ChineseHerbList.Count <= 0)
                {
                    AddChineseHerbRecipe();
                }
            }

            AddBsItemByItemsGenre(bsItem);

            // Looks for a lab item with the same code. When one exists, the consumables recorded
            // for its source and tube type are added as extra rows.
            var BsTjItemInfo = DBClientService.GetList<BsTjItem>("Code = @0  ", bsItem.Code).FirstOrDefault();
            if (BsTjItemInfo == null)
            {
                return;
            }
            List<AlneDor.Model.BsLabSourceItem> bsLabSourceItemList = DBClientService.GetList<BsLabSourceItem>("SourceId = @0 and TubeTypeId =@1", BsTjItemInfo.SourceId, BsTjItemInfo.TubeTypeId).ToList();
            foreach (BsLabSourceItem item in bsLabSourceItemList)
            {

                BsItem bs = DBClientService.GetModelByID<BsItem>(item.ItemId);
                // Each consumable is loaded by ID and added to FujiaTreatmentDtl as type 6 with
                // the quantity stored for it.
                AddFjBsItem(bs, item.Totality);
            }
        }
        /// <summary>
        /// 添加附加选中的检验耗材项目到附加列表
        /// </summary>
        /// <param name="bsItem"></param>
        private void AddFjBsItem(BsItem bsItem, double Totality)
        {
            AddFjBsItemIntoOuRecipeDtlList(FujiaTreatmentDtl, bsItem, 6, Totality);
        }
        /// <summary>
        /// 附加的组合检验项目
        /// </summary>
        /// <param name="bsItem"></param>
        /// <returns></returns>

        private bool AddFjBsItemIntoOuRecipeDtlList(ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection,
            BsItem bsItem, int lsRepType, double Totality = 0)
        {
            // Merging: the first row with the same item ID that can be modified and has the same
            // unit price takes the extra quantity. Example: an existing 2 plus 1 at price 3.5
            // gives 3, with every amount set to 10.5. Otherwise a new row is appended.
            if (OuRecipeDtlObservableCollection?.Count > 0)
            {
                for (int i = 0; i < OuRecipeDtlObservableCollection.Count; i++)
                {
                    if (bsItem == null)
                    {
                        continue;
                    }
                    if (OuRecipeDtlObservableCollection[i].ItemID == bsItem.ID)
                    {
                        if (OuRecipeDtlObservableCollection[i].CanModify && OuRecipeDtlObservableCollection[i].PriceDiag == bsItem.PriceDiag)
                        {
                            var OuRecipeDtl = OuRecipeDtlObservableCollection[i];
                            // The row is removed and put back at the same index so the collection
                            // raises remove and add notifications for it.
                            OuRecipeDtlObservableCollection.Remove(OuRecipeDtlObservableCollection[i]);
                            OuRecipeDtl.Totality = OuRecipeDtl.Totality +Totality;
                            OuRecipeDtl.AmountPay = OuRecipeDtl.Totality * bsItem.PriceDiag;
                            OuRecipeDtl.AmountDiscount = OuRecipeDtl.Totality * bsItem.PriceDiag;
                            OuRecipeDtl.Amount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag;
                            OuRecipeDtl.LsRepType = lsRepType;
                            OuRecipeDtlObservableCollection.Insert(i, OuRecipeDtl);
                            // The merged row also replaces its entry in the plan list and the
                            // method stops, so no second row is added.
                            AddOuRecipeDtl(OuRecipeDtl, lsRepType);
                            return true;
                        }
                    }
                }
            }
            // A new row is built with the given quantity, or the item's default quantity if
            // Totality is 0, and with group 0.
            var bsRecipeDtl = SetOuRecipeDtl(
                bsItem,
                0,
                lsRepType,
                OuRecipeDtlObservableCollection
                    .Where(t => t.ItemID == bsItem.ID)
                    .Sum(t => t.Totality), "", Totality);

            // Every new row is stamped with the logged-in doctor and the local time it was
            // entered.
            bsRecipeDtl.DoctorID = UserProfiles.UserID;
            bsRecipeDtl.DoctorName = UserProfiles.UserName;
            bsRecipeDtl.InputTime = DateTime.Now;
            OuRecipeDtlObservableCollection.Add(bsRecipeDtl);
            AddOuRecipeDtl(bsRecipeDtl, lsRepType);
            return true;
        }
        /// <summary>
        /// 赋值处方明细
        /// </summary>
        /// <param name="bsItem"></param>
        /// <param name="groupNum"></param>
        /// <param name="lsRepType"></param>
        /// <param name="oldCount"></param>
        /// <param name="recipeNum"></param>
        /// <param name="isUsageItem"></param>
        /// <returns></returns>
        private OuRecipeDtl SetOuRecipeDtl(BsItem bsItem, int groupNum = 0, int lsRepType = 0, double oldCount = 0, string recipeNum = "",double Totality=0, bool isUsageItem = false)
        {
            // The VIP remaining count on a new row always starts at 0.
            int vipLeftCount = 0;
            var ouRecipeDtl = new OuRecipeDtl();
            ouRecipeDtl.ItemName = bsItem.Name;
            ouRecipeDtl.ItemID = bsItem.ID;
            ouRecipeDtl.PriceDiag = bsItem.PriceDiag;
            ouRecipeDtl.UnitDiag = bsItem.UnitDiag;

            ouRecipeDtl.UnitDiagId = bsItem.UnitDiagId;
            ouRecipeDtl.UnitTakeId = bsItem.UnitTakeId;
            ouRecipeDtl.UnitTakeName = bsItem.UnitTakeName;
            ouRecipeDtl.IsBP = bsItem.IsBP;
            // A positive Totality from the caller overrides the item's default quantity; zero or
            // less falls back to bsItem.Totality.
            if (Totality > 0)
            {
                ouRecipeDtl.Totality = Totality;
            }
            else
            {
                ouRecipeDtl.Totality = bsItem.Totality;
            }
            // A dosage of 0 on the item becomes 1 on the row.
            ouRecipeDtl.Dosage = bsItem.Dosage == 0 ? 1 : bsItem.Dosage;
            ouRecipeDtl.Days = bsItem.Days;
            ouRecipeDtl.UsageId = bsItem.UsageId;
            ouRecipeDtl.FrequencyId = bsItem.FrequencyId;
            ouRecipeDtl.Spec = bsItem.Spec;
            ouRecipeDtl.GroupNum = groupNum;
            ouRecipeDtl.OldPriceDiag = bsItem.PriceDiag;
            ouRecipeDtl.VipPriceDiag = bsItem.VIPPrice;
            // Every new row starts with a DiscDiag value of 100.
            ouRecipeDtl.DiscDiag = 100;
            ouRecipeDtl.SamlingType = bsItem.SamlingType;
            ouRecipeDtl.DrugTaboos = bsItem.DrugTaboos;
            ouRecipeDtl.DrugInstruction = bsItem.DrugInstruction;
            ouRecipeDtl.DrugEfficacy = bsItem.DrugEfficacy;
            // Amount = Totality × PriceDiag. For example, 2 × 12 = 24. The original price and the
            // VIP price are kept alongside.
            ouRecipeDtl.Amount = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag;
            ouRecipeDtl.IsModify = true;
            ouRecipeDtl.Memo = bsItem.Memo;
            ouRecipeDtl.TjLocationName = bsItem.TjLocationName;
            ouRecipeDtl.TjLocationID = bsItem.TjLocationID;
            ouRecipeDtl.LsRepType = lsRepType;
            ouRecipeDtl.FeeMzId = bsItem.FeeMzId;
            // The item code is copied only for type 3 rows.
            if (lsRepType == 3)
            {
                ouRecipeDtl.Code = bsItem.Code;
            }
            ouRecipeDtl.VipLeftCount = vipLeftCount;
            ouRecipeDtl.RecipeNum = recipeNum;
            ouRecipeDtl.DrugFormId = bsItem.DrugFormId;
            ouRecipeDtl.IsUsageItem = isUsageItem;
            ouRecipeDtl.CookType = bsItem.CookType;
            return ouRecipeDtl;
        }
        /// <summary>
        /// 添加处方明细到处方集合
        /// </summary>
        /// <param name="OuRecipeDtl"></param>
        /// <param name="lsRepType"></param>
        private void AddOuRecipeDtl(OuRecipeDtl OuRecipeDtl, int lsRepType)
        {
            // Without a plan list only the visible collections hold the row.
            if (_treatmentPlanInfo.RecipeDtlList == null || _treatmentPlanInfo.RecipeDtlList.Count<0)
            {
                return;
            }
            // Keeps one plan entry per row. Herbal rows of type 4 and 5 match on item, recipe
            // number and usage flag, because the same item can sit in several recipes or appear as
            // a usage row. Other types match on item ID alone. The replacement is appended at the
            // end, and returning straight after the change stops the foreach from going on over a
            // modified list.
            foreach (var treat in _treatmentPlanInfo.RecipeDtlList)
            {
                if (treat.LsRepType == 4 || treat.LsRepType == 5)
                {
                    if (treat.ItemID == OuRecipeDtl.ItemID && treat.RecipeNum == OuRecipeDtl.RecipeNum && treat.IsUsageItem == OuRecipeDtl.IsUsageItem)
                    {
                        _treatmentPlanInfo.RecipeDtlList.Remove(treat);
                        _treatmentPlanInfo.RecipeDtlList.Add(OuRecipeDtl);
                        return;
                    }
                }
                else
                {
                    if (treat.ItemID == OuRecipeDtl.ItemID)
                    {
                        _treatmentPlanInfo.RecipeDtlList.Remove(treat);
                        _treatmentPlanInfo.RecipeDtlList.Add(OuRecipeDtl);
                        return;
                    }
                }
            }
            _treatmentPlanInfo.RecipeDtlList.Add(OuRecipeDtl);
        }
        /// <summary>
        /// 从模板中添加项目
        /// </summary>
        /// <param name="treeNodeInfo"></param>
        private void AddItemByItemsTreeNodeTempate(ItemsTreeNodeTempate treeNodeInfo)
        {
            // A level-2 node adds all of its children through AddBsItemByItemsGenre. A level-3
            // node adds its own item by fee category. Nodes at other levels add nothing.
            if (treeNodeInfo.NodeLv == 2)
            {
                foreach (var itemTreeNode in treeNodeInfo.ItemsTreeNodeDtl)
                {
                    AddBsItemByItemsGenre(itemTreeNode.BsItemInfo);
                }
                return;
            }

            if (treeNodeInfo.NodeLv == 3)
            {
                AddBsItemByFeeMzId(treeNodeInfo.BsItemInfo);
            }
        }
        /// <summary>
        /// 检查病历既往史和过敏史包含中药提示
        /// </summary>
        /// <param name="bsRecipeLimitList"></param>
        /// <param name="bsItem"></param>
        /// <param name="i"></param>
        private void SetPersonHistoryOrLimitNameItem(List<BsRecipeLimit> bsRecipeLimitList,
            BsItem bsItem, int i)
        {
            // LimitType 1 asks the doctor and adds the item on confirmation. LimitType 2 always
            // blocks the item. In both cases the flag is set so the caller does not add it again.
            // If the prompt is declined, the flag is set too, so the final fallback does not add
            // the item.
            if (bsRecipeLimitList[i].LimitType == 1)
            {
                if (FrmMessageBox.ShowDialog(
                    string.Format("该病人既往史中包含【{0}】,是否继续开该项药物?",
                        bsRecipeLimitList[i].LimitContent), "系统提示") == true)
                {
                    AddBsItemByFeeMzId(bsItem);
                }
                _isRun = true;
                return;
            }
            if (bsRecipeLimitList[i].LimitType == 2)
            {
                FrmMessageRemind.Show(string.Format("该病人，病史中包含【{0}】,禁止开该项药物",
                    bsRecipeLimitList[i].LimitContent));
                _isRun = true;
                return;
            }
        }
        /// <summary>
        /// 根据费用大类添加
        /// </summary>
        /// <param name="bsItem"></param>
        private void AddBsItemByFeeMzId(BsItem bsItem)
        {
            //中药颗粒
            if (bsItem.FeeMzId == 5521)
            {
                // Needs a valid granule recipe index. The group number passed on is the highest
                // group in the recipe, or 1 for an empty recipe; AddBsItemIntoOuRecipeDtlList then
                // adds one if a row already uses it. For example, groups 1 and 2 give 3.
                if (WesternHerbIndex < 0 || WesternHerbList.Count < 0)
                {
                    return;
                }
                var currWesternHerb = WesternHerbList[WesternHerbIndex];
                AddBsItemIntoOuRecipeDtlList(currWesternHerb.WestHerbDtl,
                    bsItem,
                    5,
                    currWesternHerb.HerbOuRecipe.RecipeNum,
                    currWesternHerb.WestHerbDtl.Count == 0 ? 1 : currWesternHerb.WestHerbDtl.Max(t => t.GroupNum));
                // After the add, the usage-linked rows of the current granule recipe are
                // recalculated.
                CheckAndCorrectUsageItem(WesternHerbIndex, 5);
                HuStores(bsItem.ID, ItemsGenre);
                return;
            }

            if (bsItem.FeeMzId == 5400)
            {
                //中药饮片
                if (HerbIndex < 0 || ChineseHerbList.Count < HerbIndex)
                {
                    return;
                }
                // The row goes into the selected Chinese-herb recipe, tagged with that recipe's
                // number.
                var currHerbList = ChineseHerbList[HerbIndex];
                AddBsItemIntoOuRecipeDtlList(currHerbList.ChineseHerbDtl, bsItem, 4, currHerbList.HerbOuRecipe.RecipeNum);
                HuStores(bsItem.ID, ItemsGenre);
                return;
            }

            // Check items go into CheckDtl as type 3, where AddBsItemIntoOuRecipeDtlList refuses
            // duplicates.
            if (bsItem.FeeMzId == 5540)
            {
                //检验检查
                AddBsItemIntoOuRecipeDtlList(CheckDtl, bsItem, 3);
                return;
            }
            if (bsItem.FeeMzId == 21)
            {
                //治疗
                AddBsItemIntoOuRecipeDtlList(TreatmentDtl, bsItem, 1);
                // Treatment rows go into TreatmentDtl as type 1. The last unpaid row for the item
                // then goes through GetAdditionalItem; LastOrDefault yields null when no such row
                // exists.
                GetAdditionalItem(TreatmentDtl.LastOrDefault(t => t.ItemID == bsItem.ID && !t.IsCharged));
                return;
            }
        }
        #endregion

        /// <summary>
        /// Sends a row to ModifyOuRecipeDtl against the list that matches its type. Herbal types
        /// are sent only when the selected recipe index is valid, and types other than 1, 3, 4 and
        /// 5 are ignored.
        /// </summary>
        private void GetAdditionalItem(OuRecipeDtl OuRecipeDtl)
        {
            // 不再新增已收费的项目时没有未收费的这一行
            if (OuRecipeDtl == null)
                return;
            if (OuRecipeDtl.LsRepType == 1)
            {
                ModifyOuRecipeDtl(TreatmentDtl, OuRecipeDtl, 1);
            }
            else if (OuRecipeDtl.LsRepType == 3)
            {
                ModifyOuRecipeDtl(CheckDtl, OuRecipeDtl, 3);
            }
            else if (OuRecipeDtl.LsRepType == 4)
            {
                if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                {
                    ModifyOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, OuRecipeDtl, 4);
                }
            }
            else if (OuRecipeDtl.LsRepType == 5)
            {
                if (WesternHerbIndex >= 0 && WesternHerbList.Count > WesternHerbIndex)
                {
                    ModifyOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, OuRecipeDtl, 5);
                }
            }
        }
        /// <summary>
        /// 修改处方明细
        /// </summary>
        /// <param name="OuRecipeDtlObservableCollection"></param>
        /// <param name="OuRecipeDtl"></param>
        /// <param name="lsRepType"></param>
        private void ModifyOuRecipeDtl(ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection,
            OuRecipeDtl OuRecipeDtl, int lsRepType)
        {
            for (int i = 0; i < OuRecipeDtlObservableCollection.Count; i++)
            {
                // Only the first modifiable, unpaid row with the same item ID is updated, and then
                // the loop stops (a paid line is left alone; the item added again is on another row).
                if (OuRecipeDtlObservableCollection[i].ItemID != OuRecipeDtl.ItemID ||
                    !OuRecipeDtlObservableCollection[i].CanModify || OuRecipeDtlObservableCollection[i].IsCharged)
                {
                    continue;
                }
                // Granule rows first line up their group fields, dosage and quantity through
                // AlterWestRecipe before the amount is recalculated.
                if (lsRepType == 5)
                {
                    AlterWestRecipe(OuRecipeDtlObservableCollection, OuRecipeDtl, lsRepType, i);
                }
                // The amount is recalculated from the possibly corrected quantity, and the row is
                // marked as modified.
                OuRecipeDtl.Amount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag;
                OuRecipeDtl.IsModify = true;
                // Editing a row clears its red mark and resets MemoOperID to 0.
                if (OuRecipeDtl.IsRed)
                {
                    OuRecipeDtl.IsRed = false;
                    OuRecipeDtl.MemoOperID = 0;
                }
                // Puts the updated row in place of the matched one at the same position, then
                // updates the plan list.
                OuRecipeDtlObservableCollection.Remove(OuRecipeDtlObservableCollection[i]);
                OuRecipeDtlObservableCollection.Insert(i, OuRecipeDtl);
                AddOuRecipeDtl(OuRecipeDtl, lsRepType);
                if (lsRepType == 1)
                {
                    // For treatment rows, CheckAndCorrectUsageItem only needs its first argument
                    // to be non-negative, because the treatment list is not chosen by index.
                    CheckAndCorrectUsageItem(OuRecipeDtl.UsageId, lsRepType);
                }
                else
                {
                    // Other types use ChangeIndex with the default type 5. A ChangeIndex of -1
                    // makes the call return at once.
                    CheckAndCorrectUsageItem(ChangeIndex);
                }


                Collect();
                break;
            }
        }
        /// <summary>
        /// Keeps the usage-linked rows of one granule recipe, or of the treatment list, in line
        /// with what the usages of its other rows require. Negative indexes, types other than 1 and
        /// 5, and out-of-range granule indexes all return before anything changes.
        /// </summary>
        private void CheckAndCorrectUsageItem(int index, int lsRepType = 5, bool isDelete = false)
        {
            if (index < 0)
            {
                return;
            }
            if (lsRepType != 5 && lsRepType != 1)
            {
                return;
            }
            bool isChange = false;
            var recipeNum = string.Empty;

            ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection = null;
            if (lsRepType == 5)
            {
                if (WesternHerbList.Count <= index)
                {
                    return;
                }
                recipeNum = WesternHerbList[index].HerbOuRecipe.RecipeNum;
                OuRecipeDtlObservableCollection = WesternHerbList[index].WestHerbDtl;
            }
            else if (lsRepType == 1)
            {
                OuRecipeDtlObservableCollection = TreatmentDtl;
            }

            List<OuRecipeDtl> OuRecipeDtlByIsUsageItem;
            List<KeyValuePair<int, double>> IDAndTotality;
            // Updates the quantities of existing usage rows and returns both those rows and the
            // required item/quantity pairs.
            isChange = FindOuRecipeDtlIsNoDelete(lsRepType, isDelete, isChange, OuRecipeDtlObservableCollection, out OuRecipeDtlByIsUsageItem, out IDAndTotality);
            // Any required item that has no usage row yet is added as a new usage row.
            foreach (var item in IDAndTotality)
            {
                if (OuRecipeDtlByIsUsageItem.Any(t => t.ItemID == item.Key))
                {
                    continue;
                }
                IsNoBsItemByID(lsRepType, recipeNum, OuRecipeDtlObservableCollection, item);
            }
            // The notice appears only when an existing usage row's quantity changed and
            // ChangeIndex was non-negative.
            if (isChange && ChangeIndex >= 0)
            {
                FrmMessageRemind.Show("用法附加项目已更改，如没有特殊要求请无视，否则请重新确认！", "系统提示");
            }

            // Every call that gets past the early returns resets ChangeIndex to -1.
            ChangeIndex = -1;
        }
        /// <summary>
        /// 设置处方数据
        /// </summary>
        /// <param name="lsRepType"></param>
        /// <param name="recipeNum"></param>
        /// <param name="OuRecipeDtlObservableCollection"></param>
        /// <param name="item"></param>
        private void IsNoBsItemByID(int lsRepType, string recipeNum, ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection, KeyValuePair<int, double> item)
        {
            // A lookup that yields ID 0 is treated as an item that could not be found, and only a
            // message is shown.
            var bsItem = DBClientService.GetModelByID<BsItem>(item.Key);
            if (bsItem.ID == 0)
            {
                FrmMessageRemind.Show("没找到该用法附加项目！", "系统提示");
                return;
            }
            // A positive required quantity replaces the item's default. SetOuRecipeDtl is given
            // Totality 0, so the row uses bsItem.Totality, and it is marked as a usage row with
            // the recipe number.
            if (item.Value > 0)
            {
                bsItem.Totality = item.Value;
            }
            var bsRecipeDtl = SetOuRecipeDtl(
                 bsItem,
                 0,
                 lsRepType,
                 OuRecipeDtlObservableCollection
                     .Where(t => t.ItemID == bsItem.ID)
                     .Sum(t => t.Totality), recipeNum, 0, true);

            bsRecipeDtl.DoctorID = UserProfiles.UserID;
            bsRecipeDtl.DoctorName = UserProfiles.UserName;
            bsRecipeDtl.InputTime = DateTime.Now;
            OuRecipeDtlObservableCollection.Add(bsRecipeDtl);
            AddOuRecipeDtl(bsRecipeDtl, lsRepType);
        }
        /// <summary>
        /// 判断处方数据是否还存在
        /// </summary>
        /// <param name="lsRepType"></param>
        /// <param name="isDelete"></param>
        /// <param name="OuRecipeDtlObservableCollection"></param>
        /// <param name="OuRecipeDtlByIsUsageItem"></param>
        /// <param name="IDAndTotality"></param>
        /// <returns></returns>
        private bool FindOuRecipeDtlIsNoDelete(int lsRepType, bool isDelete, bool isChange, ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection, out List<OuRecipeDtl> OuRecipeDtlByIsUsageItem, out List<KeyValuePair<int, double>> IDAndTotality)
        {

            // Splits the list into its usage rows and the required totals worked out from the
            // other rows.
            OuRecipeDtlByIsUsageItem = OuRecipeDtlObservableCollection.Where(t => t.IsUsageItem).ToList();
            IDAndTotality = ReturnCheckRecipeKeyValuePair(lsRepType, (OuRecipeDtlObservableCollection));
            if (OuRecipeDtlByIsUsageItem != null && OuRecipeDtlByIsUsageItem.Count > 0)
            {
                var DelOuRecipeDtlObservableCollection = new List<OuRecipeDtl>();
                for (int i = 0; i < OuRecipeDtlObservableCollection.Count; i++)
                {
                    if (!OuRecipeDtlObservableCollection[i].IsUsageItem)
                    {
                        continue;
                    }
                    var OuRecipeDtl = OuRecipeDtlObservableCollection[i];
                    var keyValue = new KeyValuePair<int, double>();
                    // SingleOrDefault gives a default pair with Key 0 when nothing matches. The
                    // Key > 0 test below relies on this to mean that no requirement exists.
                    if (!isDelete)
                    {
                        keyValue = IDAndTotality.SingleOrDefault(t => t.Key == OuRecipeDtl.ItemID);
                    }
                    else
                    {
                        // When deleting, type 5 still matches on item ID, while other types take
                        // the single pair whose key differs from this row's item.
                        keyValue = IDAndTotality.SingleOrDefault(t => lsRepType == 5 ? t.Key == OuRecipeDtl.ItemID : (!(t.Key == OuRecipeDtl.ItemID)));
                    }
                    // A required quantity that differs from the row's is written in. Example: a
                    // requirement of 2 against a row holding 1 gives 2, with each amount set to 2
                    // × PriceDiag. That also marks the list as changed.
                    if (keyValue.Key > 0 && OuRecipeDtl.Totality != keyValue.Value)
                    {
                        OuRecipeDtlObservableCollection.Remove(OuRecipeDtlObservableCollection[i]);
                        OuRecipeDtl.Totality = keyValue.Value;
                        OuRecipeDtl.AmountPay = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag;
                        OuRecipeDtl.AmountDiscount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag;
                        OuRecipeDtl.Amount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag;
                        OuRecipeDtlObservableCollection.Insert(i, OuRecipeDtl);
                        AddOuRecipeDtl(OuRecipeDtl, lsRepType);
                        isChange = true;
                    }
                    else if (keyValue.Key <= 0)
                    {
                        // Rows with no requirement are only collected here.
                        DelOuRecipeDtlObservableCollection.Add(OuRecipeDtl);
                    }
                }
                // Removal waits until after the loop so the index-based loop is not thrown off,
                // and it happens only when deleting.
                if (isDelete)
                {
                    foreach (var OuRecipeDtl in DelOuRecipeDtlObservableCollection)
                    {
                        RemoveOuRecipeDtl(OuRecipeDtlObservableCollection, OuRecipeDtl);
                    }
                }
            }

            return isChange;
        }
        /// <summary>
        /// 获取需统计的数据
        /// </summary>
        /// <param name="lsRepType"></param>
        /// <param name="OuRecipeDtlObservableCollection"></param>
        /// <returns></returns>
        private List<KeyValuePair<int, double>> ReturnCheckRecipeKeyValuePair(int lsRepType, ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection)
        {
            // Adds up, for each required item, the quantities that every non-usage row's usage
            // asks for. Example: two rows whose usage each needs one unit of item 900 give the
            // pair (900, 2).
            var recipeDtlList = OuRecipeDtlObservableCollection.Where(t => !t.IsUsageItem).ToList();
            var idAndTotality = new List<KeyValuePair<int, double>>();
            foreach (var dtlItem in recipeDtlList)
            {
                var usageItemList = new List<BsUsageItem>();
                if (lsRepType == 5)
                {
                    // Granule rows match usage items by usage ID and memo: a blank AddMemo matches
                    // only blank memos, otherwise the trimmed texts must be equal. Treatment rows
                    // match by usage ID alone.
                    usageItemList = _bsUsageItemList.Where(t => t.UsageId == dtlItem.UsageId && (string.IsNullOrWhiteSpace(dtlItem.AddMemo) ? string.IsNullOrWhiteSpace(t.Memo) : t.Memo.Trim() == dtlItem.AddMemo.Trim())).ToList();
                }
                else if (lsRepType == 1)
                {
                    usageItemList = _bsUsageItemList.FindAll(t => t.UsageId == dtlItem.UsageId);
                }
                foreach (var UsageItem in usageItemList)
                {
                    // A pair with Key 0 means the item has not been seen yet. KeyValuePair cannot
                    // be changed in place, so a running total is removed and added again with the
                    // new sum.
                    var keyValue = idAndTotality.SingleOrDefault(t => t.Key == UsageItem.ItemId);
                    if (keyValue.Key > 0)
                    {
                        var Totality = keyValue.Value + UsageItem.Totality;
                        idAndTotality.Remove(keyValue);
                        idAndTotality.Add(new KeyValuePair<int, double>(UsageItem.ItemId, Totality));
                    }
                    else
                    {
                        idAndTotality.Add(new KeyValuePair<int, double>(UsageItem.ItemId, UsageItem.Totality));
                    }
                }
            }
            return idAndTotality;
        }

        /// <summary>
        /// 改变西药总数
        /// </summary>
        /// <param name="OuRecipeDtlObservableCollection"></param>
        /// <param name="OuRecipeDtl"></param>
        /// <param name="lsRepType"></param>
        private void AlterWestRecipe(ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection, OuRecipeDtl OuRecipeDtl, int lsRepType, int i)
        {
            // This looks for the first row in the same group, when the group holds another item. It
            // only runs for groups numbered above 0.
            var firstInfo = FirstOfGroupWithOtherItem(OuRecipeDtlObservableCollection, OuRecipeDtl);
            if (firstInfo != null && firstInfo.GroupNum > 0)
            {
                // If the edited row is the first in its group, its frequency, usage and days are
                // pushed to the group. Otherwise it is compared with that first row and the doctor
                // is asked.
                if (OuRecipeDtlObservableCollection.IndexOf(firstInfo) == i)
                {
                    VerifyFirstOuRecipeDtlIsDifference(OuRecipeDtlObservableCollection, OuRecipeDtl, lsRepType);
                }
                else if (OuRecipeDtlObservableCollection.Contains(firstInfo))
                {
                    CurrentRecipeDtlIsNotDifference(OuRecipeDtlObservableCollection, OuRecipeDtl, firstInfo);
                }
                // Only runs for rows in a group numbered above 0. Injection rows have their dosage
                // cut to a whole number here.
                UpdateItemDrugForm(OuRecipeDtl);
            }
            // The quantity check runs for every granule row, grouped or not.
            UpdateItemTotality(OuRecipeDtl);
        }
        private void UpdateItemTotality(OuRecipeDtl OuRecipeDtl)
        {
            // A row for this item in _allTreatmentDtlList with a different quantity means the
            // quantity was edited by hand. It is checked, and then the days are worked out again
            // from it.
            if (_allTreatmentDtlList.Count(t => t.ItemID == OuRecipeDtl.ItemID && !(t.Totality == OuRecipeDtl.Totality)) != 0)
            {
                bool boolResult = true;
                if (OuRecipeDtl.Totality <= 0 || OuRecipeDtl.Dosage <= 0)
                {
                    FrmMessageRemind.Show("数量或用量不能小于零或等于零！");
                    boolResult = false;
                }
                // This cannot be null, because the count above found at least one row for this
                // item. Its quantity is kept so that it can be restored.
                double totality = _allTreatmentDtlList.FirstOrDefault(t => t.ItemID == OuRecipeDtl.ItemID).Totality;
                if (OuRecipeDtl.FrequencyId == 0)
                {
                    FrmMessageRemind.Show("请维护项目频率！");
                    boolResult = false;
                }
                else if (OuRecipeDtl.UnitDiagId == 0 || OuRecipeDtl.UnitTakeId == 0)
                {
                    FrmMessageRemind.Show("请维护项目单位！");
                    boolResult = false;
                }
                // Any failed check puts the previous quantity back; otherwise the days are
                // recalculated from the edited quantity.
                if (boolResult)
                {
                    SetRecipeBsUnitRatioAndBsFrequency(OuRecipeDtl);
                }
                else
                {
                    OuRecipeDtl.Totality = totality;
                }
            }
            else
            {
                // Convert.ToInt32 rounds to the nearest integer, so this is true only for
                // fractions of at most a half. For example, 2.3 gives 2 and passes with 0.3, while
                // 2.7 gives 3 and goes to the recalculation branch.
                if (OuRecipeDtl.Totality - Convert.ToInt32(OuRecipeDtl.Totality) > 0 && (OuRecipeDtl.Totality - Convert.ToInt32(OuRecipeDtl.Totality)) < 1)
                {
                    OuRecipeDtl.Totality = OuRecipeDtl.Totality;
                    double stores = HuStores(OuRecipeDtl.ItemID);
                    // For a fractional quantity the stock is only checked. When HuStores returns
                    // nonzero and the quantity is above _stockTotality, a warning is shown but the
                    // quantity is kept.
                    if (stores != 0 && OuRecipeDtl.Totality > _stockTotality)
                    {
                        FrmMessageRemind.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", OuRecipeDtl.ItemName, OuRecipeDtl.Totality, _stockTotality), "系统提示");
                    }
                }
                else
                {
                    // Recalculates the quantity from days, dosage, frequency and units. A new
                    // value is written in and checked against stock; an unchanged value is checked
                    // against stock only when Days is 0.
                    double totlitychange = Utils.GetYpTotality(OuRecipeDtl.ItemID, OuRecipeDtl.Days, OuRecipeDtl.Dosage, OuRecipeDtl.FrequencyId, OuRecipeDtl.UnitDiagId, OuRecipeDtl.UnitTakeId, OuRecipeDtl.Totality, UserProfiles.LocationID);
                    if (OuRecipeDtl.Totality != totlitychange)
                    {
                        OuRecipeDtl.Totality = totlitychange;
                        double resualt = HuStores(OuRecipeDtl.ItemID);
                        if (resualt != 0 && OuRecipeDtl.Totality > _stockTotality)
                        {
                            FrmMessageRemind.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", OuRecipeDtl.ItemName, OuRecipeDtl.Totality, _stockTotality), "系统提示");
                        }
                    }
                    else if (OuRecipeDtl.Days == 0)
                    {
                        double stores = HuStores(OuRecipeDtl.ItemID);
                        if (stores != 0 && OuRecipeDtl.Totality > _stockTotality)
                        {
                            FrmMessageRemind.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", OuRecipeDtl.ItemName, OuRecipeDtl.Totality, _stockTotality), "系统提示");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Works out the days from a hand-entered quantity. Example: a quantity of 2 with a ratio
        /// of 10 gives Ceiling(20) = 20; with 3 times a day and a dosage of 2, Round(20 / 6) = 3
        /// days.
        /// </summary>
        private static void SetRecipeBsUnitRatioAndBsFrequency(OuRecipeDtl OuRecipeDtl)
        {
            var resTotality = OuRecipeDtl.Totality;
            // The unit ratio is the one from the row's dispensing unit (UnitId2) to its taking
            // unit (UnitId1) for this item.
            var bsUnitRatioList = DBClientService.GetList<BsUnitRatio>("ItemId = @0  && UnitId2 = @1 && UnitId1 = @2", OuRecipeDtl.ItemID, OuRecipeDtl.UnitDiagId, OuRecipeDtl.UnitTakeId);
            var bsFrequency = DBClientService.GetModelByID<BsFrequency>(OuRecipeDtl.FrequencyId);
            // The days stay unchanged if no ratio or no frequency record exists.
            if (bsUnitRatioList.Count > 0 && bsFrequency != null)
            {
                double drugRatio = bsUnitRatioList.First().DrugRatio;
                double resTotlity = Math.Ceiling(resTotality * drugRatio);
                double day = Math.Round(resTotlity / (bsFrequency.Times * OuRecipeDtl.Dosage));
                OuRecipeDtl.Days = Convert.ToInt32(day);
            }
        }

        /// <summary>
        /// Only a drug form named "针剂" changes anything: its dosage loses any fractional part. For
        /// example, 1.5 becomes 1.
        /// </summary>
        private void UpdateItemDrugForm(OuRecipeDtl OuRecipeDtl)
        {
            if (OuRecipeDtl.DrugFormId > 0)
            {
                var bsDrugForm = DBClientService.GetModelByID<BsDrugForm>(OuRecipeDtl.DrugFormId);
                if (bsDrugForm != null)
                {
                    if (bsDrugForm.Name == "针剂")
                    {
                        OuRecipeDtl.Dosage = Math.Truncate(OuRecipeDtl.Dosage);
                    }
                }

            }
        }
        /// <summary>
        /// 检查处方是否一致
        /// </summary>
        /// <param name="OuRecipeDtlObservableCollection"></param>
        /// <param name="OuRecipeDtl"></param>
        /// <param name="lsRepType"></param>
        private void VerifyFirstOuRecipeDtlIsDifference(ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection, OuRecipeDtl OuRecipeDtl, int lsRepType)
        {
            // Copies the edited row's frequency, usage and days to each row in its group. Only
            // rows whose frequency differs are touched, so a row that differs only in usage or
            // days is left as it is.
            for (var j = 0; j < OuRecipeDtlObservableCollection.Count; j++)
            {
                if (OuRecipeDtlObservableCollection[j].GroupNum == OuRecipeDtl.GroupNum && OuRecipeDtlObservableCollection[j].FrequencyId != OuRecipeDtl.FrequencyId)
                {
                    var dtlTemp = OuRecipeDtlObservableCollection[j];
                    dtlTemp.FrequencyId = OuRecipeDtl.FrequencyId;
                    dtlTemp.UsageId = OuRecipeDtl.UsageId;
                    dtlTemp.Days = OuRecipeDtl.Days;
                    OuRecipeDtlObservableCollection.Remove(OuRecipeDtlObservableCollection[j]);
                    OuRecipeDtlObservableCollection.Insert(j, dtlTemp);
                    AddOuRecipeDtl(dtlTemp, lsRepType);
                }
            }
        }
        /// <summary>
        /// 确保当前选病历项目与编辑项目一致
        /// </summary>
        /// <param name="OuRecipeDtlObservableCollection"></param>
        /// <param name="OuRecipeDtl"></param>
        /// <param name="firstInfo"></param>
        private void CurrentRecipeDtlIsNotDifference(ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection, OuRecipeDtl OuRecipeDtl, OuRecipeDtl firstInfo)
        {
            // Checks frequency first, then usage, then days, and names only the first difference
            // in the prompt.
            string title = string.Empty;
            if (OuRecipeDtl.FrequencyId != firstInfo.FrequencyId)
            {
                title = "频率";
            }
            else if (OuRecipeDtl.UsageId != firstInfo.UsageId)
            {
                title = "用法";
            }
            else if (OuRecipeDtl.Days != firstInfo.Days)
            {
                title = "天数";
            }
            if (title != string.Empty)
            {
                // Yes moves the edited row into a new group, one above the highest group in the
                // list. No makes the whole group take the edited row's values instead.
                if (FrmMessageBox.ShowDialog(string.Format("【{0}】不一致，是否修改组号？", title), "系统提示") == true)
                {
                    OuRecipeDtl.GroupNum = OuRecipeDtlObservableCollection.Max(t => t.GroupNum) + 1;
                }
                else
                {
                    // ToList iterates a snapshot, but the rows are the same objects, so the
                    // changes reach the collection.
                    OuRecipeDtlObservableCollection.ToList().ForEach(t =>
                        {
                            if (t.GroupNum == OuRecipeDtl.GroupNum)
                            {
                                t.Days = OuRecipeDtl.Days;
                                t.UsageId = OuRecipeDtl.UsageId;
                                t.FrequencyId = OuRecipeDtl.FrequencyId;
                                t.FrequencyName = OuRecipeDtl.FrequencyName;
                            }
                        });

                    // The western prescription holding this list gets a deep copy of it.
                    WesternHerbList.Foreach((item, index) =>
                        {
                            // Compares collection references to find which granule recipe owns
                            // this list, then swaps in a deep copy.
                            if (item.WestHerbDtl == OuRecipeDtlObservableCollection)
                                item.WestHerbDtl = OuRecipeDtlObservableCollection.DeepClone() as ObservableCollection<OuRecipeDtl>;
                        });
                    // With ChangeIndex at -1, the later CheckAndCorrectUsageItem(ChangeIndex) call
                    // in ModifyOuRecipeDtl returns at once and shows no notice.
                    ChangeIndex = -1;
                }
            }
        }

        #region 加载修改处方数据


        /// <summary>
        /// 添加处方项目
        /// </summary>
        /// <param name="OuRecipeDtlList"></param>
        /// <param name="info"></param>
        /// <param name="lsRepType"></param>
        /// <param name="recipeNum"></param>
        /// <param name="groupNum"></param>
        /// <returns></returns>
        private bool AddBsItemIntoOuRecipeDtlList(ObservableCollection<OuRecipeDtl> OuRecipeDtlList, BsItem info, int lsRepType, string recipeNum = "", int groupNum = 0)
        {
            // ChargeItemName is cleared at the start of every add attempt.
            ChargeItemName = string.Empty;
            if (OuRecipeDtlList != null && OuRecipeDtlList.Count > 0)
            {
                for (var i = 0; i < OuRecipeDtlList.Count; i++)
                {
                    // For an existing row of the same item, check items are refused outright and
                    // other types ask first. The prompt can come up once for each matching row.
                    // For example, with a paid row and then an unpaid row, the first answer yes
                    // skips the paid row and the second yes merges into the unpaid one.
                    if (!string.IsNullOrWhiteSpace(OuRecipeDtlList[i].ItemName) && OuRecipeDtlList[i].ItemID == info.ID)
                    {
                        if (lsRepType == 3)
                        {
                            FrmMessageRemind.Show(
                                string.Format("【{0}】已经存在，不允许新增！", OuRecipeDtlList[i].ItemName));
                            return false;
                        }
                        if (FrmMessageBox.ShowDialog(
                            string.Format("【{0}】已经存在，是否还需新增？", OuRecipeDtlList[i].ItemName), "系统提示") == false)
                        {
                            return false;
                        }
                        // 已收费的明细不加数量（同诊室），另开一行
                        if (OuRecipeDtlList[i].CanModify && !OuRecipeDtlList[i].IsCharged && OuRecipeDtlList[i].PriceDiag == info.PriceDiag)
                        {
                            CanModifySetOuRecipeDtl(OuRecipeDtlList, info, lsRepType, i);
                            return true;
                        }
                    }
                }
                if (lsRepType == 5)
                {
                    var bsRecipeDtl = OuRecipeDtlList.FirstOrDefault(t => t.GroupNum == groupNum);
                    if (bsRecipeDtl != null)
                    {
                        groupNum++;
                    }
                }
            }
            // Reached when the list is empty, when no existing row could take the extra quantity,
            // or when there is no duplicate.
            BsItemToOuRecipeDtlSet(OuRecipeDtlList, info, lsRepType, recipeNum, groupNum);
            return true;
        }
        /// <summary>
        /// 加入处方项目观察列表
        /// </summary>
        /// <param name="OuRecipeDtlList"></param>
        /// <param name="info"></param>
        /// <param name="lsRepType"></param>
        /// <param name="recipeNum"></param>
        /// <param name="groupNum"></param>
        private void BsItemToOuRecipeDtlSet(ObservableCollection<OuRecipeDtl> OuRecipeDtlList, BsItem info, int lsRepType, string recipeNum, int groupNum)
        {
            // Builds the new row, adds it to the visible list and the plan, then runs
            // GetAdditionalItem on it.
            var bsRecipeDtl = SetOuRecipeDtl(
                info, groupNum, lsRepType,
                OuRecipeDtlList.Where(t => t.ItemID == info.ID).Sum(t => t.Totality), recipeNum);
            bsRecipeDtl.DoctorID = UserProfiles.UserID;
            bsRecipeDtl.DoctorName = UserProfiles.UserName;
            bsRecipeDtl.InputTime = DateTime.Now;
            OuRecipeDtlList.Add(bsRecipeDtl);
            AddOuRecipeDtl(bsRecipeDtl, lsRepType);
            GetAdditionalItem(bsRecipeDtl);
        }
        /// <summary>
        /// 修改处方可修改时的赋值
        /// </summary>
        /// <param name="OuRecipeDtlList"></param>
        /// <param name="info"></param>
        /// <param name="lsRepType"></param>
        /// <param name="i"></param>
        private void CanModifySetOuRecipeDtl(ObservableCollection<OuRecipeDtl> OuRecipeDtlList, BsItem info, int lsRepType, int i)
        {
            // Adds one unit in place. Example: 3 at price 5.0 becomes 4, with each amount set to
            // 20. AmountPay uses the item's price and Amount the row's price, which the caller has
            // already checked are equal.
            var bsRecipeDtl = OuRecipeDtlList[i];
            OuRecipeDtlList.Remove(OuRecipeDtlList[i]);
            bsRecipeDtl.Totality += 1;
            bsRecipeDtl.IsModify = true;
            bsRecipeDtl.AmountPay = bsRecipeDtl.Totality * info.PriceDiag;
            bsRecipeDtl.AmountDiscount = bsRecipeDtl.Totality * info.PriceDiag;
            bsRecipeDtl.Amount = bsRecipeDtl.Totality * bsRecipeDtl.PriceDiag;
            bsRecipeDtl.LsRepType = lsRepType;
            OuRecipeDtlList.Insert(i, bsRecipeDtl);
            AddOuRecipeDtl(bsRecipeDtl, lsRepType);
        }

        #endregion

        /// <summary>
        /// 获取患者基本信息
        /// </summary>
        /// <param name="obj"></param>
        public void IdCardNoLostFocusExecute(Object obj)
        {
            // The parameter is cast directly, so it must be a string or null. Null and blank input
            // return quietly, while an invalid number shows a message.
            string idCard = (string)obj;
            if (string.IsNullOrWhiteSpace(idCard))
            {
                return;
            }
            if (!ValidationHelper.IsIDCard(idCard))
            {
                FrmMessageRemind.Show("请核对身份证是否有误！");
                return;
            }

            // Fills in the birth date and sex flags from the ID, then the age parts from the
            // server date.
            GetPatientBirthDate(idCard);
            DateTime localtime = DBClientService.GetServerTime().Date;
            CalBirthday caldate = new CalBirthday(PatientInfo.BirthDate, localtime);
            PatientInfo.Age = caldate.Age;
            PatientInfo.AgeMonth = caldate.Months;
            PatientInfo.AgeDay = caldate.Days;
            PatientInfo.AgeString = caldate.AgeString;
            // Anyone under one full year counts as a baby, whatever their months and days.
            if (caldate.Age == 0)
            {
                PatientInfo.IsBaby = true;
            }
            else
            {
                PatientInfo.IsBaby = false;
            }
            // A deep copy is assigned, so the PatientInfo setter receives a new instance after the
            // in-place edits above.
            PatientInfo = PatientInfo.DeepClone() as uspHisOuPatientQry;
        }
        protected override void DeletePantientRecordClick(object obj)
        {
            // After the base delete, the form is reset and a new granule recipe is started if no
            // current patient remains.
            base.DeletePantientRecordClick(obj);
            if (CurrentPatient == null)
            {
                ResetPatientClickExecute(null);
            }
        }
        /// <summary>
        /// 验证数字及字母并计算年龄的方
        /// </summary>
        /// <param name="obj"></param>
        public void VerifyAgeExecuteExecute(Object obj)
        {
            // Expects the bound TextBox itself as the command parameter.
            TextBox txtTest = obj as TextBox;
            Regex regex = new Regex(@"^[0-9]*$");
            string str = txtTest.Text.Trim();
            //当输入身份证位数18时是不验证
            if (str.Length == 18 && (str.Substring(str.Length - 1, 1) == STRING_IDCHARNO_SUFFIX_X))
            {
            }
            else
            {
                // Any other text loses every non-digit character, and the caret moves to the end.
                // For example, "12a3" becomes "123". Text made only of digits is left as it is.
                StringBuilder sb = new StringBuilder();
                if (!regex.IsMatch(str))
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (regex.IsMatch((str[i]).ToString()))
                        {
                            sb.Append(str[i].ToString());
                        }
                    }
                    txtTest.Text = sb.ToString();//设置显示的字符                                       
                    txtTest.SelectionStart = txtTest.Text.Length;//把光标定位到最后
                }
            }
        }
        /// <summary>
        /// 查看详细信息
        /// </summary>
        /// <param name="obj"></param>
        public void ViewDetiilsClickExecute(Object obj)
        {
            // Needs a module name string and a stored patient. The window is chosen by module
            // name, given the current patient and shown modally.
            if (!(obj is string))
            {
                return;
            }
            string moduleName = obj as string;
            if (string.IsNullOrWhiteSpace(moduleName) || CurrentPatient == null || CurrentPatient.ID == 0)
            {
                FrmMessageRemind.Show("请先选择病人！", "系统提示");
                return;
            }
            var wnd = RoleModuleTreeHelper.SelectWindow(moduleName, new object[] { CurrentPatient });
            if (wnd != null)
            {
                wnd.ShowDialog();
            }
        }

        /// <summary>
        /// 重置病人
        /// </summary>
        /// <param name="obj"></param>
        public void ResetPatientClickExecute(Object obj)
        {
            // Clears the patient and the form, refreshes with visit ID 0, and then starts a fresh
            // granule recipe through the add command.
            CurrentPatient = null;
            PatientInfo = new uspHisOuPatientQry();
            RefreshPat(0, false);

            AddWestHerbCommand.Execute(null);
        }

        /// <summary>
        /// 点击病人
        /// </summary>
        /// <param name="obj"></param>
        public void SearchPatientExecute(Object obj)
        {
            // Reacts only to a routed int-change event, whose new value is taken as the selected
            // patient's ID.
            if (obj is EventInformation<EventArgs>
                && (obj as EventInformation<EventArgs>).EventArgs is RoutedPropertyChangedEventArgs<int>)
            {
                // The catch only sees exceptions thrown while the task is being started.
                // Exceptions inside the task body end that task, and the continuation still hides
                // the busy indicator.
                try
                {
                    DispatcherHelper.Initialize();
                    Task.Factory.StartNew(() =>
                    {
                        // Loading and registration run on the worker thread. Messages and
                        // RefreshPat are sent to the UI thread through DispatcherHelper.
                        IsShowBusyIndicator = true;
                        var serverTime = DBClientService.GetServerTime().Date;
                        var eventInformation = obj as EventInformation<EventArgs>;
                        var args = eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>;
                        int newValue = args.NewValue;

                        //获取当前病人信息，不包括根节点信息
                        BsPatient currentPatient = GetPatientInfo(newValue);

                        PatientInfo = PatientInfo.DeepClone() as uspHisOuPatientQry;
                        // Picking a patient always registers a new visit, running from now until
                        // two hours from now.
                        var hosInfoID = SavePatientAndHosInfo(currentPatient, DateTime.Now, DateTime.Now.AddHours(2));
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            // RefreshPat gets 0 when the save failed.
                            RefreshPat(hosInfoID);

                        });
                    }).ContinueWith(newTask =>
                    {
                        // ContinueWith with default options runs however the task ended, so the
                        // busy indicator is hidden on failure too.
                        IsShowBusyIndicator = false;
                    });
                }
                catch (Exception ex)
                {
                    FrmMessageRemind.Show(string.Format("出现了问题！{0}", ex.Message));
                    IsShowBusyIndicator = false;
                }
            }
        }
        /// <summary>
        /// 新建患者
        /// </summary>
        /// <param name="obj"></param>
        public void CreateNewPatClickExecute(Object obj)
        {
            // The diagnosis keyword and the provisional diagnosis are cleared before validation,
            // so they are empty even when validation fails.
            TxtDisKeyword = null;
            HypothesisDisInfo = null;
            if (!CheckNewarchives())
            {
                return;
            }
            DispatcherHelper.Initialize();
            // The task only raises the busy flag and posts the build, save and refresh work to the
            // UI thread, where it runs in that order.
            Task.Factory.StartNew(() =>
            {
                IsShowBusyIndicator = true;
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    var currentPatient = SetCurrentPatientInfo();
                    var hosInfoID = SavePatientAndHosInfo(currentPatient, DateTime.Now, DateTime.Now.AddHours(2));
                    RefreshPat(hosInfoID);
                });
            }).ContinueWith(newTask =>
            {
                IsShowBusyIndicator = false;
            });
        }
        /// <summary>
        /// 打开收费界面
        /// </summary>
        /// <param name="obj"></param>
        public void OpenCashierClickExecute(Object obj)
        {
            // The current prescriptions are saved and collected before the permission check.
            SaveData(false, true, "2", true);
            Collect();
            if (!IsCanAccessThisModule("前台咨询", "收银台", "编辑"))
            {
                return;
            }

            Window pmChargeInvoiceWnd = RoleModuleTreeHelper.SelectWindow("FrmChargeInvoice");
            // Nothing happens without the charge window or a current patient.
            if (pmChargeInvoiceWnd == null || CurrentPatient == null)
            {
                return;
            }
            // The invoice lines are loaded by patient ID and sent together with the fee-category
            // list built in LoadBsInvMzItem.
            List<OuInvoiceDtl> invoiceDtlList = OuCharge.GetSaveLstOuInvoiceDtl(CurrentPatient.ID);
            var pmSaveBalanceInfo = new PMSaveBalanceInfo()
            {
                OuInvoiceDtlList = invoiceDtlList,
                AssortmentSumList = OuInvoiceInvItemGoupSumList,
                CurrentPatient = CurrentPatient
            };

            // Published before ShowDialog, because ShowDialog blocks until the window closes.
            EventAggregatorInstance.Publish<PMSaveBalanceInfo>(pmSaveBalanceInfo, "FrmChargeInvoiceViewModel-收费");
            pmChargeInvoiceWnd.Topmost = true;
            // The flag is raised only around the modal dialog, so a charge-complete message sent
            // while the dialog is open clears this form.
            _cashierOpen = true;
            if (pmChargeInvoiceWnd.ShowDialog() == true)
            {
                //门诊挂号界面刷新数据
                EventAggregatorInstance.Publish<string>(string.Empty, "SimplifedStreamLineIndexViewModel-刷新病人");
            }
            // Reset once the dialog closes, whatever result it returned.
            _cashierOpen = false;
        }

        /// <summary>
        /// The override has an empty body, so the base unload handling does not run for this form.
        /// </summary>
        protected override void UnLoadedExecute(object parameter)
        {
        }

        #region ICommand
        /// <summary>
        /// 搜索添加项目
        /// </summary>
        public ICommand SearchAllBsItemControlSearchItemCommand { get; private set; }
        /// <summary>
        /// 点击病人
        /// </summary>
        public ICommand SearchPatientCommand { get; private set; }
        /// <summary>
        /// 新建患者
        /// </summary>
        public ICommand CreateNewPatClickCommand { get; private set; }
        /// <summary>
        /// 重置病人
        /// </summary>
        public ICommand ResetPatClickCommand { get; private set; }
        /// <summary>
        /// 获取患者基本信息
        /// </summary>
        public ICommand IdCardNoLostFocusCommand { get; private set; }
        /// <summary>
        /// 打开收费界面
        /// </summary>
        public ICommand OpenCashierClickCommand { get; private set; }
        /// <summary>
        /// 验证数字及字母并计算年龄的方
        /// </summary>
        public ICommand VerifyAgeCommand { get; private set; }
        /// <summary>
        /// 查看详细信息
        /// </summary>
        public ICommand ViewDetiilsClickCommand { get; private set; }
        #endregion

        #region 字段属性

        /// <summary>
        /// 收费对象世家
        /// </summary>
        public string ChargeBPItemName
        {
            get { return _chargeBPItemName; }
            set
            {
                // A plain setter that raises no property-change notification.
                _chargeBPItemName = value;
            }
        }
        #endregion
    }
}
