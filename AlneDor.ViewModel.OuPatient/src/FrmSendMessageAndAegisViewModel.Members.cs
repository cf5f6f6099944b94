using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Toolkit.Extension;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 短信外呼视图逻辑类：短信模板、历史记录、批量发送
    /// </summary>
    public partial class FrmSendMessageAndAegisViewModel
    {
        #region 加载
        /// <summary>
        /// 界面加载后在后台加载下拉值、模板与待发送病人
        /// </summary>
        private void LoadedDoBackgroundThread(object obj)
        {
            if (!_bwGetData.IsBusy)
                _bwGetData.RunWorkerAsync();
        }

        /// <summary>
        /// 当前病人的历史短信、微信
        /// </summary>
        private void QueryHistoryLog()
        {
            LstHistorySMS = DBClientService.GetList<OuCommunicateLog>("PatID = @0 and OperTime >= @1 and OperTime < @2", PatientID, QueryStartTime.Date, QueryEndTime.Date.AddDays(1))
                .OrderByDescending(t => t.OperTime).ToList();
        }
        #endregion

        #region 短信模板
        /// <summary>
        /// 加载启用的短信模板，按类型组成模板树，并取默认模板
        /// </summary>
        public void GetInformationTmpList()
        {
            LstInfoTemplate = DBClientService.GetList<BsInformationTmp>("IsActive");
            List<TempateBsInformation> tree = new List<TempateBsInformation>();
            foreach (IGrouping<int, BsInformationTmp> group in LstInfoTemplate.GroupBy(t => t.Type).OrderBy(t => t.Key))
            {
                string typeName = Enum.IsDefined(typeof(EnumOuCommunicateType), group.Key) ? ((EnumOuCommunicateType)group.Key).ToString() : group.Key.ToString();
                TempateBsInformation node = new TempateBsInformation { BsInformationTmpInfo = new BsInformationTmp { Type = group.Key, Content = typeName } };
                foreach (BsInformationTmp item in group)
                    node.LstInfoChildrenTemplateTemplate.Add(new TempateBsInformation { BsInformationTmpInfo = item });
                tree.Add(node);
            }
            LstInformationTmp = tree;
            DefaultInformationTmp = LstInfoTemplate.FirstOrDefault(t => t.IsDefault) ?? new BsInformationTmp();
        }

        /// <summary>
        /// 双击模板：模板内容作为当前短信内容
        /// </summary>
        private void InfoTemplateTreeViewDoubleClick(object obj)
        {
            TempateBsInformation node = obj as TempateBsInformation;
            if (node == null || node.BsInformationTmpInfo == null || node.BsInformationTmpInfo.ID == 0)
                return;
            OuCommunicateLog log = CurrentOuCommunicateLog;
            log.Comments = ReplaceTemplate(node.BsInformationTmpInfo.Content, null, null);
            CurrentOuCommunicateLog = null;
            CurrentOuCommunicateLog = log;
            TextLegth = log.Comments.Length;
        }

        /// <summary>
        /// 选中模板：载入编辑
        /// </summary>
        private void InfoTemplateTreeViewSelectedItemChanged(object obj)
        {
            TempateBsInformation node = obj as TempateBsInformation;
            if (node == null || node.BsInformationTmpInfo == null)
                return;
            _isUpdateOrSave = 0;
            InformationTmp = node.BsInformationTmpInfo.ID == 0 ? new BsInformationTmp { Type = node.BsInformationTmpInfo.Type, IsActive = true } : node.BsInformationTmpInfo;
        }

        /// <summary>
        /// 模板设置：选中类型，列表显示该类型的模板
        /// </summary>
        private void InformationTmpTreeViewSelectedItemChanged(object obj)
        {
            TempateBsInformation node = obj as TempateBsInformation;
            if (node == null || node.BsInformationTmpInfo == null)
                return;
            int type = node.BsInformationTmpInfo.Type;
            DataGridLstInformationTmp = LstInfoTemplate.FindAll(t => t.Type == type);
            TempLstInformationTmp = null;
            IsToolEnabledByNewData = true;
            IsToolEnabledByUpData = false;
            IsToolEnabledBySaveData = false;
            IsTempTextEnabled = false;
        }

        /// <summary>
        /// 模板设置：选中列表中的模板
        /// </summary>
        private void InfoTemplateDataGridSelectedItemChanged(object obj)
        {
            BsInformationTmp tmp = obj as BsInformationTmp;
            if (tmp == null)
                return;
            TempLstInformationTmp = tmp;
            IsToolEnabledByUpData = true;
            IsToolEnabledBySaveData = true;
            IsTempTextEnabled = true;
        }

        /// <summary>
        /// 模板设置：作废模板
        /// </summary>
        private void InfoTemplateDataGridDeleteItem(object obj)
        {
            BsInformationTmp tmp = obj as BsInformationTmp;
            if (tmp == null || tmp.ID == 0)
                return;
            if (FrmMessageBox.ShowDialog("确定删除该短信模板？", "系统提示") != true)
                return;
            tmp.IsActive = false;
            tmp.IsModify = true;
            DBClientService.Update(tmp);
            GetInformationTmpList();
            DataGridLstInformationTmp = LstInfoTemplate.FindAll(t => t.Type == tmp.Type);
        }

        /// <summary>
        /// 保存正在编辑的模板
        /// </summary>
        private void SaveInformationTmp(object obj)
        {
            BsInformationTmp tmp = InformationTmp;
            if (tmp == null || string.IsNullOrWhiteSpace(tmp.Content))
            {
                FrmMessageRemind.Show("请输入模板内容！", "提示");
                return;
            }
            tmp.IsActive = true;
            if (tmp.ID == 0)
                DBClientService.Add(tmp);
            else
            {
                tmp.IsModify = true;
                DBClientService.Update(tmp);
            }
            FrmMessageRemind.Show("保存成功！", "提示");
            _isUpdateOrSave = 1;
            GetInformationTmpList();
        }

        /// <summary>
        /// 设为默认模板：同类型的其余模板取消默认
        /// </summary>
        private void SaveInformationTmpByDefaultChange(object obj)
        {
            BsInformationTmp tmp = obj as BsInformationTmp;
            if (tmp == null || tmp.ID == 0)
                return;
            List<BsInformationTmp> changed = new List<BsInformationTmp> { tmp };
            if (tmp.IsDefault)
                changed.AddRange(LstInfoTemplate.FindAll(t => t.Type == tmp.Type && t.ID != tmp.ID && t.IsDefault));
            foreach (BsInformationTmp item in changed)
            {
                if (item != tmp)
                    item.IsDefault = false;
                item.IsModify = true;
            }
            DBClientService.Update(changed, true);
            GetInformationTmpList();
        }

        /// <summary>
        /// 短信类型改变：按类型重新生成短信内容
        /// </summary>
        private void MessageTypeChanged(object obj)
        {
            if (obj == null)
                return;
            int type = obj is KeyValuePair<int, string> ? ((KeyValuePair<int, string>)obj).Key : Convert.ToInt32(obj);
            OuCommunicateLog log = CurrentOuCommunicateLog;
            log.Type = type;
            log.Comments = GetCommunicateLogComments(type, _followPatient, _bookTime, null);
            CurrentOuCommunicateLog = null;
            CurrentOuCommunicateLog = log;
        }

        /// <summary>
        /// 按类型取默认（无默认取第一条）模板生成短信内容
        /// </summary>
        private string GetCommunicateLogComments(int type, FollowPatient followPatient, UspPatBookDtlQry bookDetail, object other)
        {
            if (LstInfoTemplate == null)
                GetInformationTmpList();
            BsInformationTmp tmp = LstInfoTemplate.FirstOrDefault(t => t.Type == type && t.IsDefault) ?? LstInfoTemplate.FirstOrDefault(t => t.Type == type);
            if (tmp == null)
                return string.Empty;
            return ReplaceTemplate(tmp.Content, followPatient, bookDetail);
        }

        /// <summary>
        /// 替换模板中的病人、预约、回访与诊所占位
        /// </summary>
        private string ReplaceTemplate(string content, FollowPatient followPatient, UspPatBookDtlQry bookDetail)
        {
            content = (content ?? string.Empty).Replace("【病人姓名】", PatientName).Replace("【病人性别】", GetSexName(PatientSex)).Replace("【诊所名称】", UserProfiles.LocationName);
            if (bookDetail != null)
                content = content.Replace("【预约时间】", bookDetail.PreRegTime.ToString("yyyy-MM-dd") + " " + bookDetail.PreRegTimeSpan).Replace("【医生】", bookDetail.DoctorName);
            if (followPatient != null)
                content = content.Replace("【回访时间】", followPatient.FollowTime.ToString("yyyy-MM-dd"));
            return content;
        }

        /// <summary>
        /// 设置当前短信类型与批量发送的页签、模板类型
        /// </summary>
        private void SetBatchSendMessageType(int messageType, int batchSendMessageType, int templateType)
        {
            CurrentOuCommunicateLog.Type = messageType;
            BatchSendMessageType = batchSendMessageType;
            if (LstInfoTemplate != null)
                DefaultInformationTmp = LstInfoTemplate.FirstOrDefault(t => t.Type == templateType && t.IsDefault) ?? DefaultInformationTmp;
        }
        #endregion

        #region 批量发送查询条件
        /// <summary>
        /// 页签切换：只有当前批量发送页签可查询
        /// </summary>
        private void TabControlChanged()
        {
            bool isBatch = NewSelectTabItemTrunk == 1;
            IsCanQueryBook = isBatch && BatchSendMessageType == 0;
            IsCanQueryFollow = isBatch && BatchSendMessageType == 1;
            IsCanQueryOther = isBatch && BatchSendMessageType == 2;
        }

        private void StartAgeChanged()
        {
            if (SearchEndAge < SearchStartAge)
                SearchEndAge = 200;
        }

        private void EndAgeChanged()
        {
            if (SearchEndAge < SearchStartAge)
                SearchStartAge = 0;
        }

        /// <summary>
        /// 清空其它病人查询条件
        /// </summary>
        private void EmptySearchConditionOther()
        {
            SearchOtherName = string.Empty;
            SearchStartAge = 0;
            SearchEndAge = 200;
            Sex = string.Empty;
            SearchDoctorId = 0;
            SearchCnBookingPurpose = string.Empty;
        }

        /// <summary>
        /// 清空回访病人查询条件
        /// </summary>
        private void EmptySearchConditionFollow()
        {
            SearchFollowOperID = 0;
            SearchFollowTimeQuantum = string.Empty;
            SearchFollowType = (int)EnumFollowType.所有回访;
            SearchFollowStatus = (int)EnumFollowStatus.所有回访;
            SearchFollowWay = (int)EnumFollowWay.所有回访;
        }

        /// <summary>
        /// 清空预约病人查询条件
        /// </summary>
        private void EmptySearchConditionBook()
        {
            SearchBookOperID = 0;
            SearchBookName = string.Empty;
            SearchBookIsReturnVisit = string.Empty;
        }
        #endregion

        #region 批量发送病人
        /// <summary>
        /// 时段内的预约病人
        /// </summary>
        private void QueryBookPatientByTimeExecute()
        {
            List<UspPreRegInfoQry> list = OuClinicDiagnosis.GetPreRegInfoByDoctorIDTime(SearchBookOperID, BookBatchPatientByBeginTime.Date, BookBatchPatientByEndTime.Date.AddDays(1));
            if (!string.IsNullOrWhiteSpace(SearchBookName))
                list = list.FindAll(t => t.PatName != null && t.PatName.Contains(SearchBookName.Trim()));
            BookBatchSendPatients = list.Select(t => new TempateUspPreRegInfoQry { OuHosInfoPatient = t }).ToList();
            SelectBookBatchSendPatient = new List<TempateUspPreRegInfoQry>();
        }

        /// <summary>
        /// 时段内的回访病人
        /// </summary>
        private void QueryFollowPatientByTimeExecute()
        {
            List<FollowPatient> list = OuPatientBusiness.SearchFollowPatientList(FollowBatchPatientByBeginTime.Date, FollowBatchPatientByEndTime.Date.AddDays(1), SearchFollowStatus, SearchFollowType, 0, string.Empty, UserProfiles.LocationID);
            if (SearchFollowOperID > 0)
                list = list.FindAll(t => t.OperID == SearchFollowOperID);
            if (SearchFollowWay != (int)EnumFollowWay.所有回访)
                list = list.FindAll(t => t.FollowWay == SearchFollowWay);
            if (!string.IsNullOrWhiteSpace(SearchFollowTimeQuantum))
                list = list.FindAll(t => t.TimeQuantum == SearchFollowTimeQuantum);
            FollowBatchSendPatients = list.Select(t => new TempateFollowPatient { FollowInfoPatient = t, OuHosInfoPatient = DBClientService.GetModelByID<OuHosInfo>(t.MzRegID) ?? new OuHosInfo() }).ToList();
            SelectFollowBatchSendPatient = new List<TempateFollowPatient>();
        }

        /// <summary>
        /// 时段内建档的其它病人（按姓名、年龄段、性别）
        /// </summary>
        private void QueryOtherPatientByTimeExecute()
        {
            List<BsPatient> list = DBClientService.GetList<BsPatient>("IsActive and !IsHide and OperTime >= @0 and OperTime < @1", OtherBatchPatientByBeginTime.Date, OtherBatchPatientByEndTime.Date.AddDays(1));
            if (!string.IsNullOrWhiteSpace(SearchOtherName))
                list = list.FindAll(t => t.Name != null && t.Name.Contains(SearchOtherName.Trim()));
            if (SearchEndAge > 0)
                list = list.FindAll(t => t.Age >= SearchStartAge && t.Age <= SearchEndAge);
            string sex = Sex == "男" ? "M" : Sex == "女" ? "F" : string.Empty;
            if (sex != string.Empty)
                list = list.FindAll(t => t.Sex == sex);
            OtherBatchSendPatients = list.Select(t => new TempateBsPatient { BsInfoPatient = new UspPatientQry { ID = t.ID, Phone = t.Mobile } }).ToList();
            SelectOtherBatchSendPatient = new List<TempateBsPatient>();
        }

        /// <summary>
        /// 勾选一位病人：按勾选重算该类病人的发送名单
        /// </summary>
        private void CbSelectSendExecute(object obj)
        {
            if (obj is TempateUspPreRegInfoQry)
                SelectBookBatchSendPatient = BookBatchSendPatients.FindAll(t => t.IsSelectSend);
            else if (obj is TempateFollowPatient)
                SelectFollowBatchSendPatient = FollowBatchSendPatients.FindAll(t => t.IsSelectSend);
            else if (obj is TempateBsPatient)
                SelectOtherBatchSendPatient = OtherBatchSendPatients.FindAll(t => t.IsSelectSend);
            else if (obj is PatientTempate)
                SelectVipBatchSendPatient = new System.Collections.ObjectModel.ObservableCollection<PatientTempate>(PatientQryList.Where(t => t.IsSelectSend));
            CountSelected();
        }

        /// <summary>
        /// 全选/全不选一类病人（预约、回访、其它、病人）
        /// </summary>
        public void CbAllSelectSendExecute(object obj)
        {
            string kind = obj == null ? string.Empty : obj.ToString();
            if (kind == EnumOuCommunicateType.预约.GetEnumName())
            {
                BookBatchSendPatients.ForEach(t => t.IsSelectSend = IsAllSelectSendIsBook == true);
                SelectBookBatchSendPatient = BookBatchSendPatients.FindAll(t => t.IsSelectSend);
            }
            else if (kind == EnumOuCommunicateType.回访.GetEnumName())
            {
                FollowBatchSendPatients.ForEach(t => t.IsSelectSend = IsAllSelectSendIsFollow == true);
                SelectFollowBatchSendPatient = FollowBatchSendPatients.FindAll(t => t.IsSelectSend);
            }
            else if (kind == EnumOuCommunicateType.其它.GetEnumName())
            {
                OtherBatchSendPatients.ForEach(t => t.IsSelectSend = IsAllSelectSendIsOther == true);
                SelectOtherBatchSendPatient = OtherBatchSendPatients.FindAll(t => t.IsSelectSend);
            }
            else if (kind == EnumOuCommunicateType.病人.GetEnumName())
            {
                foreach (PatientTempate item in PatientQryList)
                    item.IsSelectSend = IsAllSelectSendIsVip == true;
                SelectVipBatchSendPatient = new System.Collections.ObjectModel.ObservableCollection<PatientTempate>(PatientQryList.Where(t => t.IsSelectSend));
            }
            CountSelected();
        }

        /// <summary>
        /// 当前批量页签的已选人数
        /// </summary>
        private void CountSelected()
        {
            int count = BatchSendMessageType == 0 ? SelectBookBatchSendPatient.Count
                : BatchSendMessageType == 1 ? SelectFollowBatchSendPatient.Count
                : BatchSendMessageType == 2 ? SelectOtherBatchSendPatient.Count
                : SelectVipBatchSendPatient.Count;
            BatchSendPatientCountToMsm = count;
            BatchSendPatientCountToWx = count;
        }

        /// <summary>
        /// 能否批量发送：已选病人且已填内容
        /// </summary>
        public bool CanBatchSendMSMExecute(string kind)
        {
            int count = kind == EnumOuCommunicateType.预约.GetEnumName() ? SelectBookBatchSendPatient.Count
                : kind == EnumOuCommunicateType.回访.GetEnumName() ? SelectFollowBatchSendPatient.Count
                : kind == EnumOuCommunicateType.其它.GetEnumName() ? SelectOtherBatchSendPatient.Count
                : SelectVipBatchSendPatient.Count;
            string text = kind == EnumOuCommunicateType.预约.GetEnumName() ? BookBatchSendText
                : kind == EnumOuCommunicateType.回访.GetEnumName() ? FollowBatchSendText
                : kind == EnumOuCommunicateType.其它.GetEnumName() ? OtherBatchSendText
                : VipBatchSendText;
            if (count == 0)
            {
                FrmMessageRemind.Show("请选择要发送的客人！", "提示");
                return false;
            }
            if (string.IsNullOrWhiteSpace(text))
            {
                FrmMessageRemind.Show("请输入发送内容！", "提示");
                return false;
            }
            BatchSendPatientCountToMsm = count;
            BatchSendPatientCountToWx = count;
            return true;
        }

        /// <summary>
        /// 批量发送确认
        /// </summary>
        public bool BatchSendConfirmInfo()
        {
            return FrmMessageBox.ShowDialog(string.Format("确定向选中的 {0} 位客人发送？", BatchSendPatientCountToMsm), "系统提示") == true;
        }

        /// <summary>
        /// 短信余量是否够本次发送
        /// </summary>
        public bool CanSendSmsOfSurplus()
        {
            int need = NewSelectTabItemTrunk == 1 ? BatchSendPatientCountToMsm : 1;
            return SmsSurplus >= need;
        }

        /// <summary>
        /// 开始批量发送（参数为病人类别：预约、回访、其它、病人）
        /// </summary>
        private void SaveBookBatchInfoOuCommunicateLogExecute(object obj)
        {
            stringText = obj == null ? string.Empty : obj.ToString();
            BatchSendPatientSuccessCountToMsm = 0;
            BatchSendPatientFailureCountToMsm = 0;
            BatchSendPatientSuccessCountToWx = 0;
            BatchSendPatientFailureCountToWx = 0;
            if (!_bwBatchSendSmsAndWx.IsBusy)
                _bwBatchSendSmsAndWx.RunWorkerAsync();
        }

        private void SaveBookedBatchSendMsgAndWx()
        {
            BookBatchSendFailurePatientToMsm = new List<TempateUspPreRegInfoQry>();
            BookBatchSendFailurePatientToWx = new List<TempateUspPreRegInfoQry>();
            foreach (TempateUspPreRegInfoQry item in SelectBookBatchSendPatient.FindAll(t => t.IsRightPhone))
            {
                UspPreRegInfoQry pat = item.OuHosInfoPatient;
                bool[] sent = BatchSend(pat.PatID, pat.PatName, pat.Mobile, (int)EnumOuCommunicateType.预约, BookBatchSendText);
                if (!sent[0]) BookBatchSendFailurePatientToMsm.Add(item);
                if (!sent[1]) BookBatchSendFailurePatientToWx.Add(item);
            }
        }

        private void SaveFollowedBatchSendMsgAndWx()
        {
            FollowBatchSendFailurePatientToMsm = new List<TempateFollowPatient>();
            FollowBatchSendFailurePatientToWx = new List<TempateFollowPatient>();
            foreach (TempateFollowPatient item in SelectFollowBatchSendPatient.FindAll(t => t.IsRightPhone))
            {
                bool[] sent = BatchSend(item.FollowInfoPatient.PatID, item.FollowInfoPatient.PatientName, item.OuHosInfoPatient.BookingTel, (int)EnumOuCommunicateType.回访, FollowBatchSendText);
                if (!sent[0]) FollowBatchSendFailurePatientToMsm.Add(item);
                if (!sent[1]) FollowBatchSendFailurePatientToWx.Add(item);
            }
        }

        private void SaveOtheredBatchSendMsgAndWx()
        {
            OtherBatchSendFailurePatientToMsm = new List<TempateBsPatient>();
            OtherBatchSendFailurePatientToWx = new List<TempateBsPatient>();
            foreach (TempateBsPatient item in SelectOtherBatchSendPatient.FindAll(t => t.IsRightPhone))
            {
                BsPatient pat = DBClientService.GetModelByID<BsPatient>(item.BsInfoPatient.ID);
                bool[] sent = BatchSend(pat.ID, pat.Name, item.BsInfoPatient.Phone, (int)EnumOuCommunicateType.其它, OtherBatchSendText);
                if (!sent[0]) OtherBatchSendFailurePatientToMsm.Add(item);
                if (!sent[1]) OtherBatchSendFailurePatientToWx.Add(item);
            }
        }

        private void SaveVipBatchSendMsgAndWx()
        {
            foreach (PatientTempate item in SelectVipBatchSendPatient.Where(t => t.IsRightPhone).ToList())
            {
                BsPatient pat = DBClientService.GetModelByID<BsPatient>(item.PatientQry.ID);
                BatchSend(pat.ID, pat.Name, item.PatientQry.Mobile, (int)EnumOuCommunicateType.病人, VipBatchSendText);
            }
        }

        /// <summary>
        /// 向一位病人发送短信（及微信），发送成功的记入沟通日志；返回 [短信是否成功, 微信是否成功]
        /// </summary>
        private bool[] BatchSend(int patId, string patName, string phone, int type, string text)
        {
            string content = (text ?? string.Empty).Replace("【病人姓名】", patName);
            bool smsOk = true, wxOk = true;
            if (IsBatchSendMsm || IsBatchSendMsmAndWx)
            {
                smsOk = CommonServices.SendMessage(phone, content, ClinicSign).ErrorCode == 0;
                if (smsOk)
                {
                    BatchSendPatientSuccessCountToMsm++;
                    SaveBatchLog(patId, patName, phone, type, NotifyType.SMS, content);
                }
                else
                    BatchSendPatientFailureCountToMsm++;
            }
            if (IsBatchSendMsmAndWx || !IsBatchSendMsm)
            {
                BsPatient pat = DBClientService.GetModelByID<BsPatient>(patId);
                string webUserCode = pat == null ? null : pat.WebUserCode;
                wxOk = !string.IsNullOrEmpty(webUserCode) && _userInterface.NoticeToWx(webUserCode, content).ErrorCode == 0;
                if (wxOk)
                {
                    BatchSendPatientSuccessCountToWx++;
                    SaveBatchLog(patId, patName, webUserCode, type, NotifyType.WX, content);
                }
                else
                    BatchSendPatientFailureCountToWx++;
            }
            return new[] { smsOk, wxOk };
        }

        private void SaveBatchLog(int patId, string patName, string phone, int type, NotifyType notifyType, string content)
        {
            OuPatientBusiness.SaveSmsOuCommunicateLogToDatabase(new OuCommunicateLog
            {
                PatID = patId,
                Name = patName,
                Phone = phone,
                Type = type,
                NotifyType = (int)notifyType,
                Comments = content,
                OperId = UserProfiles.UserID,
                OperTime = DBClientService.GetServerTime()
            });
        }
        #endregion
    }
}
