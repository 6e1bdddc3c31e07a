/*
 * Base wrapper around a single XmlElement that gives subclasses typed access to its attributes and
 * child text. Attribute reads and writes go through XdsUtil with a default value. Child content
 * helpers find the first child with the given tag and no namespace, and create it when writing.
 */
using System;
using System.Xml;


namespace DXMLBase.Xds
{
	public class XdsElement
	{
        private XmlElement xdsElement;

        protected XdsElement(XmlElement xdsElement)
        {
            this.xdsElement = xdsElement;
        }

		public XmlElement XmlElement
		{
			get 
			{
				return xdsElement;
			}
		}

		/// <summary>
		/// Repoints the wrapper, so all later helper calls act on the new element.
		/// </summary>
		protected void setXmlElement(XmlElement newElement)
		{
			xdsElement = newElement;
		}

		public String Name
		{
			get
			{
				return xdsElement.Name;
			}
		}
	  
        protected String getAttr(String attrName, String defaultValue)
        {
            return XdsUtil.getAttr(xdsElement, attrName, defaultValue);
        }

        protected void setAttr(String attrName, String value, String defaultValue)
        {
            XdsUtil.setAttr(xdsElement, attrName, value, defaultValue);
        }

        protected bool getBoolAttr(String attrName, bool defaultValue)
        {
            // The default is turned into "true" or "false" and then compared case-insensitively
            // with "true". For example, "TRUE" reads as true, while "yes" or "1" reads as false.
            return getAttr(attrName, defaultValue ? XdsDtd.VAL_TRUE : XdsDtd.VAL_FALSE).Equals(XdsDtd.VAL_TRUE, StringComparison.InvariantCultureIgnoreCase);
        }

        protected void setBoolAttr(String attrName, bool value, bool defaultValue)
        {
            setAttr(attrName, value ? XdsDtd.VAL_TRUE : XdsDtd.VAL_FALSE, defaultValue ? XdsDtd.VAL_TRUE : XdsDtd.VAL_FALSE);
        }

        protected String getChildContent(String childTagName)
        {
            XmlElement childElement = XdsUtil.getFirstChildElementByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, childTagName);
			// A missing child and an empty child both yield String.Empty, so callers cannot tell
			// them apart.
			if (childElement == null)
				return String.Empty;
			return childElement.InnerText;
		  }

        // Creates the given child if it doesn't exist, then sets its content.
        protected void setChildContent(String childTagName, String content)
        {
            XmlElement childElement = XdsUtil.getFirstChildElementByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, childTagName);
			if (childElement == null)
            {
				childElement = XmlElement.OwnerDocument.CreateElement(childTagName);
                XmlElement.AppendChild(childElement);
            }
            // A null content is written as empty text, so the child element is still kept.
            childElement.InnerText = content == null ? String.Empty : content;
        }
	}
}
