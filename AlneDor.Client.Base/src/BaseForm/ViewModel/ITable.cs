using System;
using System.Collections.Generic;
using System.Windows.Controls;
using AlneDor.Model;
using AlneDor.Config.Common;
using System.Windows.Documents;
using AlneDor.Config.Service;
using System.Windows;

namespace AlneDor.Client.Base.BaseForm.ViewModel
{
    /// <summary>
    /// Contract for an editable base-data grid: implementations load rows, bind them to a DataGrid,
    /// and refresh that grid after a successful save, delete or search.
    /// </summary>
    public interface ITable
    {
        /// <summary>
        /// DataGrid表格中绑定的相关列信息
        /// </summary>
        List<Column> Columns { get; set; }
        /// <summary>
        /// 表格绑定的实体类型
        /// </summary>
        Type ModelClassType { get; }
        /// <summary>
        /// 读取网格需要显示的数据
        /// </summary>
        void GetAllList();
        /// <summary>
        /// 绑定网格数据
        /// </summary>
        /// <param name="dg"></param>
        void BindingItemSouces(DataGrid dg);
        /// <summary>
        /// 保存数据，成功同时刷新网格
        /// </summary>
        /// <param name="isSave"></param>
        /// <returns></returns>
        bool Save(ref bool isSave);
        /// <summary>
        /// 删除数据（可批量），成功同时刷新网格
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        int Delete(int id);
        /// <summary>
        /// 数据查询，成功同时刷新网格
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="isActive"></param>
        void Search(string code, string name, bool isActive);
    }   
}
