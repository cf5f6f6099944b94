/*
 * Builds the menu modules shown on the system maintenance screen from the current user's
 * permissions. The constructor runs Init, which finds the user's authority entry for this area and
 * passes its module list to RoleModuleTreeHelper.GetListDisplayModule. The result is stored in
 * LstDisplayModule through SetProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Model.Custom;
using System.Windows.Input;
using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 系统维护ViewModel
    /// </summary>
    public class FrmMaintenanceIndexViewModel : ViewModelBase
    {
        /// <summary>
        /// 当前用户权限中包含的菜单模块列表
        /// </summary>
        private List<DisplayModule> _lstDisplayModule;

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        internal FrmMaintenanceIndexViewModel()
        {
            // Any failure while loading is shown; the view model is still created and
            // LstDisplayModule stays null.
            try
            {
                //加载数据
                this.Init();
            }
            catch (Exception ex)
            {
                AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
            }
        }

        #endregion

        private void Init()
        {
            // The entry matches on either key ID "A7" or key title "系统维护", and the first match in
            // CurrentAuthority wins.
            var moudel = UserProfiles.CurrentAuthority.FirstOrDefault(u => u.Key.ID == "A7" || u.Key.Title=="系统维护");
            // When the user has no matching entry, null is passed in place of a module list.
            LstDisplayModule = RoleModuleTreeHelper.GetListDisplayModule(moudel==null?null:moudel.Value.ToList());
        }

        #region 属性
        /// <summary>
        /// 当前用户权限中包含的菜单模块列表
        /// </summary>
        public List<DisplayModule> LstDisplayModule
        {
            get { return _lstDisplayModule; }
            set { SetProperty(ref _lstDisplayModule, value); }
        }
        #endregion
    }
}
