// Stand-in for FairyGUI.Utils.XML: a small read-only XML node over System.Xml.Linq.
using System.Collections.Generic;
using System.Xml.Linq;

namespace FairyGUI.Utils
{
    public class XML
    {
        private readonly XElement _element;

        public XML(string text)
        {
            _element = XDocument.Parse(text).Root;
        }

        private XML(XElement element)
        {
            _element = element;
        }

        public string name
        {
            get { return _element.Name.LocalName; }
        }

        public string text
        {
            get { return _element.Value; }
        }

        public string GetAttribute(string attrName)
        {
            return GetAttribute(attrName, null);
        }

        public string GetAttribute(string attrName, string defValue)
        {
            XAttribute attr = _element.Attribute(attrName);
            return attr != null ? attr.Value : defValue;
        }

        // Child elements, all of them or those with the given tag.
        public List<XML> Elements(string selector = null)
        {
            // A new List<XML> of fresh wrappers is built on each call; FairyGUI's XML returns its
            // own XMLList type here.
            List<XML> list = new List<XML>();
            foreach (XElement e in _element.Elements())
            {
                if (selector == null || e.Name.LocalName == selector)
                {
                    list.Add(new XML(e));
                }
            }
            return list;
        }
    }
}
