/*
 * Maintains the whole TjPlan table in one bound collection, which the constructor loads. New plans
 * are added as blank rows. Deleting a stored plan removes it from the database at once, before any
 * save, and then from the grid. Save marks every row as modified, writes the whole list in one
 * DBClientService.Save call, shows a fixed message and reloads only on success.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 功能描述：体检套餐用到的ViewModel
    /// </summary>
    public class FrmPlanMaintainViewModel : ViewModelBase
    {
        #region 构造函数相关
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmPlanMaintainViewModel()
        {
            LoadData();
        }
        #endregion
        #region 重载父类方法

        protected override void LoadData()
        {
            var lstPlan = DBClientService.GetAllList<TjPlan>();
            TjPlanQry = lstPlan.ToObservableCollection();
        }

        protected override void AddNew()
        {
            TjPlanQry.Add(new TjPlan());
        }

        protected override void InitCommand()
        {
            base.InitCommand();
            ButtonDeleteClickCommand = new ViewModelCommand(ButtonDeleteClick);
        }

        void ButtonDeleteClick(object obj)
        {
            if (obj is TjPlan)
            {
                var temp = obj as TjPlan;
                // Rows with ID 0 were never stored, so they are only dropped from the grid; a
                // stored row is deleted immediately and a later failed save does not bring it
                // back.
                if (temp.ID != 0)
                {
                    DBClientService.DeleteModelByID<TjPlan>(temp.ID);
                }
                TjPlanQry.Remove(temp);
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        protected override bool Save()
        {
            // Marking every row sends the whole list to Save, edited or not.
            TjPlanQry.Foreach((t, i) => t.IsModify = true);

            var result = DBClientService.Save(TjPlanQry.ToList(), true);

            if (!result)
            {
                FrmMessageRemind.Show("保存失败！");
                return false;
            }
            else
            {
                FrmMessageRemind.Show("保存成功！");
                // Reloading replaces the grid with what the database now holds, including rows
                // that were just added.
                LoadData();
                return true;
            }
        }

        #endregion
        #region 命令绑定属性

        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand ButtonDeleteClickCommand { get; private set; }

        #endregion

        #region 界面绑定属性
        ObservableCollection<TjPlan> _tjPlanQry = new ObservableCollection<TjPlan>();

        public ObservableCollection<TjPlan> TjPlanQry
        {
            get
            {
                return _tjPlanQry;
            }
            set
            {
                SetProperty<ObservableCollection<TjPlan>>(ref _tjPlanQry, value, true);
            }
        }
        #endregion
    }
}
