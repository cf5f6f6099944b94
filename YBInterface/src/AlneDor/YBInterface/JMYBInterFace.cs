/*
 * Concrete YbProvider implementation, and the type MainFactory.Create instantiates by its assembly
 * and type name strings.
 */
using System;

namespace AlneDor.YBInterface
{
    public class JMYBInterFace : YbProvider
    {
        public object UpLoadFee()
        {
            throw new NotImplementedException();
        }

        public string CancelUpLoadFee()
        {
            throw new NotImplementedException();
        }
    }
}
