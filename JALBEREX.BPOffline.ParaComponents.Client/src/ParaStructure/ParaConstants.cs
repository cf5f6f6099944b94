/*
 * Declares two enumerations: the kinds of paragraph content component, with None as a final
 * member, and the named modes for para node HTML output.
 */
using System.Collections.Generic;

namespace JALBEREX.BPOffline.ParaComponents.Client.ParaStructure
{
    public enum ComponentType
    {
        Para,
        Organism,
        ReferenceLink,
        Reference,
        FigureLink,
        Figure,
        EvidenceScoreLink,
        List,
        ListItem,
        None
    }
    public enum ParaNodeHtmlMode
    {
        NONE,
        LEFTINDENT_LINE,
        LEFTINDENT_ARROW,
        NESTEDHIERARCHY_LI,
        NESTEDHIERARCHY_DD
    }
}
