/*
 * Shows a client's medical records once its control loads, and takes the client from events rather
 * than from the view. The constructor creates the load command and subscribes to CollectPat
 * publishes on two aggregators, one keyed by FrmMyPatientsViewModel_TorriNix and one by
 * FrmPatientQueryViewModel. Each publish replaces SelectCollectPat. On load, a usable PatID
 * fetches records into LstPMMedicalRecord; otherwise the control takes itself off its parent panel
 * and a reminder is shown.
 */
using System;
using System.Collections.Generic;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Reports;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using System.Windows.Controls;
using DrameTix.API.Models;
using Microsoft.Reporting.WinForms;
using System.Windows;
using System.Windows.Interop;
using DrameTix.Tool;
using System.Security.AccessControl;
using Newtonsoft.Json;

namespace AlneDor.ViewModel.FrontDesk
{
    public class FrmBeforeHistoryViewModel_TorriNix : ViewModelBase
    {
        private List<UspMedicalRecord> _lstPMMedicalRecord;
        #region 初始化
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel_TorriNix));

        public FrmBeforeHistoryViewModel_TorriNix()
        {
            Init();
            SubscribeInit();
        }

        #region 涵盖的Command方法


        public ICommand UserControlLoadedCommand { get; private set; }
        #endregion

        #region Execute方法
        /// <summary>
        /// 加载时操作
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // The field starts as a non-null CollectPat, so the null check only matters if a
            // publisher sends null. A PatID of 0 or below means no client is picked.
            if (SelectCollectPat != null && SelectCollectPat.PatID > 0)
            {
                this.LstPMMedicalRecord = Service.OuCharge.GetMyMedicalRecord(SelectCollectPat.PatID);
            }
            else
            {
                // The command parameter is taken to be the loaded UserControl hosted in a Panel.
                // Removing it from the panel's children closes the view before the reminder
                // appears.
                UserControl uc = parameter as UserControl;
                (uc.Parent as Panel).Children.Remove(uc);
                FrmMessageRemind.Show("请先选择客人！");
            }
        }
        #endregion

        private void Init()
        {

            UserControlLoadedCommand = new ViewModelCommand(parameter => { UserControlLoadedExecute(parameter); });
          
        }

        private void SubscribeInit()
        {
            IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel_TorriNix));
            // Records are read only on load, so a selection that arrives after loading is not
            // shown until the control loads again. Whichever aggregator publishes last sets the
            // selection.
            SelfEventAggregator.Subscribe<CollectPat>(this, delegate(CollectPat pat)
            {
                this.SelectCollectPat = pat;
            });
            IEventAggregator searchEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmPatientQueryViewModel));
            searchEventAggregator.Subscribe<CollectPat>(this, delegate(CollectPat pat)
            {
                this.SelectCollectPat = pat;
            });
        }

        #endregion

        #region 声明变量

        private CollectPat _selectCollectPat = new CollectPat();

        #endregion

        #region 声明属性;


        public CollectPat SelectCollectPat
        {
            get { return _selectCollectPat; }
            set
            {
                SetProperty(ref _selectCollectPat, value);
            }
        }

        public List<UspMedicalRecord> LstPMMedicalRecord
        {
            get { return _lstPMMedicalRecord; }
            set
            {
                SetProperty(ref _lstPMMedicalRecord, value);
            }
        }
        #endregion
    }
}
