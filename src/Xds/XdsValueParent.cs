#region Using directives

using System.Xml;
using System.Collections.Generic;

#endregion

namespace DXMLBase.Xds
{
    public abstract class XdsValueParent : XdsElement
    {
        protected XdsValueParent(XmlElement xdsElement) : base(xdsElement)
        {
        }


        ///<summary> An iterator of XdsValue documents. </summary>
        public IEnumerable<XdsValue> Values
        {
            get
            {
                // Only direct children named "value" in the null namespace are wrapped; each pass
                // creates new wrapper objects.
                foreach (XmlElement element in XdsUtil.getChildElementsByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, "value"))
                    yield return new XdsValue(element);
            }
        }

        ///<summary> An iterator of the string values of each XdsValue on this element. </summary>
        public IEnumerable<string> StringValues
        {
            get
            {
                // For DN-typed children this yields the referential form, not the raw text.
                foreach (XdsValue value in Values)
                    yield return value.Value;
            }
        }

        ///<summary> Create and appends a new XdsValue element to the current document. </summary>
        ///<returns> The new Value. </returns>
        public XdsValue newXdsValue()
        {
            // The new element is made with no namespace and no type attribute, so it reads as a
            // string value until a typed setter runs.
            XmlElement newValue = XmlElement.OwnerDocument.CreateElement("value");
            XmlElement.AppendChild(newValue);
            return new XdsValue(newValue);
        }
    }
}
