/*
 * Wraps an instance element, exposing its attr children, with a get-or-create lookup by attribute
 * name.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace DXMLBase.Xds
{
    public class XdsInstance : XdsOperation
    {
        /********************************************************************
          * Construct a new XdsInstance object around an existing instance element
          */

        internal XdsInstance(XmlElement instanceElement) : base(instanceElement, OpType.Instance)
        {
        }

        /********************************************************************
		 * Accessor methods
		 */

        // return the collection of attr children
        public IEnumerable<XdsAttr> Attrs
        {
            get
            {
                // Attrs are produced lazily, so each enumeration rereads the current children and
                // makes new XdsAttr wrappers.
                foreach (XmlElement attrElement in XdsUtil.getChildElementsByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, XdsDtd.TAG_ATTR))
                    yield return new XdsAttr(attrElement);
            }
        }

        public XdsAttr newXdsAttr(String attrName)
		{
            // Matching is on the attr-name attribute, so calling this twice with the same name
            // returns wrappers over one element, not duplicates.
            XmlElement attr = XdsUtil.getFirstChildElementByTagNameWithAttrValue(XmlElement, XdsUtil.NULL_NAMESPACE, XdsDtd.TAG_ATTR, XdsUtil.NULL_NAMESPACE, XdsDtd.ATTR_ATTR_NAME, attrName);
			if (attr == null) {
				attr = XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_ATTR);
				XmlElement.AppendChild(attr);
				attr.SetAttribute(XdsDtd.ATTR_ATTR_NAME, attrName);
			}
			return new XdsAttr(attr);
		}
    }
}
