using System.Collections.Generic;
using AlneDor.MvvmFrame.Auxiliary;
namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 门诊简易版视图模型管理（与普通版各用一份）：各界面共用的视图模型，首次取用时创建
    /// </summary>
    public class SimpleVersionManager
    {
        private static SimpleVersionManager instance;
        private static readonly object obj = new object();
        private readonly List<ViewModelBase> _created = new List<ViewModelBase>();

        private SimpleVersionManager()
        {
        }

        public static SimpleVersionManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                            instance = new SimpleVersionManager();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 释放：已建的视图模型取消订阅，下次取用时重建（退出登录、关闭主窗口时）
        /// </summary>
        public void Dispose()
        {
            lock (obj)
            {
                _created.ForEach(t => t.Cleanup());
                _created.Clear();
                instance = null;
            }
        }

        private T Create<T>(T viewModel) where T : ViewModelBase
        {
            _created.Add(viewModel);
            return viewModel;
        }

        private FrmElereCordViewModel _frmElereCordViewModel;
        /// <summary>电子病历（简易版）</summary>
        public FrmElereCordViewModel FrmElereCordViewModel
        {
            get { return _frmElereCordViewModel ?? (_frmElereCordViewModel = Create(new FrmElereCordViewModel())); }
        }

        private FrmWorkSheetViewModel _frmWorkSheetViewModel;
        /// <summary>加工单（简易版）</summary>
        public FrmWorkSheetViewModel FrmWorkSheetViewModel
        {
            get { return _frmWorkSheetViewModel ?? (_frmWorkSheetViewModel = Create(new FrmWorkSheetViewModel())); }
        }
    }
}
