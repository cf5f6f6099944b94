/*
 * Lets the user pick one entry from the active BsUser records in the local cache. The constructor
 * loads them on a background task and clears every IsSelect flag. When bsUserId is an int, the
 * user with that ID is marked and becomes SelectBsUser. BsUserList keeps the full list.
 * AdminBsUserList is the list shown, and SearchString narrows it by name or mobile number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 选择用户VM
    /// </summary>
    public class FrmSelectAdminViewModel : ViewModelBase
    {
        /// <summary>
        /// 选择用户VM
        /// </summary>
        /// <param name="bsUserId">用户列表</param>
        public FrmSelectAdminViewModel(object bsUserId)
        {
            // The task lets the constructor return before the lists are filled. Any exception
            // inside it is caught and shown through FrmShowError.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    //加载用户
                    AdminBsUserList = BsUserList = UtilsLocCache.GetCache<BsUser>(t => t.IsActive, true);
                    // Both properties hold the same list at this point, so the flags are cleared
                    // for BsUserList too.
                    AdminBsUserList.ForEach(t => t.IsSelect = false);
                    //判断是否存在选择模式
                    if (bsUserId is int)
                    {
                        // If no user has that ID, SelectBsUser becomes null and nothing is marked.
                        SelectBsUser = AdminBsUserList.FirstOrDefault(t => t.ID == (int)bsUserId);
                        if (SelectBsUser != null)
                            SelectBsUser.IsSelect = true;
                    }
                    // The new list instance is a different reference, so the setter sees a change
                    // after the flags were updated.
                    AdminBsUserList = AdminBsUserList.ToList();
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        /// 查询
        /// </summary>
        public string SearchString
        {
            get { return _searchString; }
            set
            {
                SetProperty(ref _searchString, value, true);
                //查询赋值
                AdminBsUserList = BsUserList.Where(t => t.Name.Contains(_searchString) || (!string.IsNullOrEmpty(t.Mobile) && t.Mobile.Contains(_searchString))).ToList();
            }
        }
        List<BsUser> _bsUserList;

        /// <summary>
        /// 用户列表
        /// </summary>
        public List<BsUser> BsUserList
        {
            get { return _bsUserList; }
            set { SetProperty(ref _bsUserList, value, true); }
        }

        List<BsUser> _adminBsUserList;

        /// <summary>
        /// 管理员列表
        /// </summary>
        public List<BsUser> AdminBsUserList
        {
            get { return _adminBsUserList; }
            set { SetProperty(ref _adminBsUserList, value, true); }
        }
        private string _searchString = string.Empty;

        /// <summary>
        /// This starts as a blank BsUser. The constructor replaces it only when bsUserId is an int.
        /// </summary>
        private BsUser _selectBsUser = new BsUser();

        /// <summary>
        /// 选择的管理员
        /// </summary>
        public BsUser SelectBsUser
        {
            get { return _selectBsUser; }
            set { SetProperty(ref _selectBsUser, value, true); }
        }
    }
}
