using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace AlneDor.Toolkit.WPFTools
{
    /// <summary>
    /// 可编辑的基础数据表：读取数据、绑定到 DataGrid、保存、删除与查询
    /// </summary>
    public interface ITable
    {
        /// <summary>
        /// DataGrid 表格中显示的列
        /// </summary>
        List<Column> Columns { get; set; }

        /// <summary>
        /// 表格绑定的实体类型
        /// </summary>
        Type ModelClassType { get; }

        /// <summary>
        /// 读取表格要显示的数据
        /// </summary>
        void GetAllList();

        /// <summary>
        /// 把数据绑定到表格
        /// </summary>
        void BindingItemSouces(DataGrid dg);

        /// <summary>
        /// 保存数据
        /// </summary>
        bool Save();

        /// <summary>
        /// 按编码、名称与是否可用查询
        /// </summary>
        void Search(string code, string name, bool isActive);

        /// <summary>
        /// 按编号删除，返回删除的条数
        /// </summary>
        int Delete(int id);
    }
}
