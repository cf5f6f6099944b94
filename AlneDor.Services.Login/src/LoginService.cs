/*
 * Handles login and user lookups, and saves role-to-module permission changes. Reads use the
 * inherited DataRepository queryables, joining users to their house, room or location link tables
 * by OperId and keeping only active rows. Login and the role-module deletes go through a second
 * DBServiceBase built in the constructor from AppSettings.ConfigDB_Key. The role-module inserts
 * and change-log rows go through the inherited Add, and all of it is handed to the inherited
 * Commit as one action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IServices.Login;
using AlneDor.Model;
using AlneDor.Framework.Common;
using AlneDor.Model.Custom;
using AlneDor.Framework.Services.Utility;

namespace AlneDor.Services.Login
{
    public partial class LoginService : DBServiceBase, ILoginService
    {
        #region CONSTRUCTOR CONTEXT
        /// <summary>
        /// Set once in the constructor and never reassigned. It is used by Login and by the deletes
        /// in SaveGblRoleModule, while the other members use the inherited DataRepository.
        /// </summary>
        private DBServiceBase _dbService;
        public LoginService()
        {
            _dbService = new DBServiceBase(AppSettings.ConfigDB_Key);
        }

        #endregion

        #region FUNCTION CONTEXT
        public List<ViewName> GetLocHouseRoomName(int operId)
        {
            // Returns the active locations linked to the operator through BsUserLocation. No
            // Distinct is applied, so two link rows for the same location give two entries.
            // OrderBy is turned into a string, so if callers sort on it as text, "10" sorts before
            // "3".
            return (from loc in DataRepository.GetQueryable<BsLocation>()
                    join userLoc in DataRepository.GetQueryable<BsUserLocation>() on loc.ID equals userLoc.LocationId
                    where userLoc.OperId == operId && loc.IsActive==true
                    select new ViewName
                    {
                        ID = loc.ID,
                        Name=loc.Name,
                        OrderBy=loc.OrderBy.ToString()
                    }).ToList();
        }

        public BsUser Login(string _userCode,string _pwd,string _hostName,string _houseStoreManID)
        {
            // Stored passwords are compared in hashed form, so the plain password is run through
            // MD5_Encrypt before the lookup. The user code is trimmed for the comparison but the
            // password is not, so a trailing space in the password changes the hash and the login
            // fails.
            _pwd = Security.MD5_Encrypt(_pwd);

            //密码验证
            var user = _dbService.Get<BsUser>(t => t.Code == _userCode.Trim() && t.IsActive == true && t.Password == _pwd);
            if (user == null)
                return null;

            return user;
        }

        public IList<BsUser> GetHouseUser(int houseID)
        {
            // Inner join on BsUserHouse.OperId, so a user linked to the same house twice is
            // returned twice.
            var query = from user in DataRepository.GetQueryable<BsUser>()
                        join userHou in DataRepository.GetQueryable<BsUserHouse>() on user.ID equals userHou.OperId
                        where userHou.HouseId == houseID && user.IsActive == true
                        select user;
            return query.ToList();
        }

        public IList<BsUser> GetRoomUser(int roomID)
        {
            var query = from user in DataRepository.GetQueryable<BsUser>()
                        join userHou in DataRepository.GetQueryable<BsUserRoom>() on user.ID equals userHou.OperId
                        where userHou.RoomId == roomID && user.IsActive == true
                        select user;
            return query.ToList();
        }

        /// <summary>
        /// 查询用户信息
        /// </summary>
        public BsUser GetUserInfo(string userCode)
        {
            try
            {

                // The projection copies only the listed columns into a new BsUser. Any other
                // property keeps its default value in the result.
                var query = from user in DataRepository.GetQueryable<BsUser>()
                            where user.Code == userCode && user.IsActive == true
                            select new BsUser
                            {
                                ID = user.ID,
                                Code = user.Code,
                                Name = user.Name,
                                Password = user.Password,
                                IsRecipe = user.IsRecipe,
                                RegTypeId = user.RegTypeId,
                                DoctorLevel = user.DoctorLevel,
                                LocationId = user.LocationId,
                                ThirdUserCode = user.ThirdUserCode,
                                VisitPlace = user.VisitPlace,
                                IsUserInputWB = user.IsUserInputWB,
                                IsUserInputPY = user.IsUserInputPY,
                                IsUserInputCode = user.IsUserInputCode,
                                IsUserInputName = user.IsUserInputName,
                                IsTjSummary = user.IsTjSummary,
                                TjLocationID = user.TjLocationID,
                                DocLevId = user.DocLevId,
                                LevelId = user.LevelId
                            };
                var userInfo = query.FirstOrDefault();
                // When no active user has this code, the method returns an empty BsUser with ID 0
                // instead of null, so callers must check fields rather than test for null.
                return userInfo == null ? new BsUser() : userInfo;
            }
            catch (Exception ex)
            {
                AppLogger.Log(ex);
                throw ex;
            }

        }


        public void InitQueryable()
        {
            DataRepository.GetQueryable<ToothCaseContentType>();
        }

		public Boolean SaveGblRoleModule(List<uspGblRoleModule> addLst, List<uspGblRoleModule> deleteLst, List<LogFieldChanged> logFieldChangedList)
		{
            try
            {
                // Deletes run before inserts. A role/module pair that appears in both lists
                // therefore ends up present.
                Action act = () =>
                {
                    foreach (var item in deleteLst)
                    {
                        this._dbService.Delete<GblRoleModule>(t => t.RoleId == item.RoleId && t.ModuleId == item.ModuleId, false);
                    }
                    foreach (var item in addLst)
                    {
                        GblRoleModule m = new GblRoleModule();
                        m.RoleId = item.RoleId;
                        m.ModuleId = item.ModuleId;
                        // The delete above uses _dbService, while this insert and the log rows use
                        // the inherited Add that Commit receives.
                        Add<GblRoleModule>(m);
                    }
                    Add(logFieldChangedList, false);

                };
                // Any exception from Commit or the action is logged and turned into a false
                // return, so callers see failure only through the result.
                Commit(act);
                return true;
            }
            catch (Exception ex)
            {
                AppLogger.Log(ex);
                return false;
            }
		}
        #endregion
    }
}
