using System;
using System.Xml;
using DXMLBase.Xds;
using DXMLBase.Xml;
namespace DXMLBase.Gcv
{
	/// <summary>
	/// This class represents the Global Configuration Value element of type value-boolean.
	/// It's appropriate value is "true" or "false", which is returned with getValue().  
	/// This class contains the boolean representation of 
	/// this state with setBooleanValue() and getBooleanValue() which set and return the boolean
	/// equivalents of the "true" and "false"  
	/// </summary>
	public class GCBooleanValue : GCValue
	{
		private bool booleanValue;

		/// <summary> This method returns either "true" or "false" depending on the value of the
		/// booleanValue attribute.
		/// 
		/// </summary>
		/// <returns>  either "true" or "false"
		/// </returns>
		override public string Value
		{
			get
			{
				// The string form is always "true" or "false", whatever text was parsed.
				if (booleanValue == false)
				{
					return "false";
				}
				return "true";
			}
			
			set
			{
				// parseValue throws on null or any text other than "true"/"false", so the branches
				// below only see those two values.
				parseValue(value);
				
				if (value.Equals("true"))
				{
					// modified stays set once true; it only turns on when the stored state
					// actually changes.
					modified = modified || booleanValue != true;
					booleanValue = true;
				}
				else if (value.Equals("false"))
				{
					modified = modified || booleanValue == true;
					booleanValue = false;
				}
			}
			
		}
		/// <summary> This method returns the boolean equivalent of the GCS boolean value 
		/// for which it is set.
		/// 
		/// </summary>
		/// <returns> a boolean value
		/// </returns>
		virtual public bool BooleanValue
		{
			get
			{
				return booleanValue;
			}
			
			set
			{
				modified = modified || booleanValue != value;
				booleanValue = value;
			}
			
		}
		
		internal GCBooleanValue(string name):base(name, ValueType.TYPE_BOOLEAN)
		{
			booleanValue = false;
		}
		
		internal GCBooleanValue(string name, XmlElement definition):base(name, ValueType.TYPE_BOOLEAN)
		{
			// Initialize the boolean value here
			XmlElement elValue = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, "value");
			
			if (elValue != null)
			{
				Value = elValue.InnerText;
			}
			
			// Loading from XML must not count as a change, so the flag set by the Value setter
			// above is cleared.
			resetModified();
		}
		
		public override GCValue cloneValue(string name)
		{
			try
			{
				GCBooleanValue copy = new GCBooleanValue(name);
				cloneCommon(copy);
				// Copied directly rather than through Value so the clone's modified flag is not
				// raised.
				copy.booleanValue = booleanValue;

				return copy;
			}
			catch (GCVArgumentException iaEx)
			{
				throw new IllegalCloneStateException(iaEx);
			}
		}
		
		///<summary> A string representation of the GCBooleanValue; "true" | "false"/// </summary>
		public override void  parseValue(string value)
		{
			if (value == null)
			{
				throw new GCValueParseException(GCValueParseException.NO_TEXT_MESSAGE, this);
			}
			else if (!value.Equals("true") && !value.Equals("false"))
			{
				throw new GCValueParseException(GCValueParseException.INVALID_TEXT_MESSAGE, this);
			}
		}
		
		internal override void  addTypeXml(XmlElement definition)
		{
			XmlDocument document = definition.OwnerDocument;
			// addTypeXml always writes a value element, so a false value still appears as "false".
			XmlElement element = document.CreateElement("value", null);
			element.AppendChild(document.CreateTextNode(Value));
			definition.AppendChild(element);
		}
	}
}
