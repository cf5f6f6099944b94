/*
 * Lets the user pick care items for the current patient and save them as one service record with
 * one detail row per item. Init loads active fee types and items from the local cache. Choosing a
 * fee type fills the unchosen list, and double-clicks move items between the two lists. The
 * current patient comes from two publish callbacks in the constructor and from a subscription,
 * which also resets the lists. Saving writes the header and details in a single Commit call, then
 * resets the lists.
 */
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using System;
using System.Collections.ObjectModel;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using AlneDor.Config.Service;
using AlneDor.Config;
namespace AlneDor.ViewModel.HomeHealth
{
    /// <summary>
    /// 社区生活照护服务视图模型
    /// </summary>
    public class FrmLifeServiceViewModel : ViewModelBase
    {
        //正式控制变量初始化
        private List<BsMzFeety> _bsMzFeetyList;
        /// <summary>
        /// Selected fee type. It filters the unchosen list, and the double-click handler and
        /// ClearData read it through this field.
        /// </summary>
        private BsMzFeety _selectBsMzFeety;
        private List<BsItem> _allBsItemList;
        /// <summary>
        /// Starts as an empty instance with ID 0, so the ID checks in the constructor callbacks and
        /// in saving never meet a null patient before one is chosen.
        /// </summary>
        private uspHisOuPatientQry _currentPatient = new uspHisOuPatientQry();
        private ObservableCollection<BsItem> _checkBsItemList = new ObservableCollection<BsItem>();
        private ObservableCollection<BsItem> _unCheckBsItemList = new ObservableCollection<BsItem>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmLifeServiceViewModel()
        {
            // Init must run first, because the SelectBsMzFeety setter and ClearData query
            // AllBsItemList.
            Init();
            InitCommand();
            SubscribeInit();
            // A null patient or one with ID 0 only shows a five-second reminder and leaves
            // CurrentPatient unchanged.
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", usp =>
            {
                if (usp == null || usp.ID == 0)
                {
                    FrmMessageRemind.Show(string.Format("您尚未选择病人！"), new TimeSpan(0, 0, 5));
                }
                else
                {
                    CurrentPatient = usp;
                }
            });
            // 门诊工作首页没有选中病人时，取门诊首页（TreatmentIndex）选中的病人
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", usp => { if (usp != null && CurrentPatient.ID == 0) CurrentPatient = usp; });
        }
        #region Command
        public ICommand UnCheckBsItemListMouseDoubleClickCommand { private set; get; }
        public ICommand btnOKClickCommand { private set; get; }
        private void InitCommand()
        {
            UnCheckBsItemListMouseDoubleClickCommand =
               new ViewModelCommand(obj => UnCheckBsItemListMouseDoubleClickExcute(obj));
            btnOKClickCommand = new ViewModelCommand(obj => btnOKClickExcute(obj));
        }
        #endregion
        #region 绑定属性
        /// <summary>
        /// 当前病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set { SetProperty(ref _currentPatient, value); }
        }
        //所有门诊费用类型
        public List<BsMzFeety> BsMzFeetyList
        {
            get { return _bsMzFeetyList; }
            set { SetProperty(ref _bsMzFeetyList, value); }
        }
        //选择的费用
        public BsMzFeety SelectBsMzFeety
        {
            get { return _selectBsMzFeety; }
            set
            {
                SetProperty(ref _selectBsMzFeety, value);
                // Rebuilt from the full item list and not from the old list, so already chosen
                // items stay out. Example: with fee type 3, items A(3), B(3) and C(5), and A
                // already chosen, the unchosen list becomes [B].
                UnCheckBsItemList = AllBsItemList.Where(t => t.FeeMzId == _selectBsMzFeety.ID && !CheckBsItemList.Select(q => q.ID).Contains(t.ID)).ToObservableCollection();
            }
        }
        //所有照护项目
        public List<BsItem> AllBsItemList
        {
            get { return _allBsItemList; }
            set { SetProperty(ref _allBsItemList, value); }
        }
        //已选择照护项目
        public ObservableCollection<BsItem> CheckBsItemList
        {
            get { return _checkBsItemList; }
            set { SetProperty(ref _checkBsItemList, value); }
        }
        //未选择照护项目
        public ObservableCollection<BsItem> UnCheckBsItemList
        {
            get { return _unCheckBsItemList; }
            set { SetProperty(ref _unCheckBsItemList, value); }
        }
        #endregion
        #region 订阅
        //订阅初始化
        private void SubscribeInit()
        {
            // Clearing after the patient changes keeps items chosen for the previous patient from
            // being saved under the new one.
            EventAggregatorInstance.Subscribe<object>(this, "FrmChargeinfoViewModel-当前病人", obj =>
              {
                  if (obj is uspHisOuPatientQry)
                  {
                      CurrentPatient = obj as uspHisOuPatientQry;
                      ClearData();
                  }
              });
        }
        #endregion
        #region 初始化获取下拉框内容
        /// <summary>
        /// 初始化获取下拉框内容
        /// </summary>
        private void Init()
        {
            // Only active rows are kept for both the fee type and item lists.
            BsMzFeetyList = UtilsLocCache.GetCache<BsMzFeety>(t => t.IsActive, true);
            AllBsItemList = UtilsLocCache.GetCache<BsItem>(t => t.IsActive, true);
        }
        #endregion
        #region 功能执行
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="obj"></param>
        private void btnOKClickExcute(object obj)
        {
            // Without a patient nothing is written and no message is shown.
            if (CurrentPatient == null || CurrentPatient.ID == 0) { return; }
            // Server time is read once, so the header's CreateDate does not depend on the client
            // clock.
            DateTime nowDateIime = DBClientService.GetServerTime();
            Action funcAdd = () =>
                {
                    OuService serviceInstance = new OuService
                    {
                        CreateDate = nowDateIime,
                        LocationId = UserProfiles.LocationID,
                        OuHosInfoId = CurrentPatient.ID,
                        UserId = UserProfiles.UserID,
                        PatientId = CurrentPatient.PatId,
                        ServiceType = 2
                    };
                    // The ID returned by Add is stored before the loop because each detail row
                    // points to the header through OuServiceId.
                    serviceInstance.ID = DBClientService.Add(serviceInstance);
                    // With no items chosen, only the header row is written.
                    foreach (var item in CheckBsItemList)
                    {
                        OuServiceDtl dtlInstance = new OuServiceDtl
                        {
                            BsItemId = item.ID,
                            OuHosInfoId = CurrentPatient.ID,
                            OuServiceId = serviceInstance.ID
                        };
                        DBClientService.Add(dtlInstance);
                    }
                };
            // All adds run inside the action handed to Commit, so the header and its details go to
            // the database through one call.
            DBClientService.Commit(funcAdd);
            // Shown only if Commit returns without throwing, and the lists are cleared only after
            // that.
            FrmMessageRemind.Show(string.Format("保存成功！"), new TimeSpan(0, 0, 5));
            ClearData();
        }
        /// <summary>
        /// 照护项目双击事件处理（未选择项目移入已选择，已选择项目移出）
        /// </summary>
        /// <param name="obj"></param>
        private void UnCheckBsItemListMouseDoubleClickExcute(object obj)
        {
            // Arguments that are not a BsItem are ignored.
            if (obj is BsItem)
            {
                //双击的是未选择项目处理（调换项目）
                if (UnCheckBsItemList.Contains(obj as BsItem))
                {
                    UnCheckBsItemList.Remove(obj as BsItem);
                    // The item moves from the unchosen list to the chosen list.
                    CheckBsItemList.Add(obj as BsItem);
                }
                //双击的是已选择项目
                else if (CheckBsItemList.Contains(obj as BsItem))
                {
                    //先移除
                    CheckBsItemList.Remove(obj as BsItem);
                    //如果"双击的项目"费用类型与"所选费用类型"相同，放回未选择项目
                    if (_selectBsMzFeety != null && (obj as BsItem).FeeMzId == _selectBsMzFeety.ID)
                    {
                        // An item of another fee type leaves both lists here. It reappears once
                        // its fee type is selected again, because the setter rebuilds the list
                        // from all items not chosen.
                        UnCheckBsItemList.Add(obj as BsItem);
                    }
                }
            }
        }
        /// <summary>
        /// 清空数据
        /// </summary>
        private void ClearData()
        {
            // The chosen collection is emptied in place, while the unchosen one is replaced with a
            // new collection.
            CheckBsItemList.Clear();
            if (_selectBsMzFeety != null)
            {
                // With no fee type selected, the unchosen list is left as it is.
                UnCheckBsItemList = AllBsItemList.Where(t => t.FeeMzId == _selectBsMzFeety.ID).ToObservableCollection();
            }
        }
        #endregion
    }
}
