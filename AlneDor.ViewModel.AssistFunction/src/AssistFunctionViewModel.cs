/*
 * Generic toolbar logic for an add, edit and delete form over one record type. TQuery is the row
 * shown in the grid and form, and TMain is the entity that EmitService builds from it for the
 * database. QryInfo holds the record on show. Modify keeps a deep copy in _qryInfoTemp, and Cancel
 * puts that copy back or drops an unsaved new record. The save command acts only in New or Modify
 * state and only after the derived CheckValidate passes; Save then picks SaveNewInfo or
 * SaveModifyInfo by state. Derived classes fill the virtual hooks, and the view supplies the
 * SetFocus and ReturnPrewWindow callbacks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;

namespace AlneDor.ViewModel.AssistFunction
{
    public partial class AssistFunctionViewModel<TMain, TQuery> : AssistFunctionViewModelBase
        where TMain : BaseModel, new()
        where TQuery : BaseModel, new()
    {
        #region 视图绑定

        #region 视图模型属性

        /// <summary>
        /// Filled by Delete with the entity whose ID gets removed.
        /// </summary>
        private TMain _mainInfo;
        private TQuery _qryInfo;
        /// <summary>
        /// Snapshot taken by Modify and restored by Cancel. It is a separate deep copy, so edits to
        /// QryInfo do not reach it.
        /// </summary>
        private TQuery _qryInfoTemp;
        private List<TQuery> _lstQryInfo;
        public TQuery QryInfo
        {
            get { return _qryInfo; }
            set
            {
                SetProperty(ref _qryInfo, value);
            }
        }
        public TMain MainInfo
        {
            get { return _mainInfo; }
            set
            {
                SetProperty(ref _mainInfo, value);
            }
        }
        public List<TQuery> LstQryInfo
        {
            get { return _lstQryInfo; }
            set
            {
                SetProperty(ref _lstQryInfo, value);
            }
        }
        #endregion

        #region 视图绑定命令
        public ICommand DeleteInstrumentCommand { get; private set; }
        public ICommand DeleteDisinfectionCommand { get; private set; }
        public ICommand DeleteDailyExpensesCommand { get; private set; }

        #endregion

        #endregion

        #region 变量定义
        /// <summary>
        /// Holds the last service result; derived save methods read its ErrorCode and ErrorMsg.
        /// </summary>
        protected ReturnValue ReturnValue = new ReturnValue();
        #endregion
        #region 外部可调用方法
        /// <summary>
        /// Runs after AssistFunctionViewModelBase's constructor, so InitCommand and SetBaseTable
        /// have already run when the delete commands are built.
        /// </summary>
        public AssistFunctionViewModel()
        {
            Init();
        }
        #endregion

        #region 内部方法

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            //器械登记更换更新记录删除
            DeleteInstrumentCommand = new ViewModelCommand(delegate(object parameter)
            {
                // All three delete commands call the same DeleteInstrumentExecute with the command
                // parameter.
                DeleteInstrumentExecute(parameter);
            });
            //消毒信息删除
            DeleteDisinfectionCommand = new ViewModelCommand(delegate(object parameter)
            {
                DeleteInstrumentExecute(parameter);
            });
            //日常开销删除
            DeleteDailyExpensesCommand = new ViewModelCommand(delegate(object parameter)
            {
                DeleteInstrumentExecute(parameter);
            });
        }
        #endregion

        #region 重写

        /// <summary>
        /// 点击取消按钮执行的方法
        /// （不弹出保存提示）
        /// </summary>
        protected override void Cancel()
        {
            if (base.FormStatus == ToolbarStatus.New)
            {
                // A record that was added but never saved is simply dropped.
                QryInfo = default(TQuery);
            }

            if (base.FormStatus == ToolbarStatus.Modify)
            {
                QryInfo = default(TQuery);
                // Shows the snapshot again, which brings back the values from before editing
                // began. In any state other than New or Modify, QryInfo is left as it is.
                QryInfo = _qryInfoTemp;
            }
            // 取消后回到查询状态（同保存后、考勤记录的取消），保存再要先新增或修改
            SetControlStatus(ToolbarStatus.Search);
            SetFocusOn();
        }
        /// <summary>
        /// 修改：keeps a deep copy of the row, which 取消 restores.
        /// </summary>
        protected override void Modify()
        {
            _qryInfoTemp = QryInfo.DeepClone() as TQuery;
        }
        /// <summary>
        /// 新建
        /// </summary>
        protected override void AddNew()
        {
            // Sets the field without notification. InitDailyExpensesDtl then assigns QryInfo
            // through the property, so the form is updated with the prepared record.
            _qryInfo = new TQuery();
            InitDailyExpensesDtl();
        }

        /// <summary>
        /// 删除
        /// </summary>
        protected override void Delete()
        {
            // Null when nothing is chosen, for example right after a search, because
            // ApparatusRepairViewModel's SetLstQryInfo clears QryInfo.
            if (_qryInfo == null)
                {
                    FrmMessageRemind.Show("请选择要删除的记录！", "系统提示");
                    return;
                }
            // Only a true answer goes on to delete.
            if (FrmMessageBox.ShowDialog("您确定要删除该条记录？", "系统提示") != true)
            {
                return;
            }
            // Only the ID of the converted entity is used for the delete.
            _mainInfo = EmitService.ConvertTo<TQuery, TMain>(_qryInfo);
            DBClientService.DeleteModelByID<TMain>(_mainInfo.ID);
            // Reloads, so the deleted row leaves the grid.
            Search();
              
        }

        #region 保存

        /// <summary>
        /// 保存命令：不在新增、修改状态时先提示，不做检查（同库存单据）
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            SaveCommand = new ViewModelCommand(parameter =>
            {
                if (FormStatus != ToolbarStatus.New && FormStatus != ToolbarStatus.Modify)
                    FrmMessageRemind.Show("请在新增或修改状态下进行此操作！", "系统提示");
                else if (CheckValidate())
                    Save();
            });
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected override bool Save()
        {
 
            // Validation runs first; a form that is neither New nor Modify saves nothing and
            // returns false (the 保存 command has already said so).
            if (CheckDataValidate() == false)
            {
                return false;
            }
            else if (base.FormStatus == ToolbarStatus.New)
                {
                    return SaveNewInfo();                  
                }
            else if (base.FormStatus == ToolbarStatus.Modify)
                {
                    return SaveModifyInfo(); 
                }
            return false;
            
        }

        protected override bool CanModify()
        {
            // 新增而未保存的记录不是已有记录，修改后的保存只会更新已有的行
            if (QryInfo == null || QryInfo.ID == 0)
            {
                FrmMessageRemind.Show("请选择要修改的记录！", "系统提示");
                return false;
            }
            return true;
        }
        #endregion

        #endregion
         #region 虚方法

        protected override void SetBaseTable()
        {
            base.SetBaseTable();
            
        }
        /// <summary>
        /// 加载新诊所信息
        /// </summary>
        protected virtual void LoadRecentInfo()
        {
            // The base version only returns to Search state and sets focus.
            SetControlStatus(ToolbarStatus.Search);
            SetFocusOn();
        }

        /// <summary>
        /// Empty hook; ApparatusRepairViewModel loads its list here.
        /// </summary>
        protected virtual void SetLstQryInfo()
        { }
        /// <summary>
        /// 初始化新日常开销记录
        /// </summary>
        protected virtual void InitDailyExpensesDtl()
        {
            // The default new record is an empty TQuery. ApparatusRepairViewModel calls this and
            // then replaces QryInfo with a numbered record.
            QryInfo = new TQuery();
            SetFocusOn();
        }
        /// <summary>
        /// 检查数据合法性
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckDataValidate()
        {
            // Second check inside Save, after the save command's CheckValidate; the default
            // accepts everything.
            return true;
        }

        /// <summary>
        ///  保存新增信息
        /// </summary>
        protected virtual bool SaveNewInfo()
        {        
                // The default saves nothing and reports success.
                return true;
        }
        /// <summary>
        /// 保存修改信息
        /// </summary>
        protected virtual bool SaveModifyInfo()
        {
            // The default saves nothing and returns false, so Save in Modify state fails unless a
            // derived class overrides this.
            return false;
        }

        /// <summary>
        /// 返回窗口
        /// </summary>
        protected virtual void RetruenWindow()
        {
            // Does nothing if the view never set the callback.
            if(ReturnPrewWindow!=null)
            {
               ReturnPrewWindow();
            }
        }

        protected virtual void SetFocusOn()
        {
            if (SetFocus != null)
            {
                SetFocus();
            }
        }
        #endregion
        #region 外接接口

        /// <summary>
        /// 返回窗口
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }
        #endregion
        #region  设置焦点
        /// <summary>
        /// Set by the view. The private getters mean only this class can invoke the callbacks, not
        /// derived classes.
        /// </summary>
        public Action SetFocus { private get; set; }
        #endregion

    }
}
