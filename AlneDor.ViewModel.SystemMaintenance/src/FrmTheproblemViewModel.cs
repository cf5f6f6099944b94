/*
 * A view model for editing one examination item record. The constructor wires the commands before
 * it subscribes to the "FrmTheproblem" event. That event carries an item ID, and the handler loads
 * the matching record into the bindable BsTjItem property. The save command writes that same
 * record back and, on success, publishes it on "FrmTheproblemViewModel-bc".
 */
using System;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using System.Windows;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using System.Windows.Input;
using AlneDor.Model.Parameter;
using AlneDor.Toolkit;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    public class FrmTheproblemViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by the subscription handler, to the ID received with the last event.
        /// </summary>
        public int TjItemID;
        /// <summary>
        /// Starts as a new instance rather than null, so bindings have an object before any event
        /// arrives.
        /// </summary>
        private Model.BsTjItem _BsTjItem = new Model.BsTjItem();

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public FrmTheproblemViewModel()
        {

            Init();

            SubscribeInit();
        }
        #endregion

       
        #region 命令

        /// <summary>
        /// 页面初始化
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        /// <summary>
        /// 保存行
        /// </summary>
        public ICommand SaveRowCommand { get; private set; }


        public ICommand AddNewRowCommand { get; private set; }

        public ICommand ButtonDeleteClickCommand { get; private set; }
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // 页面初始化
            UserControlLoadedCommand = new ViewModelCommand(param => { UserControlLoadedExecute(param); });
               // 保存行
            SaveRowCommand = new ViewModelCommand(param => { SaveRowExecute(param); });
               

        }
        #endregion

        #region 事件订阅
        /// <summary>
        /// 事件订阅
        /// </summary>
        private void SubscribeInit()
        {
            // Each publish on this key replaces the current item with the record for the new ID.
            EventAggregatorInstance.Subscribe<int>(this, "FrmTheproblem", (tjitemid) =>
            {
                TjItemID = tjitemid;
                // Assigning through the property rather than the field raises change notification,
                // so the view shows the loaded record.
                BsTjItem = DBClientService.GetModelByID<Model.BsTjItem>(tjitemid);
            }
            );
        }
        #endregion

        #region 命令执行

        /// <summary>
        /// 页面初始化
        /// </summary>
        private void UserControlLoadedExecute(object parameter)
        { 

        }

       

        /// <summary>
        /// 保存行
        /// </summary>
        private void SaveRowExecute(object parameter)
        {
            if (BsTjItem != null)
            {
                // Items with an ID of zero or less are skipped with no message, because this
                // method only updates records and never inserts them.
                if (BsTjItem.ID > 0)
                {
                    if (DBClientService.Update(BsTjItem))
                    {
                        FrmMessageRemind.Show("保存成功", "系统提示");
                        // Publishes only after a successful update, so listeners receive the saved
                        // instance.
                        EventAggregatorInstance.Publish<AlneDor.Model.BsTjItem>(BsTjItem, "FrmTheproblemViewModel-bc");
                    } 
                    else
                    {
                        FrmMessageRemind.Show("保存失败", "系统提示");
                    }
                }
            }
        }
       

        #endregion


        #region 属性值


        /// <summary>
        /// 体检项目
        /// </summary>
        public AlneDor.Model.BsTjItem BsTjItem
        {
            get { return _BsTjItem; }
            // Goes through SetProperty so that bound controls are notified when the item is
            // replaced.
            set { this.SetProperty<AlneDor.Model.BsTjItem>(ref  _BsTjItem, value, true); }
        }

        #endregion
    }
}
