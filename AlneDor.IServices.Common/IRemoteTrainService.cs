using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.IServices.Common
{
    /// <summary>
    /// 远程培训服务接口
    /// </summary>
    public interface IRemoteTrainService
    {
        ReturnValue SaveCourse(RtCourse rtCourse, int hosID, RtPersonnel rtPersonnelInfo);
        ReturnValue ApplyCourse(int courseID, bool isFree, double payAmount, int payType, int hosID, RtPersonnel rtPersonnelInfo);
        ReturnValue CancelApplyCourse(int courseID, int hosID, int operaID);
        /// <summary>
        /// 查询课程的报名人员
        /// </summary>
        List<RtApplyPerson> SearchApplyPerson(int courseID);
        /// <summary>
        /// 查询课程的用户明细，personID 为 0 时查全部
        /// </summary>
        List<RtUserDetailInfo> GetLstUserDetailInfo(int courseID, int personID);
        int DeleteModelByID<T>(int id) where T : BaseModel, new();
        T Get<T>(string where, params object[] arr) where T : BaseModel, new();
        int Add<T>(T entity) where T : BaseModel, new();
        List<T> GetList<T>(string where, params object[] arr) where T : class, new();
        bool Update<T>(T entity) where T : BaseModel, new();
        T GetModelByID<T>(int id) where T : BaseModel, new();
    }
}
