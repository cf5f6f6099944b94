/*
 * Builds a YbProvider by loading a type from its assembly and full type name at run time, so
 * callers see only the interface.
 */
using System;
using System.Runtime.Remoting;

namespace AlneDor.YBInterface
{
    public class MainFactory
    {
        /// <summary>
        /// 记账类型Id
        /// </summary>
        /// <param name="tallyTypeId"></param>
        /// <returns>AlneDor.YBInterface.YbProvider</returns>
        public static YbProvider Create(int tallyTypeId, int upLoadType)
        {
            // The type is found by string, so renaming JMYBInterFace or its namespace still
            // compiles but fails here at run time.
            ObjectHandle o = Activator.CreateInstance("AlneDor.YBInterface", "AlneDor.YBInterface.JMYBInterFace");
            return (YbProvider)o.Unwrap();
        }
    }

}
