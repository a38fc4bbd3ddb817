using System.Xml;

namespace Indd2xml_API.Server
{
    /// <summary>
    /// Reads and writes attributes and elements of XmlDocument nodes.
    /// </summary>
    public static class XML
    {
        /// <summary>
        /// Gets the attribute's value, or defaultValue when the node has no such attribute.
        /// </summary>
        public static string GetAttribute(string name, XmlNode node, string defaultValue = "")
        {
            XmlAttribute attribute = node.Attributes[name];
            return attribute == null ? defaultValue : attribute.Value;
        }

        // The typed getters give defaultValue also for a value that does not parse; "True" and
        // "true" are both true, and numbers are read in the current culture, as ToString() wrote them.
        public static bool GetAttributeToBool(string name, XmlNode node, bool defaultValue = false)
        {
            bool value;
            return bool.TryParse(GetAttribute(name, node), out value) ? value : defaultValue;
        }

        public static int GetAttributeToInt(string name, XmlNode node, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetAttribute(name, node), out value) ? value : defaultValue;
        }

        public static double GetAttributeToDouble(string name, XmlNode node, double defaultValue = 0)
        {
            double value;
            return double.TryParse(GetAttribute(name, node), out value) ? value : defaultValue;
        }

        /// <summary>
        /// Sets the attribute, replacing its value when the node has it already.
        /// </summary>
        public static void AddAttribute(XmlNode node, string name, string value)
        {
            XmlAttribute attribute = node.Attributes[name] ?? node.Attributes.Append(node.OwnerDocument.CreateAttribute(name));
            attribute.Value = value;
        }

        /// <summary>
        /// Appends a new element to parent and returns it.
        /// </summary>
        public static XmlElement AddNodeElement(XmlNode parent, string name)
        {
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
        }

        /// <summary>
        /// Copies every attribute of source onto target, which may belong to another document.
        /// </summary>
        public static void CloneAttributes(XmlNode source, XmlNode target)
        {
            foreach (XmlAttribute attribute in source.Attributes)
            {
                AddAttribute(target, attribute.Name, attribute.Value);
            }
        }

        /// <summary>
        /// Appends a deep copy of source, which may belong to another document, to targetParent.
        /// </summary>
        public static void CloneNode(XmlNode source, XmlNode targetParent)
        {
            targetParent.AppendChild(targetParent.OwnerDocument.ImportNode(source, true));
        }
    }
}
