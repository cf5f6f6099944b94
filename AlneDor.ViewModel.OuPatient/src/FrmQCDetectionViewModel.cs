/*
 * Maintains QC detection rows in one of two modes chosen by the constructor flag. The view's
 * loaded command fills the lookup lists and the detection rows. In mode 1 it loads every row from
 * OuClinicDiagnosis, plus the active analysers used for filtering. In any other mode it loads only
 * rows whose TjItemCode matches the code last received through the event aggregator. Add and
 * delete change the collection on screen, and deleted rows wait in DelQCDetection until save. Save
 * sends both lists to OuClinicDiagnosis, shows the returned message and reloads, which also clears
 * the pending deletions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 质控检测项项目维护视图模型
    /// </summary>
    public class FrmQCDetectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by the "FrmQCDetection-qc" subscription. Outside mode 1 it is both the load
        /// filter and the code written onto every saved row. If no message has arrived before
        /// loading, null is passed as the query parameter.
        /// </summary>
        public string TjItemCode = null;
        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmQCDetectionViewModel(int flag = 0)
        {
            // The mode is read by the load and save handlers, not here, so a later change through
            // the public setter takes effect on the next load or save.
            this.flg = flag;
            // Init only wires commands to handlers; no data is loaded until the view raises
            // UserControlLoadedCommand.
            this.Init();

            // The subscription is active from construction, so a code published at any time before
            // load, or before a later save, is picked up.
            SubscribeInit();
        }

        /// <summary>
        /// Value 1 selects the all-rows mode with the analyser filter. Any other value, including
        /// the default 0, selects the per-TjItemCode mode.
        /// </summary>
        public int flg
        {
            get;
            set;
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 保存一行
        /// </summary>
        public ICommand SaveRowCommand { get; private set; }

        /// <summary>
        /// 添加一行
        /// </summary>
        public ICommand AddNewRowCommand { get; private set; }

        /// <summary>
        /// 删除一行
        /// </summary>
        public ICommand ButtonDeleteClickCommand { get; private set; }

        /// <summary>
        /// CK仪器分类改变
        /// </summary>
        public ICommand SelectionChangedCKMCommand { get; private set; }


        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Each command forwards its parameter unchanged to the matching private handler, and
            // no CanExecute delegate is passed.
            this.UserControlLoadedCommand = new ViewModelCommand(new Action<object>((parameter) =>
            {
                this.UserControlLoadedExecute(parameter);
            }));

            this.AddNewRowCommand = new ViewModelCommand(new Action<object>((parameter) =>
            {
                this.AddNewRowExecute(parameter);
            }));

            this.SaveRowCommand = new ViewModelCommand(new Action<object>((parameter) =>
            {
                this.SaveRowExecute(parameter);
            }));

            this.ButtonDeleteClickCommand = new ViewModelCommand(new Action<object>((parameter) =>
            {
                this.ButtonDeleteClickExecute(parameter);
            }));

            this.SelectionChangedCKMCommand = new ViewModelCommand(new Action<object>((parameter) =>
            {
                this.SelectionChangedCKMExecute(parameter);
            }));
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        private ObservableCollection<QCDetection> _delQCDetection = new ObservableCollection<QCDetection>();
        /// <summary>
        /// 删除项目
        /// </summary>
        public ObservableCollection<QCDetection> DelQCDetection
        {
            get
            {
                return this._delQCDetection;
            }
            set
            {
                this.SetProperty(ref this._delQCDetection, value, true, null);
            }
        }

        /// <summary>
        /// 质控检测项项目维护
        /// </summary>
        private ObservableCollection<QCstandard> _lstBsQCstandard = new ObservableCollection<QCstandard>();
        /// <summary>
        /// 质控检测项项目维护
        /// </summary>
        public ObservableCollection<QCstandard> LstBsQCstandard
        {
            get
            {
                return this._lstBsQCstandard;
            }
            set
            {
                this.SetProperty(ref this._lstBsQCstandard, value, true, null);
            }
        }

        /// <summary>
        /// 质控检测项项目维护
        /// </summary>
        private ObservableCollection<QCDetection> _lstQCDetection = new ObservableCollection<QCDetection>();
        /// <summary>
        /// 质控检测项项目维护
        /// </summary>
        public ObservableCollection<QCDetection> LstQCDetection
        {
            get
            {
                return this._lstQCDetection;
            }
            set
            {
                this.SetProperty(ref this._lstQCDetection, value, true, null);
            }
        }

        /// <summary>
        /// 质控检测项项目维护
        /// </summary>
        private ObservableCollection<QCReagentBatches> _lstQCReagentBatches = new ObservableCollection<QCReagentBatches>();
        /// <summary>
        /// 质控检测项项目维护
        /// </summary>
        public ObservableCollection<QCReagentBatches> LstQCReagentBatches
        {
            get
            {
                return this._lstQCReagentBatches;
            }
            set
            {
                this.SetProperty(ref this._lstQCReagentBatches, value, true, null);
            }
        }

        /// <summary>
        /// CK仪器是否激活
        /// </summary>
        private ObservableCollection<CKMachine> _lstCKMachine = new ObservableCollection<CKMachine>();
        /// <summary>
        /// CK仪器是否激活
        /// </summary>
        public ObservableCollection<CKMachine> LstCKMachine
        {
            get
            {
                return this._lstCKMachine;
            }
            set
            {
                this.SetProperty(ref this._lstCKMachine, value, true, null);
            }
        }


        /// <summary>
        /// 质控检测项项目维护
        /// </summary>
        private ObservableCollection<QCDetection> _lstQCDetectionAll = new ObservableCollection<QCDetection>();
        /// <summary>
        /// 质控检测项项目维护
        /// </summary>
        public ObservableCollection<QCDetection> LstQCDetectionAll
        {
            get
            {
                return this._lstQCDetectionAll;
            }
            set
            {
                this.SetProperty(ref this._lstQCDetectionAll, value, true, null);
            }
        }

        /// <summary>
        /// CK分类选项框改变事件
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectionChangedCKMExecute(object parameter)
        {
            if (parameter is int)
            {

                // The parameter is already a boxed int here, and the text round trip returns the
                // same value: 2 becomes "2" and parses back to 2.
                int selectedIndex = int.Parse(parameter.ToString());

                // Value 0 shows the full collection itself, so edits made while unfiltered also
                // change it.
                if (selectedIndex == 0)
                {
                    this.LstQCDetection = this.LstQCDetectionAll;
                }
                else
                {
                    // The value is the chosen analyser's ID and is compared with CkmId. Results
                    // keep the QCstandId order used at load.
                    this.LstQCDetection = this.LstQCDetectionAll.Where(t => t.CkmId == selectedIndex).OrderBy(t => t.QCstandId).ToObservableCollection();
                }

            }
        }


        /// <summary>
        /// 订阅初始化
        /// </summary>
        private void SubscribeInit()
        {


            // Each published string replaces TjItemCode. The handler does not reload, so the new
            // code applies from the next load or save.
            EventAggregatorInstance.Subscribe<string>(this, "FrmQCDetection-qc", (tjitemid) =>
            {

                TjItemCode = tjitemid;

            });
        }


        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // Standards and reagent batches are loaded in full regardless of mode.
            this.LstBsQCstandard = DBClientService.GetAllList<QCstandard>().ToObservableCollection();
            this.LstQCReagentBatches = DBClientService.GetAllList<QCReagentBatches>().ToObservableCollection();

            if (flg == 1)
            {
                // Analysers are loaded only in mode 1, where they feed the filter; only active
                // entries are kept, sorted by OrderBy.
                LstCKMachine = UtilsLocCache.GetCache<CKMachine>(t => t.IsActive).OrderBy(t => t.OrderBy).ToObservableCollection();

                // Both properties get the same instance, so the unfiltered view and the full list
                // are one collection until a nonzero filter value is chosen. Each load therefore
                // also resets the display to all rows.
                this.LstQCDetection = this.LstQCDetectionAll = OuClinicDiagnosis.GetQCDetection().OrderBy(t => t.QCstandId).ToObservableCollection();
            }
            else
            {
                // Parameterized query on the current TjItemCode. LstQCDetectionAll is left
                // untouched in this mode.
                this.LstQCDetection = DBClientService.GetList<QCDetection>("TjItemCode = @0", new object[]{TjItemCode}).ToObservableCollection();
            }
          
            // A fresh collection discards pending deletions; after a save they have already been
            // sent.
            this.DelQCDetection = new ObservableCollection<QCDetection>();
        }

        /// <summary>
        /// 删除一行
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteClickExecute(object parameter)
        {
            // Only a QCDetection argument is acted on; anything else, including null, is ignored.
            if (parameter != null && parameter is QCDetection)
            {
                QCDetection lisApplyResultModel = parameter as QCDetection;
                // The row leaves only the shown collection, which is the same instance as
                // LstQCDetectionAll when no filter is applied. It is queued below and sent as a
                // deletion on the next save.
                this.LstQCDetection.Remove(lisApplyResultModel);
                this.DelQCDetection.Add(lisApplyResultModel);
            }
        }

        /// <summary>
        /// 保存操作
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveRowExecute(object parameter)
        {
            // Every row shown is flagged as modified; outside flg 1 mode it is also given the
            // current TjItemCode. With a filter applied only the filtered rows are saved.
            this.LstQCDetection.ToList().ForEach(t => {

                t.IsModify = true;
                if (flg != 1)
                {
                    t.TjItemCode = TjItemCode;
                }

            });

            // Deleted rows and shown rows go in one call, and the returned ErrorMsg is displayed
            // unconditionally.
            ReturnValue returnValue = OuClinicDiagnosis.SaveQCDetection(DelQCDetection.ToList(), LstQCDetection.ToList());
            FrmMessageRemind.Show(returnValue.ErrorMsg);

            // Reloading re-reads the data and clears DelQCDetection, so the same deletions are not
            // sent twice. In mode 1 it also drops any active filter.
            this.UserControlLoadedExecute(null);
        }

        /// <summary>
        /// 添加一行
        /// </summary>
        /// <param name="parameter"></param>
        private void AddNewRowExecute(object parameter)
        {
            // A blank row goes into the shown collection only. Outside mode 1 it receives
            // TjItemCode at save time.
            this.LstQCDetection.Add(new QCDetection());
        }        
    }
}
