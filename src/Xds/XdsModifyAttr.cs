/*
 * Wraps a modify-attr element, reading its value changes in document order and appending new ones
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace DXMLBase.Xds
{
    public class XdsModifyAttr : XdsElement
    {
        internal XdsModifyAttr(XmlElement xdsModifyAttr) : base(xdsModifyAttr)
        {
        }

        public String AttrName
        {
            get
            {
                return getAttr(XdsDtd.ATTR_ATTR_NAME, "");
            }

            set
            {
                setAttr(XdsDtd.ATTR_ATTR_NAME, value, "");
            }
        }

        public IEnumerable<XdsElement> ValueModifications
        {
            get
            {
                foreach (XmlNode valModChild in XmlElement.ChildNodes)
                {
                    // Only no-namespace elements named remove-all-values, remove-value or
                    // add-value are yielded; text and other elements are skipped silently.
                    if (valModChild.NodeType == XmlNodeType.Element && valModChild.NamespaceURI.Equals(XdsUtil.NULL_NAMESPACE))
                    {
						if (valModChild.LocalName.Equals(XdsDtd.TAG_REMOVE_ALL_VALUES)) {
						    yield return new XdsRemoveAllValues((XmlElement) valModChild);
                        }
						else if (valModChild.LocalName.Equals(XdsDtd.TAG_REMOVE_VALUE))
						{
						    yield return new XdsRemoveValue((XmlElement) valModChild);
						}
						else if (valModChild.LocalName.Equals(XdsDtd.TAG_ADD_VALUE))
						{
						    yield return new XdsAddValue((XmlElement) valModChild);
                        }
			        }
                }   // end foreach node in children
            }
        }

        /******************************************************
       * Methods to add new <modify-attr/> child elements
       */

        public XdsRemoveAllValues newRemoveAllValues()
        {
            // New children always go last, so the order of these calls becomes the order of the
            // changes in the document.
            return new XdsRemoveAllValues((XmlElement) XmlElement.AppendChild(XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_REMOVE_ALL_VALUES)));
        }

        public XdsRemoveValue newRemoveValue()
        {
            return new XdsRemoveValue((XmlElement)XmlElement.AppendChild(XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_REMOVE_VALUE)));
        }

        public XdsAddValue newAddValue()
        {
            return new XdsAddValue((XmlElement)XmlElement.AppendChild(XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_ADD_VALUE)));
        }
    }
}
