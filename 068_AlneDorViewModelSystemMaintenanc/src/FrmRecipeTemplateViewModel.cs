using System.Windows.Input;
using AlneDor.Model;
using AlneDor.Model.Framework;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 处方模板维护
    /// </summary>
    public class FrmRecipeTemplateViewModel : ViewModelBase
    {
        /// <summary>
        /// 打开界面时传入的处方（由处方存为模板时）
        /// </summary>
        public object _recipeInfo;

        private TmpRecipeEmr _currentTmpRecipeEmr;

        public FrmRecipeTemplateViewModel()
        {
            InitCommand();
            TreeItmeDoubleCheckCommand = new ViewModelCommand(parameter => TreeItmeDoubleCheckExecute(parameter));
        }

        /// <summary>
        /// 树节点选中命令
        /// </summary>
        public ICommand TreeItmeDoubleCheckCommand { get; private set; }

        /// <summary>
        /// 当前模板
        /// </summary>
        public TmpRecipeEmr CurrentTmpRecipeEmr
        {
            get { return _currentTmpRecipeEmr; }
            set { SetProperty(ref _currentTmpRecipeEmr, value); }
        }

        /// <summary>
        /// 选中模板节点时，把节点的模板设为当前模板
        /// </summary>
        private void TreeItmeDoubleCheckExecute(object parameter)
        {
            TreePropertyNodeItem node = parameter as TreePropertyNodeItem;
            if (node != null && node.TmpRecipeEmrInfo != null)
                CurrentTmpRecipeEmr = node.TmpRecipeEmrInfo;
        }

        /// <summary>
        /// 新增模板
        /// </summary>
        protected override void AddNew()
        {
            CurrentTmpRecipeEmr = new TmpRecipeEmr { IsActive = true, LsOpenType = 1 };
        }
    }
}
