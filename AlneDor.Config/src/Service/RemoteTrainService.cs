using System.Collections.Generic;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using Proxy_AlneDor.IServices.Common;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 远程培训服务（IRemoteTrainService）的客户端调用
    /// </summary>
    public static class RemoteTrainService
    {
        static readonly IRemoteTrainService Proxy = new ProxyFor_IRemoteTrainService();

        public static T Get<T>(string where, params object[] arr) where T : BaseModel, new()
        {
            return Proxy.Get<T>(where, arr);
        }

        public static List<T> GetList<T>(string where, params object[] arr) where T : class, new()
        {
            return Proxy.GetList<T>(where, arr);
        }

        public static List<RtApplyPerson> SearchApplyPerson(int courseID)
        {
            return Proxy.SearchApplyPerson(courseID);
        }

        public static List<RtUserDetailInfo> GetLstUserDetailInfo(int courseID, int personID)
        {
            return Proxy.GetLstUserDetailInfo(courseID, personID);
        }
    }
}
