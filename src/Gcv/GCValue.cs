namespace DXMLBase.Gcv {

using System;
using System.Collections.Generic;
using System.Xml;

using XdsUtil = DXMLBase.Xds.XdsUtil;
using XmlUtil = DXMLBase.Xml.XmlUtil;

/// <summary>
/// This class is the root class of the Configuration Value Model.  The Configuration Value Model
/// is a representation of most of the information contained in a Configuration Value Document. 
/// <p>
/// A GCValue defines a single configuration value, or information about a grouping of configuration 
/// values.
/// <p>
/// The Configuration Value Model can be fully constructed using the constructors and accessor 
/// methods exported by the model classes, or it can be constructed totally or in part from a 
/// DOM Definitions element, or folded into that DOM representation.
/// </summary>

public abstract class GCValue : IConfigElement
{
	/// <summary>
	/// Used when outputting XML </summary>
	private const string STR_INVALID = "Invalid";


	/// <summary>
	/// Table used to map between <seealso cref="GCValue.ValueType"/> enum values and
	/// their string counterparts. 
	/// </summary>
	private static readonly string[] TYPE_MAP = {"string", "boolean", "integer", "real", "dn", "enum", "password-ref", "gcv-ref", "header"
	                                             , "group", "subordinates", "list", "dn-ref", "structured"};

	/// <summary>
	/// Table used to determine if a name is required when constructing a GCValue of the
	/// specified type.
	/// </summary>
	private static readonly bool[] NAME_REQUIRED_MAP = {true, true, true, true, true, true, true, true, false, false, false, true, true
	                                                    , true};

	/// <summary>
	/// Table used to determine if a display name is required when constructing a GCValue of
	/// the specified type.
	/// </summary>
	private static readonly bool[] DISPLAY_NAME_REQUIRED_MAP = {true, true, true, true, true, true, true, false, true, false, false, true
	                                                            , true, true};


	/// <summary>
	/// The value's name </summary>
	private readonly string name;

	/// <summary>
	/// The value's type </summary>
	private readonly ValueType type;


	/// <summary>
	/// The GCValue owner </summary>
	private IGCOwner owner;

	/// <summary>
	/// The display name </summary>
	private string displayName;

	/// <summary>
	/// The display name reference </summary>
	private string displayNameRef;

	/// <summary>
	/// The description </summary>
	private string description;

	/// <summary>
	/// The description reference </summary>
	private string descriptionRef;

	/// <summary>
	/// Is the GCV value hidden </summary>
	private bool hide;

	/// <summary>
	/// Is the GCV value mandatory </summary>
	private bool mandatory;

	/// <summary>
	/// Other XML items that may go with this GCV, such as processing 
	/// instructions, comments, etc.
	/// </summary>
	private IList<XmlItem> xmlItems;

	/// <summary>
	/// The GCValue parent </summary>
	private GCParent parent;

	/// <summary>
	/// Has the value been modified </summary>
	protected internal bool modified;


	/// <summary>
	/// Gets or sets the value.  The provided value must be translatable into the type of ConfigValue.  
	/// Globally specified items will be errors.
	/// <p>
	/// If the value is a collective, the value string must have been created by the same type
	/// of value collection code.
	/// </summary>
	/// <exception cref="GCVException"> when the value is invalid </exception>
	/// <returns> the value string </returns>
	public abstract string Value {get; set;}

	/// <summary>
	/// Make a copy of the value of a GCV.  
	/// </summary>
	/// <param name="name">   The replacement GCV's name </param>
	/// <returns>     The replacement GCV </returns>
	public abstract GCValue cloneValue(string name);

	/// <summary>
	/// Parse a string and set the value. 
	/// </summary>
	/// <param name="value">   The value string to parse and set </param>
	/// <exception cref="GCVException"> when the value is invalid </exception>
	public abstract void parseValue(string value);

	/// <summary>
	/// This method parses and adds GCV type specific XML into the supplied
	/// XML document element.
	/// </summary>
	internal abstract void addTypeXml(XmlElement definition);

	/// <summary>
	/// Retrieves the parent.
	/// </summary>
	/// <returns> GCParent </returns>
	/// <seealso cref="GCParent"/>
	public virtual GCParent Parent
	{
		get
		{
			return parent;
		}
	}

	/// <summary>
	/// Sets the parent of the GCValue.
	/// </summary>
	/// <param name="newParent"> The new parent
	/// </param>
	/// <seealso cref="GCParent"/>
	protected internal virtual void setParent(GCParent newParent)
	{
		this.parent = newParent;
	}

	/// <summary>
	/// Retrieves the name of the value.  The name must be unique within the document.  If two
	/// values have the same name, as determined by the String.equalsIgnoreCase, they are considered
	/// to be the same value.
	/// </summary>
	/// <returns> The name
	/// </returns>
	public virtual string Name
	{
		get
		{
			return name;
		}
	}

	/// <summary>
	/// Retrieves the type.  The type defines (in part) the range of permissible values.
	/// </summary>
	/// <returns> The type
	/// </returns>
	public virtual ValueType Type
	{
		get
		{
			return type;
		}
	}

	/// <summary>
	/// Retrieves the type as a String.
	/// </summary>
	/// <returns> The type
	/// </returns>
	public virtual string TypeString
	{
		get
		{
			    try
			    {
				// The cast indexes TYPE_MAP by enum ordinal, so TYPE_INVALID (-1) or any value
				// past 13 throws and falls into the catch, yielding "Invalid" instead of an
				// exception.
				return TYPE_MAP[(int) type];
			    }
			    catch (Exception)
			    {
				return STR_INVALID;
			    }
		}
	}

	/// <summary>
	/// Retrieves the display name.  This name is used for display purposes and does not need to
	/// be unique in the document.
	/// </summary>
	/// <returns> The display name
	/// </returns>
	public virtual string DisplayName
	{
		get
		{
			return displayName;
		}
		set
		{
			// DISPLAY_NAME_REQUIRED_MAP is indexed by the enum ordinal, so it must stay in the
			// same order and length as TYPE_MAP; gcv-ref, group and subordinates may have an empty
			// display name.
			if (DISPLAY_NAME_REQUIRED_MAP[(int) type])
			{
				if (value == null || value.Length == 0)
				{
					throw new GCVArgumentException(GCVException.ERR_MISSING_DISPLAY_NAME);
				}
			}
			// Null-aware inequality check: the flag becomes true on any change, including null to
			// non-null and back, and once set it stays set until resetModified.
			modified = modified || (displayName == null && value != null) || (displayName != null && value == null) || (displayName != null && value != null && !displayName.Equals(value));
			displayName = value;
		}
	}


	/// <summary>
	/// Retrieves the display name reference.  This name can be used to retrieve the localized
	/// display name of a value by using a localized message source.
	/// </summary>
	/// <returns> The display name reference
	/// </returns>
	/// <seealso cref="localize"/>
	public virtual string DisplayNameRef
	{
		get
		{
			return displayNameRef;
		}
		set
		{
			// An empty reference is stored as null, so toXml later omits the attribute instead of
			// writing an empty one.
			if (value == null || value.Length == 0)
			{
				// Clearing only counts as a change if a reference was present before.
				modified = modified || displayNameRef != null;
				displayNameRef = null;
			}
			else
			{
				modified = modified || displayNameRef == null || !displayNameRef.Equals(value);
				displayNameRef = value;
			}
		}
	}


	/// <summary>
	/// Retrieves the description.  This string should contain a human-readable representation
	/// of the value.
	/// </summary>
	/// <returns> The description
	/// </returns>
	public virtual string Description
	{
		get
		{
			return description;
		}
		set
		{
			// Unlike DisplayName, a description is never required, and null is kept as null so
			// toXml skips the description element.
			modified = modified || (description == null && value != null) || (description != null && value == null) || (description != null && value != null && !description.Equals(value));
			description = value;
		}
	}


	/// <summary>
	/// Retrieves the description reference.  This name can be used to retrieve the localized
	/// description of a value by using a localized message source.
	/// </summary>
	/// <returns> The description reference
	/// </returns>
	/// <seealso cref="localize"/>
	public virtual string DescriptionRef
	{
		get
		{
			return descriptionRef;
		}
		set
		{
			if (value == null || value.Length == 0)
			{
				modified = modified || descriptionRef != null;
				descriptionRef = null;
			}
			else
			{
				modified = modified || descriptionRef == null || !descriptionRef.Equals(value);
				descriptionRef = value;
			}
		}
	}


	/// <summary>
	/// Is the value is hidden? A reader of the document is never expected to
	/// show any GCV marked as hidden to the user.
	/// </summary>
	/// <returns> whether the value is hidden. </returns>
	public virtual bool Hidden
	{
		get
		{
			return hide;
		}
		set
		{
			modified = modified || hide != value;
			hide = value;
		}
	}


	/// <summary>
	/// Determine whether this value is mandatory.
	/// </summary>
	/// <returns> whether the value is mandatory </returns>
	public virtual bool Mandatory
	{
		get
		{
			return mandatory;
		}
		set
		{
			modified = modified || value != mandatory;
			mandatory = value;
		}
	}


	/// <summary>
	/// Construct a new GCValue of a given type. </summary>
	/// <param name="name">   The new GCValue's name </param>
	/// <param name="type">   The new GCValue's type </param>
	/// <returns>     The new GCValue </returns>
	/// <exception cref="GCVException"> when the name is illegal </exception>
	public static GCValue construct(string name, string displayName, ValueType type)
	{
		GCValue value;
		// Only the simple value types can be built here; header, group, subordinates, gcv-ref and
		// structured have their own factories and reach the default branch.
		switch (type)
		{
			case ValueType.TYPE_STRING:
				value = new GCStringValue(name);
				break;
			case ValueType.TYPE_BOOLEAN:
				value = new GCBooleanValue(name);
				break;
			case ValueType.TYPE_INTEGER:
				value = new GCIntegerValue(name);
				break;
			case ValueType.TYPE_REAL:
				value = new GCRealValue(name);
				break;
			case ValueType.TYPE_DN:
				value = new GCDNValue(name);
				break;
			case ValueType.TYPE_ENUM:
				value = new GCEnumValue(name);
				break;
			case ValueType.TYPE_PASSWORD_REF:
				value = new GCPasswordRefValue(name);
				break;
			case ValueType.TYPE_LIST:
				value = new GCListValue(name);
				break;
			case ValueType.TYPE_DN_REF:
				value = new GCDnRefValue(name);
				break;
			default:
				throw new GCVArgumentException(GCVException.ERR_INVALID_TYPE_SPECIFIER);
		}
		// Setting the display name after construction runs the required-name check, so a null or
		// empty display name throws here for every type this switch builds.
		value.DisplayName = displayName;
		// Passing null leaves the reference unset; since the value is freshly built it also leaves
		// modified unchanged.
		value.DisplayNameRef = null;
		return value;
	}

	/// <summary>
	/// Construct a new GCValue that is a header. </summary>
	/// <param name="displayName">   The new GCValue's display name </param>
	/// <param name="owner">   The owner of this GCValue </param>
	/// <returns>     The new GCValue </returns>
	public static GCValue constructHeader(string displayName, IGCOwner owner)
	{
		// The owner argument is not passed on or stored by this factory.
		GCValue value = new GCHeader();
		value.DisplayName = displayName;
		value.DisplayNameRef = null;
		return value;
	}

	/// <summary>
	/// Construct a new GCValue that is a group container.
	/// @param owner The owner of the GCValue
	/// @return The new GCValue
	/// </summary>
	public static GCValue constructGroup(IGCOwner owner)
	{
		GCValue value = new GCGroup(owner);
		return value;
	}

	/// <summary>
	/// Construct a new GCValue that is a subordinates container. </summary>
	/// <param name="activeValue">  The value selecting the active subordinate </param>
	/// <param name="owner">   The owner of this GCValue </param>
	///  <returns>     The new GCValue </returns>
	public static GCValue constructSubordinates(string activeValue, IGCOwner owner)
	{
		GCValue value = new GCSubordinates(activeValue, owner);
		return value;
	}

	/// <summary>
	/// Construct a new GCValue that is a reference. </summary>
	/// <param name="name">   The new GCValue reference's name </param>
	///  <returns>     The new GCValue </returns>
	public static GCValue constructGCVRef(string name)
	{
		GCValue value = new GCVRef(name);
		return value;
	}

	/// <summary>
	/// Construct a new GCValue that is a reference with a driver param name. </summary>
	/// <param name="name">   The new GCValue reference's name </param>
	/// <param name="driverParamName">   The new GCValue reference's driver param name. </param>
	///  <returns>     The new GCValue </returns>
	public static GCValue constructGCVRef(string name, string driverParamName)
	{
		GCValue value = new GCVRef(name, driverParamName);
		return value;
	}

	/// <summary>
	/// Construct a new structured GCValue.  </summary>
	/// <param name="name">   The new GCValue's name </param>
	/// <param name="displayName">   The new GCValue's display name </param>
	/// <param name="owner">   The owner of this GCValue </param>
	/// <returns>     The new GCValue </returns>
	/// <exception cref="GCVException"> when the name is illegal </exception>
	public static GCValue constructStructuredValue(string name, string displayName, IGCOwner owner)
	{
		GCValue value = new GCStructuredValue(name, owner);
		value.DisplayName = displayName;
		value.DisplayNameRef = null;
		return value;
	}

	/// <summary>
	/// Construct a new GCValue of a given type. </summary>
	/// <param name="name">   The new GCValue's name </param>
	/// <param name="type">   The new GCValue's type </param>
	/// <returns>     The new GCValue </returns>
	/// <exception cref="GCVException"> when the name is illegal </exception>
	public static GCValue construct(string name, string displayName, string displayNameRef, ValueType type)
	{
		// The reference is set after the base factory so that an empty displayNameRef ends up as
		// null, same as the three-argument overload.
		GCValue value = construct(name, displayName, type);
		value.DisplayNameRef = displayNameRef;
		return value;
	}


	/// <summary>
	/// This method constructs a new GCValue from an XML definition element.
	/// It does not automatically add the GCValue into the ConfigValues.  That
	/// step is left to the caller.
	/// </summary>
	/// <param name="definition"> The XML definition element </param>
	/// <returns> The new GCValue </returns>
	/// <exception cref="GCVException"> when the definition is invalid </exception>
	internal static GCValue construct(XmlElement definition, IGCOwner owner)
	{
		GCValue value;

		// Pull the easy stuff out first, name, type, and display names.  
		// Easy stuff that fits the general definition element pattern

		// Determine what class of value we are dealing with.  
		// The reason we have to do this first is that we do handle the items
		// in the definition element in different orders depending on the
		// GCValue class.  That is due to the way that collectives are 
		// parsed. As for groups and header, we can almost handle them generically
		// but not quite.
		string tagName = definition.Name;
		// Tag names are matched case-sensitively with the DTD constants; anything other than
		// header, group, subordinates or gcv-ref is treated as a typed definition.
		if (tagName.Equals(GCVDtd.TAG_HEADER))
		{
			value = new GCHeader(definition);
		}
		else if (tagName.Equals(GCVDtd.TAG_GROUP))
		{
			value = new GCGroup(definition, owner);
		}
		else if (tagName.Equals(GCVDtd.TAG_SUBORDINATES))
		{
			value = new GCSubordinates(definition, owner);
		}
		else if (tagName.Equals(GCVDtd.TAG_GCV_REF))
		{
			// Unlike the typed branch below, this check calls owner without a null test, so a
			// gcv-ref element requires a non-null owner.
			if (!owner.checkAllowedType(ValueType.TYPE_GCV_REF))
			{
				throw new GCVXmlParseException(GCVException.ERR_REFERENCE_NOT_ALLOWED_HERE, definition);
			}
			value = new GCVRef(definition);
		}
		else
		{
			// Handle the GCValue extension point
			string name = definition.GetAttribute(GCVDtd.ATTR_NAME, XmlUtil.NULL_NAMESPACE);
			string type = definition.GetAttribute(GCVDtd.ATTR_TYPE, XmlUtil.NULL_NAMESPACE);

			// An unknown or missing type attribute maps to TYPE_INVALID; with a null owner that
			// skips the allowed-type check and fails in the switch default instead.
			ValueType valueType = typeFromString(type);
			if (owner != null && !owner.checkAllowedType(valueType))
			{
				throw new GCVXmlParseException(GCVException.ERR_TYPE_NOT_ALLOWED_HERE, new object[]{type}, definition);
			}
			switch (valueType)
			{
				case ValueType.TYPE_STRING:
					value = new GCStringValue(name, definition);
					break;
				case ValueType.TYPE_BOOLEAN:
					value = new GCBooleanValue(name, definition);
					break;
				case ValueType.TYPE_INTEGER:
					value = new GCIntegerValue(name, definition);
					break;
				case ValueType.TYPE_REAL:
					value = new GCRealValue(name, definition);
					break;
				case ValueType.TYPE_DN:
					value = new GCDNValue(name, definition);
					break;
				case ValueType.TYPE_ENUM:
					value = new GCEnumValue(name, definition);
					break;
				case ValueType.TYPE_PASSWORD_REF:
					value = new GCPasswordRefValue(name, definition);
					break;
				case ValueType.TYPE_LIST:
					value = new GCListValue(name, definition);
					break;
				case ValueType.TYPE_DN_REF:
					value = new GCDnRefValue(name, definition);
					break;
				case ValueType.TYPE_STRUCTURED:
					value = new GCStructuredValue(name, definition, owner);
					break;
				default:
					throw new GCVArgumentException(GCVException.ERR_INVALID_TYPE_SPECIFIER);
			}

			// GetAttribute returns an empty string when the attribute is absent, so a type that
			// needs a display name throws ERR_MISSING_DISPLAY_NAME here.
			value.DisplayName = definition.GetAttribute(GCVDtd.ATTR_DISPLAY_NAME, XmlUtil.NULL_NAMESPACE);
			string displayNameRef = definition.GetAttribute(GCVDtd.ATTR_DISPLAY_NAME_REF, XmlUtil.NULL_NAMESPACE);
			// An absent attribute reads as an empty string; testing the length keeps the reference
			// null rather than recording a change.
			if (displayNameRef.Length > 0)
			{
				value.DisplayNameRef = displayNameRef;
			}
			// Gather the optional description

			XmlElement descEle = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, GCVDtd.TAG_DESCRIPTION);
			if (descEle != null)
			{
				value.Description = descEle.InnerText;
				// The displayNameRef local is reused here to hold the description reference.
				displayNameRef = descEle.GetAttribute(GCVDtd.ATTR_DESCRIPTION_REF, XmlUtil.NULL_NAMESPACE);
				if (displayNameRef.Length > 0)
				{
					value.DescriptionRef = displayNameRef;
				}
			}

			string aval = definition.GetAttribute(GCVDtd.ATTR_HIDE, XmlUtil.NULL_NAMESPACE);
			// Only the exact lowercase strings "true" and "false" are accepted; an absent
			// attribute leaves the default false, any other text throws.
			if (aval.Length > 0)
			{
				if (aval.Equals(GCVDtd.VAL_TRUE))
				{
					value.Hidden = true;
				}
				else if (aval.Equals(GCVDtd.VAL_FALSE))
				{
					value.Hidden = false;
				}
				else
				{
					throw new GCVXmlParseException(GCVException.ERR_MUST_BE_TRUE_OR_FALSE, new object[]{GCVDtd.ATTR_HIDE}, definition);
				}
			}
			// Same true/false rule as hide; the error names the offending attribute.
			aval = definition.GetAttribute(GCVDtd.ATTR_MANDATORY, XmlUtil.NULL_NAMESPACE);
			if (aval.Length > 0)
			{
				if (aval.Equals(GCVDtd.VAL_TRUE))
				{
					value.Mandatory = true;
				}
				else if (aval.Equals(GCVDtd.VAL_FALSE))
				{
					value.Mandatory = false;
				}
				else
				{
					throw new GCVXmlParseException(GCVException.ERR_MUST_BE_TRUE_OR_FALSE, new object[]{GCVDtd.ATTR_MANDATORY}, definition);
				}
			}
		}

		// Collect enclosed pi's and comments
		XmlNode child = definition.FirstChild;
		while (child != null)
		{
			XmlNodeType nodeType = child.NodeType;
			if (nodeType == XmlNodeType.ProcessingInstruction || nodeType == XmlNodeType.Comment)
			{
				// The list is created lazily so values without such items keep xmlItems null and
				// the XmlItems getter yields nothing.
				if (value.xmlItems == null)
				{
					value.xmlItems = new List<XmlItem>();
				}

				if (nodeType == XmlNodeType.ProcessingInstruction)
				{
					value.xmlItems.Add(new GCValue.ProcessingInstruction(((XmlProcessingInstruction) child).Target, ((XmlProcessingInstruction) child).Data));
				}
				else
				{
					value.xmlItems.Add(new GCValue.Comment(((XmlComment) child).Data));
				}
			}

			child = child.NextSibling;
		}

		return value;
	}


	/// <summary>
	/// Constructor </summary>
	/// <param name="name">   The GCValue's name </param>
	/// <param name="type">   The GCValue's type </param>
	/// <exception cref="GCVException"> when the name is illegal </exception>
	internal GCValue(string name, ValueType type)
	{
		// NAME_REQUIRED_MAP is indexed by ordinal as well; header, group and subordinates may be
		// built without a valid name.
		if (NAME_REQUIRED_MAP[(int) type] && !isValidName(name))
		{
			throw new GCVArgumentException(GCVException.ERR_INVALID_NAME);
		}

		this.name = name;
		this.type = type;
		// The display name starts empty, not null, so the getter never returns null until a caller
		// assigns null.
		displayName = string.Empty;
		description = null;
		modified = false;
	}


	/// <summary>
	/// Determines if a name is a valid value name.
	/// </summary>
	/// <param name="name">   The name to check
	/// </param>
	/// <returns>  true if the name is valid, false otherwise </returns>
	protected internal static bool isValidName(string name)
	{
		// A name must be non-empty and a legal XML name as judged by XmlUtil.isXmlName.
		return name != null && name.Length > 0 && XmlUtil.isXmlName(name);
	}


	/// <summary>
	/// Determines if text is valid in a Configuration Value Define Document.
	/// </summary>
	/// <param name="text">   The text to check
	/// </param>
	/// <returns>  true if the text is valid, false otherwise </returns>
	protected internal static bool isValidText(string text)
	{
		// Unlike names, empty text is allowed; only null or text that XmlUtil rejects fails.
		return text != null && XmlUtil.isXmlValid(text);
	}


	/// <summary>
	/// Clone common attributes into a new value. Copies the
	/// display name, description (if specified), hide status and item paths.
	/// </summary>
	/// <param name="newValue"> the new value to copy these attributes into. </param>
	protected internal virtual void cloneCommon(GCValue newValue)
	{
		// Clone all extra information.
		newValue.displayName = displayName;
		// Fields are copied directly instead of through the setters, so the clone skips the
		// display-name check and carries over the source's modified flag.
		newValue.displayNameRef = displayNameRef;
		newValue.description = description;
		newValue.descriptionRef = descriptionRef;
		newValue.hide = hide;
		newValue.mandatory = mandatory;
		newValue.modified = modified;
		if (xmlItems != null)
		{
			// Each item is cloned so that later edits to the copy's list do not touch the source's
			// list.
			newValue.xmlItems = new List<GCValue.XmlItem>();
			foreach (XmlItem xmlItem in xmlItems)
			{
				newValue.xmlItems.Add(xmlItem.cloneItem());
			}
		}
	}

	/// <summary>
	/// Returns the owner of this GCValue.
	/// 
	/// @return The owner of this GCValue
	/// </summary>
	public virtual IGCOwner getOwner()
	{
		return owner;
	}



	/// <summary>
	/// Sets the owner of this GCValue.
	/// 
	/// @param newOwner the new owner of this GCValue
	/// </summary>
	internal virtual void setOwner(IGCOwner newOwner)
	{
		this.owner = newOwner;
	}

	/// <summary>
	/// Return the status of modified for this GCV.
	/// 
	/// @return modified status of the GCV
	/// </summary>
	public virtual bool hasBeenModified()
	{
		return modified;
	}

	/// <summary>
	/// Reset the status of modified for this GCV to false.
	/// 
	/// </summary>
	public virtual void resetModified()
	{
		modified = false;
	}

	/// <summary>
	/// Adds a new XmlProcessingInstruction to the list of
	/// XmlItems that will be added to the configuration value after
	/// its type specific definition.
	/// </summary>
	/// <param name="target"> The processing instruction target </param>
	/// <param name="data"> The processing instruction data.
	/// 
	/// @since DirXML 2.0.2  (dxml 3.0.1d) </param>
	public virtual void addXmlProcessingInstruction(string target, string data)
	{
		if (xmlItems == null)
		{
			xmlItems = new List<XmlItem>();
		}

		xmlItems.Add(new GCValue.ProcessingInstruction(target, data));
	}


	/// <summary>
	/// Adds a new XmlComment to the list of
	/// XmlItems that will be added to the configuration value after
	/// its type specific definition.
	/// </summary>
	/// <param name="data"> The comment data.
	/// 
	/// @since DirXML 2.0.2  (dxml 3.0.1d) </param>
	public virtual void addXmlComment(string data)
	{
		if (xmlItems == null)
		{
			xmlItems = new List<XmlItem>();
		}

		xmlItems.Add(new GCValue.Comment(data));
	}

	/// <summary>
	/// Returns an iterator over the list of XML Items
	/// that have been added to the GCValue
	/// definition.
	/// </summary>
	/// <returns> Iterator over list of XmlItems; empty if none available.
	/// 
	/// @since DirXML 2.0.2  (dxml 3.0.1d) </returns>
	public virtual IEnumerable<XmlItem> XmlItems
	{
		get
		{
			if (xmlItems != null)
			{
				foreach (XmlItem xmlItem in xmlItems)
				{
					yield return xmlItem;
				}
			}
		}
	}


	/// <summary>
	/// This method produces a Node containing the value.  The
	/// conversion of the String value into type specific format is
	/// the same as that which this.Value returns.
	/// 
	/// @param document Used to get the tree builder for this
	/// value.
	/// 
	/// @return The GCValue type specific text node.
	/// </summary>
	public virtual XmlNode getXMLValue(XmlDocument document)
	{
		return document.CreateTextNode(Value);
	}

	/// <summary>
	/// This method constructs a new XML representation of this value and adds
	/// it to the given parent.
	/// 
	/// @return The XmlElement added to the tree
	/// </summary>
	internal virtual XmlElement toXml(XmlNode parent)
	{
		// Check for missing display name.
		if (DISPLAY_NAME_REQUIRED_MAP[(int) type])
		{
			// The check is repeated at output time because a display name can be set to null for
			// types that skip it, or a subclass may leave it unset.
			if (DisplayName == null || DisplayName.Length == 0)
			{
				throw new GCVStateException(GCVException.ERR_MISSING_DISPLAY_NAME);
			}
		}

		XmlDocument document = parent.OwnerDocument;
		XmlElement definition = document.CreateElement(GCVDtd.TAG_DEFINITION, null);

		// The element is attached to the parent before it is filled, so the returned node is
		// already in the tree.
		parent.AppendChild(definition);

		// A null-namespace attribute; a name that was allowed to be null is written through as-is.
		definition.SetAttribute(GCVDtd.ATTR_NAME, null, Name);
		definition.SetAttribute(GCVDtd.ATTR_TYPE, null, TypeString);
		definition.SetAttribute(GCVDtd.ATTR_DISPLAY_NAME, null, DisplayName);
		if (DisplayNameRef != null)
		{
			definition.SetAttribute(GCVDtd.ATTR_DISPLAY_NAME_REF, null, DisplayNameRef);
		}
		if (Hidden)
		{
			definition.SetAttribute(GCVDtd.ATTR_HIDE, null, GCVDtd.VAL_TRUE);
		}
		if (Mandatory)
		{
			definition.SetAttribute(GCVDtd.ATTR_MANDATORY, null, GCVDtd.VAL_TRUE);
		}

		// Process description
		if (description != null)
		{
			XmlElement descriptionElement = document.CreateElement(GCVDtd.TAG_DESCRIPTION, null);
			descriptionElement.AppendChild(document.CreateTextNode(description));
			if (DescriptionRef != null)
			{
				descriptionElement.SetAttribute(GCVDtd.ATTR_DESCRIPTION_REF, null, DescriptionRef);
			}
			definition.AppendChild(descriptionElement);
		}
		
		// Process type specific XML.
		addTypeXml(definition);

		// Process XML items, which follow the type specific definition
		addXmlItems(definition);

		return definition;
	}

	/// <summary>
	/// This method constructs a new XML representation of this value and adds
	/// it to the given parent.
	/// 
	/// @return The XmlElement added to the tree
	/// @deprecated Replaced by {@link #toXml}
	/// </summary>
	public virtual XmlElement toXML(XmlNode parent)
	{
		try
		{
			return toXml(parent);
		}
		catch (GCVException exp)
		{
			// GCVException is wrapped in a plain Exception for callers of this older entry point;
			// other exceptions pass through unchanged.
			throw new Exception("Error constructing XML for GCValue", exp);
		}
	}

	/// <summary>
	/// This method replaces the display name and description with their localized
	/// strings, if a display name reference or description reference is set.
	/// </summary>

	public virtual void localize(LocalizedMessageSource messageSource)
	{
		if (DisplayNameRef != null)
		{
			string message = messageSource.getMessage(DisplayNameRef, null);
			// A message identical to the key is treated as a lookup miss and leaves the current
			// text, as does a null or empty result.
			if (message != null && message.Length > 0 && !message.Equals(DisplayNameRef))
			{
				// Writing the field directly bypasses the setter's display-name check, and
				// modified is forced true even if the text did not change.
				displayName = message;
				modified = true;
			}
		}
		if (DescriptionRef != null)
		{
			string message = messageSource.getMessage(DescriptionRef, null);
			if (message != null && message.Length > 0 && !message.Equals(DescriptionRef))
			{
				description = message;
				modified = true;
			}
		}
	}


	/// <summary>
	/// A class representing illegal state cloning.
	/// </summary>
	public class IllegalCloneStateException : Exception
	{
		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="cause"> the cause of the exception. </param>
		public IllegalCloneStateException(Exception cause) : base(string.Empty, cause)
		{
		}
	}

	/// <summary>
	/// Determines the GCValue type that matches a provided string.
	/// </summary>
	/// <param name="typeString">   The type string
	/// </param>
	/// <returns>  The GCValue type </returns>
	public static ValueType typeFromString(string typeString)
	{
		// Linear, case-sensitive lookup; the array index is the enum ordinal, e.g. "enum" at index
		// 5 gives TYPE_ENUM.
		for (int i = 0; i < TYPE_MAP.Length; i++)
		{
			if (TYPE_MAP[i].Equals(typeString))
			{
				return (ValueType) i;
			}
		}
		// No match, including a null or empty string, gives TYPE_INVALID rather than an exception.
		return ValueType.TYPE_INVALID;
	}


	/// <summary>
	/// This method appends the stored XML items (processing instructions
	/// and comments) to the element.
	/// </summary>
	protected internal virtual void addXmlItems(XmlElement definition)
	{
		if (xmlItems != null)
		{
			foreach (XmlItem xmlItem in xmlItems)
			{
				xmlItem.append(definition);
			}
		}
	}


	/// <summary>
	/// An abstract base class for different kinds of XML items that can go along
	/// with a GCValue item.
	/// </summary>
	public abstract class XmlItem
	{
		/// <summary>
		/// Appends the item to the provided node.
		/// </summary>
		internal abstract XmlNode append(XmlNode parent);

		/// <summary>
		/// Method used in cloning.
		/// </summary>
		internal abstract GCValue.XmlItem cloneItem();
	}

	/// <summary>
	/// The XML types supported by GCVModel.
	/// </summary>
	public enum ValueType
	{
		/// <summary>
		/// Ordinals 0 to 13 must match the positions in TYPE_MAP and both required-name tables;
		/// reordering breaks all three lookups.
		/// </summary>
		TYPE_INVALID = -1, 
		TYPE_STRING = 0, 
		TYPE_BOOLEAN = 1, 
		TYPE_INTEGER = 2, 
		TYPE_REAL = 3, 
		TYPE_DN = 4, 
		TYPE_ENUM = 5, 
		TYPE_PASSWORD_REF = 6, 
		TYPE_GCV_REF = 7, 
		TYPE_HEADER = 8, 
		TYPE_GROUP = 9, 
		TYPE_SUBORDINATES = 10, 
		TYPE_LIST = 11, 
		TYPE_DN_REF = 12, 
		TYPE_STRUCTURED = 13
	}

	/// <summary>
	/// Class representing a processing instruction.
	/// </summary>
	public class ProcessingInstruction : XmlItem
	{
		/// <summary>
		/// Gets the target. </summary>
		/// <returns> the target. </returns>
		public virtual string Target
		{
			get
			{
				return target;
			}
		}

		/// <summary>
		/// Gets the data. </summary>
		/// <returns> the data. </returns>
		public virtual string Data
		{
			get
			{
				return data;
			}
		}

		/// <summary>
		/// The target for this PI. </summary>
		private string target;

		/// <summary>
		/// The data associated with this PI. </summary>
		private string data;

		/// <summary>
		/// Standard constructor. 
		/// </summary>
		internal ProcessingInstruction(string target, string data)
		{
			this.target = target;
			this.data = data;
		}

		/// <summary>
		/// Appends the PI to the provided XML node.
		/// </summary>
		/// <param name="parent"> the parent node. </param>
		/// <returns> the newly appended node. </returns>
		internal override XmlNode append(XmlNode parent)
		{
			// The instruction is created by the parent's owner document, so the parent must belong
			// to a document.
			return parent.AppendChild(parent.OwnerDocument.CreateProcessingInstruction(target, data));
		}

		/// <summary>
		/// Generates a string representation of the PI.
		/// @since DirXML 2.0.2 (dxml 3.0.1d)
		/// </summary>
		public override string ToString()
		{
			// Debug text only; the data is not escaped.
			return "<?" + target + " " + data + "?>";
		}


		/// <summary>
		/// CLone the item by building a copy and returning it.
		/// </summary>
		internal override XmlItem cloneItem()
		{
			return new ProcessingInstruction(target, data);
		}
	}

	/// <summary>
	/// Class for representing an XML Comment
	/// @since DirXML 2.0.2   (dxml 3.0.1d)
	/// </summary>
	public class Comment : XmlItem
	{
		/// <summary>
		/// Gets the data. </summary>
		/// <returns> the data. </returns>
		public virtual string Data
		{
			get
			{
				return data;
			}
		}

		/// <summary>
		/// The data associated with this comment. </summary>
		private string data;

		/// <summary>
		/// Standard constructor. 
		/// </summary>
		internal Comment(string data)
		{
			this.data = data;
		}

		/// <summary>
		/// Appends the comment to the provided XML node.
		/// </summary>
		/// <param name="parent"> the parent node. </param>
		/// <returns> the newly appended node. </returns>
		internal override XmlNode append(XmlNode parent)
		{
			// As with processing instructions, the parent must have an owner document.
			return parent.AppendChild(parent.OwnerDocument.CreateComment(data));
		}

		/// <summary>
		/// Generate a string version of the comment for use in debugging.
		/// </summary>
		/// <returns> the comment as a string. </returns>
		public override string ToString()
		{
			return "<!-- " + data + " -->";
		}


		/// <summary>
		/// CLone the item by building a copy and returning it.
		/// </summary>
		internal override XmlItem cloneItem()
		{
			return new Comment(data);
		}
	}
}
}
