/*
 * A reference-link node that sets ParaType to ReferenceLink and holds target, type and value
 * strings, all empty by default.
 */
using System;

namespace JALBEREX.BPOffline.ParaComponents.Client.ParaStructure
{
    public class ReferenceLinkLeaf : ParaComponent
    {
        public string Target
        {
            get { return target; }
            set { target = value; }
        }
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        public string Value
        {
            get { return paraValue; }
            set { paraValue = value; }
        }
        private string target = string.Empty;
        private string type = string.Empty;
        private string paraValue = string.Empty;
        public ReferenceLinkLeaf()
        {
            ParaType = ComponentType.ReferenceLink;
        }
        public T ValueOf<T>() where T : ReferenceLinkLeaf
        {
            // Because T must derive from ReferenceLinkLeaf and the runtime type must be assignable
            // from T, this succeeds only when T is exactly the runtime type.
            if (this.GetType().IsAssignableFrom(typeof(T)))
                return (T)(object)this;
            else
                return default(T);
        }
        public static ReferenceLinkLeaf ValueOf(ReferenceLinkLeaf component)
        {
            // The parameter is already typed ReferenceLinkLeaf, so the check only filters out null
            // and subclass instances, both of which give null.
            if (null != component && component.GetType().IsAssignableFrom(typeof(ReferenceLinkLeaf)))
            {
                return component;
            }
            else
            {
                return null;
            }
        }
    }
}
