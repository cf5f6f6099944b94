/*
 * Keeps a list of detail names for an item: when a "FrmShowDetailViewModel-详细" message arrives
 * carrying a BsItem, nameString is refilled with the names of that item's BsChangTjitem entries.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmShowDetailViewModel : ViewModelBase
    {
        public BsItem bsi;
        public FrmShowDetailViewModel()
        {
            //命令初始化
            Init();

            SubscribeInit();
        }

        #region 事件订阅
        /// <summary>
        /// 订阅事件初始化
        /// </summary>
        private void SubscribeInit()
        {
            #region 接收刷新详情列表事件
            // The payload is cast with as, so it must be a BsItem. The list is cleared and
            // refilled in place, so views bound to nameString keep the same collection.
            EventAggregatorInstance.Subscribe<object>(this, "FrmShowDetailViewModel-详细", (detail) => {
                this.nameString.Clear();
                foreach (var item in (detail as BsItem).BsChangTjitem)
                {
                    this.nameString.Add(item.Name);
                }
            });
            #endregion
        }
        #endregion

        #region 变量申明
        public ICommand SaveRowCommand { get; private set; }
        public ICommand AddNewRowCommand { get; private set; }
        //删除行命令
        public ICommand ButtonDeleteClickCommand { get; private set; }
        #endregion
        /// <summary>
        /// 初始化设置
        /// </summary>
        private void Init()
        {

        }
        #region 集合属性

        /// <summary>
        /// Starts empty, and in this class the subscription handler only clears and refills it; it
        /// never replaces it.
        /// </summary>
        private ObservableCollection<string> _nameString = new ObservableCollection<string>();
        public ObservableCollection<string> nameString
        {
            get { return _nameString; }
            set
            {
                SetProperty(ref _nameString, value);
            }
        }
        private ObservableCollection<BsTjItem> _lstItem = new ObservableCollection<BsTjItem>();
        /// <summary>
        /// 名称对于的选项内容
        /// </summary>
        public ObservableCollection<BsTjItem> LstItem
        {
            get { return _lstItem; }
            set
            {
                SetProperty(ref _lstItem, value);
            }
        } 
        #endregion
    }
}
