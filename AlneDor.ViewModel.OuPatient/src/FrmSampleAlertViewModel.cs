/*
 * Holds fixed sample-collection instruction entries for urine and saliva in three lists, plus the
 * hospital logo, for a view to bind to. The constructor fills the lists and loads the logo in
 * Init, then creates the commands. When the list-box selection command runs, it puts the selected
 * entry into a new one-item SampleAlertInfo list and passes that list to
 * PrintHelper.PrintSampleAlert. The print command's handler has an empty body.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmSampleAlertViewModel : ViewModelBase
    {

        /// <summary>
        /// Backing field for Logo, set once in Init from the bytes in UserProfiles.HospitalLogo.
        /// </summary>
        private BitmapImage _logo;
        #region 字段
        /// <summary>
        /// Init runs before InitCommand, so the lists and logo are already filled when the commands
        /// are created.
        /// </summary>
        public FrmSampleAlertViewModel()
        {
            Init();
            InitCommand();
        }
        #endregion
        #region 命令
        private void InitCommand()
        {
            PrintSampleAlertCommand = new ViewModelCommand(PrintSampleAlertExecute);
            ListBoxSelectionChangedCommand = new ViewModelCommand(ListBoxSelectionChangedExecute);
        }
        private void Init()
        {
            // Entries are added in the order Number 1, 3, 2, 4, and a List keeps insertion order,
            // so a bound view shows them in that order rather than by Number. The trailing spaces
            // inside LastTxt are part of the stored text.
            ListYSampleAlert.Add(new uspSampleAlert
            {
                Title = "温馨提示：",
                Number = 1,
                YTxt = "收集 ",
                BoldTxt = "05:00-07:00",
                FirstTxt = " 晨尿，将",
                LastTxt = "1号尿纸片3/4部分浸入尿杯,取出悬空晾干。注意操作时不可碰到纸条上的过滤纸部分。                                                  "
            });
            ListYSampleAlert.Add(new uspSampleAlert
            {
                Title = "温馨提示：",
                Number = 3,
                YTxt = "收集晚饭前",
                BoldTxt = "16:00-18:00",
                FirstTxt = "尿液,",
                LastTxt = "将3号纸尿片3/4部分浸入尿液中，取出悬空晾干。                                                                            "
            });
            ListYSampleAlert.Add(new uspSampleAlert
            {
                Title = "温馨提示：",
                Number = 2,
                YTxt = "收 集 ",
                BoldTxt = "07：00-09：00",
                FirstTxt = " 尿液， ",
                LastTxt = "将2号纸尿片3/4部分浸入尿液中,取出悬空晾干。                                                                                   "
            });
            ListYSampleAlert.Add(new uspSampleAlert
            {
                Title = "温馨提示：",
                Number = 4,
                YTxt = "收集睡觉前",
                BoldTxt = "22:00-24:00",
                FirstTxt = "尿",
                LastTxt = "液,将4号纸尿片3/4部分浸入尿液中,取出悬空晾干。将所有干尿片装入样本袋中，温室放置。                                              "
            });
            // The saliva entries go into ListGSampleAlert in the order Number 3, 1, 2, 4, and YTxt
            // is not set on them.
            ListGSampleAlert.Add(new uspSampleAlert
            {
                Title = "温馨提示：",
                Number = 3,
                BoldTxt = "晚饭前",
                FirstTxt = " 采集唾液，可累计多",
                LastTxt = "次吐到试管中,至少5毫升,拧紧盖子，放回塑料袋中，冰箱冷藏。                                                           "
            });
            ListGSampleAlert.Add(new uspSampleAlert
            {
                Title = "温馨提示：",
                Number = 1,
                BoldTxt = "晨醒后 ",
                FirstTxt = "采集前需禁食，勿饮",
                LastTxt = "水刷牙,只需清水漱口,5分钟后采集唾液,可累计多次唾液,至少8.5毫升(采集时间控制在30分钟内),拧紧盖子,放回塑料袋,冰箱冷藏。"
            });
            ListGSampleAlert.Add(new uspSampleAlert
            {
                Title = "温馨提示：",
                Number = 2,
                BoldTxt = "午饭前",
                FirstTxt = "采集唾液，可累计多",
                LastTxt = "次吐到试管中，至少5毫升,拧紧盖子，放回塑料袋中，冰箱冷藏。                                                            "
            });
            ListGSampleAlert.Add(new uspSampleAlert
            {
                Title = "温馨提示：",
                Number = 4,
                BoldTxt = "入睡前",
                FirstTxt = " 采集唾液，可累计多",
                LastTxt = "次吐到试管中，至少5毫升,拧紧盖子,放回塑料袋,冰箱冷藏。                                                                "
            });
            // ListRSampleAlert gets a single entry that sets RTxt and leaves Number unset.
            ListRSampleAlert.Add(new uspSampleAlert
            {
                Title = "温馨提示：",
                YTxt = "1、收集",
                BoldTxt = "05:00-07:00",
                FirstTxt = "晨尿,",
                LastTxt = "吸取13毫升尿液于试管中(注意不宜过多，以免试管冷冻后破裂)，拧紧瓶盖，剩余的尿液用于尿片采集。",
                RTxt = "2、将样本和冰袋装好，直立放置于冰箱冷冻。"
            });
            // Assigning through the Logo setter, not the field, sends the value through
            // SetProperty.
            Logo = FileHelper.ByteArrayToBitmapImage(UserProfiles.HospitalLogo);
        }
        #endregion
        #region 命令属性
        /// <summary>
        ///  打印
        /// </summary>
        public ICommand PrintSampleAlertCommand { get; private set; }
        /// <summary>
        ///  ListBox切换事件
        /// </summary>
        public ICommand ListBoxSelectionChangedCommand { get; private set; }
        #endregion
        #region 命令执行
        /// <summary>
        /// 打印
        /// </summary>
        private void PrintSampleAlertExecute(object parameter)
        {
        }
        /// <summary>
        ///  ListBox切换事件
        /// </summary>
        private void ListBoxSelectionChangedExecute(object parameter)
        {
            // Only a ListBox parameter goes on to printing. Any other value, including null, shows
            // the empty-content message instead.
            if (parameter != null && parameter is ListBox)
            {
                ListBox item = parameter as ListBox;
                // With no selection, SampleAlertInfo keeps its previous list, which at first is
                // the empty list from its initializer, and that list is still printed below.
                if (item.SelectedValue != null)
                {
                    // The as cast gives null when the selected value is not a uspSampleAlert, and
                    // that null is then added as the list's only item.
                    uspSampleAlert selectItem = item.SelectedValue as uspSampleAlert;
                    // A new list is assigned through the setter instead of clearing the current
                    // one, so SetProperty receives a different reference.
                    SampleAlertInfo = new List<uspSampleAlert>();
                    SampleAlertInfo.Add(selectItem);
                }
                // Runs whether or not a new selection was taken, printing whatever SampleAlertInfo
                // holds at this point.
                PrintHelper.PrintSampleAlert(SampleAlertInfo);
            }
            else
            {
                FrmMessageRemind.Show("打印内容为空！");
            }
        }
        #endregion

        #region Property

        /// <summary>
        /// Holds the entries last handed to printing and starts as an empty list.
        /// </summary>
        private List<uspSampleAlert> _sampleAlertInfo = new List<uspSampleAlert>();


        /// <summary>
        /// Urine entries (numbered 1 to 4) that set YTxt, filled by Init through Add on this same
        /// instance.
        /// </summary>
        private List<uspSampleAlert> _listYSampleAlert = new List<uspSampleAlert>();

        /// <summary>
        /// Saliva entries (numbered 1 to 4) without YTxt, filled by Init.
        /// </summary>
        private List<uspSampleAlert> _listGSampleAlert = new List<uspSampleAlert>();

        /// <summary>
        /// Holds the single entry that also carries RTxt.
        /// </summary>
        private List<uspSampleAlert> _listRSampleAlert = new List<uspSampleAlert>();
        
        /// <summary>
        /// Replaced, not mutated, by the selection handler each time a selected item is found.
        /// </summary>
        public List<uspSampleAlert> SampleAlertInfo
        {
            get
            {
                return _sampleAlertInfo;
            }
            set
            {
                SetProperty(ref _sampleAlertInfo, value);
            }
        }
        /// <summary>
        /// Init fills this list with Add, which does not pass through this setter.
        /// </summary>
        public List<uspSampleAlert> ListYSampleAlert
        {
            get
            {
                return _listYSampleAlert;
            }
            set
            {
                SetProperty(ref _listYSampleAlert, value);
            }
        }
        public List<uspSampleAlert> ListGSampleAlert
        {
            get
            {
                return _listGSampleAlert;
            }
            set
            {
                SetProperty(ref _listGSampleAlert, value);
            }
        }
        /// <summary>
        /// Like the other lists, it is populated in Init and not changed elsewhere in this class.
        /// </summary>
        public List<uspSampleAlert> ListRSampleAlert
        {
            get
            {
                return _listRSampleAlert;
            }
            set
            {
                SetProperty(ref _listRSampleAlert, value);
            }
        }

        /// <summary>
        /// 医院logo
        /// </summary>
        public BitmapImage Logo
        {
            get
            {
                return _logo;
            }
            set
            {
                SetProperty(ref _logo, value);
            }
        }

        #endregion
    }
}
