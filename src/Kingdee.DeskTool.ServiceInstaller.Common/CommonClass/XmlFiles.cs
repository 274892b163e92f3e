/*
 * An XmlDocument that loads the given file in its constructor, with XmlResolver cleared so
 * external references are not resolved. It offers XPath helpers that read the first matching node,
 * its text, or its children.
 */
using System.Xml;

namespace Kingdee.DeskTool.Detector.Common
{
    public class XmlFiles : XmlDocument
    {
        private string _xmlFileName = null;

        public string XmlFileName
        {
            get { return _xmlFileName; }
            set { _xmlFileName = value; }
        }

        public XmlFiles(string xmlFile)
        {
            XmlFileName = xmlFile;

            // Cleared before Load so that the file's DTDs and external entities are not fetched
            // while it is parsed.
            XmlResolver = null;

            Load(xmlFile);
        }

        public XmlNode FindNode(string xPath)
        {
            // Returns null when nothing matches xPath.
            return SelectSingleNode(xPath);
        }

        public string GetNodeValue(string xPath)
        {
            // When no node matches xPath, SelectSingleNode returns null and this line throws
            // NullReferenceException.
            return SelectSingleNode(xPath).InnerText;
        }

        public XmlNodeList GetNodeList(string xPath)
        {
            // Returns the children of the first match only, and throws NullReferenceException when
            // nothing matches.
            return SelectSingleNode(xPath).ChildNodes;
        }
    } 
}
