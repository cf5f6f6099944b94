/*
 * Loads a selected patient's past medical records into a bindable list. Three event aggregators
 * deliver the patient; the loaded command then reads two history sources, each sorted newest
 * first, and merges them. Records from the first source get their check, X-ray, diagnosis, course
 * and plan lists queried by record ID. Rows from the second source are flat, so each non-blank
 * text field becomes a one-item child list. A patient must be received before the command runs, or
 * the view is removed or the list emptied.
 */
#region 命名空间
using System;
using AlneDor.Client.Base;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using System.Collections.Generic;
using System.Windows.Input;
using AlneDor.Reports;
using System.Data.Common;
using System.Data;
using DrameTix.API.Models;
using AlneDor.ViewModel.Presenter;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using System.Linq;
using System.Windows.Controls;
#endregion

#pragma warning disable CS1591 // 缺少对公共可见类型或成员的 XML 注释
namespace AlneDor.ViewModel.OuPatient
{
    public class FrmBeforeHistoryViewModel : ViewModelBase
    {
        #region 事件
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel));
        #endregion 事件
        #region 构造函数
        public FrmBeforeHistoryViewModel()
        {
            Init();
            SubscribeInit();
        }
        #endregion 构造函数
        #region 命令
        //页面初始化
        public ICommand UserControlLoadedCommand { get; private set; }

        //页面加载时读取病人既往病历
        private void UserControlLoadedExecute(object parameter)
        {
            // Both conditions must hold. Otherwise the else branch runs, which also covers a null
            // patient received from a publisher.
            if (SelectCollectPat != null && SelectCollectPat.PatID > 0)
            {
                var isLoad = true;
                if (isLoad)
                {
                    // Each record here costs five more list queries keyed by its ID. For example,
                    // three records lead to fifteen child queries.
                    var operInforationRecord = Service.OuCharge.GetBeforeHistory((SelectCollectPat.PatID)).OrderByDescending(t => t.OperTime).ToList();
                    List<UspMedicalRecord> operArr = new List<UspMedicalRecord>();
                    foreach (var item in operInforationRecord)
                    {
                        var data = new UspMedicalRecord
                        {
                            MainToothEmr = item,
                            ChildToothCheck = Service.DBClientService.GetList<ToothCheck>("RecordId = @0", item.ID),
                            ChildToothXRay = Service.DBClientService.GetList<ToothXRay>("RecordId = @0", item.ID),
                            ChildToothDiagnose = Service.DBClientService.GetList<ToothDiagnose>("RecordId = @0", item.ID),
                            ChildToothCoures = Service.DBClientService.GetList<ToothCoures>("RecordId = @0", item.ID),
                            ChildToothTreatmentPlan = Service.DBClientService.GetList<ToothTreatmentPlan>("RecordId = @0", item.ID)
                        };
                        operArr.Add(data);
                    }

                    // These rows are appended after the first source's records. Each source is
                    // sorted on its own, so the merged list is newest first within each source but
                    // not across both.
                    var irec = Service.OuCharge.GetBeforePatHistory((SelectCollectPat.PatID)).OrderByDescending(t => t.OperTime).ToList();
                    foreach (var item in irec)
                    {
                        // Fields are written straight into MainToothEmr and the child lists,
                        // relying on the record's own initialization of those members.
                        var data = new UspMedicalRecord();
                        data.MainToothEmr.MainInform = item.MainInform;
                        data.MainToothEmr.SickHist = item.SickHist;
                        data.MainToothEmr.AdviceNotice = item.AdviceNotice;
                        data.ToothPosition = item.ToothPosition;
                        data.MainToothEmr.OperTime = item.OperTime;
                        // Blank or whitespace-only fields are skipped. As a result, each child
                        // list ends up with zero or one entry.
                        if (!String.IsNullOrWhiteSpace(item.CheckCT))
                        {
                            var a = new ToothCheck()
                            {
                                CheckCT = item.CheckCT
                            };
                            data.ChildToothCheck.Add(a);
                        }
                        if (!String.IsNullOrWhiteSpace(item.CheckCTXRay))
                        {
                            var a = new ToothXRay()
                            {
                                CheckCTXRay = item.CheckCTXRay
                            };
                            data.ChildToothXRay.Add(a);
                        }
                        if (!String.IsNullOrWhiteSpace(item.Diagnosis))
                        {
                            var a = new ToothDiagnose()
                            {
                                Diagnose = item.Diagnosis
                            };
                            data.ChildToothDiagnose.Add(a);
                        }
                        if (!String.IsNullOrWhiteSpace(item.TreatmentProcess))
                        {
                            var a = new ToothCoures()
                            {
                                Coures = item.TreatmentProcess
                            };
                            data.ChildToothCoures.Add(a);
                        }
                        if (!String.IsNullOrWhiteSpace(item.TreatmentPlan))
                        {
                            var a = new ToothTreatmentPlan()
                            {
                                TreatmentPlan = item.TreatmentPlan
                            };
                            data.ChildToothTreatmentPlan.Add(a);
                        }

                        operArr.Add(data);
                    }
                    // The list is assigned once, after both sources are merged, so the view
                    // receives the combined result in a single property change.
                    LstPMMedicalRecord = operArr;
                }
            }
            else 
            { 
                // When the command passes its view, that view is detached from its parent panel. A
                // reminder to pick a patient is then shown.
                if (parameter != null && parameter is UserControl)
                {
                    var view = parameter as UserControl;
                    (view.Parent as Panel).Children.Remove(view);
                    FrmMessageRemind.Show("请先选择病人！");
                }
                else
                { 
                    // Without a view parameter, an empty list clears any records shown for an
                    // earlier patient.
                    LstPMMedicalRecord = new List<UspMedicalRecord>();
                }
            }
        }
        private void Init()
        {
            //页面初始化
            UserControlLoadedCommand = new ViewModelCommand((parameter) => UserControlLoadedExecute(parameter));
        }
        /// <summary>
        /// 消息订阅情况
        /// </summary>
        private void SubscribeInit()
        {
            IEventAggregator aggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel));
            // Subscriptions only store the patient and do not reload. Loading happens when
            // UserControlLoadedCommand runs, and the most recent message from any of the three
            // sources wins.
            aggregator.Subscribe<CollectPat>(this, (pat) =>
            {
                this.SelectCollectPat = pat;
            });
            // This aggregator is looked up by a type-name string rather than a Type.
            IEventAggregator aggregator1 = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.FrmPatientQueryViewModel");
            aggregator1.Subscribe<CollectPat>(this, (pat) =>
            {
                this.SelectCollectPat = pat;
            });
            //病人详情的“历史病历”页
            IEventAggregator aggregator2 = AggregateMediator.Instance.GetEventAggregator(typeof(FrmPatientAllInfoViewModel));
            aggregator2.Subscribe<CollectPat>(this, (pat) =>
            {
                this.SelectCollectPat = pat;
            });
        }
        #endregion 命令
        #region 属性
        /// <summary>
        /// Starts as an empty patient rather than null, so the PatID check decides whether a load
        /// happens.
        /// </summary>
        private CollectPat _selectCollectPat = new CollectPat();
        public CollectPat SelectCollectPat
        {
            get { return _selectCollectPat; }
            set { SetProperty(ref _selectCollectPat, value); }
        }

        /// <summary>
        /// Stays null until the loaded command runs.
        /// </summary>
        private List<UspMedicalRecord> _lstPMMedicalRecord;

        public List<UspMedicalRecord> LstPMMedicalRecord
        {
            get { return _lstPMMedicalRecord; }
            set { SetProperty(ref _lstPMMedicalRecord, value); }
        }
        #endregion 属性
    }
}
