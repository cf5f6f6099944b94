/*
 * Registers clinic and expert applications and serves the lookup lists that the application forms
 * use, all through the DBServiceBase repository helpers. AddClinicRequest rejects a clinic name or
 * admin phone that is already stored, then runs its inserts through Commit: the clinic, its admin
 * user, the user's role link, the user-location link and a warehouse. AddExpertRequest checks the
 * expert name and stores a single specialist row. The list methods return provinces, then regions
 * by province, then areas by region, plus departments and doctor levels. Every public entry point
 * wraps its result in a ReturnValue and, on an exception, logs the message and returns the Error
 * code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.IServices.WebServerInterface;
using AlneDor.Framework.Services;
using AlneDor.Model.Parameter;
using AlneDor.Utilities;

namespace AlneDor.Services.WebServerInterface
{
    /// <summary>
    /// 诊所服务类
    /// </summary>
    public partial class ClinicService : DBServiceBase, IClinicService
    {
        /// <summary>
        /// 添加诊所申请
        /// </summary>
        /// <returns></returns>
        public ReturnValue AddClinicRequest(byte[] certificate, string email, byte[] license, string userName, string phone, string name, int provinceId, int regionId, int areaId, string address)
        {
            // The return object is filled on every path, so callers read ErrorCode, ErrorMsg and
            // Returns instead of catching exceptions.
            ReturnValue returnValue = new ReturnValue();
            try
            {
                //若存在诊所名称
                if (IsExistLocation(name))
                {
                    // A duplicate name still reports the Success code; callers can tell it apart
                    // only by the message and a null Returns, while a real registration carries
                    // the new location id.
                    returnValue.ErrorCode = (int)ErrorCode.Success;
                    returnValue.ErrorMsg = "诊所名称已存在";
                    returnValue.Returns = null;
                    return returnValue;
                }
                //若存在管理员电话
                if(IsExistAdminPhone(phone))
                {
                    // The phone is checked against the Mobile of every BsUser, not only clinic
                    // admins, because it becomes the new admin's login Code and Mobile below.
                    returnValue.ErrorCode = (int)ErrorCode.Success;
                    returnValue.ErrorMsg = "诊所管理员手机号码已经存在";
                    returnValue.Returns = null;
                    return returnValue;
                }
                // Declared outside the lambda so the id assigned inside it can be read after
                // Commit returns and placed in Returns.
                int locationId = 0;
                Action action = () =>
                {
                    BsLocation location = new BsLocation { Certificate = certificate, EMail = email, License = license, Name = name, ProvinceId = provinceId, RegionId = regionId, AreaId = areaId, Address = address, IsActive = true, Phone = phone };
                    // Add returns the new row's id, which links the user, the user-location row
                    // and the warehouse to this clinic.
                    locationId = Add<BsLocation>(location);

                    //插入诊所管理员账号
                    int roleId = GetClinicAdminRoleId();
                    // Takes whichever doctor level comes first; it is 0 when the BsDocLevel table
                    // is empty.
                    int docLevelId = GetDoctorLevelId();
                    // Code and Mobile both take the phone number. LocationIDs and LocationNames
                    // hold only this clinic, as text. OperTime comes from the server clock, not
                    // the local DateTime.Now.
                    BsUser user = new BsUser { Code = phone, Name = userName, Password = "C4591FD8D700DB4DE098CC2E93D2430F", IsActive = true, Mobile = phone, LocationId = locationId, LocationIDs = locationId.ToString(), LocationNames = name, RoleId = roleId, DocLevId = docLevelId, OperTime = this.GetServerTime() };
                    int userId = Add<BsUser>(user);
                    // Runs after the user insert, so the user row keeps the roleId read earlier (0
                    // here). The newly created role id goes only into the BsUserRole link below.
                    if(roleId == 0)
                    {
                        GblRole clinicAdminRole = new GblRole { Code = "ZHENSUOAdmin", Name = "诊所管理员", IsActive = true };
                        roleId = Add<GblRole>(clinicAdminRole);
                    }
                    BsUserRole userRole = new BsUserRole { RoleId = roleId, OperId = userId };
                    Add<BsUserRole>(userRole);

                    //添加人员科室关系
                    BsUserLocation userLocation = new BsUserLocation { OperId = userId, LocationId = locationId };
                    Add<BsUserLocation>(userLocation);

                    //添加住院仓库
                    int orderNo = GetAllList<BsHouse>().Count + 1;
                    BsHouse Warehouse = new BsHouse
                    {
                        Code = orderNo.ToString(),
                        Name = name + "仓库",
                        WbCode = AlneDor.Utilities.PyWbHelper.SixBitWBCode(name),
                        PyCode = AlneDor.Utilities.PyWbHelper.SixBitPYCode(name),
                        OrderBy = orderNo,
                        IsActive = true,
                        IconIndex = 0,
                        LocationID = locationId,
                        ISWZGL = true,
                        ModiOperId = 9,
                        ModiTime = DateTime.Now
                    };
                    // The warehouse name is the clinic name with a suffix, and its Wb and Py codes
                    // come from the clinic name through PyWbHelper.
                    Add(Warehouse);
                };
                // Commit receives the whole insert sequence; locationId is valid only after this
                // call returns without throwing.
                Commit(action);
                returnValue.ErrorCode = (int)ErrorCode.Success;
                returnValue.ErrorMsg = "已发送诊所申请";
                returnValue.Returns = locationId;
            }
            catch (Exception e)
            {
                // Only the message is logged, so the stack trace is lost. The caller gets the same
                // message in ErrorMsg.
                AppLogger.Log(e.Message);
                returnValue.ErrorCode = (int)ErrorCode.Error;
                returnValue.ErrorMsg = e.Message;
                returnValue.Returns = null;
            }
            return returnValue;
        }

        /// <summary>
        /// 获取诊所管理员角色ID
        /// </summary>
        /// <returns></returns>
        public int GetClinicAdminRoleId()
        {
            // Contains does a substring match, so any role whose name includes the admin role text
            // qualifies, not only an exact match.
            var query = from role in DataRepository.GetQueryable<GblRole>()
                        where role.Name.Contains("诊所管理员")
                        select role;

            List<GblRole> roleList = query.ToList();
            // There is no OrderBy, so when several roles match, the data source decides which is
            // first; 0 means none was found.
            return roleList.Count > 0 ? roleList[0].ID : 0;
        }

        /// <summary>
        /// 获取医生职级ID
        /// </summary>
        /// <returns></returns>
        public int GetDoctorLevelId()
        {
            var query = from bsDocLevel in DataRepository.GetQueryable<BsDocLevel>()
                        select bsDocLevel;

            // Every doctor level is loaded just to take the first one; there is no ordering, so
            // the choice is not tied to any rank.
            List<BsDocLevel> docLevelList = query.ToList();
            return docLevelList.Count > 0 ? docLevelList[0].ID : 0;
        }

        /// <summary>
        /// 根据科室名字查询是否存在科室
        /// </summary>
        /// <returns></returns>
        public bool IsExistLocation(string locationName)
        {
            // The name is compared for equality, so case and whitespace rules follow the
            // underlying data source.
            var query = from location in DataRepository.GetQueryable<BsLocation>()
                        where location.Name == locationName
                        select location;

            List<BsLocation> locationList = query.ToList();
            // Matching rows are materialised only to be counted; any match at all counts as
            // existing.
            return locationList.Count > 0 ? true : false;
        }

        /// <summary>
        /// 根据电话号码查询是否存在管理员
        /// </summary>
        /// <returns></returns>
        public bool IsExistAdminPhone(string phone)
        {
            var query = from bsUser in DataRepository.GetQueryable<BsUser>()
                        where bsUser.Mobile == phone
                        select bsUser;

            // True for any user with this mobile, active or not.
            List<BsUser> userList = query.ToList();
            return userList.Count > 0 ? true : false;
        }

        /// <summary>
        /// 添加专家申请
        /// </summary>
        /// <returns></returns>
        public ReturnValue AddExpertRequest(string code, string name, string sex, int provinceId, int regionId, int areaId, string address, int hospitalId, string hospitalName, int departMentId, string phone, string email, byte[] manphoto, DateTime birthDate, int hospitalUnionId, byte[] occupationCertificate, byte[] hireCertificate, int docLevelId)
        {
            // Unlike the clinic request, the specialist is stored with one Add call and no Commit
            // wrapper.
            ReturnValue returnValue = new ReturnValue();
            try
            {
                //若存在专家名称
                if (IsExistSpecialist(name))
                {
                    // As with clinics, a duplicate expert name returns Success with a null Returns
                    // and an explanatory message.
                    returnValue.ErrorCode = (int)ErrorCode.Success;
                    returnValue.ErrorMsg = "专家名称已存在";
                    returnValue.Returns = null;
                    return returnValue;
                }

                // IsActive is set to true at insert; the hospital name parameter is not stored on
                // the specialist.
                BsSpecialist Specialist = new BsSpecialist { Code = code, Name = name, Sex = sex, ProvinceId = provinceId, RegionId = regionId, AreaId = areaId, Address = address, HospitalId = hospitalId, DepartmentId = departMentId, Phone = phone, Email = email, ManPhoto = manphoto, BirthDate = birthDate, HospitalUnionId = hospitalUnionId, OccupationCertificate = occupationCertificate, HireCertificate = hireCertificate, DocLevId = docLevelId, IsActive = true };
                int specialistId = Add<BsSpecialist>(Specialist);

                returnValue.ErrorCode = (int)ErrorCode.Success;
                returnValue.ErrorMsg = "已发送专家申请";
                // The new specialist id is returned so the caller can refer to the stored
                // application.
                returnValue.Returns = specialistId;
            }
            catch (Exception e)
            {
                AppLogger.Log(e.Message);
                returnValue.ErrorCode = (int)ErrorCode.Error;
                returnValue.ErrorMsg = e.Message;
                returnValue.Returns = null;
            }
            return returnValue;
        }

        /// <summary>
        /// 根据专家名字查询是否存在专家
        /// </summary>
        /// <returns></returns>
        public bool IsExistSpecialist(string SpecialistName)
        {
            var query = from specialist in DataRepository.GetQueryable<BsSpecialist>()
                        where specialist.Name == SpecialistName
                        select specialist;

            // Names are matched exactly; a specialist with the same name in another hospital still
            // counts as existing.
            List<BsSpecialist> locationList = query.ToList();
            return locationList.Count > 0 ? true : false;
        }

        /// <summary>
        /// 获取所有省份数据
        /// </summary>
        /// <returns></returns>
        public ReturnValue GetAreaProvinceList()
        {
            ReturnValue returnValue = new ReturnValue();

            try
            {
                // Returns every province row unfiltered; this is the top level of the province,
                // region and area cascade.
                List<BsAreaProvince> areaProvinceList = GetAllList<BsAreaProvince>();

                returnValue.ErrorCode = (int)ErrorCode.Success;
                returnValue.Returns = areaProvinceList;
            }
            catch(Exception e)
            {
                AppLogger.Log(e.Message);
                returnValue.ErrorCode = (int)ErrorCode.Error;
                returnValue.Returns = null;
                returnValue.ErrorMsg = e.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// 获取地区市级
        /// </summary>
        /// <param name="provinceId"></param>
        /// <returns></returns>
        public ReturnValue GetAreaRegionListByProvinceId(int provinceId)
        {
            ReturnValue returnValue = new ReturnValue();

            try
            {
                // Regions are matched on ProvId, the id a caller takes from the province list. An
                // unknown id yields an empty list with Success, not an error.
                var query = from areaRegion in DataRepository.GetQueryable<BsAreaRegion>()
                            where areaRegion.ProvId == provinceId
                            select areaRegion;

                // The query runs inside the assignment below, so a database failure there still
                // lands in the catch.
                returnValue.ErrorCode = (int)ErrorCode.Success;
                returnValue.Returns = query.ToList();
            }
            catch(Exception e)
            {
                AppLogger.Log(e.Message);
                returnValue.ErrorCode = (int)ErrorCode.Error;
                returnValue.Returns = null;
                returnValue.ErrorMsg = e.Message;
            }

            return returnValue;
        }

        public ReturnValue GetAreaListByRegionId(int regionId)
        {
            ReturnValue returnValue = new ReturnValue();

            try
            {
                // Areas are matched on RegionId from the region list; an unknown id gives an empty
                // list.
                var query = from area in DataRepository.GetQueryable<BsArea>()
                            where area.RegionId == regionId
                            select area;

                returnValue.ErrorCode = (int)ErrorCode.Success;
                returnValue.Returns = query.ToList();
            }
            catch (Exception e)
            {
                AppLogger.Log(e.Message);
                returnValue.ErrorCode = (int)ErrorCode.Error;
                returnValue.Returns = null;
                returnValue.ErrorMsg = e.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// 获取科室列表
        /// </summary>
        /// <returns></returns>
        public ReturnValue GetDepartmentList()
        {
            ReturnValue returnValue = new ReturnValue();

            try
            {
                // The full department table is returned, with no filter on an active flag.
                List<BsDepartment> departmentList = GetAllList<BsDepartment>();

                returnValue.ErrorCode = (int)ErrorCode.Success;
                returnValue.Returns = departmentList;
            }
            catch (Exception e)
            {
                AppLogger.Log(e.Message);
                returnValue.ErrorCode = (int)ErrorCode.Error;
                returnValue.Returns = null;
                returnValue.ErrorMsg = e.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// 获取副主任等职称列表
        /// </summary>
        /// <returns></returns>
        public ReturnValue GetDoctorLevelList()
        {
            ReturnValue returnValue = new ReturnValue();

            try
            {
                // This list is unfiltered; AddExpertRequest takes the doctor level id chosen from
                // it as docLevelId.
                List<BsDocLevel> docLevelList = GetAllList<BsDocLevel>();

                returnValue.ErrorCode = (int)ErrorCode.Success;
                returnValue.Returns = docLevelList;
            }
            catch (Exception e)
            {
                AppLogger.Log(e.Message);
                returnValue.ErrorCode = (int)ErrorCode.Error;
                returnValue.Returns = null;
                returnValue.ErrorMsg = e.Message;
            }

            return returnValue;
        }
    }
}
