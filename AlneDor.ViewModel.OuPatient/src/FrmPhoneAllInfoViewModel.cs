using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 来电/去电时的病人全部信息：病人信息各页同病人全部信息，另记本次通话（沟通记录）
    /// </summary>
    public class FrmPhoneAllInfoViewModel : FrmPatientAllInfoViewModel
    {
        private OuCommunicateLog _ouCommunicate = new OuCommunicateLog();

        public FrmPhoneAllInfoViewModel()
        {
            SaveCommunicateCommand = new ViewModelCommand(p => SaveCommunicate());
        }

        /// <summary>当前病人；换人时开始一条新的通话记录</summary>
        public new uspHisOuPatientQry CurrentPatient
        {
            get { return base.CurrentPatient; }
            set
            {
                base.CurrentPatient = value;
                OuCommunicate = value == null ? new OuCommunicateLog() : new OuCommunicateLog
                {
                    PatID = value.PatId,
                    Name = value.PatientName,
                    Phone = value.Mobile,
                    Type = (int)EnumCommunicationType.电话,
                    OperId = UserProfiles.UserID
                };
            }
        }

        /// <summary>本次通话（通话时长由界面计时写入）</summary>
        public OuCommunicateLog OuCommunicate
        {
            get { return _ouCommunicate; }
            set { SetProperty(ref _ouCommunicate, value); }
        }

        /// <summary>保存通话记录</summary>
        public ICommand SaveCommunicateCommand { get; private set; }

        private void SaveCommunicate()
        {
            if (OuCommunicate == null || OuCommunicate.PatID == 0) return;
            OuCommunicate.OperTime = DBClientService.GetServerTime();
            ReturnValue rv = OuPatientBusiness.SaveSmsOuCommunicateLogToDatabase(OuCommunicate);
            if (rv.ErrorCode == 0)
            {
                OuCommunicate.ID = System.Convert.ToInt32(rv.Returns);
                FrmMessageRemind.Show("保存成功！");
            }
            else
                FrmMessageRemind.Show("保存失败！" + rv.ErrorMsg);
        }
    }
}
