using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm.ViewModel;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 处方模板维护
    /// </summary>
    public class FrmRecipeTemplateViewModel : ViewModelBase
    {
        /// <summary>
        /// 打开界面时传入的处方（由处方存为模板时）
        /// </summary>
        public object _recipeInfo;

        private TmpRecipeEmr _currentTmpRecipeEmr;
        private List<TreeNodeItem<TmpRecipeEmr>> _propertyNodeItems;
        private List<string> _lstGroupMain;
        private List<string> _lstGroupSub;
        private string _searchText;
        private ObservableCollection<RecipeTemplateLine<TmpRecipeEmrDtl>> _westernDtl;
        private ObservableCollection<RecipeTemplateLine<ChineseRecipeDtl>> _chineseDtl;
        private List<TmpRecipeEmr> _tmpRecipeEmrAll = new List<TmpRecipeEmr>();
        private List<TmpRecipeEmrDtl> _loadedWesternDtl;
        private List<ChineseRecipeDtl> _loadedChineseDtl;
        private MedicineChineseRecipe _medicineChineseRecipe;

        public FrmRecipeTemplateViewModel()
        {
            InitCommand();
            TreeItmeDoubleCheckCommand = new ViewModelCommand(parameter => TreeItmeDoubleCheckExecute(parameter));
            AddItemCommand = new ViewModelCommand(parameter => AddItemExecute(parameter as BsItem));
            LoadData();
            AddNew();
        }

        /// <summary>
        /// 树节点选中命令
        /// </summary>
        public ICommand TreeItmeDoubleCheckCommand { get; private set; }

        /// <summary>
        /// 项目检索选中项目后加入明细（中药模板加入中药明细，其余加入西药明细）
        /// </summary>
        public ICommand AddItemCommand { get; private set; }

        /// <summary>
        /// 模板类型：诊（门诊就诊、治疗方案的诊断页列出，按西药明细套用）与中药（存中药明细；这两个界面目前只列出诊）
        /// </summary>
        public List<EnumStruct> RepTypeList { get; } = EumConvertor.GetEnumToList("EnumFeeMzId").FindAll(t => t.ID == (int)EnumFeeMzId.诊 || t.ID == (int)EnumFeeMzId.中药);

        /// <summary>
        /// 当前模板
        /// </summary>
        public TmpRecipeEmr CurrentTmpRecipeEmr
        {
            get { return _currentTmpRecipeEmr; }
            set { SetProperty(ref _currentTmpRecipeEmr, value); }
        }

        /// <summary>
        /// 模板树
        /// </summary>
        public List<TreeNodeItem<TmpRecipeEmr>> PropertyNodeItems
        {
            get { return _propertyNodeItems; }
            set { SetProperty(ref _propertyNodeItems, value); }
        }

        /// <summary>
        /// 一级分组（模板名称组）
        /// </summary>
        public List<string> LstGroupMain
        {
            get { return _lstGroupMain; }
            set { SetProperty(ref _lstGroupMain, value); }
        }

        /// <summary>
        /// 二级分组
        /// </summary>
        public List<string> LstGroupSub
        {
            get { return _lstGroupSub; }
            set { SetProperty(ref _lstGroupSub, value); }
        }

        /// <summary>
        /// 模板树检索文字：按模板名称、一级或二级分组筛选
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value); PropertyNodeItems = LoadTreeView(); }
        }

        /// <summary>
        /// 西药明细
        /// </summary>
        public ObservableCollection<RecipeTemplateLine<TmpRecipeEmrDtl>> WesternDtl
        {
            get { return _westernDtl; }
            set { SetProperty(ref _westernDtl, value); }
        }

        /// <summary>
        /// 中药明细
        /// </summary>
        public ObservableCollection<RecipeTemplateLine<ChineseRecipeDtl>> ChineseDtl
        {
            get { return _chineseDtl; }
            set { SetProperty(ref _chineseDtl, value); }
        }

        /// <summary>
        /// 当前模板是否中药模板
        /// </summary>
        private bool IsChinese
        {
            get { return CurrentTmpRecipeEmr != null && CurrentTmpRecipeEmr.Type == EnumFeeMzId.中药.ToString(); }
        }

        /// <summary>
        /// 选中模板节点时，读出该模板（编辑其拷贝，未保存的修改不留在树中）
        /// </summary>
        private void TreeItmeDoubleCheckExecute(object parameter)
        {
            TreeNodeItem<TmpRecipeEmr> node = parameter as TreeNodeItem<TmpRecipeEmr>;
            if (node != null && node.ItemInfo != null)
                LoadTemplate(node.ItemInfo.DeepClone<TmpRecipeEmr>());
        }

        /// <summary>
        /// 设为当前模板，并读出其西药明细、中药明细与煎服信息（新模板都为空）
        /// </summary>
        private void LoadTemplate(TmpRecipeEmr tmp)
        {
            List<BsItem> items = UtilsLocCache.GetCacheAll<BsItem>();
            // 新模板没有明细与煎服信息，不去查（未挂在模板下的明细 TmpRecipeEmrId 为 0）
            bool isNew = tmp.ID == 0;
            CurrentTmpRecipeEmr = tmp;
            _loadedWesternDtl = isNew ? new List<TmpRecipeEmrDtl>() : DBClientService.GetList<TmpRecipeEmrDtl>("TmpRecipeEmrId=@0", tmp.ID);
            _loadedChineseDtl = isNew ? new List<ChineseRecipeDtl>() : DBClientService.GetList<ChineseRecipeDtl>("TmpRecipeEmrId=@0", tmp.ID);
            _medicineChineseRecipe = (isNew ? null : DBClientService.Get<MedicineChineseRecipe>("TmpRecipeEmrID=@0", tmp.ID)) ?? new MedicineChineseRecipe();
            WesternDtl = new ObservableCollection<RecipeTemplateLine<TmpRecipeEmrDtl>>(_loadedWesternDtl.Select(t => new RecipeTemplateLine<TmpRecipeEmrDtl> { Dtl = t, ItemName = items.Find(i => i.ID == t.ItemID)?.Name }));
            ChineseDtl = new ObservableCollection<RecipeTemplateLine<ChineseRecipeDtl>>(_loadedChineseDtl.Select(t => new RecipeTemplateLine<ChineseRecipeDtl> { Dtl = t, ItemName = items.Find(i => i.ID == t.ItemID)?.Name }));
        }

        /// <summary>
        /// 检索到的项目加入明细：用量、用法、频次、天数取项目的默认值，数量为 1
        /// </summary>
        private void AddItemExecute(BsItem item)
        {
            if (item == null)
                return;
            if (IsChinese)
                ChineseDtl.Add(new RecipeTemplateLine<ChineseRecipeDtl> { ItemName = item.Name, Dtl = new ChineseRecipeDtl { ItemID = item.ID, Dosage = 1, PriceDiag = item.PriceDiag, UnitDiagID = item.UnitDiagId, UnitTakeId = item.UnitTakeId } });
            else
                WesternDtl.Add(new RecipeTemplateLine<TmpRecipeEmrDtl> { ItemName = item.Name, Dtl = new TmpRecipeEmrDtl { ItemID = item.ID, Dosage = item.Dosage, Totality = 1, Days = item.Days, GroupNum = 1, PriceDiag = item.PriceDiag, Spec = item.Spec, UnitDiagID = item.UnitDiagId, UnitTakeId = item.UnitTakeId, UsageId = item.UsageId, FrequencyId = item.FrequencyId } });
        }

        /// <summary>
        /// 读出本诊所的有效模板（门诊就诊、治疗方案列出的即是这些），并重建分组与模板树
        /// </summary>
        protected override void LoadData()
        {
            _tmpRecipeEmrAll = DBClientService.GetList<TmpRecipeEmr>("LocationId=@0 and IsActive", UserProfiles.LocationID);
            LstGroupMain = _tmpRecipeEmrAll.Select(t => t.TMPName).Distinct().ToList();
            LstGroupSub = _tmpRecipeEmrAll.Select(t => t.XdRpGroupSubName).Distinct().ToList();
            PropertyNodeItems = LoadTreeView();
        }

        /// <summary>
        /// 模板树：类型 → 一级分组 → 二级分组 → 模板名称，与门诊就诊的处方模板树分法相同
        /// </summary>
        public List<TreeNodeItem<TmpRecipeEmr>> LoadTreeView()
        {
            string key = (SearchText ?? "").Trim();
            return _tmpRecipeEmrAll.Where(t => key == "" || (t.RecipeName + "|" + t.TMPName + "|" + t.XdRpGroupSubName).Contains(key))
                .GroupBy(t => t.Type).Select(a => new TreeNodeItem<TmpRecipeEmr> { Name = a.Key, Children = a
                .GroupBy(t => t.TMPName).Select(b => new TreeNodeItem<TmpRecipeEmr> { Name = b.Key, Children = b
                .GroupBy(t => t.XdRpGroupSubName).Select(c => new TreeNodeItem<TmpRecipeEmr> { Name = c.Key, Children = c
                .Select(t => new TreeNodeItem<TmpRecipeEmr> { ID = t.ID.ToString(), Name = t.RecipeName, ItemInfo = t }).ToList() }).ToList() }).ToList() }).ToList();
        }

        /// <summary>
        /// 新增模板：本诊所、本人建立
        /// </summary>
        protected override void AddNew()
        {
            LoadTemplate(new TmpRecipeEmr { IsActive = true, LsOpenType = 1, LocationId = UserProfiles.LocationID, MemoOperID = UserProfiles.UserID });
        }

        /// <summary>
        /// 保存：类型、一级分组、模板名称须填写，明细都在与类型相符的表中；中药模板存中药明细（煎服信息本界面不能改，已有的照存），其余存西药明细，表中去掉的明细删除
        /// </summary>
        protected override bool Save()
        {
            TmpRecipeEmr tmp = CurrentTmpRecipeEmr;
            EnumStruct type = RepTypeList.Find(t => t.Code == tmp.Type);
            if (type == null || string.IsNullOrWhiteSpace(tmp.TMPName) || string.IsNullOrWhiteSpace(tmp.RecipeName))
            {
                FrmMessageRemind.Show("类型、一级分组或模板名称没有填写，模板不能保存。");
                return false;
            }
            // 只存与类型相符的一表明细，另一表有明细时不存（类型选定前或改类型前加的项目在另一表）
            if ((IsChinese ? WesternDtl.Count : ChineseDtl.Count) > 0)
            {
                FrmMessageRemind.Show(IsChinese ? "中药模板不能有西药明细，请删去后再保存。" : "该类型的模板不能有中药明细，请删去后再保存。");
                return false;
            }
            tmp.LsRepType = type.ID;
            tmp.GroupMain = tmp.TMPName;
            tmp.GroupSub = tmp.XdRpGroupSubName = tmp.XdRpGroupSubName ?? "";
            ReturnValue rv = IsChinese
                ? Config.Service.SystemMaintenance.SaveChineseRecipeTemplate(tmp, _medicineChineseRecipe.ID > 0 ? _medicineChineseRecipe : null, ChineseDtl.Select(t => t.Dtl).ToList(), _loadedChineseDtl.Except(ChineseDtl.Select(t => t.Dtl)).ToList())
                : Config.Service.SystemMaintenance.SaveRecipeTemplate(tmp, WesternDtl.Select(t => t.Dtl).ToList(), _loadedWesternDtl.Except(WesternDtl.Select(t => t.Dtl)).ToList());
            FrmMessageRemind.Show(rv.ErrorCode == 0 ? "保存成功！" : rv.ErrorMsg);
            if (rv.ErrorCode == 0)
                Reload(Convert.ToInt32(rv.Returns));
            return rv.ErrorCode == 0;
        }

        /// <summary>
        /// 删除当前模板及其明细
        /// </summary>
        protected override void Delete()
        {
            if (CurrentTmpRecipeEmr.ID == 0)
            {
                FrmMessageRemind.Show("请选择要删除的模板!");
                return;
            }
            if (FrmMessageBox.ShowDialog(string.Format("是否删除模板：{0} ？", CurrentTmpRecipeEmr.RecipeName), "系统提示") != true)
                return;
            ReturnValue rv = Config.Service.SystemMaintenance.DeleteRecipeTemplate(CurrentTmpRecipeEmr);
            FrmMessageRemind.Show(rv.ErrorCode == 0 ? "删除成功!" : rv.ErrorMsg);
            if (rv.ErrorCode == 0)
                Reload(CurrentTmpRecipeEmr.ID);
        }

        /// <summary>
        /// 保存或删除后：重建模板树，通知治疗方案刷新处方模板树（门诊就诊按处方模板按钮时重读），再读出该模板（已删除时换为新模板）
        /// </summary>
        private void Reload(int id)
        {
            LoadData();
            EventAggregatorInstance.Publish<int>(id, "刷新处方模板维护");
            TmpRecipeEmr tmp = _tmpRecipeEmrAll.Find(t => t.ID == id);
            if (tmp == null)
                AddNew();
            else
                LoadTemplate(tmp.DeepClone<TmpRecipeEmr>());
        }
    }

    /// <summary>
    /// 处方模板明细行：明细与其项目名称
    /// </summary>
    public class RecipeTemplateLine<T> where T : BaseModel
    {
        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public T Dtl { get; set; }
    }
}
