using System;
using System.Xml;
using DXMLBase.Xds;
using DXMLBase.Xml;
namespace DXMLBase.Gcv
{
	/// <summary>
	/// This class represents the Global Configuration Value element of type value-dn.
	/// It contains attributes for dn-type, dn-delims,  and dn-space.  
	/// Methods are provided for setting and getting
	/// the dn-type, dn field delimiters, dn space, and the value of the dn.
	/// <p>A GCDNValue is used to define the actual value of a dn type element.  
	/// The configuration value language
	/// defines a method for specifying the attributes of the dn, including:
	/// <dl>
	/// <dt><b><a name="dn-space">dn-space</a></b>
	/// 
	/// <dd>"dirxml" | "application" //optional
	/// indicates a dn of dirxml space or application, drivers usually use dirxml space for dn's which
	/// indexes into the meta directory.  
	/// 
	/// <dt><b><a name="dn-type">dn-type</a></b>
	/// 
	/// <dd>"ldap" | "slash" | "dot" | "qualified-slash" | "qualified-dot" | "custom" <code>//required</code>
	/// <dt><b><a name="dn-delims">dn-delims</a></b>
	/// 
	/// <dd>10 {{~, ~\~}{~;~,~\~}{~=~}{~<~}{~>~}{~#~}{~+~} {~*~}{~\~\~}{~"~}{~\xd~}} | <code>//required for the custom dn-type</code>
	/// 00 {{~.~}{~;~,~\~}{~\~\~}{~=~}{~+~}{~*~} {~'~}{~\xd~}} |
	/// 00 {{~.~}{~\~\~}{~'~}{~=~}{~+~}{~*~} {~\xd~}} |
	/// 00 {{~..~}{~\~\~}{~=~}{~+~}{~*~}} |
	/// 10 {{~..~}{~\~\~}{~=~}{~+~}{~*~}}
	/// </dl>
	/// <p>The configuration value language defines the values available for
	/// the dn-type:
	/// <table border="ON"  cols="2">
	/// <tr><th>Dn Type</th><th>Example</th></tr>
	/// <tr><td>ldap</td><td>cn=Admin,o=MyOrg</td></tr>
	/// <tr><td>slash</td><td>/MyTreeName/MyOrg/Engineering/Admin</td></tr>
	/// <tr><td>qualified-slash</td><td>\MyTreeName\MyOrg\Engineering\Admin</td></tr>
	/// <tr><td>dot</td><td>.Admin.Engineering.MyOrg</td></tr>
	/// <tr><td>qualified-dot</td><td>\Admin.Engineering.MyOrg\MyTreeName</table>
	/// </table>
	/// <p><b>Note:</b> The 'dn-space' attribute is meaningless unless
	/// this value is used in a GCDefinitions
	/// </p>
	/// <p><b>Note:</b> This value may be locally within a GCValueTemplate
	/// which is processed prior to a specific driver being loaded.
	/// </P>
	/// </summary>
	public class GCDNValue:GCValue
	{
	    /// <summary> This enumeration is type safe and indicates which types of DNs are valid.
		/// </summary>
		public enum DnType { DN_TYPE_INVALID = -1, DN_TYPE_LDAP, DN_TYPE_SLASH, DN_TYPE_QSLASH, DN_TYPE_DOT, DN_TYPE_QDOT, DN_TYPE_CUSTOM, DN_TYPE_LAST }

		/// <summary> This enumeration is type safe and indicates which types of DN Spaces are valid.
		/// This value only determines how the xds:dn:is-member/cmp functions return a value,
		/// it has no bearing on mergining, or token replacements.
		/// 
		/// </summary>
		public enum DnSpace { DN_SPACE_UNSPECIFIED = -1, DN_SPACE_DIRXML, DN_SPACE_APPLICATION, DN_SPACE_LAST }

		///<summary>Minimum dn length on a custom dn type delimiter string. </summary>
		public const int MIN_DELIMS_LENGTH = 8;
		/// <summary>
		/// Kept non-null so Equals in the Value setter and the length checks never see null.
		/// </summary>
		private string dnValue = ""; // do not allow null DN
		private DnType dnType;
		private string delims;
		private DnSpace dnSpace = DnSpace.DN_SPACE_UNSPECIFIED;

		///<summary>Returns a string representation of the GCDNValue, this
		///        may be stored within the value element of a dn-type GCValue </summary>
		override public string Value
		{
			get
			{
				return dnValue;
			}
			
			set
			{
				if (value == null)
				{
					// Null is stored as "", and an empty DN skips parsing.
					value = "";
				}
				
				parseValue(value);
				
				// Set the modified value
				modified = modified || !dnValue.Equals(value);
				dnValue = value;
			}
			
		}

		///<summary>Returns the current dn-type attribute for this value
		///see the description above for the possiblities
		///This defaults to slash.
		///</summary>
		virtual public DnType DNType
		{
			get
			{
				return dnType;
			}
			set
			{
				// DN_TYPE_INVALID and any other value outside the list are refused, which keeps
				// the DN_TYPES and DN_DELIMS index reads in range.
				if (value < DnType.DN_TYPE_LDAP || value > DnType.DN_TYPE_CUSTOM)
				{
					throw new GCVArgumentException(GCVException.ERR_BAD_DN_FORMAT);
				}
				
				// Set the modified value
				modified = modified || !(dnType == value);
				// Set the dn type
				dnType = value;
				// Changing the type can make the current DN invalid; adjustValue then clears it
				// instead of throwing.
				adjustValue();
			}
			
		}

		///<summary>Returns the DN Type as a string </summary>
		virtual public string DNTypeString
		{
			get
			{
				return DN_TYPES[(int) dnType];
			}
		}

		///<summary>Returns the DN Delimiters as a string </summary>
		virtual public string Delims
		{
			get
			{
				if (DNType == DnType.DN_TYPE_CUSTOM)
				{
					return delims;
				}
				// Custom is the last enum value and has no entry in DN_DELIMS, so it must take the
				// branch above; other types index by their enum value.
				return DN_DELIMS[(int) DNType];
			}
		}
		///<summary>Sets the dn-type of this value to custom. When this method is called the parameter represent
		///the delimiters that are allowed assembling the components. The parameter must contain at least MIN_DELIMS_LENGTH
		///characters to be accepted. </summary>
		///<exception cref="GCVArgumentException"> with code CODE_VALUE_INVALID_DN_DELIMITERS when the string representation of dn-delims
		///         inside the configuration dom element does not conform to the requirements specified in the
		///         dxml-4.5.dtd, which restricts the minimum length and requires special characters to be encoded </exception>
		virtual public string CustomDNType
		{
			set
			{
				if (value == null || value.Length < MIN_DELIMS_LENGTH)
				{
					throw new GCVArgumentException(GCVException.ERR_BAD_DN_DELIMS);
				}
				
				// Calculate the new posibles before setting the values
				modified = modified || (delims == null || !delims.Equals(value) || !(dnType == DnType.DN_TYPE_CUSTOM));
				
				// Set the delims
				delims = value;
				
				// Set the dn-type
				dnType = DnType.DN_TYPE_CUSTOM;
				adjustValue();
			}
			
		}

		///<summary>Returns the current dn-space attribute for this value
		///see the description above for the possiblities, this only applies to use
		///within a GCDefinitions system. This defaults to DN_SPACE_UNSPECIFIED.
		///</summary>
		virtual public DnSpace DNSpace
		{
			get
			{
				return dnSpace;
			}
			set
			{
				if (value < DnSpace.DN_SPACE_UNSPECIFIED || value > DnSpace.DN_SPACE_APPLICATION)
				{
					throw new GCVArgumentException(GCVException.ERR_BAD_DN_SPACE);
				}
				
				// Set the modified value
				modified = modified || !(dnSpace == value);
				// Set the dn type
				dnSpace = value;
			}
			
		}

		internal GCDNValue(string name):base(name, ValueType.TYPE_DN)
		{
			dnType = DnType.DN_TYPE_SLASH;
			delims = null;
		}
		
		internal GCDNValue(string name, XmlElement definition):base(name, ValueType.TYPE_DN)
		{
			// Initialize the dn-type attribute
			DnType type;
			// Names are matched exactly, so a missing dn-type ("" from GetAttribute) gives INVALID
			// and the constructor throws.
			type = getDNTypeFromString(definition.GetAttribute("dn-type", XmlUtil.NULL_NAMESPACE));
			if (type == DnType.DN_TYPE_CUSTOM)
			{
				// Initialize the dn-delims if this dn type is custom
				CustomDNType = (definition.GetAttribute("dn-delims", XmlUtil.NULL_NAMESPACE));
			}
			else if (type != DnType.DN_TYPE_INVALID)
			{
				DNType = type;
			}
			else
			{
				throw new GCVArgumentException(GCVException.ERR_BAD_DN_FORMAT);
			}
			
			// Initialize the dn-space attribute
			dnSpace = getDNSpaceFromString(definition.GetAttribute("dn-space", XmlUtil.NULL_NAMESPACE));
		
			XmlElement elValue = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, "value");
			
			if (elValue != null)
			{
				// Set after the type so the DN is checked with the right delimiters.
				Value = elValue.InnerText;
			}
			
			resetModified();
		}

		
		public override GCValue cloneValue(string name)
		{
			try
			{
				GCDNValue copy = new GCDNValue(name);
				cloneCommon(copy);
				
				// Set the dn value
				copy.dnValue = dnValue;
				
				// Set the dn type
				copy.dnType = dnType;
				
				// Set the delims value
				copy.delims = delims;
				
				// Set the dn space
				copy.dnSpace = dnSpace;
				
				return copy;
			}
			catch (GCVArgumentException iaEx)
			{
				throw new IllegalCloneStateException(iaEx);
			}
		}

		public override void  parseValue(string value)
		{
			if (value == null || value.Length == 0)
			{
				// Set to a null value
				return ;
			}
			
			// Use the DN class to parse out the canonicalized value
			XdsDN dn = new XdsDN(value, Delims.ToCharArray());
			if (dn.ParseErr != XdsDN.ERR_NONE)
			{
				throw new GCValueParseException(GCValueParseException.INVALID_CHAR_MESSAGE, this);
			}
		}
		
		///<summary>Add the dn-ref extensions, dn-type, dn-delims, and dn-space </summary>
		internal override void  addTypeXml(XmlElement definition)
		{
			XmlDocument document = definition.OwnerDocument;
			
			// Set the dn-type
			definition.SetAttribute("dn-type", null, DNTypeString);
			
			// Set the dn-delims
			if (DNType == DnType.DN_TYPE_CUSTOM)
			{
				definition.SetAttribute("dn-delims", null, Delims);
			}
			
			// Set the dn-space if its not unspecified
			if (DNSpace != DnSpace.DN_SPACE_UNSPECIFIED)
			{
				definition.SetAttribute("dn-space", null, DNSpace == DnSpace.DN_SPACE_DIRXML?"dirxml":"application");
			}
			
			// A dn element has a value element
			XmlElement element = document.CreateElement("value", null);
			// Simply add the value now
			if (dnValue != null && dnValue.Length != 0)
			{
				element.AppendChild(document.CreateTextNode(dnValue));
				definition.AppendChild(element);
			}
		}
		
		// Helper methods
		
		private DnType getDNTypeFromString(string dnType)
		{
			for (int i = 0; i < DN_TYPES.Length; i++)
			{
				// Throws NullReferenceException on a null argument; GetAttribute never passes
				// null.
				if (dnType.Equals(DN_TYPES[i]))
				{
					return (DnType) i;
				}
			}
			return DnType.DN_TYPE_INVALID;
		}
		
		private DnSpace getDNSpaceFromString(string dnSpace)
		{
			if (dnSpace != null)
			{
				if ("dirxml".Equals(dnSpace))
				{
					return DnSpace.DN_SPACE_DIRXML;
				}
				else if ("application".Equals(dnSpace))
				{
					return DnSpace.DN_SPACE_APPLICATION;
				}
			}
			return DnSpace.DN_SPACE_UNSPECIFIED;
		}
		
		private void  adjustValue()
		{
			if (dnValue != null && dnValue.Length > 0)
			{
				try
				{
					// Will thrown an exception if the value is no longer valid
					parseValue(Value);
				}
				catch (GCVException)
				{
					// Invalidated the dn value, clear the value
					dnValue = "";
					modified = true;
				}
			}
		}
		
		/// <summary>
		/// Order must match DnType: position i is the name for the enum value i, for both parsing
		/// and DNTypeString.
		/// </summary>
		private static string[] DN_TYPES = new string[] {"ldap", "slash", "qualified-slash", "dot", "qualified-dot", "custom"};
		private static string[] DN_DELIMS = new string[] {"10,,+=*\\\r<>#;\"", // ldap
			"00.\\+=*\'", // slash
			"10.\\+=*\'", // qualified-slash
			"00..+=*\\", // dot
			"10..+=*\\" // qualified-dot
		};
	}
}
