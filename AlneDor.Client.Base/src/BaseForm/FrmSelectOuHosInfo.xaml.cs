/*
 * Lets the user pick an outpatient visit row from a grid and returns the matching OuHosInfo,
 * loaded by the row's ID. SelectShow either skips the window in test mode or builds the modal
 * window. The window's constructor starts a BackgroundWorker that fetches visits for the date
 * window chosen in cbbDate and replaces the grid source with them. _LstOldHisOuPatientQry holds
 * the last fetched list: typing in txtOuhos2 filters it in memory, and clearing the text or
 * changing the date range reruns the worker. Enter, double-click or OK closes with DialogResult
 * true, and the grid selection then becomes the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Config;
using System.ComponentModel;
using AlneDor.Model.Custom;


namespace AlneDor.Client.Base.BaseForm
{
    public partial class FrmSelectOuHosInfo : Window
    {

        /// <summary>
        /// è·åŒäž“æ—¶èŽ·å–å°±è¯Šä¿¡æ¯BackgroudThreadçº¿ç¨‹ï¼Œæ·»åŠ æ–°å°±è¯Šä¿¡æ¯
        /// </summary>
        List<uspHisOuPatientQry> _LstOldHisOuPatientQry = new List<uspHisOuPatientQry>();
        /// <summary>
        /// Shared by the first load and every reload; RunWorkerAsync throws
        /// InvalidOperationException if the worker is still running, which is why each rerun checks
        /// IsBusy first.
        /// </summary>
        BackgroundWorker bwGetOldPatientList = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        /// <summary>
        /// LoadFrom with a bare file name resolves against the current directory when the window is
        /// constructed, so construction throws if the file cannot be found; Hyperlink_OnClick
        /// creates a window type from this assembly.
        /// </summary>
        System.Reflection.Assembly _Asm = System.Reflection.Assembly.LoadFrom("AlneDor.Client.OuPatient.dll");
        /// <summary>
        /// ç§æœ‰çš„æž„é€ å‡½æ•°
        /// </summary>
        private FrmSelectOuHosInfo()
        {
            InitializeComponent();
            Init();
            InitCommand();
        }

        /// <summary>
        /// æ˜¾ç¤ºå¯¹è¯æ¡†
        /// </summary>
        /// <returns></returns>
        public static OuHosInfo SelectShow(List<uspHisOuPatientQry> LstOuHosInfo)
        {
            // In test mode no window is shown: the first entry's ID is loaded directly, and an
            // empty list yields null.
            if (UserProfiles.IsProcessTestMode)
            {
                if (LstOuHosInfo.Count > 0)
                {
                    return Config.Service.DBClientService.GetModelByID<OuHosInfo>(LstOuHosInfo.FirstOrDefault().ID);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                OuHosInfo ouHosInfo = null;

                FrmSelectOuHosInfo frm = new FrmSelectOuHosInfo();
                if (Application.Current.MainWindow != null)
                {
                    // Index 1 selects the seven-day window in DoWork; the handler is attached only
                    // after the index is set, so this assignment does not itself trigger a reload.
                    frm.cbbDate.SelectedIndex = 1;
                    frm.cbbDate.SelectionChanged += frm.cbbDate_SelectionChanged;
                    // The caller's list is shown first and is replaced once the background load
                    // completes.
                    frm.dgSelectPatient.ItemsSource = LstOuHosInfo;
                    frm.Owner = Application.Current.MainWindow;
                    frm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }

                bool? flag = frm.ShowDialog();
                // Only a true DialogResult produces a result; Back or closing the window any other
                // way returns null.
                if (flag.GetValueOrDefault() && flag.HasValue)
                {
                    frm.SelectedItem = frm.dgSelectPatient.SelectedItem as uspHisOuPatientQry;
                    // The selected row only supplies the ID, and the full OuHosInfo is fetched
                    // from the service; with no row selected the method returns null.
                    if (frm.SelectedItem != null) ouHosInfo = Config.Service.DBClientService.GetModelByID<OuHosInfo>(frm.SelectedItem.ID);
                }

                return ouHosInfo;
            }
        }

        /// <summary>
        /// åˆ·æ–°æ‚£è€…
        /// </summary>
        private void bwGetOldPatientList_DoWork(object sender, DoWorkEventArgs e)
        {
            // Server time, not the local clock, anchors the range, and the default (yesterday
            // 00:00 to tomorrow 00:00) is kept for any index outside 0–4. Example with server time
            // 14:30 on the 10th: index 0 gives the 10th 00:00 to the 11th 00:00; index 1 gives the
            // 3rd 00:00 to the 11th 00:00, since only the start moves.
            DateTime dt = Config.Service.DBClientService.GetServerTime();
            DateTime startDate = dt.AddDays(-1).Date;
            DateTime endDate = dt.AddDays(1).Date;
            // The combo box belongs to the UI thread, so its index is read through
            // Dispatcher.Invoke, which blocks this worker until the switch has run.
            cbbDate.Dispatcher.Invoke(new Action(() =>
            {
                switch (cbbDate.SelectedIndex)
                {
                    case 0:
                        startDate = dt.Date;
                        endDate = dt.Date.AddDays(1);
                        break;
                    case 1:
                        startDate = dt.AddDays(-7).Date;
                        break;
                    case 2:
                        startDate = dt.AddDays(-31).Date;
                        break;
                    case 3:
                        startDate = dt.AddDays(-93).Date;
                        break;
                    case 4:
                        startDate = dt.AddDays(-365).Date;
                        break;

                }
            }));
            // Without CanSeeIllness, rows flagged IsHideIllness are dropped from the fetched list
            // before it is stored.
            if (Global.CanSeeIllness)
            {
                _LstOldHisOuPatientQry = Config.Service.OuClinicDiagnosis.SearchOuPatientQryByDate(startDate, endDate, 0, UserProfiles.LocationID, "");
            }
            else
            {
                _LstOldHisOuPatientQry = Config.Service.OuClinicDiagnosis.SearchOuPatientQryByDate(startDate, endDate, 0, UserProfiles.LocationID, "").Where(t => t.IsHideIllness == false).ToList();
            }
        }

        /// <summary>
        /// åˆ·æ–°æ‚£è€…
        /// </summary>
        private void bwGetOldPatientList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On error or cancellation the grid keeps its previous rows, but the busy indicator is
            // still cleared.
            if (e.Error == null && !e.Cancelled)
            {
                dgSelectPatient.ItemsSource = _LstOldHisOuPatientQry;
                // Selecting the first row lets a single Enter confirm it right after a reload.
                if (_LstOldHisOuPatientQry.Count> 0) dgSelectPatient.SelectedItem = _LstOldHisOuPatientQry.FirstOrDefault();
            }
            busyControl.IsBusy = false;
        }

        /// <summary>
        /// æ‚£è€…å›žè½¦å‘½ä»¤
        /// </summary>
        public ICommand EnterCommand { get; private set; }
        /// <summary>
        /// æŸ¥è¯¢æ‚£è€…è¯ä»¶
        /// </summary>
        public ICommand SearchPatientCommand { get; private set; }

        /// <summary>
        /// æ‚£è€…åŒæ¡†å›žè½¦äº‹ä»¶æ–¹æ³•
        /// </summary>
        private void EnterEvent()
        {
            DialogResult = true;
        }

        /// <summary>
        /// æ‚£è€…åŒæ¡†å›žè½¦äº‹ä»¶æ³¨å†Œæ–¹æ³•
        /// </summary>
        private void InitCommand()
        {
            // The command does the same as the OK button: it closes the dialog with DialogResult
            // true.
            EnterCommand = new ViewModelCommand(s =>
            {
                EnterEvent();
            });
        }

        /// <summary>
        /// åˆå§‹åŒ–
        /// </summary>
        private void Init()
        {
            // Handlers are attached before RunWorkerAsync so the first load's completion reaches
            // the grid. DataContext = this lets bindings in the view resolve against EnterCommand
            // and the other public properties.
            bwGetOldPatientList.DoWork += bwGetOldPatientList_DoWork;
            bwGetOldPatientList.RunWorkerCompleted += bwGetOldPatientList_RunWorkerCompleted;
            bwGetOldPatientList.RunWorkerAsync();
            this.DataContext = this;
        }

        /// <summary>
        /// è¿”å›žé€‰ä¸­æ‚£è€…ä¿¡æ¯
        /// </summary>
        public uspHisOuPatientQry SelectedItem { get; set; }

        /// <summary>
        /// æœç´¢æ¡ä»¶
        /// </summary>
        public string SearchCondition { get; set; }

        /// <summary>
        /// è¿”å›žæŒ‰é’®äº‹ä»¶
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// ç¡®å®šæŒ‰é’®äº‹ä»¶
        /// </summary>
        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// æŸ¥è¯¢æ‚£è€…
        /// </summary>
        private void SearchPatient()
        {

        }

        /// <summary>
        /// åŒå‡»é€‰ä¸­æ‚£è€…äº‹ä»¶
        /// </summary>
        private void dgSelectPatient_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DialogResult = true;
        }

        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            // Starting on row 0 with focus in the grid lets Enter or the arrow keys work without a
            // click.
            dgSelectPatient.SelectedIndex = 0;
            dgSelectPatient.Focus();
        }

        /// <summary>
        /// åˆ—è¡¨ä¸Šä¸‹é”®é€‰æ‹©æ‚£è€…äº‹ä»¶
        /// </summary>
        private void uControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Arrow navigation happens on key-up, because the grid's PreviewKeyDown marks every
            // key as handled. Bounds are checked: with 5 rows, Down at index 4 does nothing since
            // 4 > 4 is false, and Up at index 0 does nothing.
            if (e.Key == Key.Down)
            {
                if (dgSelectPatient.Items.Count - 1 > dgSelectPatient.SelectedIndex)
                {
                    dgSelectPatient.SelectedIndex += 1;
                    dgSelectPatient.ScrollIntoView(dgSelectPatient.SelectedItem, null);
                }
            }
            else if (e.Key == Key.Up)
            {
                if (dgSelectPatient.SelectedIndex > 0)
                {
                    dgSelectPatient.SelectedIndex -= 1;
                    dgSelectPatient.ScrollIntoView(dgSelectPatient.SelectedItem, null);
                }
            }

        }

        private void uControl_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void dgSelectPatient_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key is marked handled, not just Return, so the grid's own key handling never
            // runs.
            if (e.Key == Key.Return) DialogResult = true;
            e.Handled = true;
        }

        private void txtCardNo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter in the card-number box moves focus to the first grid row, so a second
                // Enter confirms that row.
                dgSelectPatient.SelectedIndex = 0;
                dgSelectPatient.Focus();
            }
        }

        private void cbbDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A change made while a load is running starts no new load, so the grid can keep rows
            // for the earlier date range.
            if (!bwGetOldPatientList.IsBusy)
            {
                busyControl.IsBusy = true;
                bwGetOldPatientList.RunWorkerAsync();
            }
        }

        private void txtOuhos2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtOuhos2.Text == null) return;

            string condition = txtOuhos2.Text.ToString().Trim();

            // Emptying the box reloads from the server for the current date range instead of
            // restoring an earlier copy.
            if (condition == "")
            {
                if (!bwGetOldPatientList.IsBusy)
                {
                    busyControl.IsBusy = true;
                    bwGetOldPatientList.RunWorkerAsync();
                }

            }
            else
            {
                // Filters the last loaded list, not the list passed to SelectShow. PyCode and
                // WbCode are compared with the lowercased input, while card number, name and
                // mobile use the input as typed. Example: typing "ZS" matches a PyCode starting
                // with "zs".
                dgSelectPatient.ItemsSource = _LstOldHisOuPatientQry.FindAll(hos =>
                        (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower())) ||
                        (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower())) ||
                        hos.CardNo.StartsWith(condition) ||
                        hos.PatientName.StartsWith(condition) ||
                        (hos.Mobile != null && hos.Mobile.StartsWith(condition))
                        );
            }
        }

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            // Creates FrmPatientAllInfo_2 by name from the assembly loaded at construction,
            // ignoring case, with the selected grid row as the only constructor argument; the
            // instance is cast to Window and shown modally.
            Window window = (Window)_Asm.CreateInstance("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", true, System.Reflection.BindingFlags.Default, null, new object[] { dgSelectPatient.SelectedItem }, null, null);
            window.ShowDialog();
        }

    }
}
