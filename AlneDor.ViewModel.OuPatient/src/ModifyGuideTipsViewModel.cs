/*
 * Lets the user change the status of each item under one registration and saves the rows. The
 * registration ID arrives as an int message on the "ModifyGuideTips-MzRegID" channel. The load
 * command then builds the status choices and fetches that registration's items. Saving turns each
 * row's chosen status into collection and receive flags and times, then writes every row. The
 * message has to arrive before the load runs; otherwise the load queries with MZRegID 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Config.Business;
using AlneDor.Framework.Services;
using System.Windows;

namespace AlneDor.ViewModel.OuPatient
{
    public class ModifyGuideTipsViewModel : ViewModelBase
    {


       

        /// <summary>
        /// The members count up from 0 to 6 in the same order as the IDs in LstTjStatus.
        /// SaveRowExecute compares against these casts.
        /// </summary>
        public enum TjStatus
        {
            未采集,
            已采集,
            已接收,
            已匹配,
            已保存,
            已审核,
            报告已出,
        }
        public ModifyGuideTipsViewModel()
        {
            Init();

            //添加事件初始化
            SubscribeInit();
        }

      

      

         

        #region 属性设置（体检项目状态集合）

        private List<BsCmmonData> _lstTjStatus;

        public List<BsCmmonData> LstTjStatus
        {
            get { return _lstTjStatus; }
            set
            {
                SetProperty(ref _lstTjStatus, value);
            }
        }



        #endregion

        #region 属性设置（体检项目集合）

        private ObservableCollection<OuRecipeDtl> _lstOuRecipeDtl = new ObservableCollection<OuRecipeDtl>();

        public ObservableCollection<OuRecipeDtl> LstOuRecipeDtl
        {
            get { return _lstOuRecipeDtl; }
            set
            {
                SetProperty(ref _lstOuRecipeDtl, value);
            }
        }



        #endregion

        #region 全局变量（挂号ID）

        /// <summary>
        /// Stays 0 until the subscription sets it.
        /// </summary>
        public int MZRegID;
         

        #endregion

        #region 属性声明

        /// <summary>
        /// 上载启动查询
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 保存操作
        /// </summary>
        public ICommand SaveRowCommand { get; private set; }
      
      


        #endregion

        #region 初始化

        private void Init()
        {
            // 上载启动查询
            UserControlLoadedCommand = new ViewModelCommand(parameter =>
                UserControlLoadedExecute(parameter));
            SaveRowCommand = new ViewModelCommand(parameter => SaveRowExecute(parameter));
           
          
        }

        /// <summary>
        /// The publisher must use this exact key and an int payload. The handler only stores the ID
        /// and does not reload the items.
        /// </summary>
        private void SubscribeInit()
        {
            //挂号ID初始化 
            EventAggregatorInstance.Subscribe<int>(this, "ModifyGuideTips-MzRegID",
                MZRegID =>
                {
                    this.MZRegID = MZRegID;
                });
        }
        #endregion

        #region UserControlLoadedExecute
        /// <summary>
        /// UserControlLoadedExecute
        /// </summary>
        private void UserControlLoadedExecute(object parameter)
        {

            // The status list is rebuilt on every load, with each ID equal to its enum value.
            LstTjStatus = new List<BsCmmonData>();
            LstTjStatus.Add(new BsCmmonData() { Name = "未采集", ID = 0 });
            LstTjStatus.Add(new BsCmmonData() { Name = "已采集", ID = 1 });
            LstTjStatus.Add(new BsCmmonData() { Name = "已接收", ID = 2 });
            LstTjStatus.Add(new BsCmmonData() { Name = "已匹配", ID = 3 });
            LstTjStatus.Add(new BsCmmonData() { Name = "已保存", ID = 4 });
            LstTjStatus.Add(new BsCmmonData() { Name = "已审核", ID = 5 });
            LstTjStatus.Add(new BsCmmonData() { Name = "报告已出", ID = 6 });
            LstOuRecipeDtl = OuPatientBusiness.GetTjOuRecipeDtl(MZRegID).ToObservableCollection();
        }
        #endregion

        #region SaveRowExecute

        /// <summary>
        ///保存操作
        /// </summary>
        private void SaveRowExecute(object parameter)
        {

            // Every row is marked modified and saved, changed or not. Statuses from 已匹配 upward
            // leave the flags and times as they are.
            foreach (OuRecipeDtl item in LstOuRecipeDtl)
            {
                item.IsModify = true;
                if (item.TjStatus == (int)TjStatus.未采集)
                {
                    item.IsAcquisition = false;
                    item.IsReceive = false;
                }
                if (item.TjStatus == (int)TjStatus.已采集)
                {
                    // The collection time is set to the local time when the row becomes
                    // "collected".
                    if (item.IsAcquisition != true)
                    {
                        item.AcquisitionTime = DateTime.Now;
                    }
                    item.IsAcquisition = true;
                    item.IsReceive = false;
                }
                // A row moved straight from uncollected to received gets IsAcquisition set to
                // true. Its AcquisitionTime, still DateTime.MinValue, is filled with the same
                // local time as ReceiveTime.
                if (item.TjStatus == (int)TjStatus.已接收)
                {
                    if (item.IsReceive != true)
                    {
                        item.ReceiveTime = DateTime.Now;
                    }
                    item.IsAcquisition = true;
                    if (item.AcquisitionTime == DateTime.MinValue)
                    {
                        item.AcquisitionTime = DateTime.Now;
                    }
                    item.IsReceive = true;
                }
            }

            // The success message appears only when Save returns true. A false result shows
            // nothing.
            if (DBClientService.Save(LstOuRecipeDtl.ToList(), false))
            {
                FrmMessageRemind.Show("保存成功");
            }
        }

        #endregion

    }
}
