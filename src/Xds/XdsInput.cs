/*
 * Typed wrapper for an input element, built from an existing element, from a document, or from a
 * fresh input document made by an XdsDtd.
 */
using System.Xml;


namespace DXMLBase.Xds
{
    public class XdsInput : XdsOpParent
    {
        public XdsInput(XmlElement inputElement) : base(inputElement, false)
        {
        }

        public XdsInput(XmlDocument xdsDocument) : base(xdsDocument, XdsDtd.TAG_INPUT, false)
        {
        }

        public XdsInput(XdsDtd ndsDtd) : base(ndsDtd.createInputDocument(), false)
        {
        }
    }
}
