/*
 * Creates an ITable from a type name by reflection, passing the DataGrid to its constructor.
 */
using System;
using System.Windows.Controls;

namespace AlneDor.Client.Base.BaseForm.ViewModel
{
    /// <summary>
    /// 体征记录表的工厂类
    /// </summary>
    public class TablesFactory
    {
        /// <summary>
        /// 生成具体的体征记录表样式
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="dg">需要绑定的体征记录表dg</param>
        /// <returns></returns>
        public ITable MakeTable(string TableName,DataGrid dg)
        {
            ITable table = null;
            try
            {
                // The name is prefixed with this namespace; a type that cannot be found, or any
                // failure in its constructor, makes MakeTable return null.
                Type factoryType = Type.GetType("AlneDor.Client.Base.BaseForm.ViewModel." + TableName, true);
                table = (ITable)Activator.CreateInstance(factoryType, new object[] { dg });
            }
            catch
            {
            }
            return table;
        }
    }
}
