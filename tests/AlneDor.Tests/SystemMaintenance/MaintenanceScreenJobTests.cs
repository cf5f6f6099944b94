using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using Xunit;

namespace AlneDor.Tests.Maintenance
{
    /// <summary>
    /// 系统维护的会诊模板、诊断建议、问题列表：按界面的调用方式经 DBClientService、代理与桥读写本机 MariaDB
    /// </summary>
    [Collection("Bridge")]
    public class MaintenanceScreenJobTests
    {
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void ConsultationTemplateIsAddedChangedListedAndDeleted()
        {
            int id = DBClientService.Add(new TmpOuConsultation { TmpName = "模板" + tag, ConsultationReason = "理由", ConsultationAdvice = " ", IsActive = true, OperTime = DBClientService.GetServerTime() });
            TmpOuConsultation template = DBClientService.GetAllList<TmpOuConsultation>().Single(t => t.ID == id);
            template.ConsultationAdvice = "建议";
            Assert.True(DBClientService.Update(template));
            Assert.Equal("建议", DBClientService.GetModelByID<TmpOuConsultation>(id).ConsultationAdvice);

            DBClientService.DeleteModelByID<TmpOuConsultation>(id);
            Assert.DoesNotContain(DBClientService.GetAllList<TmpOuConsultation>(), t => t.ID == id);
        }

        [Fact]
        public void NewDiagnosisAdviceGetsItsIdIsFoundByItsDiseaseCodeAndResavingChangesThatRow()
        {
            TjSuggestion advice = new TjSuggestion { ClassId = 1, DiseaseCode = "D" + tag, Name = "病" + tag, Suggestion = "多休息", IsActive = true, ModiTime = DateTime.Now, IsModify = true };
            advice.ID = DBClientService.Add(advice);
            Assert.Equal("D" + tag, DBClientService.GetModelByID<TjSuggestion>(advice.ID).DiseaseCode);

            TjSuggestion saved = DBClientService.GetList<TjSuggestion>("DiseaseCode=@0", "D" + tag).Single();
            saved.Suggestion = "少熬夜";
            saved.IsModify = true;
            Assert.True(DBClientService.Save(new List<TjSuggestion> { saved }, false));
            Assert.Equal("少熬夜", DBClientService.GetList<TjSuggestion>("DiseaseCode=@0", "D" + tag).Single().Suggestion);
        }

        [Fact]
        public void ProblemListSavesTheEditedCheckupItem()
        {
            int id = DBClientService.Add(new BsTjItem { Code = "Q" + tag, Name = "项目" + tag, IsActive = true, ModiTime = DateTime.Now });
            BsTjItem item = DBClientService.GetModelByID<BsTjItem>(id);
            item.CommonProblem = "空腹抽血";
            Assert.True(DBClientService.Update(item));
            Assert.Equal("空腹抽血", DBClientService.GetModelByID<BsTjItem>(id).CommonProblem);
        }
    }
}
