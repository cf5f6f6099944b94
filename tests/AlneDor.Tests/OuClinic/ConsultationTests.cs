using System.Collections.Generic;
using AlneDor.Config.Service;
using AlneDor.Model;
using Xunit;

namespace AlneDor.Tests.OuClinic
{
    /// <summary>
    /// 会诊（FrmConsultation / ConsultationViewModel）：新建会诊记录、再次保存改同一条、按病人列出，按视图模型的调用方式（代理与桥，本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class ConsultationTests
    {
        [Fact]
        public void ConsultationIsAddedThenSavedAgainAsTheSameRecordAndListedForThePatient()
        {
            BsPatient patient = new OuClinicScene().Patient;
            OuConsultation info = new OuConsultation
            {
                PatientName = patient.Name,
                PatientId = patient.ID,
                PatientCode = patient.CardNo,
                CreateTime = DBClientService.GetServerTime(),
                Proposer = "张医生",
                ConsultationDoctors = "张医生",
                GroupId = "G1",
                ConsultationReason = "牙龈出血"
            };
            info.AttachePath = "Attached\\" + patient.ID + "\\G1";
            info.EndTime = DBClientService.GetServerTime();

            info.ID = DBClientService.Add(info);
            info.ConsultationAdvice = "牙周治疗";
            info.ServiceTime = 1.5;
            DBClientService.Update(info);

            OuConsultation saved = Assert.Single(DBClientService.GetList<OuConsultation>("PatientId = @0", patient.ID));
            Assert.Equal(info.ID, saved.ID);
            Assert.Equal("牙龈出血", saved.ConsultationReason);
            Assert.Equal("牙周治疗", saved.ConsultationAdvice);
            Assert.Equal(1.5, saved.ServiceTime);
            Assert.Equal(patient.Name, saved.PatientName);
        }
    }
}
