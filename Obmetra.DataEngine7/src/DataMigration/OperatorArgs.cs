/*
 * Holds one migration operation's settings: a code, a comment, a migration type and a list of
 * policies.
 */
using System.Collections.Generic;
namespace Obmetra.DataEngine7.DataMigration
{
    public class OperatorArgs
    {
        public string Code
        {
            get;
            set;
        }
        public string Comment
        {
            get;
            set;
        }
        public IList<IPolicy> Policys
        {
            get
            {
                return _policys;
            }
            set
            {
                _policys = value;
            }
        }
        public MigrationType Type
        {
            get;
            set;
        }
        /// <summary>
        /// Starts as an empty list, so Policys is not null until a caller assigns null through the
        /// setter.
        /// </summary>
        IList<IPolicy> _policys = new List<IPolicy>();
    }
}
