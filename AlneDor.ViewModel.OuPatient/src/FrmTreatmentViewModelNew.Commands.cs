/*
 * Defines the screen's commands, wires them to their handlers, and implements the handlers for
 * health-check result checks, image and media attachments, and drag-and-drop copying of files into
 * a patient folder. Init must run before the view binds, because it is what assigns every command
 * property and the ItemsGenreChange callback. When a row's result is edited, it is checked against
 * that row's reference range and an abnormal tip is set. Dropped files are copied on a background
 * task. That task reports progress to the UI thread through shared closure variables, and when it
 * ends it refreshes the patient's file list and closes the progress window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.ComponentModel.DataAnnotations;

using System.IO;
using System.Diagnostics;

using AlneDor.Client.Base.BaseForm;

using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;


using System.Windows.Threading;
using AlneDor.Model.Custom;
using AlneDor.Model;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using System.Windows.Input;
using System.Data;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Threading;
using AlneDor.Framework.Services;
using AlneDor.Client.Base;
using AlneDor.Model.Parameter;
using System.Windows.Media.Imaging;
using AlneDor.Config.Common;
using DrameTix.API.Models;
using AlneDor.Utilities;
using System.Xml.Linq;


namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmTreatmentViewModelNew : AlneDor.MvvmFrame.Auxiliary.ViewModelBase
    {
        #region 联动切换方法绑定
        /// <summary>
        /// Like the other command properties here, it has a private setter, so only this class
        /// assigns it. Init sets it to a ViewModelCommand that passes the binding parameter on to
        /// GetDiagnose.
        /// </summary>
        public ICommand GetDiagnoseCommand
        {
            get { return _getDiagnoseCommand; }
            private set { _getDiagnoseCommand = value; }
        }


        /// <summary>
        /// Init wires this to AddDiagnose and ignores the command parameter.
        /// </summary>
        public ICommand AddDiagnoseCommand
        {
            get { return _addDiagnoseCommand; }
            private set { _addDiagnoseCommand = value; }
        }


        /// <summary>
        /// Init wires this to DeleteDiagnose with the command parameter, which identifies the entry
        /// to remove.
        /// </summary>
        public ICommand DeleteDiagnoseCommand
        {
            get { return _deleteDiagnoseCommand; }
            private set { _deleteDiagnoseCommand = value; }
        }


        /// <summary>
        /// 计算BMI指数
        /// </summary>
        public ICommand CountBMICommand
        {
            get { return _countBMICommand; }
            private set { _countBMICommand = value; }
        }

        /// <summary>
        /// 保存病历
        /// </summary>
        public ICommand SaveClinicCommand
        {
            get { return _saveClinicCommand; }
            private set { _saveClinicCommand = value; }
        }

        /// <summary>
        /// 打印草药处方笺，兼打印西药处方
        /// </summary>
        public ICommand PrintWesternHerbCommand
        {
            get { return _printWesternHerbCommand; }
            private set { _printWesternHerbCommand = value; }
        }

        /// <summary>
        /// This is a private callback, not a bindable command. Init sets it to call GetItems, so
        /// anything that invokes it reloads the items list.
        /// </summary>
        private Action ItemsGenreChange
        {
            get { return _itemsGenreChange; }
            set { _itemsGenreChange = value; }
        }

        /// <summary>
        /// 医学健康检查字典的方法
        /// </summary>
        public ICommand GetAddMemoListCommand
        {
            get { return _getAddMemoListCommand; }
            private set { _getAddMemoListCommand = value; }
        }

        /// <summary>
        /// 用药途径SelectionChanged事件
        /// </summary>
        public ICommand UsageItemSelectionChangedCommand
        {
            get { return _usageItemSelectionChangedCommand; }
            private set { _usageItemSelectionChangedCommand = value; }
        }

        /// <summary>
        /// 保存既往史事件
        /// </summary>
        public ICommand AddMedicalHistoryCommand
        {
            get { return _addMedicalHistoryCommand; }
            private set { _addMedicalHistoryCommand = value; }
        }

        /// <summary>
        /// TextBox中Text内容修改后触发该事件
        /// </summary>
        public ICommand BsItemIdTextChangedCommand
        {
            get { return _bsItemIdTextChangedCommand; }
            private set { _bsItemIdTextChangedCommand = value; }
        }

        /// <summary>
        /// 保存生命体征命令
        /// </summary>
        public ICommand ButtonSaveVCommand
        {
            get { return _buttonSaveVCommand; }
            private set { _buttonSaveVCommand = value; }
        }

        /// <summary>
        /// 查询患者信息
        /// </summary>
        public ICommand SeachPatientInfoCommand
        {
            get { return _seachPatientInfoCommand; }
            private set { _seachPatientInfoCommand = value; }
        }

        /// <summary>
        /// 关闭门诊
        /// </summary>
        public ICommand VerifyCommand
        {
            get { return _verifyCommand; }
            private set { _verifyCommand = value; }
        }
        /// <summary>
        /// 取消关闭门诊
        /// </summary>
        public ICommand CancelVerifyCommand
        {
            get { return _cancelVerifyCommand; }
            private set { _cancelVerifyCommand = value; }
        }

        /// <summary>
        /// GROUP切换
        /// </summary>
        public ICommand TjLocationSelectionChangedCommand
        {
            get { return _tjLocationSelectionChangedCommand; }
            private set { _tjLocationSelectionChangedCommand = value; }
        }

        /// <summary>
        /// 右键保存或打印修改过的证书内容
        /// </summary>
        public ICommand SaveOrPrintModifyCommand
        {
            get { return _saveOrPrintModifyCommand; }
            private set { _saveOrPrintModifyCommand = value; }
        }

        /// <summary>
        /// 刷新文件列表
        /// </summary>
        public ICommand RefreshFileListCommand
        {
            get { return _refreshFileListCommand; }
            private set { _refreshFileListCommand = value; }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        public ICommand DownloadFileCommand
        {
            get { return _downloadFileCommand; }
            private set { _downloadFileCommand = value; }
        }

        /// <summary>
        /// 重新下载文件
        /// </summary>
        public ICommand ReDownloadFileCommand
        {
            get { return _reDownloadFileCommand; }
            private set { _reDownloadFileCommand = value; }
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        public ICommand OpenFileCommand
        {
            get { return _openFileCommand; }
            private set { _openFileCommand = value; }
        }

        /// <summary>
        /// 打开路径
        /// </summary>
        public ICommand OpenRootDirectoryCommand
        {
            get { return _openRootDirectoryCommand; }
            private set { _openRootDirectoryCommand = value; }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        public ICommand DeleteFileCommand
        {
            get { return _deleteFileCommand; }
            private set { _deleteFileCommand = value; }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        public ICommand UpLoadFileCommand
        {
            get { return _upLoadFileCommand; }
            private set { _upLoadFileCommand = value; }
        }

        /// <summary>
        /// 删除服务器上的文件
        /// </summary>
        public ICommand DeleteServerFileCommand
        {
            get { return _deleteServerFileCommand; }
            private set { _deleteServerFileCommand = value; }
        }

        /// <summary>
        /// 录入Command
        /// </summary>
        public ICommand InputCommand
        {
            get { return _inputCommand; }
            private set { _inputCommand = value; }
        }

        /// <summary>
        /// 判断文件类型 处理命令
        /// </summary>
        public ICommand DetermineFileHandleCommand
        {
            get { return _determineFileHandleCommand; }
            private set { _determineFileHandleCommand = value; }
        }

        /// <summary>
        /// ListBox拖动文件命令
        /// </summary>
        public ICommand ListBoxDropCommand
        {
            get
            {
                return _listBoxDropCommand;
            }
            private set
            {
                _listBoxDropCommand = value;
            }
        }


        /// <summary>
        /// 双击查看图片命令
        /// </summary>
        public ICommand ImageMouseDoubleClickCommand
        {
            get
            {
                return _imageMouseDoubleClickCommand;
            }
            private set
            {
                _imageMouseDoubleClickCommand = value;
            }
        }

        /// <summary>
        /// 删除牙位图片命令
        /// </summary>
        public ICommand DeleteImageCommand
        {
            get
            {
                return _deleteImageCommand;
            }
            private set
            {
                _deleteImageCommand = value;
            }
        }

        //打开图片command
        public ICommand PictureOpenFileDialogClickCommand
        {
            get
            {
                return _pictureOpenFileDialogClickCommand;
            }
            private set
            {
                _pictureOpenFileDialogClickCommand = value;
            }
        }

        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand ButtonSaveHealthCheckCommand
        {
            get { return _buttonSaveHealthCheckCommand; }
            private set { _buttonSaveHealthCheckCommand = value; }
        }



        #endregion

        /// <summary>
        /// 门诊ViewModel初始化
        /// </summary>
        private void Init()
        {
            #region 绑定command
            // Each command wraps a lambda that forwards the command parameter to a private
            // handler. Handlers that take no argument drop the parameter.
            TextBoxEnterCommand = new ViewModelCommand(parameter => TextBoxEnterExcute(parameter));

            OrderCommand = new ViewModelCommand(parameter => OrderExcute(parameter)); ;
            VerifyCommand = new ViewModelCommand(parameter => VerifyExecute(parameter));
            CancelVerifyCommand = new ViewModelCommand(parameter => CancelVerifyExecute(parameter));
            SeachPatientInfoCommand = new ViewModelCommand(parameter => SeachPatientInfoExecute(parameter));
            UserControlUnLoadedCommand = new ViewModelCommand(parameter => UserControlUnLoadedExecute());
            RadioGropClickCommand = new ViewModelCommand(parameter => RadioGropClickExecute());
            RadioDictClickCommand = new ViewModelCommand(parameter => RadioDictClickExecute());
            SelectValueClickCommand = new ViewModelCommand(parameter => SelectUnCharegValueClickExecute(parameter));
            SelectCharegValueClickCommand = new ViewModelCommand(parameter => SelectCharegValueClickExecute(parameter));
            ButtonDeleteClickCommand = new ViewModelCommand(parameter => ButtonDeleteClickExecute(parameter));
            DataGridCellEditEndingCommand = new ViewModelCommand(parameter => DataGridCellEditEndingExecute(parameter));
            SaveChargeCommand = new ViewModelCommand(parameter => SaveChargeExecute(parameter));
            OpenPatientInfoCommand = new ViewModelCommand(obj => OpenPatientInfoExecute());
            ButtonCancelInvoiceClickCommand = new ViewModelCommand(parameter => ButtonCancelInvoiceClickExecute(parameter));
            // Refresh does not use the parameter. It reloads the current patient through
            // LoadPatientInfo.
            ButtonRefreshCommand = new ViewModelCommand(parameter => LoadPatientInfo());
            ButtonPrintCommand = new ViewModelCommand(parameter => ButtonPrintClickExecute(parameter));
            OpenNewBookingCommand = new ViewModelCommand(parameter => OpenNewBookingExecute(parameter));
            SearchChargedCommand = new ViewModelCommand(parameter => TextLeaveKeyDownExecute(parameter));
            AddHerbRecipeCommand = new ViewModelCommand(parameter => AddChineseHerbRecipe());
            AddNutrientHerbCommand = new AlneDor.MvvmFrame.Auxiliary.ViewModelCommand(parameter => AddNutrientHerbExecute());
            HowManyChangedCommand = new ViewModelCommand(parameter => HowManyChanged());
            DeleteHerbRecipeCommand = new ViewModelCommand(parameter => DeleteChineseHerbRecipe(parameter));
            DeleteWestRecipeCommand = new ViewModelCommand(parameter => DeleteWestHerbRecipe(parameter));
            DeleteNutrientHerbCommand = new AlneDor.MvvmFrame.Auxiliary.ViewModelCommand(parameter => DeleteNutrientHerbExecute(parameter));
            AddWMedicineCommand = new ViewModelCommand(parameter => AddWMedicineExecute());
            ButtonPrintCommand1 = new ViewModelCommand(parameter => ButtonPrintClickExecute1(parameter));
            TjSuggestionDoubleClickCommand = new ViewModelCommand(obj => TjSuggestionDoubleClick(obj));
            TextSuggestionChangedCommand = new ViewModelCommand(parameter => TextSuggestionChangedExecute(parameter));
            // CountBmiCommand and CountBMICommand are two separate properties. This one goes to
            // CountBmiCommandExecute with the parameter, while CountBMICommand below calls
            // CountBMI with none.
            CountBmiCommand = new ViewModelCommand(parameter => CountBmiCommandExecute(parameter));


            GetDiagnoseCommand = new ViewModelCommand(parameter => GetDiagnose(parameter));
            AddDiagnoseCommand = new ViewModelCommand(parameter => AddDiagnose());
            DeleteDiagnoseCommand = new ViewModelCommand(parameter => DeleteDiagnose(parameter));
            CountBMICommand = new ViewModelCommand(parameter => CountBMI());
            SaveClinicCommand = new ViewModelCommand(parameter => SaveClinic());


            GetAddMemoListCommand = new ViewModelCommand(parameter => SearchUsageItemList(parameter));
            UsageItemSelectionChangedCommand = new ViewModelCommand(parameter => UsageItemSelectionChanged(parameter));
            AddMedicalHistoryCommand = new ViewModelCommand(parameter => AddMedicalHistoryExecute(parameter));
            ComboBoxSelectionChangedCommand = new ViewModelCommand(parameter => ComboBoxSelectionChangedExecute(parameter));
            BsItemIdTextChangedCommand = new ViewModelCommand(parameter => BsItemIdTextChangedExecute(parameter));
            ButtonSaveVCommand = new ViewModelCommand(parameter => ButtonSaveVExecute(parameter));
            ButtonShowDetailCommand = new ViewModelCommand(parameter => ButtonShowDetailExecute(parameter));


            // Invoking ItemsGenreChange later runs GetItems.
            ItemsGenreChange = () => GetItems();


            // The combo box setup and UpdateOldInfo run only when a patient is already selected;
            // otherwise both are skipped here.
            if (CurrentPatient != null)
            {
                InitComboBox();
                UpdateOldInfo();
            }

            //健康体检绑定事件
            DataGridDoubleClickCommand = new ViewModelCommand(parameter => DataGridDoubleClickExecute(parameter));
            ButtonSaveModifyCommand = new ViewModelCommand(parameter => SaveModifyExecute(parameter));
            ButtonSaveTjRecordCommand = new ViewModelCommand(parameter => SaveTjRecord());
            ButtonModifyDiscountCommand = new ViewModelCommand(parameter => ButtonModifyDiscountExecute(parameter));
            ButtonPrintEmrCommand = new ViewModelCommand(parameter => ButtonPrintEmrClickExecute(parameter));
            PrintWesternHerbCommand = new ViewModelCommand(parameter => PrintWesternHerb());


            TjLocationSelectionChangedCommand = new ViewModelCommand(parameter => ReportViewershow());
            SaveOrPrintModifyCommand = new ViewModelCommand(parameter => SaveOrPrintModify(parameter));

            RefreshFileListCommand = new ViewModelCommand(parameter => RefreshFileList());
            DownloadFileCommand = new ViewModelCommand(parameter => DownloadFile(parameter));
            ReDownloadFileCommand = new ViewModelCommand(parameter => ReDownloadFile(parameter));
            OpenFileCommand = new ViewModelCommand(parameter => OpenFile(parameter));
            OpenRootDirectoryCommand = new ViewModelCommand(parameter => OpenRootDirectory(parameter));
            DeleteFileCommand = new ViewModelCommand(parameter => DeleteFile(parameter));

            UpLoadFileCommand = new ViewModelCommand(parameter => UpLoadFile(parameter));
            DeleteServerFileCommand = new ViewModelCommand(parameter => DeleteServerFile(parameter));
            InputCommand = new ViewModelCommand(parameter => Input());
            DetermineFileHandleCommand = new ViewModelCommand(parameter => DetermineFileHandle(parameter));
            // A typed RelayCommand is used here so that ListBoxDrop receives the routed event
            // information and can read the drag data from it.
            ListBoxDropCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => ListBoxDrop(eventInfo));
            ImageMouseDoubleClickCommand = new ViewModelCommand(parameter => ImageMouseDoubleClickExecute(parameter));
            DeleteImageCommand = new ViewModelCommand(parameter => DeleteImageExecute(parameter));
            PictureOpenFileDialogClickCommand = new ViewModelCommand(parameter => PictureOpenFileDialogClickExecute(parameter));

            TjRecordCellEditEndingCommand = new ViewModelCommand(parameter => TjRecordCellEditEndingExecute(parameter));
            // The method-group form works here because SaveHealthCheckData takes the command
            // parameter directly.
            ButtonSaveHealthCheckCommand = new ViewModelCommand(SaveHealthCheckData);

            OpenTreatmentPaclageCommand = new ViewModelCommand(OpenTreatmentPaclage);

            #endregion
        }

        /// <summary>
        /// 处方包
        /// </summary>
        /// <param name="obj"></param>
        private void OpenTreatmentPaclage(object obj)
        {
            // The window is looked up by type name and gets this view model as its constructor
            // argument. A null result means no window could be provided, and then nothing happens.
            Window frmTreatmentPaclage = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmTreatmentPackage", new object[] { this });
            if (frmTreatmentPaclage != null)
            {
                frmTreatmentPaclage.Topmost = true;
                // ItemsType is 1 while the package dialog is open. It stays 1 if the dialog
                // returns true and goes back to 0 only when the dialog returns false.
                ItemsType = 1;
                if (!(bool)frmTreatmentPaclage.ShowDialog())
                {
                    ItemsType = 0;
                }
            }
        }
        #region 

        #region 健康体检功能

        private void TextBoxEnterExcute(object parameter)
        {
        }
        /// <summary>
        /// 单元格完成编辑检验相关信息
        /// </summary>
        /// <param name="parameter"></param>
        private void TjRecordCellEditEndingExecute(object parameter)
        {
            // Handles the end of a cell edit in the exam result grid. It finds every row in
            // TjItemRecordlist with the same TjItemCode as the edited record and recomputes
            // AbnormalTips for that row.
            if (parameter != null && parameter is TjItemRecord)
            {
                TjItemRecord tjItemRecord = parameter as TjItemRecord;
                if (tjItemRecord != null && tjItemRecord.TjResult != null)
                {
                    for (int i = 0; i < TjItemRecordlist.Count; i++)
                    {
                        TjItemRecord tjItemRecordWindow = TjItemRecordlist[i];
                        if (tjItemRecord.TjItemCode == tjItemRecordWindow.TjItemCode)
                        {
                            // A blank or whitespace-only result clears the tip instead of leaving
                            // a stale one.
                            if (string.IsNullOrEmpty(tjItemRecordWindow.TjResult.Trim()))
                            {
                                tjItemRecordWindow.AbnormalTips = string.Empty;
                                // Assigning a deep copy gives the property a new collection
                                // instance, so the grid rebinds and shows the changed tip. Later
                                // loop iterations index this new copy.
                                TjItemRecordlist = Extension.DeepClone(TjItemRecordlist) as ObservableCollection<TjItemRecord>;
                            }
                            else
                            {
                                // Only rows with DataType "N" are range-checked. A non-numeric
                                // data type keeps its current tip.
                                if (tjItemRecordWindow != null && tjItemRecordWindow.DataType == "N")
                                {
                                    //如果是 N 的话 就判断结果是否 是数值型
                                    if (Regex.IsMatch(tjItemRecordWindow.TjResult.Trim(), @"^[+-]?(\d+[.]?\d*|[.]\d+)$"))
                                    {
                                        double resultData = double.Parse(tjItemRecordWindow.TjResult.Trim());
                                        // "X-Y" checks both bounds, and both are inclusive. With
                                        // ReferLow 3.5 and ReferTop 5.5, a result of 6.0 gives
                                        // ReferTopT, 3.0 gives ReferLowT, and 5.5 gives an empty
                                        // tip.
                                        if (tjItemRecordWindow.ReferType == "X-Y")
                                        {
                                            string leftSide = resultData >= tjItemRecordWindow.ReferLow ? "" : tjItemRecordWindow.ReferLowT;
                                            string rightSide = resultData <= tjItemRecordWindow.ReferTop ? "" : tjItemRecordWindow.ReferTopT;
                                            tjItemRecordWindow.AbnormalTips = leftSide + rightSide;
                                        }
                                        else if (tjItemRecordWindow.ReferType == ">X")
                                        {
                                            // ">X" checks only the lower bound. A value equal to
                                            // ReferLow counts as normal.
                                            tjItemRecordWindow.AbnormalTips = resultData >= tjItemRecordWindow.ReferLow ? "" : tjItemRecordWindow.ReferLowT;
                                        }
                                        else if (tjItemRecordWindow.ReferType == "<Y")
                                        {
                                            // "<Y" checks only the upper bound. A value equal to
                                            // ReferTop counts as normal.
                                            tjItemRecordWindow.AbnormalTips = resultData <= tjItemRecordWindow.ReferTop ? "" : tjItemRecordWindow.ReferTopT;
                                        }
                                        // This re-clone runs for every numeric result, including
                                        // when ReferType matches none of the three forms and the
                                        // tip is left as it was.
                                        TjItemRecordlist = Extension.DeepClone(TjItemRecordlist) as ObservableCollection<TjItemRecord>;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 体检过程中选择文件执行事件
        /// </summary>
        /// <param name="parameter">传入参数</param>
        private void PictureOpenFileDialogClickExecute(object parameter)
        {
            // UpPhoto gives the chosen image path. A null or empty path adds nothing.
            string imgPath = ImagineHelper.UpPhoto(parameter);
            if (imgPath != null && imgPath != string.Empty)
            {
                //图片转成二进制
                byte[] data = FileHelper.FileContentToByteArray(imgPath);
                //二进制转成bitmap imgeSource
                BitmapImage bitmapImGSource = FileHelper.ByteArrayToBitmapImage(data);


                // Both the decoded bitmap and the path are kept. The double-click preview opens
                // the file by path when it exists and falls back to this in-memory bitmap when it
                // does not.
                ToothImageSource tooth = new ToothImageSource();
                tooth.BitmapImageSource = bitmapImGSource;
                tooth.ImgPath = imgPath;
                LstToothImageSourceX.Add(tooth);
            }
        }

        /// <summary>
        /// 删除图片执行事件
        /// </summary>
        /// <param name="parameter">传入参数</param>
        private void DeleteImageExecute(object parameter)
        {
            if (parameter != null && parameter is ToothImageSource)
            {
                // The item is removed from the existing collection. The property is then set to
                // null and back to the same instance, so anything reacting to the property setter
                // sees a change rather than an unchanged reference.
                ObservableCollection<ToothImageSource> lstToothImageSourceX = LstToothImageSourceX;

                lstToothImageSourceX.Remove(parameter as ToothImageSource);

                LstToothImageSourceX = null;

                LstToothImageSourceX = lstToothImageSourceX;
            }
        }

        /// <summary>
        /// 双击查看图片执行事件
        /// </summary>
        /// <param name="parameter">传入参数</param>
        private void ImageMouseDoubleClickExecute(object parameter)
        {
            // The parameter is used as a ToothImageSource. The path is upper-cased into r so that
            // the image extension test ignores case, and an empty path returns early.
            if (parameter != null)
            {
                string r = string.Empty;
                string aa = (parameter as ToothImageSource).ImgPath;
                Type tp = aa.GetType();
                if (tp.Name == "String") r = aa.ToUpper();
                if (r == string.Empty)
                    return;
                // Image extensions are handled in one of two ways. If the file is on disk,
                // Process.Start opens it with the system's default program. Otherwise a modal
                // 800×600 topmost window shows the stored bitmap.
                if (r.EndsWith(".JPG") || r.EndsWith(".TIF") || r.EndsWith(".PNG") || r.EndsWith(".BMP") || r.EndsWith(".GIF") || r.EndsWith(".JPEG"))
                {
                    if (File.Exists(aa))
                    {
                        Process.Start(aa);
                    }
                    else
                    {
                        Window win = new Window()
                        {
                            Width = 800,
                            Height = 600,
                            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                            Content =
                                new System.Windows.Controls.Border
                                {
                                    Child = new Image { Source = (parameter as ToothImageSource).BitmapImageSource }
                                }
                                ,
                            Name = "图片预览",
                            Topmost = true
                        };
                        string appPath = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                        win.ShowInTaskbar = false;
                        win.ShowDialog();
                    }
                }
                else
                    if ((parameter as ToothImageSource).ImgPath.EndsWith(".wav"))
                    {
                        // Playback runs through the dispatcher. Any exception from the player is
                        // shown as an information tip instead of propagating.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                AudioPlayer player = new AudioPlayer();
                                player.Player(((parameter as ToothImageSource).ImgPath));


                            }
                            catch (Exception ex)
                            {
                                CoreBusinessLayer.ClsMultiMediaInterface.InformationTips("", ex.Message);
                            }
                        }));
                    }
                    else
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {

                            if (StartVideoStream((parameter as ToothImageSource).ImgPath))
                            {
                                WpfMediaElement frmMedia = new WpfMediaElement();

                                frmMedia.LoadMedia((parameter as ToothImageSource).ImgPath);

                                frmMedia.ShowDialog();
                            }
                        }));
            }
        }
        #endregion
        /// <summary>
        /// 录入医嘱
        /// </summary>
        /// <param name="parameter"></param>
        private void OrderExcute(object parameter)
        {
            // The order window opens only when the user has edit rights on the booking module.
            // Otherwise a message is shown and the method stops.
            if (!IsCanAccessThisModule("前台咨询", "挂号(预约)", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            // The booking window gets true as its constructor argument. Its dialog result is not
            // acted on.
            Window frmOrder = RoleModuleTreeHelper.SelectWindow("FrmNewEditBooking", new object[] { true });
            if (frmOrder != null)
            {
                if ((bool)frmOrder.ShowDialog())
                {
                }
            }
        }

        /// <summary>
        /// 文件拖动完成后执行事件
        /// </summary>
        /// <param name="eventInfo">文件拖动参数</param>
        private void ListBoxDrop(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Only drag events are handled. Any other routed event is ignored.
            if (eventInfo.EventArgs is DragEventArgs)
            {
                DragEventArgs dragEventArgs = eventInfo.EventArgs as DragEventArgs;

                //判断拖入的是否是文件
                if (!dragEventArgs.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    return;
                }

                if (CurrentPatient == null)
                {
                    return;
                }

                // Files are copied to <_PatientFile>\<PatId>\ReportFile. For example, PatId 1024
                // gives "...\1024\ReportFile".
                string destDirectory = _PatientFile + "\\" + CurrentPatient.PatId.ToString() + "\\ReportFile";

                string[] pathArray = (string[])dragEventArgs.Data.GetData(DataFormats.FileDrop);

                // Only the first dropped path is compared with the destination, which rejects
                // drags that start inside the patient's own report folder. The source must also
                // allow Copy; otherwise the drop is refused with effect None.
                if (pathArray.Length > 0 && !pathArray[0].StartsWith(destDirectory) && (dragEventArgs.AllowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    dragEventArgs.Effects = DragDropEffects.Copy;
                }
                else
                {
                    dragEventArgs.Effects = DragDropEffects.None;
                    return;
                }

                // If a copy-progress window is already open it is brought forward. Otherwise one
                // is created by reflection from the AlneDor.Client.Base assembly and shown without
                // blocking.
                bool isExit = false;
                foreach (System.Windows.Window window in Application.Current.Windows)
                {
                    if (window.GetType().FullName == "AlneDor.Client.Base.BaseForm.CopyProcessDisplayWindow")
                    {
                        window.Activate();
                        isExit = true;
                        break;
                    }
                }

                if (!isExit)
                {
                    //创建复制文件过程显示对象
                    System.Windows.Window copyProcessDisplay = AppDomain.CurrentDomain.CreateInstance("AlneDor.Client.Base", "AlneDor.Client.Base.BaseForm.CopyProcessDisplayWindow").Unwrap() as System.Windows.Window;

                    copyProcessDisplay.Show();
                }

                // This call returns right after starting the background copy. Completion is
                // handled in the task continuation.
                AsyncTaskCopyFiles(pathArray, destDirectory);
            }
        }

        /// <summary>
        /// 异步任务  拷贝文件或文件夹
        /// </summary>
        /// <param name="pathArray">待拷贝文件或文件夹路径集合</param>
        /// <param name="destDirectory">目标路径</param>
        private void AsyncTaskCopyFiles(string[] pathArray, string destDirectory)
        {
            //创建异步进度状态初始化
            AlneDor.MvvmFrame.Auxiliary.DispatcherHelper.Initialize();

            //异步任务取消对象
            CancellationTokenSource cancelTokenSource = new CancellationTokenSource();

            // The cancel delegate is stored in a field so that code outside this method can call
            // Cancel. A token passed to StartNew only stops the delegate from starting if it is
            // cancelled before the task runs; the copy loop does not check it.
            _copyFileCancelAction = () =>
            {
                cancelTokenSource.Cancel();
            };

            //待拷贝文件或文件夹总字节数
            long totalBytes = 0;

            //总文件个数
            Int32 count = 0;

            // Sizes are summed on the calling thread before the task starts. count is passed by
            // ref so the helper can accumulate the file count. totalBytes is the denominator for
            // the percentage.
            foreach (string path in pathArray)
            {
                totalBytes += ComputingFolderOrFileSize(path, ref count);
            }

            //已拷贝文件或文件夹字节数
            long copyBytes = 0;

            //拷贝过程中文件或文件夹字节数
            long recordBytes = 0;

            //拷贝过程中文件或文件夹传输速度(KB/秒)
            double speed = 0;

            Stopwatch watch = new Stopwatch();
            //刷新时间间隔(ms)
            int interval = 200;
            watch.Start();

            //进度刷新Action
            Action<long, string, long> action = (n, m, z) =>
                 {
                     copyBytes = n;
                     string currentFileName = m;
                     long recordBytesTemp = z;

                     if (watch.ElapsedMilliseconds >= interval)
                     {
                         recordBytes = recordBytes + recordBytesTemp;

                         // With recordBytes at 512000 and 200 ms elapsed, the speed is 500 / 0.2 =
                         // 2500 KB per second. The division by 1024 is an integer division, so the
                         // sub-KB part is dropped. recordBytes is reset after each refresh.
                         speed = (recordBytes / 1024) / (watch.ElapsedMilliseconds / (double)1000);

                         watch.Restart();
                         recordBytes = 0;
                     };

                     // The progress values are captured and applied on the UI thread. The
                     // percentage is copyBytes*100/totalBytes, so 30 MB copied of 120 MB shows
                     // 25%. When totalBytes is 0 the percentage shows 100.
                     AlneDor.MvvmFrame.Auxiliary.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                     {
                         Application.Current.MainWindow.Title = "正在复制文件,当前传输速度:" + ((int)speed).ToString() + "KB/秒...";

                         // A null file name in the callback clears the busy message and turns the
                         // busy flag off. A non-null name shows the file name and the percentage.
                         BusyMessagePair = m != null ? new KeyValuePair<string, bool>("正在复制文件,当前文件:" + currentFileName + ",进度:" + (totalBytes > 0 ? (int)(copyBytes * 100 / (double)totalBytes) : 100) + "%...", true) : new KeyValuePair<string, bool>(string.Empty, false);

                         // The event is raised with null sender and args on every progress call,
                         // if it has handlers.
                         if (SearchExistsWindowEvent != null)
                         {
                             SearchExistsWindowEvent(null, null);
                         }
                     });
                 };

            //是否覆盖原文件
            bool isCover = false;

            //判断是否覆盖Func  参数:文件名称  返回值:true 覆盖, false, 不覆盖
            Func<string, bool> canCoverAction = (fileName) =>
            {
                if (isCover)
                {
                    return true;
                }

                MessageBoxResult messageBoxResult = AlneDor.Toolkit.MessageBox.Show(fileName + "已存在,是否覆盖?", "提示");

                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    return true;
                }
                else if (messageBoxResult == MessageBoxResult.No)
                {
                    return false;
                }
                else
                {
                    isCover = true;

                    return true;
                }
            };

            // This is passed to the copy helpers. Cancelling counts as confirmed only when the
            // user answers Yes.
            Func<bool> canCancelAction = () =>
            {
                if (MessageBoxResult.Yes == AlneDor.Toolkit.MessageBox.Show(" 是否取消文件拷贝操作 ", "提示"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            };

            //初始化加载状态
            BusyMessagePair = new KeyValuePair<string, bool>("正在复制文件...请稍后", true);

            // name is written from the background task. It holds the last path segment of the item
            // currently being copied.
            string name = "";

            //异步执行任务
            var task = Task.Factory.StartNew(() =>
            {
                // This loop runs on a worker thread. The name is the text after the last
                // backslash, so "C:\scans\a.pdf" is copied to destDirectory\a.pdf. Folders go to
                // CopyDirectory and files to CopyFile, both with the same progress, overwrite and
                // cancel callbacks.
                foreach (string path in pathArray)
                {
                    //获取文件名称
                    string[] parentSplitCharArray = path.ToString().Split('\\');
                    int length = parentSplitCharArray.Length;

                    name = parentSplitCharArray[length - 1];
                    if (Directory.Exists(path))
                    {
                        CopyDirectory(path, destDirectory + "\\" + name, action, canCoverAction, canCancelAction);
                    }
                    else
                    {
                        CopyFile(path, destDirectory + "\\" + name, action, canCoverAction, canCancelAction);
                    }
                }
            },
            cancelTokenSource.Token)
                .ContinueWith(
                (previousTask) =>
                {
                    //等待异步状态操作完毕
                    Thread.Sleep(1);

                    // On the UI thread, the busy indicator is cleared, the file list is reloaded
                    // for the patient current at that moment, and the first copy-progress window
                    // found is closed.
                    AlneDor.MvvmFrame.Auxiliary.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        //关闭进度
                        BusyMessagePair = new KeyValuePair<string, bool>(string.Empty, false);


                        GetFileList(CurrentPatient.PatId, CurrentPatient.PatientName);

                        foreach (Window window in Application.Current.Windows)
                        {
                            if (window.GetType().FullName == "AlneDor.Client.Base.BaseForm.CopyProcessDisplayWindow")
                            {
                                window.Close();
                                break;
                            }
                        }
                    });

                    // A fault in the copy is reported using the AggregateException's message. This
                    // is shown from the continuation, not from the UI-thread block above.
                    if (previousTask.IsFaulted)
                    {
                        System.Windows.MessageBox.Show(previousTask.Exception.Message);
                    }
                },
                TaskContinuationOptions.None
               );


        }

        #endregion
    }
}
