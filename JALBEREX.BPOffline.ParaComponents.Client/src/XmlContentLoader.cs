/*
 * Turns a parsed XmlDocument into a tree of para components. LoaderParaComponent takes the
 * document's root element and passes it to ResolveParaXmlNode. That method walks the element's
 * direct children in document order and builds one ParaListComposite per level. It turns text and
 * known elements into leaves, and it recurses for list, para and item elements. Reference elements
 * pass their poc-citation child to ResolvePoccitationNode. Every method catches its own exceptions
 * and prints them to the console, so a failure shows up only as a null or partly filled result.
 */
using JALBEREX.BPOffline.ParaComponents.Client.CommonStructure;
using JALBEREX.BPOffline.ParaComponents.Client.ParaStructure;
using System;
using System.Xml;

namespace JALBEREX.BPOffline.ParaComponents.Client
{
    /// <summary>
    /// Reads one XmlDocument given at construction and turns it into ParaListComposite trees; it
    /// keeps no other state between calls.
    /// </summary>
    internal class XmlContentLoader
    {
        /// <summary>
        /// Element names matched with case-sensitive String.Equals against XmlNode.Name in
        /// ResolveParaXmlNode, so a prefixed or differently cased name falls through and is
        /// ignored.
        /// </summary>
        protected static readonly String REFERENCE_LINK = "reference-link";
        protected static readonly String FIGURE_LINK = "figure-link";
        protected static readonly String FIGURE = "figure";
        protected static readonly String IMAGE_LINK = "image-link";
        protected static readonly String REFERENCE = "reference";
        protected static readonly String EVIDENCE_SCORE_LINK = "evidence-score-link";
        protected static readonly String ORGANISM = "organism";
        protected static readonly String PARA = "para";
        protected static readonly String TITLE = "title";
        protected static readonly String LIST = "list";
        protected static readonly String ITEM = "item";
        protected static readonly String IMAGE_RESOURCE_FOLDER = "images";

        /// <summary>
        /// May be null, in which case getRootXmlElement yields null and LoaderParaComponent returns
        /// null rather than an empty tree.
        /// </summary>
        protected XmlDocument document = null;

        protected String rootName = String.Empty;

        public XmlContentLoader(String rootName, XmlDocument document)
        {
            this.document = document;
            this.rootName = rootName;
        }

        /// <summary>
        /// Returns null when the document is null, empty, or has no root element. Otherwise it
        /// returns the tree built from the root element.
        /// </summary>
        public ParaListComposite LoaderParaComponent()
        {
            // Stays null unless a root element is found, so callers must tell "no document or no
            // root" (null) from "root with no usable children" (empty composite).
            ParaListComposite paraListComposite = null;

            try
            {
                XmlElement paraTopLayerElement = getRootXmlElement();

                if (null != paraTopLayerElement)
                {
                    paraListComposite = ResolveParaXmlNode(paraTopLayerElement);
                }
            }
            catch (Exception exception0)
            {
                // Any exception is only printed; the method then returns whatever was assigned
                // before it, which is null if ResolveParaXmlNode had not yet returned.
                Console.WriteLine(exception0.ToString());
            }

            return paraListComposite;
        }

        /// <summary>
        /// The document's root element is used. An XML declaration, comment or processing
        /// instruction before the root is skipped.
        /// </summary>
        protected XmlElement getRootXmlElement()
        {
            XmlElement paraTopLayerElement = null;

            try
            {
                // DocumentElement is read only for a non-null document, which keeps
                // LoaderParaComponent's null contract without relying on the catch.
                if (null != document)
                {
                    // Null when the document has no root element.
                    paraTopLayerElement = document.DocumentElement;
                }
            }
            catch (Exception exception0)
            {
                Console.WriteLine(exception0.ToString());
            }

            return paraTopLayerElement;
        }

        /// <summary>
        /// Builds one composite from the direct children of an element. Each child is checked in
        /// order against a chain of node-type and name tests, and the first match decides the
        /// component it becomes. List, para and item children recurse, so nesting in the XML
        /// becomes nesting in the tree. The caller sets the returned composite's Type and Style
        /// only after the recursion finishes.
        /// </summary>
        protected ParaListComposite ResolveParaXmlNode(XmlElement paraTopLayerElement)
        {
            ParaListComposite paraElement = new ParaListComposite();

            try
            {
                // A null element gives an empty composite, not null, so recursive callers can
                // always Add the result without a check.
                if (null == paraTopLayerElement)
                {
                    return paraElement;
                }

                var paraChNodeElmnts = paraTopLayerElement.ChildNodes;
                if (null != paraChNodeElmnts && paraChNodeElmnts.Count > 0)
                {

                    for (int nIndex1 = 0; nIndex1 < paraChNodeElmnts.Count; nIndex1++)
                    {
                        var paraCnElement1 = paraChNodeElmnts[nIndex1];
                        if (null != paraCnElement1)
                        {
                            // Only Text nodes with some non-whitespace content become leaves, and
                            // their text is kept untrimmed. For example, "Found in " before an
                            // organism element keeps its trailing space so inline runs still join
                            // correctly. CDATA sections are a different node type and fall through
                            // to the empty else branch.
                            if (paraCnElement1.NodeType == XmlNodeType.Text
                                    && null != paraCnElement1.InnerText && !String.IsNullOrEmpty(paraCnElement1.InnerText.Trim()))
                            {
                                ParaLeaf txtLeaf = new ParaLeaf();
                                txtLeaf.Text = paraCnElement1.InnerText;
                                paraElement.Add(txtLeaf);
                            }
                            else if (LIST.Equals(paraCnElement1.Name) && paraCnElement1.NodeType == XmlNodeType.Element)
                            {
                                var paraCnElement2 = (XmlElement)paraCnElement1;
                                var childParaComposite1 = ResolveParaXmlNode(paraCnElement2);
                                childParaComposite1.Type = "ul";

                                // XmlElement.GetAttribute returns an empty string for a missing
                                // attribute, so Style becomes "" rather than staying unset.
                                var attrStyle = paraCnElement2.GetAttribute("style");
                                if (null != attrStyle)
                                {
                                    childParaComposite1.Style = attrStyle.Trim();
                                }

                                paraElement.Add(childParaComposite1);
                            }
                            else if (PARA.Equals(paraCnElement1.Name) && paraCnElement1.NodeType == XmlNodeType.Element)
                            {
                                var paraCnElement2 = (XmlElement)paraCnElement1;
                                // InnerText covers all descendant text, so a para containing only
                                // child elements with text still passes this test.
                                if (!String.IsNullOrEmpty(paraCnElement1.InnerText))
                                {
                                    var childParaComposite1 = ResolveParaXmlNode(paraCnElement2);
                                    childParaComposite1.Type = "p";

                                    paraElement.Add(childParaComposite1);
                                }
                            }
                            else if (REFERENCE_LINK.Equals(paraCnElement1.Name) && paraCnElement1.NodeType == XmlNodeType.Element)
                            {
                                ReferenceLinkLeaf refLink = new ReferenceLinkLeaf();
                                var refLinkElement = (XmlElement)paraCnElement1;
                                var attrTarget = refLinkElement.GetAttribute("target");
                                if (null != attrTarget)
                                {
                                    refLink.Target = attrTarget.Trim();
                                }

                                var attrType = refLinkElement.GetAttribute("type");
                                if (null != attrType)
                                {
                                    refLink.Type = attrType.Trim();
                                }

                                var attrValue = refLinkElement.GetAttribute("value");
                                if (null != attrValue)
                                {
                                    refLink.Value = attrValue.Trim();
                                }

                                paraElement.Add(refLink);
                            }
                            else if (REFERENCE.Equals(paraCnElement1.Name) && paraCnElement1.NodeType == XmlNodeType.Element)
                            {
                                ReferenceLeaf reference = new ReferenceLeaf();
                                var refElement = (XmlElement)paraCnElement1;
                                // SelectSingleNode with a bare name is a relative XPath step, so
                                // it finds only the first direct child with that name. The title
                                // is stored with its full text, untrimmed, unlike the other fields
                                // in this method.
                                var titleElement = refElement.SelectSingleNode(TITLE);
                                if (null != titleElement)
                                {
                                    reference.Title = titleElement.InnerText;
                                }

                                var poccitationElement = refElement.SelectSingleNode("poc-citation");
                                if (null != poccitationElement)
                                {
                                    // A poc-citation that is not an element yields null, which
                                    // leaves Poccitation null.
                                    var poccitation = this.ResolvePoccitationNode(poccitationElement);
                                    reference.Poccitation = poccitation;
                                }

                                paraElement.Add(reference);
                            }
                            else if (FIGURE_LINK.Equals(paraCnElement1.Name) && paraCnElement1.NodeType == XmlNodeType.Element)
                            {
                                FigureLinkLeaf figureLinkLeaf = new FigureLinkLeaf();
                                var figLinkElement = (XmlElement)paraCnElement1;
                                var attrTarget = figLinkElement.GetAttribute("target");
                                if (null != attrTarget)
                                {
                                    figureLinkLeaf.Target = attrTarget.Trim();
                                }

                                var attrType = figLinkElement.GetAttribute("inline");
                                if (null != attrType)
                                {
                                    figureLinkLeaf.Inline = attrType.Trim();
                                }

                                var attrValue = figLinkElement.GetAttribute("value");
                                if (null != attrValue)
                                {
                                    figureLinkLeaf.Value = attrValue.Trim();
                                }

                                paraElement.Add(figureLinkLeaf);
                            }
                            else if (FIGURE.Equals(paraCnElement1.Name) && paraCnElement1.NodeType == XmlNodeType.Element)
                            {
                                var figureLeaf = new FigureLeaf();
                                var figureElement = (XmlElement)paraCnElement1;

                                var imageLinkElement = figureElement.SelectSingleNode(IMAGE_LINK);
                                if (null != imageLinkElement)
                                {
                                    // The "image-link" XPath step selects only element nodes, so
                                    // this cast succeeds whenever the node was found.
                                    XmlElement imageLinkEle = (XmlElement)imageLinkElement;
                                    if (null != imageLinkEle)
                                    {
                                        var attrTarget = imageLinkEle.GetAttribute("target");
                                        if (null != attrTarget)
                                        {
                                            figureLeaf.Target = attrTarget.Trim();
                                        }
                                    }
                                }

                                var captionElmnt = figureElement.SelectSingleNode("caption");
                                if (null != captionElmnt)
                                {
                                    var caption = captionElmnt.InnerText;
                                    if (null != caption)
                                    {
                                        figureLeaf.Caption = caption.Trim();
                                    }
                                }

                                var sourceElmnt = figureElement.SelectSingleNode("source");
                                if (null != sourceElmnt)
                                {
                                    var source = sourceElmnt.InnerText;
                                    if (null != source)
                                    {
                                        figureLeaf.Source = source.Trim();
                                    }
                                }


                                // Value is the figure's full text, so it includes the caption and
                                // source. For example,
                                // <figure><caption>A</caption><source>B</source></figure> gives
                                // Value "AB", Caption "A" and Source "B".
                                var elmntVal = figureElement.InnerText;
                                if (null != elmntVal)
                                {
                                    figureLeaf.Value = elmntVal.Trim();
                                }

                                paraElement.Add(figureLeaf);

                            }
                            else if (EVIDENCE_SCORE_LINK.Equals(paraCnElement1.Name) && paraCnElement1.NodeType == XmlNodeType.Element)
                            {
                                EvidenceScoreLinkLeaf evidenceScoreLink = new EvidenceScoreLinkLeaf();
                                var evidenceScoreLinkElement = (XmlElement)paraCnElement1;
                                var attrTarget = evidenceScoreLinkElement.GetAttribute("target");
                                if (null != attrTarget)
                                {
                                    evidenceScoreLink.Target = attrTarget.Trim();
                                }

                                var attrScore = evidenceScoreLinkElement.GetAttribute("score");
                                if (null != attrScore)
                                {
                                    evidenceScoreLink.Score = attrScore.Trim();
                                }

                                var attrValue = evidenceScoreLinkElement.InnerText;
                                if (null != attrValue)
                                {
                                    evidenceScoreLink.Value = attrValue.Trim();
                                }

                                paraElement.Add(evidenceScoreLink);
                            }
                            else if (ORGANISM.Equals(paraCnElement1.Name) && paraCnElement1.NodeType == XmlNodeType.Element)
                            {
                                var spicesLeaf = new OrganismLeaf();
                                var spicesElement = (XmlElement)paraCnElement1;
                                var attrValue = spicesElement.InnerText;
                                if (null != attrValue)
                                {
                                    spicesLeaf.Text = attrValue.Trim();
                                    paraElement.Add(spicesLeaf);
                                }
                            }
                            else if (ITEM.Equals(paraCnElement1.Name) && paraCnElement1.NodeType == XmlNodeType.Element)
                            {
                                var liComponent = new ParaListItemComposite();
                                var liCnElement = (XmlElement)paraCnElement1;
                                // Inside a list element the item takes that list's trimmed style
                                // attribute. For example, <list style=" s1 "><item>x</item></list>
                                // gives "s1". Elsewhere it takes paraElement.Style, which this
                                // method has not assigned, so it is whatever a new
                                // ParaListComposite starts with.
                                liComponent.Style = LIST.Equals(paraTopLayerElement.Name)
                                    ? paraTopLayerElement.GetAttribute("style").Trim()
                                    : paraElement.Style;
                                liComponent.Type = "li";
                                var paraChildComposite = ResolveParaXmlNode(liCnElement);
                                liComponent.Add(paraChildComposite);

                                paraElement.Add(liComponent);
                            }
                            else
                            {

                            }
                        }

                    }
                }
            }
            catch (Exception exception0)
            {
                // An exception ends the loop early. Children added before it stay in the returned
                // composite, and the later children are lost silently.
                Console.WriteLine(exception0.ToString());
            }
            finally
            {

            }

            return paraElement;
        }

        /// <summary>
        /// Builds a Poccitation from a poc-citation element. A non-element node yields null, and so
        /// does a null node, since reading its NodeType throws and the catch returns the still-null
        /// result.
        /// </summary>
        protected Poccitation ResolvePoccitationNode(XmlNode poccitationNode)
        {
            Poccitation poccitation = null;
            try
            {
                if (poccitationNode.NodeType == XmlNodeType.Element)
                {
                    poccitation = new Poccitation();
                    var elmnt = (XmlElement)poccitationNode;
                    var attrValue = elmnt.GetAttribute("key-article");
                    if (null != attrValue)
                    {
                        // Any case and surrounding spaces are accepted, so " TRUE " gives true.
                        // Any other value, including a missing attribute (""), gives false.
                        var boolv = "true".Equals(attrValue.Trim().ToLower());
                        poccitation.KeyArticle = boolv;
                    }

                    var attrValue1 = elmnt.GetAttribute("type");
                    if (null != attrValue1)
                    {
                        // The type attribute is read a second time here. A missing attribute gives
                        // "", and the earlier null test does not change that.
                        poccitation.Type = elmnt.GetAttribute("type").Trim();
                    }

                    var citationNode = elmnt.SelectSingleNode("citation");
                    if (null != citationNode)
                    {
                        var value = citationNode.InnerText;
                        if (null != value)
                        {
                            poccitation.Citation = value.Trim();
                        }
                    }

                    var urlNode = elmnt.SelectSingleNode("url");
                    if (null != urlNode)
                    {
                        var value = urlNode.InnerText;
                        if (null != value)
                        {
                            poccitation.Url = value.Trim();
                        }
                    }

                    // This also writes Url. Because it runs after the url child is read, a
                    // fulltext-url child replaces any url value when both are present.
                    var fullTextUrlNode = elmnt.SelectSingleNode("fulltext-url");
                    if (null != fullTextUrlNode)
                    {
                        var value = fullTextUrlNode.InnerText;
                        if (null != value)
                        {
                            poccitation.Url = value.Trim();
                        }
                    }
                }
            }
            catch (Exception exception0)
            {
                Console.WriteLine(exception0.ToString());
            }
            finally
            {

            }

            return poccitation;
        }
    }
}
