/*
 * Parses an XML string into an XmlDocument and wraps it in an XmlContentLoader named after the
 * root element. External resources are not resolved during the parse. A parse error or a missing
 * root element is printed and makes the method return null.
 */
using JALBEREX.BPOffline.ParaComponents.Client.ParaStructure;
using System;
using System.Text;
using System.Xml;

namespace JALBEREX.BPOffline.ParaComponents.Client
{
    internal class XmlContentLoaderFactory
    {
        /// <summary>
        /// Returns null when the text is null, is not well-formed XML, or has no root element. The
        /// parse error is only printed.
        /// </summary>
        public static XmlContentLoader GetXmlContentLoader(String xmlContent)
        {
            XmlContentLoader xmlContentLdr = null;
            try
            {
                StringBuilder sbXmlContent = new StringBuilder();
                // AppendLine adds a line break after the content, which the XML parser accepts
                // after the root. Null content appends only the line break, so LoadXml finds no
                // root, throws, and the method returns null.
                sbXmlContent.AppendLine(xmlContent);

                XmlDocument xmlDocument = new XmlDocument();
                // With a null resolver, LoadXml does not fetch DTDs or external entities
                // referenced by the content.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(sbXmlContent.ToString());

                if (null != xmlDocument)
                {
                    XmlElement rootElmnt = xmlDocument.DocumentElement;
                    if (null != rootElmnt)
                    {
                        // The loader is created only when a root element exists. It receives the
                        // root's qualified name together with the parsed document.
                        xmlContentLdr = new XmlContentLoader(rootElmnt.Name, xmlDocument);
                    }
                }
            }
            catch (Exception exception0)
            {
                Console.WriteLine(exception0.ToString());
            }

            return xmlContentLdr;
        }
    }

}
