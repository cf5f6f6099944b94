/*
 * Holds bindable state for the outpatient treatment and dispensing view model. Most members are
 * properties that store their value through SetProperty, alongside helpers for images, exam item
 * records, embedded-browser scripting and medical-history text. Several setters do more work:
 * VIPCard_ID re-filters LstNoChargepatient from ALLlstNoChargepatient, CurrentPatient and IsOpened
 * take or check per-patient locks through KeyLockSetting and may prompt the user, and CurrentAdEmr
 * splits stored exam texts into display fields. CurrentPatient must be set before CurrentAdEmr,
 * because that setter writes onto the patient. GetHistoryAndSensitive writes history onto the
 * patient and assigns a clone back to CurrentPatient, which reruns that setter's side effects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{

    /// <summary>
    /// 就诊发药ViewModel
    /// </summary>
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {

        #region ----属性----

        /// <summary>
        /// Turns a BitmapImage back into compressed bytes by re-reading the stream it was loaded
        /// from. An image with no StreamSource, or with an empty one, yields null rather than an
        /// empty array.
        /// </summary>
        private static byte[] BitmapImageToByteArray(BitmapImage bmp)
        {
            byte[] dataResult = null;
            try
            {
                Stream stream = bmp.StreamSource;
                if (stream != null && stream.Length > 0)
                {
                    // Decoding the image has usually read the stream to its end, so it is rewound
                    // before all of it is copied.
                    stream.Position = 0;
                    // Disposing the BinaryReader also closes the image's source stream, so that
                    // stream cannot be read again after this call.
                    using (BinaryReader br = new BinaryReader(stream))
                    {
                        dataResult = br.ReadBytes((Int32)stream.Length);
                    }
                }
            }
            catch { }

            // Only a buffer that was read successfully is passed through Utils.Compress.
            if (dataResult != null)
                return AlneDor.Config.Common.Utils.Compress(dataResult);
            else
                return null;
        }

        /// <summary>
        /// Writes the bitmap as a JPEG into an Image folder under the application base directory
        /// and returns the path relative to that directory; for example, name "a.jpg" returns
        /// "Image\a.jpg".
        /// </summary>
        private string SaveImageToLoc(string name, BitmapImage imgBitmap)
        {
            string fileName = "Image\\" + name;
            string filepath = AppDomain.CurrentDomain.BaseDirectory + fileName;
            // 判断文件夹是否存在，如果不存在则创建  
            string directoryPath = Path.GetDirectoryName(filepath);
            // The folder is created on first use so that the FileStream below does not fail on a
            // missing directory.
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            //将图片流转成文件
            using (FileStream stream = new FileStream(filepath, FileMode.Create, FileAccess.ReadWrite))
            {
                // FileMode.Create replaces any existing file with the same name. The bitmap is
                // always JPEG-encoded, whatever extension the name carries.
                JpegBitmapEncoder encoder = new JpegBitmapEncoder() { Frames = { BitmapFrame.Create(imgBitmap) } };
                encoder.Save(stream);
                stream.Close();
            }

            return fileName;
        }


        /// <summary>
        /// Expands a group exam item into one TjItemRecord for each BsTjGroup row whose
        /// GroupItemCode equals the item's Code, and appends them to TjItemRecordlist. A group with
        /// no rows adds nothing.
        /// </summary>
        private void AddTjRecordList(BsTjItem bsItem)
        {
            var lstTjGroup = DBClientService.GetList<BsTjGroup>("GroupItemCode=@0", bsItem.Code);

            foreach (var item in lstTjGroup)
            {
                // Each record keeps the parent's code, ID and location. Its default result comes
                // from the cached sub-item, and its SourceId from the cached parent item, falling
                // back to 0 when the parent is not in the cache.
                TjItemRecord record = new TjItemRecord()
                {
                    ItemName = item.ItemName,
                    GroupItemCode = bsItem.Code,
                    IsGroup = false,
                    TjItemCode = item.TjItemCode,
                    TjResult = UtilsLocCache.GetCacheEntity<BsTjItem>(t => t.Code == item.TjItemCode)?.DefaultResult,
                    ItemId = bsItem.ID,
                    TjLocationID = bsItem.TjLocationID,
                    SourceId = UtilsLocCache.GetCacheEntity<BsTjItem>(t => t.Code == bsItem.Code)?.SourceId ?? 0,
                };

                // TjItemRecordlist must already hold a collection. Records are only appended, so
                // calling this twice for one item adds its rows twice.
                TjItemRecordlist.Add(record);
            }

        }
        /// <summary>
        /// 体检诊疗操作记录信息
        /// </summary>
        public ObservableCollection<TjItemRecord> TjItemRecordlist
        {
            get { return _tjItemRecordlist; }
            set
            {
                SetProperty(ref _tjItemRecordlist, value);
            }
        }

        /// <summary>
        /// 外科检查
        /// </summary>
        public WebBrowser WbBrower
        {
            get { return _wbBrower; }
            set
            {
                SetProperty(ref _wbBrower, value);
            }
        }

        /// <summary>
        /// 检针类型
        /// </summary>
        public List<BsCmmonData> LstCheckType
        {
            get { return _lstCheckType; }
            set
            {
                SetProperty(ref _lstCheckType, value);
            }
        }

        /// <summary>
        /// 体检诊疗操作收集集合
        /// </summary>
        public ObservableCollection<TjItemRecordCollection> LstTjItemRecordCollection
        {
            get { return _lstTjItemRecordCollection; }
            set
            {
                SetProperty(ref _lstTjItemRecordCollection, value);
            }
        }

        /// <summary>
        /// 操作WebBrowser
        /// </summary>
        /// <param name="webBrowser">要操作的WEBBROWER</param>
        /// <param name="hide">隐藏</param>
        private void SuppressScriptErrors(WebBrowser webBrowser, bool hide)
        {
            // The handler is attached to Navigating and runs on each navigation. It reaches the
            // browser's non-public ActiveXInstance by reflection and sets that object's Silent
            // property to the hide value.
            webBrowser.Navigating += (sender, eventArgs) =>
            {
                // First, we need to get the hosting interop webBrowser then we can feed it to SuppressScriptErrors method..
                Type webBrowserType = webBrowser.GetType();
                // Get the webBrowser's object property
                object activeXInstance = webBrowserType.InvokeMember("ActiveXInstance", BindingFlags.GetProperty |
                                                                                        BindingFlags.Instance |
                                                                                        BindingFlags.NonPublic,
                                                                    null, webBrowser, new object[] { });

                // When the underlying ActiveX object does not exist yet there is nothing to set,
                // so that navigation is skipped.
                if (activeXInstance == null) return;
                Type activeXType = activeXInstance.GetType();
                // Last, set the property's SupressScriptErrors property to true
                activeXType.InvokeMember("Silent", BindingFlags.SetProperty,
                                         null, activeXInstance, new[] { (object)hide });

            };
        }

        /// <summary>
        /// VIP卡号
        /// </summary>
        public string VIPCard_ID
        {
            get { return _vIPCardID; }
            set
            {

                // The raw text is stored first. LstNoChargepatient is then rebuilt from
                // ALLlstNoChargepatient, so each filter is applied to the full list rather than to
                // the previous result.
                SetProperty(ref _vIPCardID, value);

                // An empty text restores the full list. When Global.CanSeeIllness is false, rows
                // marked IsHideIllness are left out in every branch below.
                if (_vIPCardID == "")
                {
                    if (Global.CanSeeIllness)
                    {
                        LstNoChargepatient = ALLlstNoChargepatient.ToList();
                    }
                    else
                    {
                        LstNoChargepatient = ALLlstNoChargepatient.Where(t => !t.IsHideIllness).ToList();
                    }
                }
                else
                {
                    if (Global.CanSeeIllness)
                    {
                        // Non-empty text is matched as a substring of either the card number or
                        // the patient name, so typing part of a name keeps that patient.
                        LstNoChargepatient = ALLlstNoChargepatient.Where(t => t.CardNo.Contains(_vIPCardID) || t.PatientName.Contains(_vIPCardID)).ToList();
                    }
                    else
                    {
                        LstNoChargepatient = ALLlstNoChargepatient.Where(t => (t.CardNo.Contains(_vIPCardID) || t.PatientName.Contains(_vIPCardID)) && !t.IsHideIllness).ToList();
                    }
                }

                // A 12-character entry is also looked up as a VipCard. If a card is found, its
                // PatID replaces the text-filter result with that patient's rows only; if none is
                // found, the substring result stays.
                if (_vIPCardID.Length == 12)
                {
                    VipCard card = DBClientService.GetList<VipCard>("CardNo=@0", _vIPCardID).FirstOrDefault();
                    if (card != null)
                    {
                        var patid = card.PatID;
                        if (Global.CanSeeIllness)
                        {
                            LstNoChargepatient = ALLlstNoChargepatient.Where(t => t.PatId == Convert.ToInt32(patid)).ToList();
                        }
                        else
                        {
                            LstNoChargepatient = ALLlstNoChargepatient.Where(t => t.PatId == Convert.ToInt32(patid) && !t.IsHideIllness).ToList();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// 是否可以修改
        /// </summary>
        public bool IsCanModify
        {
            get { return _isCanModify; }
            set
            {
                SetProperty(ref _isCanModify, value);
            }
        }


        /// <summary>
        /// 是否显示发票打印按钮
        /// </summary>      
        public bool PritnBtnShow
        {
            get
            {
                return _pritnBtnShow;
            }

            set
            {
                SetProperty(ref _pritnBtnShow, value);
            }
        }


        /// <summary>
        /// 控制病人区分和取消未结账按钮
        /// </summary>
        public int Flag
        {
            get { return _flag; }
            // Unlike most properties here, the value is stored without SetProperty, so no change
            // is announced. Zero enables the unsettled-tally prompt in the CurrentPatient setter.
            set { _flag = value; }
        }

        /// <summary>
        /// 打印病历
        /// </summary>
        public bool IsPrintEmr
        {
            get
            {
                return _isPrintEmr;
            }
            set { SetProperty(ref _isPrintEmr, value); }
        }

        /// <summary>
        /// 打印病历护理
        /// </summary>
        public bool IsPrintEmr1
        {
            get
            {
                return _isPrintEmr1;
            }
            set { SetProperty(ref _isPrintEmr1, value); }
        }


        /// <summary>
        /// 发药记账退款列表（冲账用）
        /// </summary>
        public List<OuInvoiceDtl> LstOuInvoiceDtl
        {
            get { return _lstOuInvoiceDtl; }
            // Stored without SetProperty, so bound views are not notified when this list is
            // replaced.
            set { _lstOuInvoiceDtl = value; }
        }



        /// <summary>
        /// 预交金记账列表
        /// </summary>
        public List<VipReckoningCharge> LstVipReckoningCharge
        {
            get { return _lstVipReckoningCharge; }
            set
            {
                SetProperty(ref _lstVipReckoningCharge, value);
            }
        }

        /// <summary>
        /// 病人费用总计(已缴费)
        /// </summary>
        public List<uspOuInvoiceInvItemGoupSumQry> LstAssortmentSum
        {
            get { return _lstAssortmentSum; }
            set
            {
                SetProperty(ref _lstAssortmentSum, value);
            }
        }

        /// <summary>
        /// 未结算病人
        /// </summary>
        public List<uspHisOuPatientQry> LstNoChargepatient
        {
            get { return _lstNoChargepatient; }
            set
            {

                SetProperty(ref _lstNoChargepatient, value);

            }

        }


        /// <summary>
        /// 已结算病人
        /// </summary>
        public List<uspHisOuPatientQry> LstChargepatient
        {
            get { return _lstChargepatient; }
            set
            {

                SetProperty(ref _lstChargepatient, value, false);

            }

        }




        /// <summary>
        /// 已结算病人列表
        /// </summary>
        public List<uspHisOuPatientQry> LstChargepatientAll
        {
            get { return _lstChargepatientAll; }
            set
            {
                SetProperty(ref _lstChargepatientAll, value);
            }
        }


        /// <summary>
        /// 是否打开
        /// </summary>
        public bool IsOpened
        {
            get
            {
                return _isOpened;
            }
            set
            {

                // Closing while a patient with a non-zero PatId is selected and IsInModify is set
                // calls LockPatient(false). All lock handling runs before _isOpened changes.
                if (!value && CurrentPatient != null && CurrentPatient.PatId != 0 && IsInModify) //关闭界面
                {
                    LockPatient(false);
                }
                else if (value && CurrentPatient != null && CurrentPatient.PatId != 0)
                {
                    // Opening with a patient checks the lock dictionary keyed by the PatId string.
                    // An entry held by another user ID shows a prompt and clears IsInModify; an
                    // entry held by this user sets it; no entry calls LockPatient(true) and sets
                    // it.
                    if (KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
                    {
                        if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) != UserProfiles.UserID.ToString())
                        {
                            // The dialog's answer is not read, so IsInModify is cleared whichever
                            // button is pressed.
                            FrmMessageBox.ShowDialog("有其他用户在操作此病人的收费信息，是否继续？", "系统提示");
                            IsInModify = false;
                        }
                        else
                        {
                            IsInModify = true;
                        }
                    }
                    else
                    {
                        LockPatient(true);
                        IsInModify = true;
                    }
                }

                SetProperty(ref _isOpened, value);
            }
        }

        /// <summary>
        /// 当前病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get
            {
                return _currentPatient;
            }
            set
            {
                // Lock handling runs before the value is stored, and only when the new patient's
                // PatId differs from the held one or no patient is held yet. Reselecting the same
                // PatId skips it.
                if (value != null)
                {
                    // userId is the lock holder for the new patient's PatId string; the branches
                    // below compare it with the current user ID string.
                    var userId = AlneDor.Config.Service.KeyLockSetting.GetLockDictValue(value.PatId.ToString());

                    if (_currentPatient != null && value.PatId != _currentPatient.PatId)
                    {
                        if (AlneDor.Config.Service.KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))
                        {
                            if (userId != AlneDor.Config.UserProfiles.UserID.ToString())
                            {
                                // When another user holds the lock, that user's BsUser name is
                                // loaded by parsing userId as an int and shown in a prompt. The
                                // selection still goes ahead and no lock is taken.
                                var LockUser = DBClientService.GetModelByID<BsUser>(int.Parse(userId));
                                FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", LockUser.Name), "系统提示");
                            }
                        }
                        else
                        {
                            // When there is no holder, UnLockPatient runs first and then the new
                            // PatId is locked to the current user.
                            UnLockPatient();
                            AlneDor.Config.Service.KeyLockSetting.Lock(value.PatId.ToString(), AlneDor.Config.UserProfiles.UserID.ToString());
                        }
                    }
                    else if (CurrentPatient == null)
                    {
                        if (AlneDor.Config.Service.KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))
                        {
                            if (userId != AlneDor.Config.UserProfiles.UserID.ToString())
                            {
                                var LockUser = DBClientService.GetModelByID<BsUser>(int.Parse(userId));
                                FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", LockUser.Name), "系统提示");
                            }
                        }
                        else
                        {
                            UnLockPatient();
                            AlneDor.Config.Service.KeyLockSetting.Lock(value.PatId.ToString(), AlneDor.Config.UserProfiles.UserID.ToString());
                        }
                    }
                }

                SetProperty(ref _currentPatient, value);

                // With Flag 0 and isnoset false, the patient's tallied, uncancelled invoices are
                // summed by AccountAmount. For example, amounts of 30 and 20 give 50, which is
                // above 0, so the user is asked whether to settle now.
                if (Flag == 0 && isnoset == false && CurrentPatient != null)
                {
                    var lstinvoice = DBClientService.GetList<OuInvoice>("PatId =@0 and IsTally and !IsCancel", CurrentPatient.PatId).ToList();
                    if (lstinvoice.Count > 0)
                    {
                        var jine = lstinvoice.Sum(T => T.AccountAmount);
                        if (jine > 0)
                        {
                            var IsHypothermia = FrmMessageBox.ShowDialog(string.Format("【{0}】累计未结记账总额：{1},是否现在结账 ？", CurrentPatient.PatientName, jine), "系统提示");
                            // Confirming replaces LayoutDisplayContent with the settlement form
                            // that RoleModuleTreeHelper resolves for this PatId.
                            if (IsHypothermia == true)
                            {
                                //跳转到结账界面
                                LayoutDisplayContent = AlneDor.Config.RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.OuPatient.FrmNewistally", CurrentPatient.PatId);
                            }
                        }

                    }
                }
                // PatDefaultCost runs on every assignment, including null and a reselection of the
                // same patient.
                PatDefaultCost();

                // A non-zero NurseId with a blank NurseName is filled from BsUser on the held
                // object itself. A user that is not found leaves the name blank.
                if (_currentPatient != null && _currentPatient.NurseId != 0)
                {
                    if (_currentPatient.NurseName == null || _currentPatient.NurseName.Trim() == "")
                    {
                        BsUser user = DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                        if (user != null) _currentPatient.NurseName = user.Name;
                    }
                }
            }
        }

        /// <summary>
        /// 当前记账明细列表序号
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                SetProperty(ref _index, value);
            }
        }

        /// <summary>
        /// 记账明细列表
        /// </summary>
        public List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl
        {
            get { return _lstUspOuInvoiceDtl; }
            set
            {
                if (value != null)
                {
                    // Counts the rows and formats the Amount sum to two decimals in both total
                    // slots. For example, rows of 10.5 and 4.5 give "共 2 条" with 15.00 in each
                    // slot; a null list shows zeros.
                    this.ItemDtlSummary = string.Format("共 {0} 条        原总金额： {1} 元   优惠后总金额： {2}元", value.Count, value.Sum(t => t.Amount).ToString("f2"), value.Sum(t => t.Amount).ToString("f2"));
                }
                else
                {
                    this.ItemDtlSummary = string.Format("共 0 条        原总金额： 0.00 元    优惠后总金额： 0.00元");
                }
                // The summary is set before the list, so it already reflects the new rows when the
                // list change is raised.
                SetProperty(ref _lstUspOuInvoiceDtl, value, false);

            }

        }
        /// <summary>
        /// 底部统计数据
        /// </summary>
        public string ItemDtlSummary
        {
            get { return _itemDtlSummary; }
            set
            {
                SetProperty(ref _itemDtlSummary, value);
            }
        }

        /// <summary>
        /// 获取过敏史病史
        /// </summary>
        private void GetHistoryAndSensitive()
        {
            // Builds a past-history text from CurrentAdEmr, writes it and the allergy text onto
            // CurrentPatient, then republishes the patient. CurrentAdEmr must be non-null whenever
            // a patient is selected.
            if (CurrentPatient == null)
                return;

            string PersonHistory = "";

            var Sensitive = "";



            // Each non-blank free-text field adds a labelled segment ending in ";", and each true
            // flag below adds its disease name, in this fixed order. If nothing is filled, the
            // history stays an empty string.
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.SurgeryHistory))
            {
                PersonHistory = string.Format("外科手术史:{0};", CurrentAdEmr.SurgeryHistory);
            }
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.MedicalHistory))
            {
                PersonHistory += string.Format(" 内科疾病史:{0};", CurrentAdEmr.MedicalHistory);
            }
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.InfectionHistory))
            {
                PersonHistory += string.Format(" 传染病史:{0};", CurrentAdEmr.InfectionHistory);
            }
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.OtherHistory))
            {
                PersonHistory += string.Format(" 其他既往史:{0};", CurrentAdEmr.OtherHistory);
            }
            //传染病史里的选项
            if (CurrentAdEmr.TheFlu)

            {
                PersonHistory += " 流感;";
            }
            if (CurrentAdEmr.ChickenPox)

            {
                PersonHistory += " 水痘;";
            }
            if (CurrentAdEmr.Rubella)

            {
                PersonHistory += " 风疹;";
            }
            if (CurrentAdEmr.HPV)

            {
                PersonHistory += " HPV;";
            }


            //内科疾病里的选项
            if (CurrentAdEmr.Hypertension)

            {
                PersonHistory += " 高血压;";
            }
            if (CurrentAdEmr.Asthma)

            {
                PersonHistory += " 哮喘;";
            }
            if (CurrentAdEmr.Diabetes)

            {
                PersonHistory += " 糖尿病;";
            }
            if (CurrentAdEmr.ThyroidDisease)

            {
                PersonHistory += " 甲状腺疾病;";
            }
            if (CurrentAdEmr.Cardiopathy)

            {
                PersonHistory += " 心脏病;";
            }
            if (CurrentAdEmr.ThromboticDiseases)

            {
                PersonHistory += " 血栓性疾病;";
            }
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.FamilyHistoryOther))
            {

                PersonHistory += string.Format(" 其他家族病史:{0};", CurrentAdEmr.FamilyHistoryOther);
            }


            // The allergy text is copied as it is, so a blank AllErgy overwrites any earlier
            // Sensitive value.
            Sensitive = CurrentAdEmr.AllErgy;

            CurrentPatient.PersonHistory = PersonHistory;

            CurrentPatient.Sensitive = Sensitive;
            // Assigning a deep clone gives the CurrentPatient setter a different instance from the
            // one held. Because the PatId is unchanged, the lock branches are skipped, but the
            // tally check, PatDefaultCost and the nurse lookup run again.
            var p = AlneDor.Framework.Services.Extension.DeepClone(CurrentPatient) as uspHisOuPatientQry;
            CurrentPatient = p;
            // Subscribers on this topic receive the cloned object, not the instance edited above.
            EventAggregatorInstance.Publish(CurrentPatient, "DcindexViewModel-CurrentPatient");

        }

        /// <summary>
        /// 获取过敏史病史用于中医辩证
        /// </summary>
        private void GetHistory()
        {
            // OldPAdemr keeps a deep copy of the record as it stands now, so later edits to
            // CurrentAdEmr do not change it. The unchanged patient is then republished on the same
            // topic that GetHistoryAndSensitive uses.
            OldPAdemr = AlneDor.Framework.Services.Extension.DeepClone(CurrentAdEmr) as AdEmr;
            EventAggregatorInstance.Publish(CurrentPatient, "DcindexViewModel-CurrentPatient");
        }

        /// <summary>
        /// 当前病历详情
        /// </summary>
        public AdEmr CurrentAdEmr
        {
            get
            {
                return _currentAdEmr;
            }
            set
            {
                // Both the new record and CurrentPatient are dereferenced after storing, so a
                // patient must be selected and the value must be non-null. Only a non-blank
                // OtherHistory or AllErgy overwrites the patient's fields; blank ones leave them
                // as they were.
                SetProperty(ref _currentAdEmr, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.OtherHistory))
                {
                    CurrentPatient.PersonHistory = CurrentAdEmr.OtherHistory;
                }
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.AllErgy))
                {
                    CurrentPatient.Sensitive = CurrentAdEmr.AllErgy;
                }
                string[] strary;
                // Uterus is stored as ";"-separated parts read by position. Fewer than four parts,
                // such as "a;b;c", changes none of the four fields, while a blank value loads the
                // default texts.
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    strary = CurrentAdEmr.Uterus.Split(';');
                    if (strary.Count() >= 4)
                    {
                        StrUterus1 = strary[0];
                        TxtUterus = strary[1];
                        StrUterus2 = strary[2];
                        StrUterus3 = strary[3];
                    }
                }
                else
                {
                    StrUterus1 = "前位";
                    TxtUterus = "正常大小";
                    StrUterus2 = "活动:可,质地:中等";
                    StrUterus3 = "骶韧带触痛结节及缩短:未及";
                }
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    // Cervical needs at least three parts, and an empty third part becomes "/";
                    // for example, "光;举痛(-);" gives "/" as the third value.
                    strary = CurrentAdEmr.Cervical.Split(';');
                    if (strary.Count() >= 3)
                    {
                        StrCervical1 = strary[0];
                        StrCervical2 = strary[1];
                        if (string.IsNullOrEmpty(strary[2].ToString()))
                            _strCervical3 = "/";
                        else
                            _strCervical3 = strary[2];
                    }
                }
                else
                {
                    // Here, as in the branch above, the third cervical value is written straight
                    // to the _strCervical3 field rather than through a property setter.
                    StrCervical1 = "光"; StrCervical2 = "举痛(-)"; _strCervical3 = "/";
                }

            }
        }


        /// <summary>
        /// 是否查询所有
        /// </summary>
        public bool IsSearchAll
        {
            get { return _isSearchAll; }
            set
            {
                SetProperty(ref _isSearchAll, value);
            }
        }

        /// <summary>
        /// 已缴费未发药
        /// </summary>
        public Visibility IsVisibility
        {
            get { return _isVisibility; }
            set
            {
                SetProperty(ref _isVisibility, value);
            }
        }

        /// <summary>
        /// 已收费处方明细
        /// </summary>
        public List<UspOuRecipeDtl> LstChargedOuRecipeDtl
        {
            get { return _lstChargedOuRecipeDtl; }
            // Stored without SetProperty, so replacing this list raises no change notification.
            set { _lstChargedOuRecipeDtl = value; }
        }
        /// <summary>
        /// 收费或退费的项目
        /// </summary>
        public List<BsItem> ChargeItem
        {
            get { return _chargeItem; }
            set
            {
                SetProperty(ref _chargeItem, value);
            }
        }

        /// <summary>
        /// 收费前金额
        /// </summary>
        public double BeforeAmount
        {
            get { return _beforeAmount; }
            set
            {
                SetProperty(ref _beforeAmount, value);
            }
        }

        /// <summary>
        /// 本次结算金额
        /// </summary>
        public double ActualAmount
        {
            get { return _actualAmount; }
            set
            {
                SetProperty(ref _actualAmount, value);
            }
        }

        /// <summary>
        /// 默认计次费
        /// </summary>
        public double DefaultCost
        {
            get { return _defaultCost; }
            set
            {
                SetProperty(ref _defaultCost, value);
            }
        }

        /// <summary>
        /// 个人支付
        /// </summary>
        public double AfterAmount
        {
            get { return _afterAmount; }
            set
            {
                SetProperty(ref _afterAmount, value);
            }
        }

        /// <summary>
        /// 是否能调整收费项目明细的数量
        /// </summary>
        public bool DgInvoiceDtlIsReadOnly
        {
            get { return _dgInvoiceDtlIsReadOnly; }
            set { SetProperty(ref _dgInvoiceDtlIsReadOnly, value); }
        }

        /// <summary>
        /// 费别
        /// </summary>
        public List<BsMzFeety> LstMzFeety
        {
            get { return _lstMzFeety; }
            set
            {
                SetProperty(ref _lstMzFeety, value);
            }
        }

        /// <summary>
        /// 项目组
        /// </summary>
        public List<BsTjItemClass> LstTjItemClass
        {
            get { return _lstTjItemClass; }
            set
            {
                SetProperty(ref _lstTjItemClass, value);
            }
        }

        /// <summary>
        /// 体检项目
        /// </summary>
        public ObservableCollection<BsTjItem> ChangTjitem
        {
            get { return _changTjitem; }
            set { SetProperty(ref _changTjitem, value); }
        }

        /// <summary>
        /// 布局显示内容
        /// </summary>
        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set
            {
                SetProperty(ref _layoutDisplayContent, value);
            }
        }

        #endregion
    }
}
