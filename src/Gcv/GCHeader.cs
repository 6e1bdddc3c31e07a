using System;
using System.Xml;

using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
    /*******************************************************************************
    * GCHeader is a GCValue that represents a section heading in a GC.<br> Used internally by GCList
    *
    * @version  0.2.3
    * @see      GCValue
    ******************************************************************************/
    public class GCHeader : GCValue
    {
        /*
        * A header holds no value: reading gives an empty string, writing is ignored.
        */
        public override string Value
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        /*
        *  Create a new instance of a GCHeader. This construct creates an un named enum space header
        * for the GCValue constructor.
        */
        public GCHeader(): base(String.Empty, GCValue.ValueType.TYPE_HEADER)
        {
		}

        /*
        * This constructor is used ONLY by the XML construction to build this GCHeader from an XML
        * file. This assumes that an XML validity check has already been done on this definition
        * element. All necessary error checks will take place within this constructor (should never be
        * null since validity has already been checked).
        *
        * @param definition XML defining element to build this GCHeader from
        * @see GCValue
        */

        internal GCHeader(XmlElement definition): base(String.Empty, GCValue.ValueType.TYPE_HEADER)
        {

            // A missing display-name gives an empty string here, which toXml later rejects.
            DisplayName = definition.GetAttribute("display-name", XmlUtil.NULL_NAMESPACE);
            var displayNameRef = definition.GetAttribute("display-name-ref", XmlUtil.NULL_NAMESPACE);
            // Only a non-empty reference is stored, so an absent attribute leaves DisplayNameRef
            // as it was.
            if (displayNameRef.Length > 0) DisplayNameRef = displayNameRef;
        }

        /*
        * @see GCValue
        */
        public override GCValue cloneValue(String name)
        {
            try
            {
                // The name argument is unused; a header is always unnamed, so it never takes a
                // name slot in a GCList map.
                GCHeader clone = new GCHeader();
                cloneCommon(clone);
                return clone;
            }
            catch (GCVArgumentException gste)
            {
                throw new GCValue.IllegalCloneStateException(gste);
            }
        }

        /* @see GCValue#parseValue(java.lang.String)
        */
        public override void parseValue(string value)
        {
            // no-op
        }

        //    GCValue Operations
        // Override the GCValue definition method addTypeXml by doing nothing
        internal override void addTypeXml(XmlElement definition)
        {
            // no-op
        }

        // Override the GCValue definition method toXml(XmlNode parent) because the only allowable
        // children for a header are groups or header.
        internal override XmlElement toXml(XmlNode parent)
        {
            // A header exists only to show a heading, so one without display text cannot be
            // written.
            if (DisplayName == null || DisplayName.Length == 0) 
                throw new GCVStateException(GCVStateException.DISPLAY_NAME_MESSAGE);

            XmlElement definition = parent.OwnerDocument.CreateElement("header", null);
            parent.AppendChild(definition);

            definition.SetAttribute("display-name", null, DisplayName);
            if (DisplayNameRef != null) definition.SetAttribute("display-name-ref", null, DisplayNameRef);
            // addXmlItems adds the shared parts of the element; addTypeXml adds nothing for a
            // header.
            addXmlItems(definition);

            return definition;
        }
    }
}
