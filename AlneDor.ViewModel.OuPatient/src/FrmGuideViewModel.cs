/*
 * Builds the view model for a diagnosis guide form. Given a BsDiagnose, the constructor loads that
 * diagnosis's detail rows and the active items at the current user's location through the database
 * client. It then attaches to each detail the items that share its common-name id, and splits the
 * details into primary and other lists by their CheckType text. The diagnosis and all three lists
 * are exposed as properties whose setters go through the base class SetProperty helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.Presenter;
namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 诊疗指南 ViewModel
    /// </summary>
    public class FrmGuideViewModel : ViewModelBase
    {
        #region 字段属性

        /// <summary>
        /// 其他诊断信息
        /// </summary>
        private List<BsDiagnoseDtl> _lstOtherDiagDtl;
        /// <summary>
        /// 首要诊断
        /// </summary>
        private List<BsDiagnoseDtl> _lstMainDiagDtl;
        /// <summary>
        /// 诊断信息
        /// </summary>
        private List<BsDiagnoseDtl> _lstDiagDtl;
        private BsDiagnose _diag;
        #endregion

        #region 构造方法

        /// <summary>
        /// ViewModel 构造方法
        /// </summary>
        public FrmGuideViewModel()
        {
            this.Init();
        }

        /// <summary>
        /// ViewModel 构造方法
        /// </summary>
        /// <param name="diagnose">诊断信息</param>
        public FrmGuideViewModel(object diagnose)
        {
            this.Init();
            // The type test means a null or non-BsDiagnose argument skips loading entirely,
            // leaving Diag and every list null.
            if (diagnose is BsDiagnose)
            {
                BsDiagnose diag = diagnose as BsDiagnose;
                Diag = diag;
                // Detail rows are matched on DiagnoseId equal to the diagnosis ID, passed as the
                // positional parameter @0.
                LstDiagDtl = AlneDor.Config.Service.DBClientService.GetList<BsDiagnoseDtl>("DiagnoseId=@0", diag.ID);
                // Items are fetched once for the whole location and filtered in memory for each
                // detail instead of being queried row by row; only rows meeting IsActive are
                // included.
                List<BsItem> lstItem = AlneDor.Config.Service.DBClientService.GetList<BsItem>("LocationId=@0 and IsActive", UserProfiles.LocationID);
                foreach (var item in LstDiagDtl)
                {
                    // A CommonNameId of 0 leaves that detail's LstItem as it was; for example, a
                    // detail with CommonNameId 12 gets every fetched item whose CommonNameId is
                    // 12, which may be an empty list.
                    if (item.CommonNameId != 0)
                        item.LstItem = lstItem.FindAll(t => t.CommonNameId == item.CommonNameId);
                }
                // The split is by substring, so a detail whose CheckType contains both markers
                // lands in both lists, and one with neither appears only in LstDiagDtl; CheckType
                // must be non-null on every row for Contains to run.
                LstMainDiagDtl = LstDiagDtl.FindAll(t => t.CheckType.Contains("首要"));
                LstOtherDiagDtl = LstDiagDtl.FindAll(t => t.CheckType.Contains("其他"));

            }
        }

        #endregion

        #region 属性

        /// <summary>
        /// 保存 行 
        /// </summary>
        public ICommand SaveRowCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// 新增行 命令
        /// </summary>
        public ICommand AddNewRowCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 删除 命令
        /// </summary>
        public ICommand ButtonDeleteClickCommand
        {
            get;
            private set;    
        }


        private void Init()
        {
           
        }


        /// <summary>
        /// 其他诊断信息
        /// </summary>
        public List<BsDiagnoseDtl> LstOtherDiagDtl
        {
            get
            {
                return _lstOtherDiagDtl;
            }

            set
            {
                this.SetProperty<List<BsDiagnoseDtl>>(ref this._lstOtherDiagDtl, value);
            }
        }
        /// <summary>
        /// 首要诊断
        /// </summary>
        public List<BsDiagnoseDtl> LstMainDiagDtl
        {
            get
            {
                return _lstMainDiagDtl;
            }

            set
            {
                this.SetProperty<List<BsDiagnoseDtl>>(ref this._lstMainDiagDtl, value);
            }
        }
        /// <summary>
        /// 诊断信息
        /// </summary>
        public List<BsDiagnoseDtl> LstDiagDtl
        {
            get
            {
                return _lstDiagDtl;
            }

            set
            {
                this.SetProperty<List<BsDiagnoseDtl>>(ref this._lstDiagDtl, value);
            }
        }

        /// <summary>
        /// Holds the diagnosis passed to the constructor, set before its details are loaded so it
        /// is available alongside the lists.
        /// </summary>
        public BsDiagnose Diag
        {
            get
            {
                return _diag;
            }

            set
            {
                this.SetProperty<BsDiagnose>(ref this._diag, value);
            }
        }
        #endregion

    }
}
