using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using Xunit;

namespace AlneDor.Tests.Maintenance
{
    /// <summary>
    /// 系统维护的会诊模板、诊断建议、问题列表、体检项目配置与接口：按界面的调用方式经 DBClientService、代理与桥读写本机 MariaDB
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

        [Fact]
        public void ACheckupItemsChannelsAndInterfacesAreSavedListedAndDeletedAsTheirWindowsDo()
        {
            string code = "Q" + tag;
            // 体检项目配置：新行保存时记上项目编码，窗口按项目编码列出
            ReturnValue saved = OuClinicDiagnosis.SaveTjChannel(new List<TjChannel>(), new List<TjChannel> { new TjChannel { TjitemCode = code, IsModify = true }, new TjChannel { TjitemCode = code, IsModify = true } });
            Assert.Equal(0, saved.ErrorCode);
            List<TjChannel> channels = DBClientService.GetList<TjChannel>("TjitemCode = @0", new object[] { code });
            Assert.Equal(2, channels.Count);
            // 删除一行已存的行与一行未存的新行（窗口把它也放进删除列表）后保存，列表只剩另一行
            channels[1].IsModify = true;
            ReturnValue again = OuClinicDiagnosis.SaveTjChannel(new List<TjChannel> { channels[0], new TjChannel() }, new List<TjChannel> { channels[1] });
            Assert.True(again.ErrorCode == 0, again.ErrorMsg);
            Assert.Equal(channels[1].ID, DBClientService.GetList<TjChannel>("TjitemCode = @0", new object[] { code }).Single().ID);

            // 体检项目接口：成功为 1（窗口按 1 重新列出），删除已存的行
            TjItemInterface kept = new TjItemInterface { TjItemCode = code, ItemInterface = "A" + tag, Plan = 2, IsModify = true };
            Assert.Equal(1, OuClinicDiagnosis.SaveTjItemInterface(new List<TjItemInterface> { kept, new TjItemInterface { TjItemCode = code, ItemInterface = "B" + tag, IsModify = true } }, new List<TjItemInterface>()).ErrorCode);
            List<TjItemInterface> interfaces = DBClientService.GetList<TjItemInterface>("TjItemCode =@0", new object[] { code }).OrderBy(t => t.ID).ToList();
            Assert.Equal(new[] { "A" + tag, "B" + tag }, interfaces.Select(t => t.ItemInterface));
            Assert.Equal(1, OuClinicDiagnosis.SaveTjItemInterface(new List<TjItemInterface> { interfaces[0] }, new List<TjItemInterface> { interfaces[1] }).ErrorCode);
            TjItemInterface left = DBClientService.GetList<TjItemInterface>("TjItemCode =@0", new object[] { code }).Single();
            Assert.Equal(interfaces[0].ID, left.ID);
            Assert.Equal(2, left.Plan);
        }
    }
}
