/*
 * Keeps the TjItemInterface rows for one item code in a bound collection, together with a queue of
 * rows to delete. A message on "FrmItemInterface-qc" sets the code and reloads the rows. New rows
 * get that code. Deleting a stored row moves it from the grid into _deleteList. Save sends the
 * kept rows and the queued deletions in a single call and reloads only when the call reports
 * success.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmItemInterfaceViewModel : ViewModelBase
    {
        List<TjPlan> _lstTjPlan;
        /// <summary>
        /// Set only by the "FrmItemInterface-qc" subscription; while it is null or blank, LoadData
        /// leaves the grid as it is.
        /// </summary>
        string _tjItemCode;

        /// <summary>
        /// 初始化变量
        /// </summary>
        ObservableCollection<TjItemInterface> _tjItemInterfaceQry = new ObservableCollection<TjItemInterface>();
        /// <summary>
        /// Holds removed rows that already have a database ID until Save sends them as deletions;
        /// rows with ID 0 are never queued here.
        /// </summary>
        List<TjItemInterface> _deleteList = new List<TjItemInterface>();

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmItemInterfaceViewModel()
        {
            // InitControl runs before the subscription, so the TjPlan list is filled before any
            // item code arrives.
            InitControl();
            SubscribeInit();
        }

        /// <summary>
        /// 消息订阅
        /// </summary>
        void SubscribeInit()
        {
            EventAggregatorInstance.Subscribe<string>(this, "FrmItemInterface-qc", tjItemCode =>
            {
                _tjItemCode = tjItemCode;
                LoadData();
            });
        }

        #endregion
        #region 重载父类方法

        /// <summary>
        /// 初始化下拉框数据
        /// </summary>
        protected override void InitControl()
        {
            LstTjPlan = DBClientService.GetAllList<TjPlan>();
        }

        protected override void LoadData()
        {
            if (string.IsNullOrWhiteSpace(_tjItemCode)) return;
            // "@0" is filled from the argument array, so the code is passed as a parameter and not
            // spliced into the filter text.
            var res = DBClientService.GetList<TjItemInterface>("TjItemCode =@0", new object[] { _tjItemCode });
            TjItemInterfaceQry = res.ToObservableCollection();
        }

        protected override void AddNew()
        {
            TjItemInterfaceQry.Add(new TjItemInterface() { TjItemCode = _tjItemCode });
        }

        protected override void InitCommand()
        {
            base.InitCommand();
            ButtonDeleteClickCommand = new ViewModelCommand(ButtonDeleteClick);
        }

        void ButtonDeleteClick(object obj)
        {
            if (obj is TjItemInterface)
            {
                var temp = obj as TjItemInterface;
                // An ID of 0 means the row has never been stored, so removing it from the grid is
                // enough and nothing needs deleting on save.
                if (temp.ID != 0)
                {
                    _deleteList.Add(temp);
                }
                TjItemInterfaceQry.Remove(temp);
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        protected override bool Save()
        {
            // Every row is stamped again with the current code, so rows added before the code
            // changed are saved under the new code.
            TjItemInterfaceQry.Foreach((t, i) =>
            {
                t.TjItemCode = _tjItemCode;
                t.IsModify = true;
            });

            ReturnValue result = OuClinicDiagnosis.SaveTjItemInterface(TjItemInterfaceQry.ToList(), _deleteList);

            // The returned message is shown whether the save worked or not.
            FrmMessageRemind.Show(result.ErrorMsg);

            // ErrorCode 1 is the only result treated as success; on success, reloading replaces
            // the grid with the stored rows.
            if (result.ErrorCode == 1)
            {
                LoadData();
                return true;
            }
            else
                return false;

        }

        #endregion

        #region 命令绑定属性

        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand ButtonDeleteClickCommand { get; private set; }

        #endregion

        #region 界面绑定属性

        public ObservableCollection<TjItemInterface> TjItemInterfaceQry
        {
            get
            {
                return _tjItemInterfaceQry;
            }
            set
            {
                SetProperty<ObservableCollection<TjItemInterface>>(ref _tjItemInterfaceQry, value, true);
            }
        }

        public List<TjPlan> LstTjPlan
        {
            get
            {
                return _lstTjPlan;
            }
            set
            {
                SetProperty<List<TjPlan>>(ref _lstTjPlan, value, true);
            }
        }
        #endregion
    }
}
