/*
 * Keeps one shared holder that lazily builds and caches two view models, the invoice one and the
 * simplified streamline index one, so all callers of Instance reach the same objects. Each view
 * model is created on its first property read. Dispose runs Cleanup on whichever were built, drops
 * them and clears the singleton, so the next Instance read starts a fresh holder.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base;
using AlneDor.Config;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Config.Common;
using AlneDor.Model.Custom;
using AlneDor.Reports;
using AlneDor.Model.Parameter;
using System.Drawing.Printing;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using AlneDor.Toolkit;
using AlneDor.Framework.Services;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 门诊收费的新版本界面单例类
    /// </summary>
    public class SimpleVersionManager
    {
        private static SimpleVersionManager instance;
        /// <summary>
        /// Used only to guard creation of the single instance in Instance.
        /// </summary>
        static readonly object obj = typeof(object);
        FrmInvoiceViewModel _frmInvoiceViewModel;
        SimplifedStreamLineIndexViewModel _fSimplifedStreamLineIndexViewModel;
        /// <summary>
        /// 构造方法
        /// </summary>
        private SimpleVersionManager()
        {
        }
        /// <summary>
        /// 获取实例的方法
        /// </summary>
        public static SimpleVersionManager Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner check stops a
                // thread that waited on the lock from creating a second one.
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                        {
                            instance = new SimpleVersionManager();
                        }
                    }
                }
                return instance;
            }
        }

        public FrmInvoiceViewModel FrmInvoiceViewModel
        {
            get
            {
                // Built on first read; later reads return the same object until Dispose sets the
                // field back to null.
                if (_frmInvoiceViewModel == null)
                {
                    _frmInvoiceViewModel = new FrmInvoiceViewModel();
                }
                return _frmInvoiceViewModel;
            }
            private set
            {
                _frmInvoiceViewModel = value;
            }
        }

        public SimplifedStreamLineIndexViewModel SimplifedStreamLineIndexViewModel
        {
            get
            {
                if (_fSimplifedStreamLineIndexViewModel == null)
                {
                    _fSimplifedStreamLineIndexViewModel = new SimplifedStreamLineIndexViewModel();
                }
                return _fSimplifedStreamLineIndexViewModel;
            }
            private set
            {
                _fSimplifedStreamLineIndexViewModel = value;
            }
        }

        public void Dispose()
        {
            // Cleanup runs only on view models that were actually created, so Dispose on a fresh
            // holder builds nothing.
            if (_frmInvoiceViewModel != null)
                _frmInvoiceViewModel.Cleanup();
            _frmInvoiceViewModel = null;
            if (_fSimplifedStreamLineIndexViewModel != null)
                _fSimplifedStreamLineIndexViewModel.Cleanup();
            _fSimplifedStreamLineIndexViewModel = null;
            // The next Instance read builds a new manager; a reference kept to this one still
            // works but is no longer the shared holder.
            instance = null;

        }

    }

}
