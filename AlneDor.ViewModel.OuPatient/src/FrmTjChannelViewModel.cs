/*
 * Edits the TjChannel rows for one item code, showing them beside a list of active CKMachine
 * entries. The "FrmTjChannel-qc" message only stores the code. Rows are loaded when the load
 * command runs, so the message has to arrive first or the query uses the old code. Deleting moves
 * a row from LstTjChannel to DelTjChannel. Save stamps the kept rows with the code and sends both
 * lists in one call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using Oraycn.MCapture;
using AlneDor.Config.Common;
using AlneDor.Model.Parameter;
using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 功能描述：体检项目配置
    /// </summary>
    public class FrmTjChannelViewModel:ViewModelBase
    {
        /// <summary>
        /// Written by the "FrmTjChannel-qc" subscription and read by the load and save commands; it
        /// is also public, so other code can set it directly.
        /// </summary>
        public string TjItemCode;
        public FrmTjChannelViewModel()
        {
            Init();
            SubscribeInit();
        }

        private ICommand userControlLoadedCommand;
        /// <summary>
        /// 窗口加载事件
        /// </summary>
        public ICommand UserControlLoadedCommand
        {
            get { return userControlLoadedCommand; }
            private set { userControlLoadedCommand = value; }
        }

        public ICommand SaveRowCommand { get; private set; }

        public ICommand AddNewRowCommand { get; private set; }

        public ICommand ButtonDeleteClickCommand { get; private set; }

        /// <summary>
        /// Collects every row removed from the grid since the last load command; the save call
        /// receives this list as its deletions.
        /// </summary>
        ObservableCollection<TjChannel> _delTjChannel = new ObservableCollection<TjChannel>();

        public ObservableCollection<TjChannel> DelTjChannel
        {
            get { return _delTjChannel; }
            set { SetProperty<ObservableCollection<TjChannel>>(ref _delTjChannel, value, true); }
        }

        ObservableCollection<TjChannel> _lstTjChannel = new ObservableCollection<TjChannel>();

        public ObservableCollection<TjChannel> LstTjChannel
        {
            get { return _lstTjChannel; }
            set { SetProperty<ObservableCollection<TjChannel>>(ref _lstTjChannel, value, true); }
        }

        List<CKMachine> _lstCKMachine = new List<CKMachine>();

        public List<CKMachine> LstCKMachine
        {
            get { return _lstCKMachine; }
            set { SetProperty<List<CKMachine>>(ref _lstCKMachine, value, true); }
        }


        private void Init()
        {
            UserControlLoadedCommand = new ViewModelCommand((parameter) =>
            {
                UserControlLoadedExecute(parameter);
            });
            AddNewRowCommand = new ViewModelCommand((parameter) =>
            {
                AddNewRowExecute(parameter);
            });
            SaveRowCommand = new ViewModelCommand((parameter) =>
            {
                SaveRowExecute(parameter);
            });
            ButtonDeleteClickCommand = new ViewModelCommand((parameter) =>
            {
                ButtonDeleteClickExecute(parameter);
            });
        }

        /// <summary>
        /// 消息订阅
        /// </summary>
        private void SubscribeInit()
        {
            // The lambda parameter carries the item code string despite its name; nothing is
            // reloaded here.
            EventAggregatorInstance.Subscribe<string>(this, "FrmTjChannel-qc", (tjitemid) =>
            {
                TjItemCode = tjitemid;
            });
        }   

        private void UserControlLoadedExecute(object parameter)
        {
            // Takes only the cached CKMachine entries with IsActive set and sorts them by their
            // OrderBy value for display.
            LstCKMachine = UtilsLocCache.GetCache<CKMachine>(t => t.IsActive, true).OrderBy(t => t.OrderBy).ToList();
            LstTjChannel = DBClientService.GetList<TjChannel>("TjitemCode = @0", new object[] { TjItemCode }).ToObservableCollection();
            // A fresh deletion list on each load drops deletions that were never saved, so they do
            // not carry over to the reloaded rows.
            DelTjChannel = new ObservableCollection<TjChannel>();
        }

        private void ButtonDeleteClickExecute(object parameter)
        {
            if (parameter != null && parameter is TjChannel)
            {
                TjChannel temp = parameter as TjChannel;
                LstTjChannel.Remove(temp);
                // Every removed row is queued, including blank rows that were never stored.
                DelTjChannel.Add(temp);
            }
        }

        private void SaveRowExecute(object parameter)
        {
            // ToList makes a copy to iterate over, but the items are the same objects, so the flag
            // and code set here reach the rows in LstTjChannel.
            LstTjChannel.ToList().ForEach(t =>
            {
                t.IsModify = true;
                t.TjitemCode = TjItemCode;
            });
            // Deletions come first in the argument order, then the kept rows.
            ReturnValue result = OuClinicDiagnosis.SaveTjChannel(DelTjChannel.ToList(), LstTjChannel.ToList());
            // Neither list is reloaded or cleared after the call, so they keep their contents
            // until the next load command.
            FrmMessageRemind.Show(result.ErrorMsg);
        }

        private void AddNewRowExecute(object parameter)
        {
            LstTjChannel.Add(new TjChannel());
        }

    }
}
