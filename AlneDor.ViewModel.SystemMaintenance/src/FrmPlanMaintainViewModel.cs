/*
 * Maintains the editable list of TjPlan records. It loads every record from DBClientService into
 * TjPlanQry and adds new rows only in memory. A delete goes to the database at once when the row
 * has a nonzero ID, and then the row leaves the list. Save sends the whole list in one call. After
 * a successful save it reloads, which replaces the TjPlanQry collection instead of editing it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// m 体检方案VmM类
    /// </summary>
    public class FrmPlanMaintainViewModel : ViewModelBase
    {

        ObservableCollection<TjPlan> _tjPlanQry = new ObservableCollection<TjPlan>();

        public FrmPlanMaintainViewModel()
        {
            // The constructor loads at once, so the grid has data as soon as the view model
            // exists.
            LoadData();
        }
        protected override void LoadData()
        {
            //加载体检方案
            var list = DBClientService.GetAllList<TjPlan>();
            TjPlanQry = list.ToObservableCollection<TjPlan>();
        }
        protected override void AddNew()
        {
            // The new row is not stored until Save runs.
            TjPlanQry.Add(new TjPlan());
        }
        protected override void InitCommand()
        {
            base.InitCommand();
            ButtonDeleteClickCommand = new ViewModelCommand(ButtonDeleteClick);
        }

        private void ButtonDeleteClick(object obj)
        {
            if (obj != null && obj is TjPlan)
            {
                TjPlan model = obj as TjPlan;
                // A row with ID 0 is only dropped from the list. Any other ID is deleted in the
                // database first, before Save and whether or not Save is called later.
                if (model.ID != 0)
                {
                    DBClientService.DeleteModelByID<TjPlan>(model.ID);
                }
                TjPlanQry.Remove(model);
            }
        }

        protected override bool Save()
        {
            // Every row, changed or not, is flagged IsModify so the whole list goes to
            // DBClientService.Save as modified.
            TjPlanQry.Foreach((t, i) =>
            {
                t.IsModify = true;
            });
            var isSave = DBClientService.Save(TjPlanQry.ToList<TjPlan>(), true);
            if (isSave == false)
            {
                FrmMessageRemind.Show("保存失败！");
                return false;
            }
            else
            {
                FrmMessageRemind.Show("保存成功！");
                //重新加载
                LoadData();
                return true;
            }
        }
        public ICommand ButtonDeleteClickCommand { get; private set; }

        public ObservableCollection<TjPlan> TjPlanQry
        {
            get { return _tjPlanQry; }
            set { SetProperty(ref _tjPlanQry, value, isCanReduplicate: true); }
        }
    }
}
