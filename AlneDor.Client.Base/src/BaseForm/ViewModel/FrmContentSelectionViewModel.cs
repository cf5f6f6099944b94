/*
 * Holds the values a content selection form binds to: HouseId and a list of id and name pairs,
 * each raising change notification through ViewModelBase.SetProperty when replaced.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.Client.Base.BaseForm.ViewModel
{
    public class FrmContentSelectionViewModel : ViewModelBase
    {
        #region 字段
        /// <summary>
        /// 科室编码
        /// </summary>
        public int _houseId;

        /// <summary>
        /// 业务表数据
        /// </summary>
        private List<TempBaseModelInfo> _modelList;
        #endregion

        #region 属性
        /// <summary>
        /// 科室编码
        /// </summary>
        public int HouseId
        {
            get { return _houseId; }
            set { base.SetProperty(ref _houseId, value); }
        }

        /// <summary>
        /// 业务表数据
        /// </summary>
        public List<TempBaseModelInfo> ModelList
        {
            get { return _modelList; }
            set { base.SetProperty(ref _modelList, value); }
        }
        #endregion

    }

    /// <summary>
    /// Plain data item with no change notification, so edits to the Id or Name of an item already
    /// in ModelList do not reach bindings; assigning a new list does.
    /// </summary>
    public class TempBaseModelInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
