namespace DXMLBase.Gcv
{
	/// <summary>
	/// Class that holds common definitions related
	/// to the Configuration Value DTD. 
	/// @version DirXML 2.1
	/// </summary>
	public abstract class GCVDtd
	{
		/// <summary>
		/// @exclude </summary>
		public const string VAL_STRING = "string";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_BOOLEAN = "boolean";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_INTEGER = "integer";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_REAL = "real";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_DN = "dn";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_ENUM = "enum";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_PASSWORD_REF = "password-ref";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_DN_REF = "dn-ref";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_LIST = "list";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_STRUCTURED = "structured";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_LDAP = "ldap";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_SLASH = "slash";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_QUALIFIED_SLASH = "qualified-slash";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_DOT = "dot";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_QUALIFIED_DOT = "qualified-dot";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_CUSTOM = "custom";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_DIRXML = "dirxml";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_APPLICATION = "application";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_TRUE = "true";

		/// <summary>
		/// @exclude </summary>
		public const string VAL_FALSE = "false";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_NAME = "name";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_DISPLAY_NAME = "display-name";
	
		/// <summary>
		/// @exclude </summary>
		public const string ATTR_DISPLAY_NAME_REF = "display-name-ref";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_DESCRIPTION_REF = "description-ref";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_TYPE = "type";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_DN_TYPE = "dn-type";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_DN_DELIMS = "dn-delims";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_DN_SPACE = "dn-space";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_RANGE_LO = "range-lo";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_RANGE_HI = "range-hi";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_ACTIVE_VALUE = "active-value";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_HIDE = "hide";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_ITEM_SEPARATOR = "item-separator";

		/// <summary>
		/// @exclude
		/// @deprecated Use {@link #ATTR_DISPLAY_NAME}
		/// </summary>
		public const string ATTR_ATTR_NAME = "attr-name";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_AUX_CLASS_NAME = "aux-class-name";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_MULTILINE = "multiline";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_TYPE_HINT = "type-hint";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_MANDATORY = "mandatory";
		
		/// <summary>
		/// @exclude </summary>
		public const string ATTR_DRIVER_PARAM_NAME = "driver-param-name";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_MIN_COUNT = "min-count";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_MAX_COUNT = "max-count";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_VALUE_SEPARATOR = "value-separator";

		/// <summary>
		/// @exclude </summary>
		public const string ATTR_INSTANCE_SEPARATOR = "instance-separator";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_CONFIGURATION_VALUES = "configuration-values";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_DEFINITIONS = "definitions";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_DEFINITION = "definition";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_VALUE = "value";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_DESCRIPTION = "description";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_ENUM_CHOICE = "enum-choice";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_HEADER = "header";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_GROUP = "group";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_SUBORDINATES = "subordinates";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_GCV_REF = "gcv-ref";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_LIST = "list";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_ITEM = "item";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_TARGET_CLASS = "target-class";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_TEMPLATE = "template";

		/// <summary>
		/// @exclude </summary>
		public const string TAG_INSTANCE = "instance";
		
		/// <summary>
		/// @exclude
		/// @since DirXML 2.0.2   (dxml 3.0.1d)
		/// </summary>
		public const string ATTR_XML_SPACE = "xml:space";

		/// <summary>
		/// @exclude
		/// @since DirXML 2.0.2   (dxml 3.0.1d)
		/// </summary>
		public const string VAL_PRESERVE = "preserve";

		/// <summary>
		/// @exclude </summary>
		public const string XML_NAMESPACE = "http://www.w3.org/XML/1998/namespace";
	}

}
