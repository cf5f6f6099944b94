/*
 * Looks up one BaseControlConfig entry by key in BaseControl.xml under the configured files
 * folder, loading the file afresh on every call.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model.EnumDefine;

namespace AlneDor.Services.Common.BaseDefine
{
    class ConfigManager
    {
        /// <summary>
        /// Built once when the type initializes, by joining AppSettings.ConfigFilesPath and the
        /// file name with a backslash.
        /// </summary>
        static readonly string BaseConfigPath = AppSettings.ConfigFilesPath + "\\BaseControl.xml";

        #region GetBaseControlConfig
        /// <summary>
        /// GetBaseControlConfig
        /// </summary>
        /// <param name="key">key</param>
        /// <returns></returns>
        public static BaseControlConfig GetBaseControlConfig(string key)
        {
            var myBaseControlConfig = new BaseControlConfig();

            // A null or empty key returns an empty config without reading the file.
            if (string.IsNullOrEmpty(key) || key.Length == 0) return myBaseControlConfig;
            var xDoc = XDocument.Load(BaseConfigPath);
            // Keys are compared with EqualsIgnoreCase. Every listed child element must exist in a
            // matching entry, or reading .Value throws NullReferenceException. The ID element
            // fills Id.
            var col = from el in xDoc.Element("ArrayOfBaseControlConfig").Elements("BaseControlConfig")
                      where el.Element("Key").Value.EqualsIgnoreCase(key)
                      select new BaseControlConfig
                      {

                          Key = el.Element("Key").Value,
                          Field = el.Element("Field").Value,
                          StoredProcedure = el.Element("StoredProcedure").Value,
                          OrderByExpression = el.Element("OrderByExpression").Value,
                          WhereCondition = el.Element("WhereCondition").Value,
                          Id = el.Element("ID").Value,
                          Name = el.Element("Name").Value

                      };

            // Count and ElementAt each run the deferred query and so walk the document again. The
            // first matching entry wins, and no match leaves the empty config.
            if (col != null && col.Count() > 0)
            {
                myBaseControlConfig = col.ElementAt(0);

            }
            return myBaseControlConfig;
        }
        #endregion
    }
}
