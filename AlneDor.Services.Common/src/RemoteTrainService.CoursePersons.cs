using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Services.Common
{
    public partial class RemoteTrainService
    {
        /// <summary>
        /// 查询课程的报名人员（未取消、非教师）
        /// </summary>
        public List<RtApplyPerson> SearchApplyPerson(int courseID)
        {
            return (from cp in _db.DataRepository.GetQueryable<RtCoursePerson>()
                    join p in _db.DataRepository.GetQueryable<RtPersonnel>() on cp.PID equals p.ID
                    where cp.CourseID == courseID && !cp.IsCancel && !cp.IsTeacher
                    orderby cp.ApplyTime
                    select new RtApplyPerson
                    {
                        ID = cp.ID,
                        PersonID = p.PersonID,
                        DeptID = p.DeptID,
                        Mobile = p.Mobile,
                        ApplyTime = cp.ApplyTime
                    }).ToList();
        }

        /// <summary>
        /// 查询课程的用户明细（未取消的教师与报名人员），personID 为 0 时查全部
        /// </summary>
        public List<RtUserDetailInfo> GetLstUserDetailInfo(int courseID, int personID)
        {
            return (from cp in _db.DataRepository.GetQueryable<RtCoursePerson>()
                    join p in _db.DataRepository.GetQueryable<RtPersonnel>() on cp.PID equals p.ID
                    join c in _db.DataRepository.GetQueryable<Customer>() on p.DeptID equals c.ID
                    where cp.CourseID == courseID && !cp.IsCancel && (personID == 0 || p.PersonID == personID)
                    select new RtUserDetailInfo
                    {
                        ID = cp.ID,
                        UserID = p.PersonID,
                        DepartID = p.DeptID,
                        Department = c.Name,
                        BirthDate = p.BirthDate,
                        Introduce = p.Introduce,
                        IsTeacher = cp.IsTeacher,
                        JobTitile = p.JobTitle,
                        Mobile = p.Mobile,
                        Photo = p.Photo,
                        Sex = p.Sex
                    }).ToList();
        }
    }
}
