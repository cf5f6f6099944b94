/*
 * A WPF view model behind a dental chart made of toggle buttons. It receives a registration ID
 * from two other view models, and when a tooth panel loads it reads that registration's
 * ToothCaseHistory records. It then pairs each record with the panel's buttons whose Tag appears
 * in its ToothPosition and gives each record its own color. A click on a tooth either selects a
 * saved case and loads up to three of its images, or adds the tooth's tag to a free selection that
 * becomes a new ToothCaseHistory. Either way the result is published back to the same two view
 * models. The registration ID must arrive before the panel's loaded command runs, and the
 * checkbox's loaded command must run before it for the checkbox to be styled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using System.Windows.Controls;
using AlneDor.Utilities;
using System.Windows.Media;
using AlneDor.Config.Service;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Globalization;
using AlneDor.Model;
using System.Windows.Controls.Primitives;

using AlneDor.Model.Parameter;
using AlneDor.Toolkit;
using AlneDor.Reports;

namespace AlneDor.ViewModel.OuPatient
{
    public class ToothPictureViewModel : AlneDor.MvvmFrame.Auxiliary.ViewModelBase
    {
        /// <summary>
        /// btn1控件集合
        /// </summary>
        private List<ToggleButton> lstToothBtn1 = null;
        /// <summary>
        /// btn2控件集合
        /// </summary>
        private List<ToggleButton> lstToothBtn2 = null;
        /// <summary>
        /// 全口不能为空（牙齿病历模板）
        /// </summary>
        private CheckBox cbxIsClearTooths = null;
        /// <summary>
        /// 牙科病例面板集合
        /// </summary>
        private List<ToothCaseHistory2> _lstToothCaseHistory2 = new List<ToothCaseHistory2>();
        /// <summary>
        /// 牙科病例集合
        /// </summary>
        private List<ToothCaseHistory> lstToothCaseHistory;

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create the view model; it
        /// subscribes for registration IDs straight away.
        /// </summary>
        internal ToothPictureViewModel()
        {
            Init();
        }

        private void Init()
        {
            InitCommand();
            SubscribeInit();
        }
        protected override void InitCommand()
        {
            ToothCaseHistotyLoadedCommand = new ViewModelCommand((parameter) => { ToothCaseHistotyLoaded(parameter); });
            ToothClickButtonCommand = new ViewModelCommand((parameter) => { ToothClickButtonExecute(parameter); });
            CbxIsClearToothsLoadedCommand = new ViewModelCommand((parameter) => { CbxIsClearToothsLoadedExecute(parameter); });
            UserControlUnLoadedCommand = new ViewModelCommand((parameter) => { UserControlUnLoadedExecute(parameter); });
        }
        /// <summary>
        /// Aggregator keyed by this type; it publishes the current case to the two target view
        /// model types.
        /// </summary>
        AlneDor.MvvmFrame.Auxiliary.IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(ToothPictureViewModel));
        /// <summary>
        /// 订阅初始化
        /// </summary>
        private void SubscribeInit()
        {
            {
                // Both subscriptions write the same field, so whichever view model published last
                // decides whose cases the next InitToothPanel loads; an already loaded panel is
                // not refreshed.
                AlneDor.MvvmFrame.Auxiliary.IEventAggregator ea = AggregateMediator.Instance.GetEventAggregator(typeof(AlneDor.ViewModel.OuPatient.FrmElereCordViewModel));
                ea.Subscribe<int>(this, mzregid => { _SelectMzRegID = mzregid; });
            }
            {
                AlneDor.MvvmFrame.Auxiliary.IEventAggregator ea = AggregateMediator.Instance.GetEventAggregator(typeof(AlneDor.ViewModel.OuPatient.FrmPatientAllInfoViewModel));
                ea.Subscribe<int>(this, mzregid => { _SelectMzRegID = mzregid; });
            }
        }
        #region ICommand属性成员
        /// <summary>
        /// 牙科病例面板加载完成
        /// </summary>
        public ICommand ToothCaseHistotyLoadedCommand { get; private set; }
        /// <summary>
        /// 点击触发
        /// </summary>
        public ICommand ToothClickButtonCommand { get; private set; }
        /// <summary>
        /// 控件工具加载
        /// </summary>
        public ICommand ControlLoadedCommand { get; private set; }
        /// <summary>
        /// 牙齿点击触发事件
        /// </summary>
        public ICommand ControlOnLodedCommand { get; private set; }
        /// <summary>
        /// 全口不能为空（牙齿病历模板）
        /// </summary>
        public ICommand CbxIsClearToothsLoadedCommand { get; private set; }
        /// <summary>
        /// 页面注销
        /// </summary>
        public ICommand UserControlUnLoadedCommand { get; private set; }
        #endregion

        /// <summary>
        /// 页面注销
        /// </summary>
        private void UserControlUnLoadedExecute(object parameter)
        {
            // The button lists are emptied rather than set to null; InitToothPanel treats an empty
            // list like a null one and collects the buttons again on the next load.
            if (lstToothBtn1 != null)
                lstToothBtn1.Clear();
            if (lstToothBtn2 != null)
                lstToothBtn2.Clear();
            if (dicToolContorl != null)
                dicToolContorl.Clear();

            cbxIsClearTooths = null;

            // Clearing dic drops the free selection so the next load starts with none.
            dic.Clear();
        }

        /// <summary>
        /// 全口不能为空（牙齿病历模板）
        /// </summary>
        private void CbxIsClearToothsLoadedExecute(object parameter)
        {
            // Any parameter that is not a CheckBox leaves the stored reference as it was.
            if (parameter is CheckBox)
                cbxIsClearTooths = parameter as CheckBox;
        }

        /// <summary>
        /// 点击触发事件
        /// </summary>
        private void ToothClickButtonExecute(object parameter)
        {
            // A parameter that is not a ToggleButton skips all selection logic but still
            // republishes the current ToothCaseHistoryInfo at the end.
            if (parameter is ToggleButton)
            {
                if (cbxIsClearTooths != null)
                {
                    cbxIsClearTooths.IsChecked = false;
                }

                FollowPlan = new FollowPatient();

                ToggleButton clickTB = (ToggleButton)parameter;
                var parent = clickTB.Parent;
                // Every tooth button needs a Tag; a null Tag throws here.
                string tag = clickTB.Tag.ToString();

                #region 牙齿病历模板
                // Find returns the first case in list order whose buttons include this one, so
                // where saved cases share a tooth, the one added earlier wins (lowest ID within a
                // panel type).
                ToothCaseHistory2 tch2 = LstToothCaseHistory2.Find(t => t.ListToothButton.Contains(clickTB));
                // Only a saved case (ID above zero) is treated as a case selection; otherwise the
                // click joins the free selection below.
                if (tch2 != null && tch2.ToothCaseHistory.ID > 0)
                {
                    #region 图片信息
                    ToothCaseHistory tchInfo = tch2.ToothCaseHistory;
                    // The three image slots are reset first, so images from the previous case
                    // never remain next to the new one.
                    ImgBitmap = null;
                    ImgBitmap2 = null;
                    ImgBitmap3 = null;

                    // Images fill the three slots in query order; a fourth and any later image hit
                    // the empty else branch and are ignored.
                    List<ToothImage> lstToothImage = DBClientService.GetList<ToothImage>("ToothCaseHistoryId = @0", tchInfo.ID);
                    bool imgLoadFailed = false;
                    try
                    {
                        foreach (var img in lstToothImage)
                        {
                            // A failure on one image only sets the flag; its slot stays null and
                            // the next image fills it. For example, if A's file is missing and B
                            // and C load, B becomes ImgBitmap and C becomes ImgBitmap2.
                            try
                            {
                            if (ImgBitmap == null)
                            {
                                MemoryStream stream = null;
                                // The relative path is appended to the base directory with no
                                // separator added, so the stored path and BaseDirectory must join
                                // into a valid path.
                                byte[] imgByte = File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + img.ImageTypePath);
                                // ReadAllBytes reads the whole file and closes it, so the decoded
                                // image depends only on the in-memory stream.
                                stream = new MemoryStream(imgByte);
                                BitmapImage imgTmp = new BitmapImage();
                                imgTmp.BeginInit();
                                imgTmp.StreamSource = stream;
                                imgTmp.EndInit();
                                ImgBitmap = imgTmp;
                            }
                            else if (ImgBitmap2 == null)
                            {
                                MemoryStream stream = null;
                                byte[] imgByte = File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + img.ImageTypePath);
                                stream = new MemoryStream(imgByte);
                                BitmapImage imgTmp = new BitmapImage();
                                imgTmp.BeginInit();
                                imgTmp.StreamSource = stream;
                                imgTmp.EndInit();
                                ImgBitmap2 = imgTmp;
                            }
                            else if (ImgBitmap3 == null)
                            {
                                MemoryStream stream = null;
                                byte[] imgByte = File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + img.ImageTypePath);
                                stream = new MemoryStream(imgByte);
                                BitmapImage imgTmp = new BitmapImage();
                                imgTmp.BeginInit();
                                imgTmp.StreamSource = stream;
                                imgTmp.EndInit();
                                ImgBitmap3 = imgTmp;
                            }
                            else
                            {

                            }
                            }
                            catch { imgLoadFailed = true; }
                        }
                    }
                    catch { }
                    // One message is shown however many images failed.
                    if (imgLoadFailed)
                        AlneDor.Toolkit.MessageBox.Show("该病历部分图片加载失败！", "系统提示");
                    #endregion

                    // The case is set before the toggle state is checked; the check further down
                    // may reset it to null.
                    ToothCaseHistoryInfo = tchInfo;

                    foreach (var kv in LstToothCaseHistory2)
                    {
                        var tch2Tmp = kv;
                        if (tch2Tmp.ListToothButton.Contains(clickTB))
                        {
                            #region 画布取消选中效果
                            // On a Canvas every other toggle button is unchecked so only the
                            // clicked tooth keeps its state. The free-selection tags are discarded
                            // because a saved case now replaces them.
                            if (parent is Canvas)
                            {
                                Canvas canvas = parent as Canvas;
                                foreach (var child in canvas.Children)
                                {
                                    if (child is ToggleButton && !child.Equals(clickTB))
                                        (child as ToggleButton).IsChecked = false;
                                }

                                dic.Clear();
                            }
                            #endregion

                            // The loop finds the same case as tch2 and hands it the clicked button
                            // so it can update its buttons.
                            tch2Tmp.FlashButtonsStatus(clickTB);
                            break;
                        }
                    }
                    // The code treats IsChecked == true as the deselected state. Here it drops the
                    // case, and in the free-selection branch it removes the tag.
                    if (clickTB.IsChecked == true)
                    {
                        ToothCaseHistoryInfo = null;
                    }
                }
                else
                {
                    // The clicked tooth belongs to no saved case, so highlighting is cleared on
                    // every case before the free selection changes.
                    foreach (var kv in LstToothCaseHistory2)
                    {
                        var tmp = kv;
                        tmp.ClearButtonsStatus();
                    }

                    // IsChecked.Value throws if the button is ever left indeterminate (null). dic
                    // stores each tag as both key and value and acts as a set; the existence check
                    // keeps Add from throwing on a duplicate key.
                    if (!clickTB.IsChecked.Value)
                    {
                        if (dic.Where(t => t.Key == tag).Count() == 0)
                            dic.Add(tag, tag);
                    }
                    else
                    {
                        // Removing an absent tag does nothing. When the last tag goes, the case is
                        // cleared and the method returns before the publish calls, so nothing is
                        // published for this click.
                        dic.Remove(tag);

                        if (dic.Count == 0)
                        {
                            ToothCaseHistoryInfo = null;
                            return;
                        }
                    }

                    // The new case is unsaved (ID left at its default). Only ToothPosition is set,
                    // built from the tag values currently in dic.
                    AlneDor.Model.ToothCaseHistory tmpToothCaseHistory = new AlneDor.Model.ToothCaseHistory();
                    tmpToothCaseHistory.ToothPosition = AlneDor.Utilities.Common.FilterArrayToString((from t in dic select t.Value).ToArray());
                    ToothCaseHistoryInfo = tmpToothCaseHistory;

                    // A free selection has no stored images, so all three slots are emptied.
                    ImgBitmap = null;
                    ImgBitmap2 = null;
                    ImgBitmap3 = null;
                }
                #endregion
            }

            // Reached by every path except the empty-selection return above; the published case
            // may be null, for example after deselecting a saved case.
            SelfEventAggregator.Publish<AlneDor.Model.ToothCaseHistory>(ToothCaseHistoryInfo, typeof(AlneDor.ViewModel.OuPatient.FrmElereCordViewModel));
            SelfEventAggregator.Publish<AlneDor.Model.ToothCaseHistory>(ToothCaseHistoryInfo, typeof(AlneDor.ViewModel.OuPatient.FrmPatientAllInfoViewModel));
        }
        #region 属性成员
        /// <summary>
        /// 牙齿类型
        /// </summary>
        public int ToothType
        {
            // Set by InitToothPanel from the panel's name: 1 for the panel named "CanvasHistoty2",
            // 2 for any other.
            get { return _toothType; }
            set { SetProperty(ref _toothType, value); }
        }
        int _toothType;
        /// <summary>
        /// 界面绑定牙齿类型
        /// </summary>
        public int ToothTypeBinding
        {
            // Taken from the first record returned by the query, before the records are sorted by
            // ID.
            get { return _toothTypeBinding; }
            set { SetProperty(ref _toothTypeBinding, value); }
        }
        int _toothTypeBinding;

        /// <summary>
        /// 牙齿现况回访实体
        /// </summary>
        public FollowPatient FollowPlan
        {
            get { return _followPlan; }
            set { SetProperty(ref _followPlan, value); }
        }
        FollowPatient _followPlan;

        /// <summary>
        /// 图片1
        /// </summary>
        public BitmapImage ImgBitmap
        {
            get
            {
                return _imgBitmap;
            }
            set
            {
                SetProperty<BitmapImage>(ref _imgBitmap, value);
            }
        }
        BitmapImage _imgBitmap;
        /// <summary>
        /// 图片2
        /// </summary>
        public BitmapImage ImgBitmap2
        {
            get
            {
                return _imgBitmap2;
            }
            set
            {
                SetProperty<BitmapImage>(ref _imgBitmap2, value);
            }
        }
        BitmapImage _imgBitmap2;
        /// <summary>
        /// 图片3
        /// </summary>
        public BitmapImage ImgBitmap3
        {
            get
            {
                return _imgBitmap3;
            }
            set
            {
                SetProperty<BitmapImage>(ref _imgBitmap3, value);
            }
        }
        BitmapImage _imgBitmap3;

        /// <summary>
        /// 牙科病例面板集合
        /// </summary>
        public List<ToothCaseHistory2> LstToothCaseHistory2
        {
            get { return _lstToothCaseHistory2; }
            set { SetProperty<List<ToothCaseHistory2>>(ref _lstToothCaseHistory2, value); }
        }
        /// <summary>
        /// 牙科病例实体
        /// </summary>
        public ToothCaseHistory ToothCaseHistoryInfo
        {
            get { return _toothCaseHistoryInfo; }
            set { SetProperty<ToothCaseHistory>(ref _toothCaseHistoryInfo, value); }
        }
        ToothCaseHistory _toothCaseHistoryInfo = null;
        /// <summary>
        /// TAG集合
        /// </summary>
        private Dictionary<string, string> dic = new Dictionary<string, string>();

        /// <summary>
        /// 全口不能为空（牙齿病历模板）
        /// </summary>
        public bool IsClearTooths
        {
            get { return _isClearTooths; }
            set
            {
                // Setting false only stores the value. Setting true unchecks the buttons of both
                // panels, then selects and publishes the first record flagged IsClearTooths. If no
                // record is flagged, ToothCaseHistoryInfo becomes null and nothing is published.
                SetProperty(ref _isClearTooths, value);
                if (_isClearTooths)
                {
                    ClearToothBtn1Status();
                    ClearToothBtn2Status();

                    if (lstToothCaseHistory != null && lstToothCaseHistory.Count > 0)
                    {
                        ToothCaseHistoryInfo = lstToothCaseHistory.Find(t => t.IsClearTooths == true);

                        if (ToothCaseHistoryInfo != null)
                        {
                            SelfEventAggregator.Publish<AlneDor.Model.ToothCaseHistory>(ToothCaseHistoryInfo, typeof(AlneDor.ViewModel.OuPatient.FrmElereCordViewModel));
                            SelfEventAggregator.Publish<AlneDor.Model.ToothCaseHistory>(ToothCaseHistoryInfo, typeof(AlneDor.ViewModel.OuPatient.FrmPatientAllInfoViewModel));
                        }
                    }
                }
            }
        }
        bool _isClearTooths = false;

        /// <summary>
        /// 容器父面板集合,Key：1:ToothPanel1,2:ToothPanel2
        /// </summary>
        private Dictionary<int, Panel> dicToolContorl = new Dictionary<int, Panel>();

        /// <summary>
        /// 门诊挂号ID
        /// </summary>
        private int _SelectMzRegID = 0;
        /// <summary>
        /// 面板
        /// </summary>
        private Panel ToothPanel = null;
        #endregion

        /// <summary>
        /// 牙科病例面板加载完成
        /// </summary>
        private void ToothCaseHistotyLoaded(object paramater)
        {
            ToothPanel = paramater as Panel;
            InitToothPanel();
        }

        /// <summary>
        /// Parses an 8-digit hex ARGB string and removes every '#'. For example "#80102030" gives
        /// A=0x80, R=0x10, G=0x20, B=0x30. Values of 0x80000000 or more parse as negative, but the
        /// arithmetic shift and the &amp; 255 mask still give the right bytes. A 6-digit string
        /// leaves A at 0, which makes the color fully transparent.
        /// </summary>
        private Color ToColor(string colorName)
        {
            if (colorName.StartsWith("#"))
                colorName = colorName.Replace("#", string.Empty);
            int v = int.Parse(colorName, NumberStyles.HexNumber);
            return new Color
            {
                A = Convert.ToByte((v >> 24) & 255),
                R = Convert.ToByte((v >> 16) & 255),
                G = Convert.ToByte((v >> 8) & 255),
                B = Convert.ToByte((v >> 0) & 255)
            };
        }

        /// <summary>
        /// 病例信息初始化
        /// </summary>
        private void InitToothPanel()
        {
            // Does nothing until the panel's loaded command has supplied a Panel.
            if (ToothPanel == null)
                return;

            #region 初始化
            // Uses the latest registration ID received; if none has arrived yet it queries with 0.
            lstToothCaseHistory = DBClientService.GetList<AlneDor.Model.ToothCaseHistory>("MzRegId = @0 ", _SelectMzRegID);
            if (lstToothCaseHistory != null && lstToothCaseHistory.Count > 0)
                ToothTypeBinding = lstToothCaseHistory[0].ToothType;

            // The checkbox is reset to black and unchecked; it turns blue below only if a
            // whole-mouth record exists.
            if (cbxIsClearTooths != null)
            {
                cbxIsClearTooths.Foreground = new SolidColorBrush(Colors.Black);
                cbxIsClearTooths.IsChecked = false;
            }

            List<ToothCaseHistory2> lstTmp = new List<ToothCaseHistory2>();

            // Only the buttons of this panel's type are unchecked; the other panel keeps its
            // state.
            if (ToothPanel.Name == "CanvasHistoty2")
            {
                ClearToothBtn1Status();

                ToothType = 1;
            }
            else
            {
                ClearToothBtn2Status();

                ToothType = 2;
            }

            // Only the first panel loaded for each type is registered; later loads of the same
            // type keep that entry.
            if (!dicToolContorl.Keys.Contains(ToothType))
                dicToolContorl.Add(ToothType, ToothPanel);
            #endregion

            if (lstToothCaseHistory.Count > 0)
            {
                // One color per non-whole-mouth case, used in order. A 33rd such case indexes past
                // this 32-entry array and throws IndexOutOfRangeException.
                var colorDefine = new Color[]{ ToColor("#FFFF3434"), ToColor("#FFFD34FF"), ToColor("#FF035E37"), ToColor("#FFFDFF34"),ToColor("#FF34FFF1"),
                                          ToColor("#FFFF6334"), ToColor("#FFFF349A"), ToColor("#FF791883"), ToColor("#FFBC183E"),ToColor("#FF188377"),
                                          ToColor("#FF5634FF"), ToColor("#FF344D44"), ToColor("#FF8E34FF"), ToColor("#FF3441FF"),ToColor("#FF8F360C"),
                                          ToColor("#FF7C8F0C"), ToColor("#FF181983"), ToColor("#FF186883"), ToColor("#FF44FF34"),ToColor("#FF3482FF"),
                                          ToColor("#FF7E4747"), ToColor("#FF8F660C"), ToColor("#FF3E3F54"), ToColor("#FF2B5E03"),ToColor("#FF8F0C0C"),
                                          ToColor("#FF97FF34"), ToColor("#FFFF9134"), ToColor("#FF34FF94"), ToColor("#FFFFC934"),ToColor("#FF34CCFF"),
                                          ToColor("#FFCFFF34"), ToColor("#FF34B0FF")
                                        };

                // Every ButtonBase under the panel is collected. The `as ToggleButton` casts below
                // add null entries for plain buttons.
                List<Visual> lstVisual = AlneDor.Config.Common.ControlHelper.GetDescendantByType(ToothPanel, typeof(ButtonBase));

                // Only the current type's list is refilled, and only while either list is missing
                // or empty. Once both are filled they stay fixed until the unload command empties
                // them.
                if (lstToothBtn1 == null || lstToothBtn1.Count <= 0 || lstToothBtn2 == null || lstToothBtn2.Count <= 0)
                {
                    if (ToothType == 1)
                    {
                        lstToothBtn1 = new List<ToggleButton>();
                        lstVisual.ForEach(t => lstToothBtn1.Add(t as ToggleButton));
                    }
                    else if (ToothType == 2)
                    {
                        lstToothBtn2 = new List<ToggleButton>();
                        lstVisual.ForEach(t => lstToothBtn2.Add(t as ToggleButton));
                    }
                }

                int visualCount = lstVisual.Count;
                int i = 0;//当前填充颜色
                // Sorting by ID makes the colors follow ID order: the lowest-ID case gets the
                // first color, the next one the second, and so on.
                lstToothCaseHistory = lstToothCaseHistory.OrderBy(t => t.ID).ToList();
                foreach (AlneDor.Model.ToothCaseHistory tmp in lstToothCaseHistory)
                {
                    // Whole-mouth records get no color and no buttons; they only highlight and
                    // enable the checkbox. The IsClearTooths setter selects them later.
                    if (tmp.IsClearTooths == true)
                    {
                        if (cbxIsClearTooths != null)
                        {
                            cbxIsClearTooths.Foreground = new SolidColorBrush(Colors.Blue);
                            cbxIsClearTooths.IsEnabled = true;
                        }

                        continue;
                    }

                    ToothCaseHistory2 tch2Tmp = new ToothCaseHistory2();
                    tch2Tmp.ToothCaseHistory = tmp;
                    tch2Tmp.ToothType = ToothType;
                    tch2Tmp.CaseColorBrush = new SolidColorBrush(colorDefine[i]);
                    i++;

                    #region 组装ToothCaseHistory2实体
                    // ButtonBase derives from ContentControl, so the cast always succeeds. Tags
                    // are compared exactly against the comma-split ToothPosition; "11,12" matches
                    // tags "11" and "12" but not "1".
                    for (int j = 0; j < visualCount; j++)
                    {
                        ContentControl crtl = lstVisual[j] as ContentControl;
                        if (crtl.Tag != null && tmp.ToothPosition.Split(new char[] { ',' }).Contains(crtl.Tag.ToString()))
                        {
                            if (crtl is ToggleButton)
                            {
                                (crtl as ToggleButton).IsEnabled = true;
                                tch2Tmp.ListToothButton.Add(crtl as ToggleButton);
                            }
                        }
                    }
                    #endregion

                    // A case with no matching button on this panel is not added, so a case whose
                    // teeth are all on the other panel type appears only when that panel loads.
                    if (tch2Tmp.ListToothButton.Count > 0)
                    {
                        tch2Tmp.FillEachButtonColor();

                        if (tch2Tmp.ListToothButton.Count > 0)
                            lstTmp.Add(tch2Tmp);
                    }
                }

                // Only this panel type's entries are replaced, so the other panel's cases stay
                // selectable.
                LstToothCaseHistory2.RemoveAll(t => t.ToothType == ToothType);
                LstToothCaseHistory2.AddRange(lstTmp);
            }
        }

        /// <summary>
        /// 清空按钮一状态
        /// </summary>
        private void ClearToothBtn1Status()
        {
            // Unchecks every collected type-1 button; does nothing if the list is missing or
            // empty.
            if (lstToothBtn1 != null && lstToothBtn1.Count > 0)
                lstToothBtn1.ForEach(t => { t.IsChecked = false; });
        }
        /// <summary>
        /// 清空按钮二状态
        /// </summary>
        private void ClearToothBtn2Status()
        {
            // The same for the type-2 buttons, used when the other panel loads and by
            // IsClearTooths.
            if (lstToothBtn2 != null && lstToothBtn2.Count > 0)
                lstToothBtn2.ForEach(t => { t.IsChecked = false; });
        }
    }
}
