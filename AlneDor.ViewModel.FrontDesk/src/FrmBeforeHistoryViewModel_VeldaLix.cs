/*
 * Fills LstPMMedicalRecord with the selected patient's medical records when the bound control
 * loads. The selection comes from CollectPat publishes on two aggregators, which are wired once in
 * the constructor; each publish overwrites SelectCollectPat with the instance that was sent. The
 * load command reads that selection at the moment of loading. A PatID above 0 triggers the service
 * call, and anything else removes the control from its parent Panel and shows a reminder.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// Same behaviour as the TorriNix screen, but it listens to the VeldaLix client list and words the
    /// reminder as patient rather than client.
    /// </summary>
    public class FrmBeforeHistoryViewModel_VeldaLix : ViewModelBase
    {
        private List<UspMedicalRecord> _lstPMMedicalRecord;
        #region 初始化
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel_VeldaLix));

        public FrmBeforeHistoryViewModel_VeldaLix()
        {
            Init();
            SubscribeInit();
        }

        #region 涵盖的Command方法


        public ICommand UserControlLoadedCommand { get; private set; }
        #endregion

        private void Init()
        {

            UserControlLoadedCommand = new ViewModelCommand(parameter => { UserControlLoadedExecute(parameter); });

        }

        private void SubscribeInit()
        {
            // Keyed by FrmMyPatientsViewModel_VeldaLix, so only that list's publishes reach this
            // screen, together with the patient query screen's.
            IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel_VeldaLix));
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
        #region Execute方法
        /// <summary>
        /// 加载时操作
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // The backing field starts as a new CollectPat, so null appears only if a publisher
            // sends it. A PatID of 0 or below is treated as no patient picked.
            if (SelectCollectPat != null && SelectCollectPat.PatID > 0)
            {
                this.LstPMMedicalRecord = Service.OuCharge.GetMyMedicalRecord(SelectCollectPat.PatID);
            }
            else
            {
                // Expects the command parameter to be the loaded UserControl whose Parent is a
                // Panel. Dropping it from Children takes the screen away before the reminder is
                // shown.
                UserControl uc = parameter as UserControl;
                (uc.Parent as Panel).Children.Remove(uc);
                FrmMessageRemind.Show("请先选择患者！");
            }
        }
        #endregion
        #endregion

        #region 声明属性;
        /// <summary>
        /// Read only when the load command runs. A later publish changes which patient the next
        /// load fetches records for, not the records already shown.
        /// </summary>
        private CollectPat _selectCollectPat = new CollectPat();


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
