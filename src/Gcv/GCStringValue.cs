using System;
using System.Xml;
using DXMLBase.Xds;
using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
	/// <summary> The GCStringValue type represents a simple-content String value.
	/// 
	/// </summary>
	public class GCStringValue:GCValue
	{
		override public String Value
		{
			get
			{
				return stringValue;
			}
			
			set
			{
				parseValue(value);
				// Validation runs first; the value only counts as modified when the text actually
				// differs.
				modified = (modified || !stringValue.Equals(value));
				stringValue = value;
			}
			
		}
		/// <summary>Gets or sets whether the GCStringValue is multiline text.</summary>
		virtual public bool Multiline
		{
			get
			{
				return multiline;
			}
			
			set
			{
				modified = (modified || multiline != value);
				multiline = value;
			}
			
		}
		private String stringValue = String.Empty;
		private bool multiline;
		
		/// <summary> Constructs a new GCStringValue with the given name and value.
		/// 
		/// </summary>
		/// <param name="name">the name.
		/// </param>
		public GCStringValue(String name):base(name, GCValue.ValueType.TYPE_STRING)
		{
		}
		
		/// <summary> Internal-use constructor specific to XML parsing.
		/// 
		/// </summary>
		/// <param name="name">the name.
		/// </param>
		/// <param name="definition">the XML definition.
		/// </param>
		internal GCStringValue(String name, XmlElement definition):base(name, GCValue.ValueType.TYPE_STRING)
		{
			/* Handle multiline attribute. */
			String multilineAttr = definition.GetAttribute("multiline", XmlUtil.NULL_NAMESPACE);
			// Only the exact text "true" turns multiline on; any other text, or no attribute,
			// leaves it off.
			if (multilineAttr != null && "true".Equals(multilineAttr))
			{
				multiline = true;
			}
			
			/* Handle string value. */
			XmlElement valueElement = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, "value");
			if (valueElement != null)
			{
				// Setting through Value rejects bad characters in the XML text; the modified flag
				// is cleared right after.
				Value = valueElement.InnerText;
			}
			resetModified();
		}

		/// <summary> GCStringValue-specific clone implementation.
		/// 
		/// </summary>
		// @Override (from GCValue)
		public override GCValue cloneValue(String name)
		{
			try 
			{
				GCStringValue stringValue = new GCStringValue(name);
				cloneCommon(stringValue);
				stringValue.stringValue = this.stringValue;
				stringValue.multiline = multiline;
				return stringValue;
			}
			catch (GCVArgumentException e) 
			{
				throw new IllegalCloneStateException(e);
			}
		}

		// @Override (from GCValue)
		public override void  parseValue(String value)
		{
			if (value == null)
			{
				throw new GCValueParseException(GCVException.IAE_NULL_STRING, this);
			}
			
			if (!isValidText(value))
			{
				throw new GCValueParseException(GCVException.IAE_BAD_CHARACTER, 0, this);
			}
		}
		
		// @Override (from GCValue)
		internal override void  addTypeXml(XmlElement definition)
		{
			XmlDocument doc = definition.OwnerDocument;
			
			/* Add multiline indication. */
			if (Multiline)
			{
				definition.SetAttribute("multiline", null, "true");
			}
			
			/* Add String value element. */
			XmlElement valueElement = doc.CreateElement("value", null);
			// xml:space preserve keeps whitespace so the text reads back exactly as it was
			// written.
			valueElement.SetAttribute("xml:space", "preserve");
			valueElement.AppendChild(doc.CreateTextNode(stringValue));
			definition.AppendChild(valueElement);
		}
	}
}
