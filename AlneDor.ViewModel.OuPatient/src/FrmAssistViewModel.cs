/*
 * View model for an assistant form about one illness, whose name is passed to the detail
 * constructor. That constructor loads illness rows, item lists and check lists for the name, along
 * with active items for the current location. It sorts the checks into a main and a minor list and
 * attaches matching items to each check. It links each illness row to its item list through its
 * treatment text. After that, picking a group filters the rows, and picking a row or way code
 * refills the item list behind a view grouped by TypeCode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using MessageBox = System.Windows.MessageBox;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmAssistViewModel : ViewModelBase
    {
        #region Fields －

        /// <summary>
        /// Every illness row loaded by name in the detail constructor; SelectGroup filters from
        /// this list, so it must be filled before a group is picked.
        /// </summary>
        private List<BsIll> _lstBsill = new List<BsIll>();

        /// <summary>
        /// Rows of LstBsill whose PatientGroup equals SelectGroup, rebuilt as a new list on each
        /// group change.
        /// </summary>
        private List<BsIll> _selectLstBsill = new List<BsIll>();

        private List<string> _lstGroup = new List<string>();

        private string _selectGroup;

        private string _illTitle;

        /// <summary>
        /// All item lists for the illness; the constructor hands each illness row the subset that
        /// matches its treatment and group.
        /// </summary>
        private List<BsItemList> _lstItemList;

        /// <summary>
        /// The one instance wrapped by CollectionView, which is why SelectMethodGroup edits it in
        /// place.
        /// </summary>
        private ObservableCollection<BsItemList> _selectLstItemList = new ObservableCollection<BsItemList>();
       

        private string _selectMethodGroup;

        private BsIll _selectBsill;
        /// <summary>
        /// 方案
        /// </summary>
        private System.Windows.Data.ListCollectionView collectionView;

        /// <summary>
        /// 方案
        /// </summary>
        private List<BsCheckTestList> _allMinorLstCheck = new List<BsCheckTestList>();
        private List<BsCheckTestList> _allMainLstCheck = new List<BsCheckTestList>();

        /// <summary>
        /// 鉴别诊断
        /// </summary>
        private List<Antidiastole> _lstAllAntidiastole;

 
        /// <summary>
        /// 方案
        /// </summary>
        private ObservableCollection<Step> _lstAllStep;


  

        #endregion


        #region 关键性提醒－

        /// <summary>
        /// 所有结果
        /// </summary>
        public List<BsIll> LstBsill
        {
            get
            {
                return _lstBsill;
            }
            set
            {
                SetProperty(ref _lstBsill, value);
            }
        }


        /// <summary>
        /// 所有结果
        /// </summary>
        public List<BsIll> SelectLstBsill
        {
            get
            {
                return _selectLstBsill;
            }
            set
            {
                SetProperty(ref _selectLstBsill, value);
            }
        }


        #endregion

        #region 鉴别诊断－

        /// <summary>
        /// 病症组
        /// </summary>
        public List<string> LstGroup
        {
            get
            {
                return _lstGroup;
            }
            set
            {
                SetProperty(ref _lstGroup, value);
            }
        }

        /// <summary>
        /// 病症组
        /// </summary>
        public string SelectGroup
        {
            get
            {
                return _selectGroup;
            }
            set
            {
                // SetProperty runs first because the filter lambda reads _selectGroup; a group
                // with no matching rows yields an empty list, not null.
                SetProperty(ref _selectGroup, value);
                // ReSharper disable once ExceptionNotDocumented
                SelectLstBsill = LstBsill.FindAll(t => t.PatientGroup == _selectGroup);
            }
        }

        /// <summary>
        /// 病症title
        /// </summary>
        public string IllTitle
        {
            get
            {
                return _illTitle;
            }
            set
            {
                SetProperty(ref _illTitle, value);
            }
        }

        /// <summary>
        /// 项目
        /// </summary>
        public List<BsItemList> LstItemList
        {
            get
            {
                return _lstItemList;
            }
            set
            {
                SetProperty(ref _lstItemList, value);
            }
        }

        /// <summary>
        /// 项目
        /// </summary>
        public ObservableCollection<BsItemList> SelectLstItemList
        {
            get
            {
                return _selectLstItemList;
            }
            set
            {
                SetProperty(ref _selectLstItemList, value);
            }
        }

        /// <summary>
        /// 方案
        /// </summary>
        public string SelectMethodGroup
        {
            get
            {
                return _selectMethodGroup;
            }
            set
            {
                SetProperty(ref _selectMethodGroup, value);
                // The list is cleared and filled in place rather than replaced, because
                // CollectionView wraps this same instance and would stop tracking a new one. This
                // reads SelectBsill.LstItemList, and leaves the list empty when no row is selected
                // or the row has no item list.
                SelectLstItemList.Clear();
                if (SelectBsill == null || SelectBsill.LstItemList == null)
                {
                    return;
                }
                foreach (BsItemList t in SelectBsill.LstItemList)
                {
                    // Exact string match on way code; a null SelectMethodGroup picks only items
                    // whose WayCode is also null.
                    if (t.WayCode==_selectMethodGroup)
                    {
                        SelectLstItemList.Add(t);
                    }
                }
            }
        }

        /// <summary>
        /// 方案
        /// </summary>
        public BsIll SelectBsill
        {
            get
            {
                return _selectBsill;
            }
            set
            {
                SetProperty(ref _selectBsill, value);
                // Assigning the property to itself re-runs its setter, so the item list is rebuilt
                // from the newly selected row under the current way code even when the code is
                // unchanged.
                SelectMethodGroup = SelectMethodGroup;
            }
        }
        /// <summary>
        /// 方案
        /// </summary>
        public System.Windows.Data.ListCollectionView CollectionView
        {
            get
            {
                return collectionView;
            }
            set
            {
                SetProperty(ref collectionView, value);
            }
        }

        /// <summary>
        /// 所有结果
        /// </summary>
        public List<BsCheckTestList> AllMinorLstCheck
        {
            get
            {
                return _allMinorLstCheck;
            }
            set
            {
                SetProperty(ref _allMinorLstCheck, value);
            }
        }/// <summary>
        /// 所有结果
        /// </summary>
        public List<BsCheckTestList> AllMainLstCheck
        {
            get
            {
                return _allMainLstCheck;
            }
            set
            {
                SetProperty(ref _allMainLstCheck, value);
            }
        }
        #endregion

        #region  Constructors －

        /// <summary>
        /// Only calls Init, so LstItemList, CollectionView, LstAllStep and LstAllAntidiastole
        /// remain null with this constructor.
        /// </summary>
        public FrmAssistViewModel()
        {
            Init();
        }

        public FrmAssistViewModel(object detail)
        {
            LstAllStep = new ObservableCollection<Step>();
            LstAllAntidiastole = new List<Antidiastole>();
            // Fills LstAllStep and LstAllAntidiastole with ten entries each, numbered 0 to 9 in
            // their titles and texts.
            for (int i = 0; i < 10; i++)
            {
                LstAllStep.Add(new Step { Title = "标题" + i, Detail = "描述" + i });
                LstAllAntidiastole.Add(new Antidiastole
                {
                    Title = "标题" + i,
                    Symptom = "从症状中鉴别" + i,
                    Check = "从检查中鉴别" + i
                });
            }

            Init();


            // The same ToString text serves as the title and as the key for all three name queries
            // below.
            IllTitle = detail.ToString();


            // @0 is bound to the second argument, so the name is passed as a parameter rather than
            // spliced into the filter text.
            LstBsill = Service.DBClientService.GetList<BsIll>("NAME=@0", detail.ToString());


            // One entry per distinct PatientGroup among the loaded rows, feeding the choices for
            // SelectGroup.
            LstGroup =(from t in LstBsill select t.PatientGroup).Distinct().ToList();
            LstItemList= Service.DBClientService.GetList<BsItemList>("illname=@0", detail.ToString());
            List<BsCheckTestList> allLstCheck =
                Service.DBClientService.GetList<BsCheckTestList>("illname=@0", detail.ToString());
            //去检查第一级数据
            AllMainLstCheck = allLstCheck.FindAll(t => t.GroupType == "首选");
            // Checks whose GroupType is neither of the two tested values land in neither list.
            AllMinorLstCheck = allLstCheck.FindAll(t => t.GroupType == "其他");

            // Loaded once and shared by both loops below rather than queried per check.
            List<BsItem> lstItem = Service.DBClientService.GetList<BsItem>("LocationId=@0 and IsActive",UserProfiles.LocationID);

            foreach (var item in AllMainLstCheck)
            {
                
                // An ItemId of 0 is skipped, so that check's LstItem stays as loaded; for ItemId
                // 5, every location item with CommonNameId 5 is attached.
                if (item.ItemId!=0)
                {
                    item.LstItem = lstItem.FindAll(t => t.CommonNameId == item.ItemId);
                }
                
            }

            foreach (var item in AllMinorLstCheck)
            {

                if (item.ItemId != 0)
                {
                    item.LstItem = lstItem.FindAll(t => t.CommonNameId == item.ItemId);
                }

            }
            // The view wraps SelectLstItemList itself, and the grouping shows its items under one
            // header per TypeCode value as the list is refilled.
            CollectionView = new System.Windows.Data.ListCollectionView(SelectLstItemList);
            CollectionView.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("TypeCode"));







            foreach (var item in LstBsill)
            {
                // Only a treatment with exactly one dash links items: "A-B" gives "B", which is
                // matched against UnDrugName within the row's PatientGroup, while "A-B-C" or text
                // with no dash leaves LstItemList and MethodGroup unset, so SelectMethodGroup then
                // yields nothing for that row.
                var temp = item.Treatment.Split('-');
                if (temp.Length==2)
                {
                    item.LstItemList = LstItemList.FindAll(t => t.UnDrugName == temp[1] && item.PatientGroup == t.PatientGroup);
                    // The distinct way codes of the linked items, which are the values under which
                    // SelectMethodGroup can find items for this row.
                    item.MethodGroup = item.LstItemList.Select(t => t.WayCode).Distinct().ToList();
                }
               
            }



        }


        #endregion

        #region Properties －


        /// <summary>
        /// SaveCommand.
        /// </summary>
        public ICommand SaveRowCommand { get; private set; }

        public ICommand AddNewRowCommand { get; private set; }

        public ICommand ButtonDeleteClickCommand { get; private set; }

        #endregion

        #region Methods －

        #region P:Methods

        private void Init()
        {

        }






        #endregion

        #region F:Methods


        /// <summary>
        /// 鉴别诊断
        /// </summary>
        public List<Antidiastole> LstAllAntidiastole
        {
            get
            {
                return _lstAllAntidiastole;
            }
            set
            {
                SetProperty(ref _lstAllAntidiastole, value);
            }
        }

        /// <summary>
        /// 方案
        /// </summary>
        public ObservableCollection<Step> LstAllStep
        {
            get
            {
                return _lstAllStep;
            }
            set
            {
                SetProperty(ref _lstAllStep, value);
            }
        }





        #endregion






        #endregion
    }
}
