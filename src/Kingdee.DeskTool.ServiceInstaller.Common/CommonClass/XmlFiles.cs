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

            XmlResolver = null;

            Load(xmlFile);
        }

        public XmlNode FindNode(string xPath)
        {
            XmlNode node = SelectSingleNode(xPath);

            return node;
        }

        public string GetNodeValue(string xPath)
        {
            XmlNode node = SelectSingleNode(xPath);

            return node.InnerText;
        }

        public XmlNodeList GetNodeList(string xPath)
        {
            XmlNodeList nodelist = SelectSingleNode(xPath).ChildNodes;

            return nodelist;
        }
    } 
}
