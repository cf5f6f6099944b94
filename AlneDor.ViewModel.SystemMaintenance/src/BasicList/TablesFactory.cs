/*
 * Creates a table view model from its class name in the BasicList namespace, passing the grid to
 * its constructor, and returns null when that fails.
 */
using System;
using System.Windows.Controls;
using AlneDor.Model;
using AlneDor.Framework.Services;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Toolkit.WPFTools;
using AlneDor.Config.Service;
using System.Windows.Controls.Primitives;
using System.Windows;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;

namespace AlneDor.ViewModel.SystemMaintenance.BasicList
{
    public class TablesFactory
    {

        public ITable MakeTable(string TableName, DataGrid dg)
        {
            ITable table = null;
            try
            {
                // Lookup is case-sensitive and throws on an unknown name; for example,
                // "GblSetting" resolves to the class in this namespace.
                Type T = Type.GetType("AlneDor.ViewModel.SystemMaintenance.BasicList." + TableName, true);
                table = (ITable)Activator.CreateInstance(T, new object[] { dg } );
            }
            catch { }
            // Null on any failure, such as a missing DataGrid constructor or a class not
            // implementing ITable.
            return table;
        }
    }
}
