/*
 * Builds the first-level menu for the assist-function area. On construction it finds the current
 * user's authority entry whose key matches a fixed ID or title. It passes that entry's module
 * list, or null when nothing matches, to RoleModuleTreeHelper, and exposes the result through a
 * change-notifying property.
 */
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.AssistFunction
{
    public class AssistindexViewModel:ViewModelBase
    {
        private List<DisplayModule> _lstDisplayModule;

        internal AssistindexViewModel()
        {

            Init();
        }


        private void Init()
        {
            var Assista = AlneDor.Config.UserProfiles.CurrentAuthority
                 .FirstOrDefault(u => u.Key.ID == "A6" || u.Key.Title == "辅助功能");

            LstDisplayModule = AlneDor.Config.RoleModuleTreeHelper.GetListDisplayModule(Assista == null ? null : Assista.Value.ToList());
        }

        /// <summary>
        /// 一级菜单
        /// </summary>
        public List<DisplayModule> LstDisplayModule
        {
            get { return _lstDisplayModule; }
            set
            {
                SetProperty(ref _lstDisplayModule, value);
            }
        }
    }
}
