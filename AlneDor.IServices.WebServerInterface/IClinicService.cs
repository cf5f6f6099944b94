using System;
using AlneDor.Model;
using AlneDor.Model.Parameter;

namespace AlneDor.IServices.WebServerInterface
{
    /// <summary>
    /// 诊所入驻接口服务
    /// </summary>
    public interface IClinicService
    {
        ReturnValue AddClinicRequest(byte[] certificate, string email, byte[] license, string userName, string phone, string name, int provinceId, int regionId, int areaId, string address);
        int GetClinicAdminRoleId();
        int GetDoctorLevelId();
        bool IsExistLocation(string locationName);
        bool IsExistAdminPhone(string phone);
        ReturnValue AddExpertRequest(string code, string name, string sex, int provinceId, int regionId, int areaId, string address, int hospitalId, string hospitalName, int departMentId, string phone, string email, byte[] manphoto, DateTime birthDate, int hospitalUnionId, byte[] occupationCertificate, byte[] hireCertificate, int docLevelId);
        bool IsExistSpecialist(string SpecialistName);
        ReturnValue GetAreaProvinceList();
        ReturnValue GetAreaRegionListByProvinceId(int provinceId);
        ReturnValue GetAreaListByRegionId(int regionId);
        ReturnValue GetDepartmentList();
        ReturnValue GetDoctorLevelList();
    }
}
