/*
 * A list node in the paragraph component tree that tags itself with ComponentType.List and carries
 * free-text type and style strings. Two ValueOf helpers convert a reference to this list type and
 * return null instead of throwing when the types do not fit. The class also keeps English and
 * Chinese texts for evidence levels A, B and C for derived types.
 */
using System;
using System.Collections.Generic;

namespace JALBEREX.BPOffline.ParaComponents.Client.ParaStructure
{
    public class ParaListComposite : ParaCompositeBase
    {
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        public string Style
        {
            get { return style; }
            set { style = value; }
        }
        private string style = string.Empty;
        private string type = string.Empty;
        public ParaListComposite()
        {
            // Every list instance, including subclasses that run this constructor, starts with its
            // inherited ParaType set to List.
            ParaType = ComponentType.List;
        }
        /// <summary>
        /// When the runtime type is not T or derived from it, this returns default(T), which is null
        /// for these reference types.
        /// </summary>
        public T ValueOf<T>() where T : ParaListComposite
        {
            // The check runs from T towards the runtime type, so a subclass instance asked for
            // ParaListComposite passes, while a plain ParaListComposite asked for a subclass T
            // does not.
            if (typeof(T).IsAssignableFrom(this.GetType()))
                return (T)(object)this;
            else
                return default(T);
        }
        /// <summary>
        /// Gives null for a null component and for any component that is not a ParaListComposite
        /// or a subtype.
        /// </summary>
        public static ParaListComposite ValueOf(ParaComponent component)
        {
            // The null test comes first so GetType is never called on a null reference.
            if (null != component && typeof(ParaListComposite).IsAssignableFrom(component.GetType()))
            {
                return (ParaListComposite)(object)component;
            }
            else
            {
                return null;
            }
        }
        #region about evidence level text
        /// <summary>
        /// Each level's English text is paired with a Chinese text under the ZHCN suffix, and
        /// protected static access lets derived list types share them.
        /// </summary>
        protected static readonly string EVIDENCE_A_EN = @"Systematic reviews (SRs) or randomized controlled trials (RCTs) of > 200 participants.";
        protected static readonly string EVIDENCE_B_EN = @"Randomized controlled trials (RCTs) of < 200 participants, methodologically flawed RCTs of > 200 participants, methodologically flawed systematic reviews (SRs) or good quality observational (cohort) studies.";
        protected static readonly string EVIDENCE_C_EN = @"Poor quality observational (cohort) studies or methodologically flawed randomized controlled trials (RCTs) of < 200 participants.";
        protected static readonly string EVIDENCE_A_ZHCN = @"系统回顾（SR）或随机对照试验（RCT）包括大于200名受试者。";
        protected static readonly string EVIDENCE_B_ZHCN = @"随机对照实验（RCT）包含小于200名受试者、随机对照实验包含大于200名受试者但方法存在缺陷、方法论上有缺陷的系统性回顾（SR）或者高质量的观察性（队列）研究。";
        protected static readonly string EVIDENCE_C_ZHCN = @"低质量的观察性（队列）研究或者对<方法存在缺陷的随机对照实验（RCT）且受试者小于200名。";
        #endregion
    }
}
