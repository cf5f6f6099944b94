/*
 * Base view model for the HuRm screens. When it is built, it reads the current site, user and room
 * from the shared UserProfiles and loads the active users and storerooms for that site. It then
 * picks a default storeroom, writes it back into UserProfiles, runs the SetBaseTable hook and
 * subscribes to base-table updates. Each protected Get method asks DBClientService for active rows
 * and returns them sorted by Name, and derived classes may override it. A BsHouse update message
 * rebuilds the storeroom list and the default storeroom the same way the constructor does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.Model.Custom;
using AlneDor.Config.Common;
using AlneDor.MvvmFrame.Auxiliary;
namespace AlneDor.ViewModel.HuRmSystem
{
    public partial class HuRmViewModelBase: ViewModelBase 
    {

        #region 属性
        /// <summary>
        /// 服务器当前时间
        /// </summary>
        public DateTime ServerTime { get; private set; }

        private int _houeseID = 0;
        /// <summary>
        /// 当前库房
        /// </summary>
        public int HoueseID
        {
            get { return _houeseID; }
            // Both the constructor and the BsHouse update handler set this to the value they just
            // stored in UserProfiles.HouseID, so the two match after either path.
            set { SetProperty(ref _houeseID, value); }
        }
        /// <summary>
        /// 科室
        /// </summary>
        protected int RoomID { get; set; }

        protected int UserID { get; set; }

        protected string UserName { get; private set; }

        /// <summary>
        /// 是否物资库房
        /// </summary>
        protected bool IsWzHouse { get; private set; }

        public List<BsHouse> LstBsHouse { get; set; }

        public List<BsUser> LstBsUser { get; set; }

        public List<BsRoom> LstBsRoom { get; set; }

        private int _locationID = 0;
        public List<BsLocation> LstBsLocation { get; set; }
        /// <summary>
        /// Holds the site ID as it was when this view model was built; a later change to
        /// UserProfiles.LocationID does not alter this copy.
        /// </summary>
        public int OldLocationId { get; set; }
        /// <summary>
        /// Filled by HasThisModule from the 更换药房 access check.
        /// </summary>
        public bool CanSelectLocation { get; set; } 

  
        List<BillInfoBase> _queryBillInfo = new List<BillInfoBase>();
        /// <summary>
        /// 查询的单据头表信息
        /// </summary>
        public List<BillInfoBase> QueryBillInfo
        {
            get { return _queryBillInfo; }
            set { SetProperty(ref _queryBillInfo, value); }
        }

        int _selectIndex = 0;
        /// <summary>
        /// 选中的索引
        /// </summary>
        public int SelectIndex
        {
            get { return _selectIndex; }
            set { SetProperty(ref _selectIndex, value); }
        }

        int _qsType = 0;
        /// <summary>
        ///  切换药品/物资
        /// </summary>
        public int QSType
        {
            get { return _qsType; }
            // Publish runs on every assignment, because the result of SetProperty is ignored.
            // Assigning the same value again still sends the refresh message.
            set { SetProperty(ref _qsType, value); EventAggregatorInstance.Publish("切换", "QSViewModel-切换刷新"); }
        }

        private int _patId = 0;
        /// <summary>
        /// 病人ID
        /// </summary>
        public int PatId
        {
            get { return _patId; }
            set { SetProperty(ref _patId, value); }
        }
        #endregion
        /// <summary>
        /// 默认查询最近7天
        /// </summary>
        public const int QUERY_SEVEN_DAY = 7;

        #region 构造函数
        public HuRmViewModelBase()
        {
            // The site ID is copied before anything loads. GetAllBsUser and GetBsHouse below both
            // filter on UserProfiles.LocationID.
            OldLocationId = UserProfiles.LocationID;
            LstBsUser = GetAllBsUser();

            // The storerooms must be loaded before InitProperty, because the default storeroom is
            // picked from LstBsHouse.
            LstBsHouse = GetBsHouse();
            InitProperty();
            InitCommand();
            // This virtual call runs inside the base constructor, before the constructor body of
            // any derived class. An override cannot depend on fields set in that body.
            SetBaseTable();
            InitSubscribe();
        }

        private void InitSubscribe()
        {
            EventAggregatorInstance.Subscribe<string>(this, "基本表更新通知", model =>
            {
                // Updates for any other table name are ignored.
                if (model == "BsHouse")
                {

                    List<BsHouse> lst = GetBsHouse();
                    // After a storeroom change the default is picked the same way as in the
                    // constructor. It is the first storeroom from GetBsHouse with ISWZGL set.
                    UserProfiles.HouseID = GetDefaultHouseId(lst);
                    HoueseID = UserProfiles.HouseID;
                    // The lists are reloaded after the default is reset, so bindings get fresh
                    // data for the same site; the storerooms are the ones just read.
                    LstBsUser = GetAllBsUser();
                    LstBsHouse = lst;
                }
            });
        }

        /// <summary>
        /// 判断权限
        /// </summary>
        protected override void HasThisModule()
        {
            this.CanSelectLocation = IsCanAccessThisModule(FuctionAccess.更换药房, false);
        }

        protected virtual void SetBaseTable()
        {

        }

        private void InitProperty()
        {
            // The default storeroom is written into the shared UserProfiles, so other screens see
            // it too.
            UserProfiles.HouseID = GetDefaultHouseId(LstBsHouse);
            HoueseID = UserProfiles.HouseID;
            IsWzHouse = true;
            RoomID = UserProfiles.RoomID;
            UserID = UserProfiles.UserID;
            UserName = UserProfiles.UserName;
            _locationID = UserProfiles.LocationID;
            // The server time is read once, at construction; the BsHouse update handler does not
            // refresh it.
            ServerTime = DBClientService.GetServerTime();
        }

        /// <summary>
        /// 默认库房：列表中第一个（按名称）ISWZGL 的库房，没有则为 0
        /// </summary>
        private static int GetDefaultHouseId(List<BsHouse> houses)
        {
            // Because GetBsHouse returns the list sorted by Name, the first match is the first
            // ISWZGL storeroom by name. For example, if the list is [A (ISWZGL false), B (ID 5,
            // ISWZGL true)], the result is 5. A null list or a list with no match gives 0.
            BsHouse bshouse = houses == null ? null : houses.Where(t => t.ISWZGL).FirstOrDefault();
            return bshouse == null ? 0 : bshouse.ID;
        }

        /// <summary>
        /// 获取库房信息
        /// </summary>
        /// <returns></returns>
        protected virtual List<BsHouse> GetBsHouse()
        {
            // Only active storerooms at the current UserProfiles.LocationID are returned. A
            // location change made elsewhere is picked up only when this method runs again.
            List<BsHouse> lst = DBClientService.GetList<BsHouse>("IsActive && LocationId=@0", UserProfiles.LocationID);
            return lst.OrderBy(t => t.Name).ToList();
        }

        /// <summary>
        /// 获取科室信息
        /// </summary>
        /// <returns></returns>
        protected virtual List<BsRoom> GetBsRoom()
        {
            List<BsRoom> lst = DBClientService.GetList<BsRoom>("IsActive");
            return lst.OrderBy(t => t.Name).ToList();

        }
        /// <summary>
        /// 获取药房信息
        /// </summary>
        /// <returns></returns>
        protected virtual List<BsLocation> GetBsLocation()
        {
            // A user whose ID is 9 gets every active location. Any other user gets only the row
            // for their own UserProfiles.LocationID, so that list holds at most the matching IDs.
            if (UserProfiles.UserID != 9)
            {
                List<BsLocation> lst = DBClientService.GetList<BsLocation>("IsActive and ID=@0", UserProfiles.LocationID);
                return lst.OrderBy(t => t.Name).ToList();
            }
            else
            {
                List<BsLocation> lst = DBClientService.GetList<BsLocation>("IsActive");
                return lst.OrderBy(t => t.Name).ToList();
            }

        }
        /// <summary>
        /// 供应商
        /// </summary>
        /// <returns></returns>
        protected virtual List<BsCompany> GetBsCompany()
        {
            // Only companies whose CompType equals CompTypeEnum.Provider are included.
            List<BsCompany> lst = DBClientService.GetList<BsCompany>("IsActive && CompType=@0", (int)CompTypeEnum.Provider);
            return lst.OrderBy(t => t.Name).ToList();
        }
        /// <summary>
        /// 供应商小组
        /// </summary>
        /// <returns></returns>
        protected virtual List<BsGroup> GetBsGroup()
        {
            List<BsGroup> lst = DBClientService.GetList<BsGroup>("IsActive");
            return lst.OrderBy(t => t.Name).ToList();
        }
        /// <summary>
        /// 获取所有人员
        /// </summary>
        /// <returns></returns>
        protected virtual List<BsUser> GetAllBsUser()
        {
            // This follows the same split as GetBsLocation. User ID 9 gets all active users, and
            // any other user gets only the active users at their own location.
            if (UserProfiles.UserID != 9)
            {
                List<BsUser> lst = DBClientService.GetList<BsUser>("IsActive and LocationID=@0", UserProfiles.LocationID);
                return lst.OrderBy(t => t.Name).ToList();
            }
            else
            {
                List<BsUser> lst = DBClientService.GetList<BsUser>("IsActive");
                return lst.OrderBy(t => t.Name).ToList();
            }

        }
        /// <summary>
        /// 获取当前科室的人员信息
        /// </summary>
        /// <returns></returns>
        protected virtual List<BsUser> GetBsUserForCurrentRoom()
        {
            // This uses RoomID, which InitProperty sets from UserProfiles.RoomID during
            // construction; derived code may have changed it since. The result is copied into a
            // new list.
            return LoginServices.GetRoomUser(RoomID).ToList();
        }
        /// <summary>
        /// 获取是否自动审批
        /// </summary>
        /// <returns></returns>
        protected bool GetIsAutoAudit()
        {
            // The setting is read on every call and is not cached. bool.Parse accepts only "true"
            // or "false", in any letter case and with surrounding white space. Any other text
            // throws FormatException, and null throws ArgumentNullException.
            return bool.Parse(Utils.GetSystemSetting("IsAutoAuditStockBill"));
        }
        /// <summary>
        /// 获取厂商信息
        /// </summary>
        /// <returns></returns>
        protected virtual List<BsManufacturer> GetBsManufacturer()
        {
            List<BsManufacturer> lst = DBClientService.GetList<BsManufacturer>("IsActive");
            return lst.OrderBy(t => t.Name).ToList();
        }
        #endregion

    }
}
