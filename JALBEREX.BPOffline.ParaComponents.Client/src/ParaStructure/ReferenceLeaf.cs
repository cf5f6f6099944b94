/*
 * A reference node in the paragraph tree: it sets ParaType to Reference and carries an id, a
 * title, and optional Uniqueid and Poccitation objects, which stay null until assigned.
 */
using JALBEREX.BPOffline.ParaComponents.Client.CommonStructure;

namespace JALBEREX.BPOffline.ParaComponents.Client.ParaStructure
{
    public class ReferenceLeaf : ParaComponent
    {
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        #region 2013/11/12
        public Uniqueid Uniqueid
        {
            get { return uniqueid; }
            set { uniqueid = value; }
        }
        public Poccitation Poccitation
        {
            get { return poccitation; }
            set { poccitation = value; }
        }
        #endregion

        private string id = string.Empty;
        private string title = string.Empty;
        private Uniqueid uniqueid = null;
        private Poccitation poccitation = null;
        public ReferenceLeaf()
        {
            ParaType = ComponentType.Reference;
        }

        #region 2013/09/12
        public T ValueOf<T>() where T : ReferenceLeaf
        {
            // Here the runtime type must be assignable from T, so this is returned when T equals
            // the runtime type, while a subclass instance asked for ReferenceLeaf gets default(T),
            // which is null.
            if (this.GetType().IsAssignableFrom(typeof(T)))
                return (T)(object)this;
            else
                return default(T);
        }
        public static ReferenceLeaf ValueOf(ParaComponent component)
        {
            // A component whose runtime type is exactly ReferenceLeaf passes, while null or any
            // subclass of ReferenceLeaf gives null.
            if (null != component && component.GetType().IsAssignableFrom(typeof(ReferenceLeaf)))
            {
                return (ReferenceLeaf)(object)component;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
