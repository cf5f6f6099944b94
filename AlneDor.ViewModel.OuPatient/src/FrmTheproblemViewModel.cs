/*
 * Edits one BsTjItem record chosen by ID. A message on "FrmTheproblem" stores the ID and loads the
 * matching record into BsTjItem. SaveRowCommand writes the record back with an update, but only
 * for a record whose ID is above zero. After a successful update it publishes the record on
 * "FrmTheproblemViewModel-bc", so other views can refresh it.
 */
using System;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using Oraycn.MCapture;
using AlneDor.Config;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmTheproblemViewModel : ViewModelBase
    {
        /// <summary>
        /// Set from the "FrmTheproblem" message together with BsTjItem; the save path reads
        /// BsTjItem, not this field.
        /// </summary>
        public int TjItemID;
        public FrmTheproblemViewModel()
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
        /// <summary>
        /// 保存一行数据
        /// </summary>
        public ICommand SaveRowCommand { get; private set; }
       /// <summary>
       /// 新增命令
       /// </summary>
        public ICommand AddNewRowCommand { get; private set; }
        /// <summary>
        /// 删除选中命令
        /// </summary>
        public ICommand ButtonDeleteClickCommand { get; private set; }
        private void Init()
        {
            UserControlLoadedCommand = new ViewModelCommand((parameter) =>
            {
                UserControlLoadedExecute(parameter);
            });
            SaveRowCommand = new ViewModelCommand((parameter) =>
            {
                SaveRowExecute(parameter);
            });
        }

        /// <summary>
        /// 消息订阅
        /// </summary>
        private void SubscribeInit()
        {
            EventAggregatorInstance.Subscribe<int>(this, "FrmTheproblem", (tjitemid) =>
            {
                TjItemID = tjitemid;
                // If the lookup returns null, BsTjItem becomes null, and SaveRowExecute then does
                // nothing.
                BsTjItem = DBClientService.GetModelByID<BsTjItem>(tjitemid);
            });
        }

        private void UserControlLoadedExecute(object parameter)
        {
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private void SaveRowExecute(object parameter)
        {
            if (BsTjItem!=null)
            {
                // Only records already stored are updated; a record whose ID is not above zero is
                // neither inserted nor reported to the user.
                if (BsTjItem.ID>0)
                {
                    if (DBClientService.Update(BsTjItem))
                    {
                        FrmMessageRemind.Show("保存成功", "系统提示");
                        // Publishing comes only after a successful update, so listeners never
                        // receive a change that was not stored.
                        EventAggregatorInstance.Publish<BsTjItem>(BsTjItem, "FrmTheproblemViewModel-bc");
                    }
                    else
                    {
                        FrmMessageRemind.Show("保存失败", "系统提示");
                    }
                }
            }     
        }

        /// <summary>
        /// Starts as an empty instance, so bindings have an object to read before the first message
        /// arrives.
        /// </summary>
        BsTjItem _BsTjItem = new BsTjItem();
        public BsTjItem BsTjItem 
        {
            get
            {
                return _BsTjItem;
            }
            set
            {
                SetProperty<BsTjItem>(ref _BsTjItem, value, true);
            }
        }
    }
}
