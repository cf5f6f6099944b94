using System;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Tests.OuClinic;
using Xunit;

namespace AlneDor.Tests.Main
{
    /// <summary>
    /// 远程会诊与培训：初始化窗口（initializationViewModel）列出启用的医联体；课程记录（CourseRecord）列出报名人员，
    /// 课堂（Classroom）列出课程的全部人员。按界面的调用方式（代理与桥，本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class RemoteTrainTests
    {
        [Fact]
        public void OnlyActiveDoctorTeamsAreListedForTheChoice()
        {
            DoctorTeam active = OuClinicScene.Add(new DoctorTeam { DoctorTeamIIS = "http://" + OuClinicScene.Tag("t"), IsActive = true });
            DoctorTeam stopped = OuClinicScene.Add(new DoctorTeam { DoctorTeamIIS = "http://" + OuClinicScene.Tag("t"), IsActive = false });

            var list = RemoteTrainService.GetList<DoctorTeam>("IsActive", new object[0]).ToList();

            Assert.Equal(active.DoctorTeamIIS, list.Single(t => t.ID == active.ID).DoctorTeamIIS);
            Assert.DoesNotContain(list, t => t.ID == stopped.ID);
        }

        [Fact]
        public void CourseListsItsApplicantsAndAllItsMembersWithTheTeacher()
        {
            Customer hos = OuClinicScene.Add(new Customer { Code = OuClinicScene.Tag("H"), Name = OuClinicScene.Tag("机构") });
            int courseID = new Random().Next(1000000, int.MaxValue);
            RtPersonnel teacher = OuClinicScene.Add(new RtPersonnel { DeptID = hos.ID, PersonID = 1, JobTitle = "主任医师", BirthDate = new DateTime(1970, 1, 1) });
            RtPersonnel student = OuClinicScene.Add(new RtPersonnel { DeptID = hos.ID, PersonID = 2, Mobile = "13800000001", BirthDate = new DateTime(1990, 1, 1) });
            RtPersonnel quitter = OuClinicScene.Add(new RtPersonnel { DeptID = hos.ID, PersonID = 3, BirthDate = new DateTime(1990, 1, 1) });
            OuClinicScene.Add(new RtCoursePerson { CourseID = courseID, PID = teacher.ID, IsTeacher = true, ApplyTime = DateTime.Now, PayTime = DateTime.Now });
            RtCoursePerson applied = OuClinicScene.Add(new RtCoursePerson { CourseID = courseID, PID = student.ID, ApplyTime = DateTime.Now, PayTime = DateTime.Now });
            OuClinicScene.Add(new RtCoursePerson { CourseID = courseID, PID = quitter.ID, IsCancel = true, ApplyTime = DateTime.Now, PayTime = DateTime.Now });

            RtApplyPerson applicant = Assert.Single(RemoteTrainService.SearchApplyPerson(courseID));
            Assert.Equal(applied.ID, applicant.ID);
            Assert.Equal(2, applicant.PersonID);
            Assert.Equal("13800000001", applicant.Mobile);

            var members = RemoteTrainService.GetLstUserDetailInfo(courseID, 0);
            Assert.Equal(new[] { 1, 2 }, members.Select(t => t.UserID).OrderBy(t => t).ToArray());
            RtUserDetailInfo head = members.Single(t => t.IsTeacher);
            Assert.Equal(1, head.UserID);
            Assert.Equal("主任医师", head.JobTitile);
            Assert.Equal(hos.Name, head.Department);

            // 报名人员按报名先后列出
            RtPersonnel early = OuClinicScene.Add(new RtPersonnel { DeptID = hos.ID, PersonID = 4, BirthDate = new DateTime(1990, 1, 1) });
            RtCoursePerson earlier = OuClinicScene.Add(new RtCoursePerson { CourseID = courseID, PID = early.ID, ApplyTime = applied.ApplyTime.AddMinutes(-5), PayTime = DateTime.Now });
            Assert.Equal(new[] { earlier.ID, applied.ID }, RemoteTrainService.SearchApplyPerson(courseID).Select(t => t.ID).ToArray());
        }
    }
}
