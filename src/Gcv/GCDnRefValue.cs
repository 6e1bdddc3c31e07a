using System;
using System.Xml;
using DXMLBase.Xds;
using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
	/// <summary> This class represents the Global Configuration Value element of type value-dn-ref.
	/// It is really a special dn value which consist of an attribute to select, and optional
	/// auxiliary class name.
	/// </summary>
	public class GCDnRefValue:GCValue
	{
		///<summary>Sets the attribute name used to locate the value, this name may
		///        not be specified as null or o-length </summary>
		///<exception cref="GCVException"> with code CODE_VALUE_ATTRIBUTE_NAME_REQUIRED when 
		///        the given name is null ir zero length </exception>
		virtual public string AttrName
		{
			get
			{
				return attrName;
			}
			
			set
			{
                // Empty is refused as well as null, so attr-name can never be blank once set.
                if (value == null || value.Length == 0)
				{
					throw new GCVException(GCVException.ERR_VALUE_NULL, new Object[]{"attr-name"});
				}
				attrName = value;
			}
			
		}

		///<summary>Sets the auxiliary class name used to locate the value, this name may
		///        be specified as null </summary>
		virtual public string AuxClassName
		{
			get
			{
				return auxClassName;
			}
			
			set
			{
                // An empty string is stored as null, so addTypeXml leaves out aux-class-name
                // instead of writing an empty attribute.
                auxClassName = value != null && value.Length == 0 ? null : value;
			}
			
		}

		///<summary>Returns en empty string. This type of value has no configured state within a GCDefinitions.
		///It may be locally within a GCValueTemplate which is processed prior to a specific driver being
		///loaded. * </summary>
		override public string Value
		{
			get
			{
				// Always empty, and the setter ignores input, so token replacement with a dn-ref
				// value inserts nothing.
				return "";
			}
			set
			{
			}
			
		}

		private string attrName;
		private string auxClassName;

		public GCDnRefValue(string name):base(name, ValueType.TYPE_DN_REF)
		{
		}

		internal GCDnRefValue(string name, XmlElement definition):base(name, ValueType.TYPE_DN_REF)
		{
			// Initialize the attr-name
			string attrValue = definition.GetAttribute("attr-name", XmlUtil.NULL_NAMESPACE);
            // GetAttribute returns an empty string for a missing attribute, so a missing attr-name
            // leaves attrName null, and addTypeXml later throws.
            if (attrValue != null && attrValue.Length > 0)
				attrName = attrValue;
			
			// Initialize the aux-class-name
			attrValue = definition.GetAttribute("aux-class-name", XmlUtil.NULL_NAMESPACE);
            if (attrValue != null && attrValue.Length > 0)
				auxClassName = attrValue;
			
			resetModified();
		}
		public override GCValue cloneValue(string name)
		{
			try
			{
				GCDnRefValue copy = new GCDnRefValue(name);
				cloneCommon(copy);
				
				// Set the attribute name value
				copy.attrName = attrName;

				// Set the auxiliary class name value
				copy.auxClassName = auxClassName;
				
				return copy;
			}
			catch (GCVArgumentException iaEx)
			{
				throw new IllegalCloneStateException(iaEx);
			}
		}
		///<summary>The dn type has no parseable state </summary>
		public override void  parseValue(string value)
		{
		}
		
		///<summary>Add the dn-ref extensions </summary>
		internal override void  addTypeXml(XmlElement definition)
		{
			// The XML requires attr-name, so writing without one fails here instead of writing a
			// bad definition.
			if (AttrName == null)
			{
            throw new GCVStateException(GCVStateException.NO_VALUE_MESSAGE);
			}
			definition.SetAttribute("attr-name", null, AttrName);
			if (AuxClassName != null)
			{
				definition.SetAttribute("aux-class-name", null, AuxClassName);
			}
		}
	}
}
