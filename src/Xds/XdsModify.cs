using System;
using System.Collections.Generic;
using System.Xml;


namespace DXMLBase.Xds
{
    public class XdsModify : XdsOperation
    {
        internal XdsModify(XmlElement xdsModify) : base(xdsModify, OpType.Modify)
        {
        }

        /// <summary>
        /// If true this indicates that the entry has been modified as a result of updates from multiple entries that 
        /// are associated as per the driver's merge filtering / policy.
        /// </summary>
        public bool fromMerge
        {
            // Only the exact lowercase "true" counts as true here, unlike getBoolAttr, which
            // ignores case.
            get { return getAttr(XdsDtd.ATTR_FROM_MERGE, XdsDtd.VAL_FALSE).Equals(XdsDtd.VAL_TRUE); }
        }

        public bool fromReset
        {
            // Like fromMerge, only the exact lowercase "true" counts as true.
            get { return getAttr(XdsDtd.ATTR_FROM_RESET, XdsDtd.VAL_FALSE).Equals(XdsDtd.VAL_TRUE); }
        }

        // return the collection of modify-attr children
        public IEnumerable<XdsModifyAttr> ModifyAttrs
        {
            get
            {
                foreach (XmlElement modifyAttrElement in XdsUtil.getChildElementsByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, XdsDtd.TAG_MODIFY_ATTR))
                    yield return new XdsModifyAttr(modifyAttrElement);
            }
        }

        // return the modify-attr with the given name, creating it if it doesn't exist yet

        public XdsModifyAttr newModifyAttr(String attrName)
        {
            // Reuses the first modify-attr with this attr-name, so all value changes for one
            // attribute collect under a single element.
            XmlElement modAttr = XdsUtil.getFirstChildElementByTagNameWithAttrValue(XmlElement, XdsUtil.NULL_NAMESPACE, XdsDtd.TAG_MODIFY_ATTR, XdsUtil.NULL_NAMESPACE, XdsDtd.ATTR_ATTR_NAME, attrName);
            if (modAttr == null)
            {
                modAttr = XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_MODIFY_ATTR);
                XmlElement.AppendChild(modAttr);
                modAttr.SetAttribute(XdsDtd.ATTR_ATTR_NAME, attrName);
            }
            return new XdsModifyAttr(modAttr);
        }

    }
}
