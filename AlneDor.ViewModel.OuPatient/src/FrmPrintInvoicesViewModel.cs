/*
 * Lets a user review one patient's outpatient invoices and save the ones ticked for printing. The
 * patient id arrives as an int published on the event aggregator named after the cashier view
 * model, and the subscription set up by SubscribeInit stores it in PatId. When the control loads,
 * the invoice list is fetched for that id. If no id has arrived yet, the control removes itself
 * from its parent panel and asks for a patient. The print command saves the ticked invoices and
 * then fetches the list again for the same patient.
 */
using System;
using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 打印发票Model
    /// </summary>
    public class FrmPrintInvoicesViewModel : ViewModelBase
    {
        private List<OuInvoice> _lstCurrentPatientChargepatient = null;

        /// <summary>
        /// Zero means no patient id has been received yet; the load handler treats it as the signal
        /// to close the view.
        /// </summary>
        private int PatId = 0;
        public List<OuInvoice> LstCurrentPatientChargepatient
        {
            get { return this._lstCurrentPatientChargepatient; }
            set { SetProperty(ref this._lstCurrentPatientChargepatient, value); }

        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmPrintInvoicesViewModel()
        {
            this.Init();
            this.SubscribeInit();
        }

        #region 命令

        private ICommand UserControlLoaded;
        public ICommand UserControlLoadedCommand
        {
            get { return UserControlLoaded; }
            private set { UserControlLoaded = value; }
        }
        private ICommand ButtonPrintInvoice;
        public ICommand ButtonPrintInvoiceClickCommand
        {
            get { return ButtonPrintInvoice; }
            private set { ButtonPrintInvoice = value; }
        }

        #endregion

        #region 命令实现

        /// <summary>
        /// 窗体加载时
        /// </summary>
        /// <param name="parameter"></param>
        void UserControlLoadedExecute(object parameter)
        {
            // A zero id with a parameter that is not a FrameworkElement skips this branch and
            // falls through to a load with id 0.
            if (PatId == 0 && parameter is System.Windows.FrameworkElement)
            {
                System.Windows.FrameworkElement fremParent = parameter as System.Windows.FrameworkElement;
                // If the parent is not a Panel, the control stays and no message is shown, but the
                // method still returns without loading.
                if (fremParent.Parent is System.Windows.Controls.Panel)                                     //移除usercontrol
                {
                    ((System.Windows.Controls.Panel)fremParent.Parent).Children.Remove(fremParent);
                    FrmMessageRemind.Show("请选择病人，再打印!", "系统提示");
                }
                return;
            }
            LstCurrentPatientChargepatient = AlneDor.Config.Service.OuCharge.LoadChargePatientPrintInvoce(PatId);
        }

        /// <summary>
        /// 打印发票
        /// </summary>
        /// <param name="parameter"></param>
        void ButtonPrintInvoiceClickExecute(object parameter)
        {
            // Does nothing while the list has not been loaded.
            if (LstCurrentPatientChargepatient != null && LstCurrentPatientChargepatient.Count > 0)
            {
                List<OuInvoice> lsttemp = new List<OuInvoice>();
                foreach (AlneDor.Model.OuInvoice model in LstCurrentPatientChargepatient)
                {
                    // Only rows the user ticked are collected, and each is flagged IsModify before
                    // saving.
                    if (model.IsPrintInvoice)
                    {
                        model.IsModify = true;
                        lsttemp.Add(model);
                    }
                }
                // With nothing ticked no save is attempted, yet the list is still reloaded below.
                if (lsttemp.Count > 0)
                {
                    // A false result shows no message, and the reload below still runs.
                    if (AlneDor.Config.Service.DBClientService.Save(lsttemp, true))
                    {
                        FrmMessageRemind.Show("打印成功");
                    }
                }

                // Replaces the bound list with a fresh fetch for the same PatId.
                LstCurrentPatientChargepatient = AlneDor.Config.Service.OuCharge.LoadChargePatientPrintInvoce(PatId);
            }

        }

        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        void Init()
        {
            this.UserControlLoadedCommand = new ViewModelCommand(delegate(object parameter)
            {
                this.UserControlLoadedExecute(parameter);
            });
            this.ButtonPrintInvoiceClickCommand = new ViewModelCommand(delegate(object parameter)
            {
                this.ButtonPrintInvoiceClickExecute(parameter);
            });
        }
        /// <summary>
        /// 初始化消息
        /// </summary>
        void SubscribeInit()
        {
            // The patient id must be published on this aggregator before the control loads, or the
            // view closes itself.
            IEventAggregator aggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.FrmCashierViewModel");
            aggregator.Subscribe<int>(this, delegate(int keyValue)
            {
                // Only the id is stored; the list is not reloaded here, so a new id takes effect
                // on the next load or print.
                this.PatId = keyValue;
            });
        }
    }
}
