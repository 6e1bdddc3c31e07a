using System;
using System.Xml;
using DXMLBase.Xds;
using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
	/// <summary> The GCPasswordRefValue type represents a password reference that does not store
	/// the value for security purposes.  It is meant to be used in conjunction with a
	/// password reference system, where the actual passwords values are stored by a
	/// third-party reference server that are keyed by some form of unique name.  This
	/// unique name or name reference is stored (and kept track of) by the
	/// GCPasswordRefValue and may be stored to and loaded from XML.
	/// 
	/// </summary>
    public class GCPasswordRefValue:GCValue
    {
        /// <summary> The Value is a String that is interpreted by the password resolver (if present).
        /// If there is no password resolver, then the Value is treated as the real password.
        /// </summary>
        override public String Value
        {
            get
            {
                // With a resolver, reads return the resolved password for the stored reference;
                // without one, the stored string itself is returned.
                return (resolver == null) ? pwdValue : resolver.getPasswordValue(pwdValue);
            }
            
            set
            {
                // Validation comes first so a null or bad string throws before the modified flag
                // or stored value change.
                parseValue(value);
                modified = (modified || !pwdValue.Equals(value));
                this.pwdValue = value;
            }
        }

        /// <summary> The interface for resolving password reference values into real password values.</summary>
        public interface IPasswordResolver
        {

            String getPasswordValue(String name);
        }
    
        /// <summary> sets the reference provider and accessor for the password Value.</summary>
        virtual public IPasswordResolver Resolver
        {
            get
            {
                return resolver;
            }

            set
            {
                this.resolver = value;
            }
        
        }

		/// <summary>
		/// Starts empty so the Equals call in the setter always has a non-null instance.
		/// </summary>
		private String pwdValue = String.Empty;
		private IPasswordResolver resolver = null;


        /// <summary> Constructs a new GCPasswordRefValue with the given name.</summary>
        /// <param name="name">the name.
        /// </param>
        public GCPasswordRefValue(String name):base(name, GCValue.ValueType.TYPE_PASSWORD_REF)
        {
        }
        
        /// <param name="name">the name.
        /// </param>
        /// <param name="definition">the XML definition.
        /// </param>
        internal GCPasswordRefValue(String name, XmlElement definition):base(name, GCValue.ValueType.TYPE_PASSWORD_REF)
        {
            /* Handle password reference value. */
            XmlElement valueElement = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, "value");
            if (valueElement != null)
            {
                // Setting through Value validates the text; resetModified then clears the flag
                // this sets.
                Value = valueElement.InnerText;
            }
            resetModified();
        }

        // @Override (from GCValue)
        public override GCValue cloneValue(String name)
        {
            try
            {
                GCPasswordRefValue pwdRefValue = new GCPasswordRefValue(name);
                cloneCommon(pwdRefValue);
                // The raw reference is copied, not the resolved password, so a clone holds the
                // same reference.
                pwdRefValue.pwdValue = pwdValue;
                pwdRefValue.resolver = resolver;
                return pwdRefValue;
            }
            catch (GCVArgumentException e)
            {
                throw new IllegalCloneStateException(e);
            }
        }

        public override void parseValue(String value)
        {
            if (value == null)
            {
                throw new GCValueParseException(GCVException.IAE_NULL_STRING, this);
            }
            else if (!isValidText(value))
            {
                throw new GCValueParseException(GCVException.IAE_BAD_CHARACTER, 0, this);
            }
        }
        
        // @Override (from GCValue)
        internal override void addTypeXml(XmlElement definition)
        {
            XmlDocument doc = definition.OwnerDocument;
            
            /* Add password reference value element. */
            XmlElement valueElement = doc.CreateElement("value", null);
            valueElement.SetAttribute("xml:space", "preserve");
            // Only the reference string is written, never the resolved password; xml:space
            // preserve keeps leading and trailing spaces.
            valueElement.AppendChild(doc.CreateTextNode(pwdValue));
            definition.AppendChild(valueElement);
        }
    }
}
