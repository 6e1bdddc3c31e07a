namespace DXMLBase.Gcv {

using System;
using System.Xml;

/// <summary>
/// This class defines the exceptions thrown by the Configuration Value Model.  Most exceptions
/// thrown by the model are *normal* exceptions and represent invalid data.  Some thrown exceptions
/// are probably not typically encountered.  For instance, adding a
/// <seealso cref="GCValue"/> of type GCStringValue into an empty 
/// <seealso cref="GCValue"/> whose type is not set (like TYPE_INTEGER) will cause an
/// exception.
/// 
/// @version GCVModel 2.7
/// </summary>
[Serializable]
public class GCVException : Exception
{
	/// <summary>
	/// Defines the starting point for error codes. </summary>
	private const int ERR_START = 1;
	/// <summary>
	/// Codes are not contiguous: 5 to 10 and 38 to 50 are unused. The number also forms the
	/// resource key, so renumbering breaks message lookup.
	/// </summary>
	public const int ERR_VALUE_NULL = 1;
	public const int ERR_VALUE_INVALID_CHAR = 2;
	public const int ERR_VALUE_OUT_OF_RANGE = 3;
	public const int ERR_VALUE_INCOMPLETE = 4;
	public const int ERR_MISSING_DISPLAY_NAME = 11;
	public const int ERR_MISSING_ENUM_CHOICES = 12;
	public const int ERR_DUPLICATE_ENUM_CHOICE = 13;
	public const int ERR_INVALID_TYPE_SPECIFIER = 14;
	public const int ERR_DUPLICATE_VALUE_NAME = 15;
	public const int ERR_INSERTION_POINT_NOT_FOUND = 16;
	public const int ERR_BAD_DN_FORMAT = 17;
	public const int ERR_BAD_DN_DELIMS = 18;
	public const int ERR_BAD_RANGE_VALUE = 19;
	public const int ERR_INVALID_NAME = 20;
	public const int ERR_MISSING_DOCUMENT_ELEMENT = 21;
	public const int ERR_MISSING_DEFINITIONS_ELEMENT = 22;
	public const int ERR_MULTIPLE_DEFINITIONS_ELEMENT = 23;
	public const int ERR_BAD_XML = 24;
	public const int ERR_MISSING_ACTIVE_VALUE = 25;
	public const int ERR_INVALID_GROUP_LEADER = 26;
	public const int ERR_INVALID_ACTIVE_VALUE = 27;
	public const int ERR_SUBORDINATE_NOT_ALLOWED = 28;
	public const int ERR_TYPE_NOT_ALLOWED_HERE = 29;
	public const int ERR_HEADER_NOT_ALLOWED_HERE = 30;
	public const int ERR_REFERENCE_NOT_ALLOWED_HERE = 31;
	public const int ERR_MUST_BE_TRUE_OR_FALSE = 32;
	public const int ERR_BAD_DN_SPACE = 33;
	public const int ERR_MISSING_TEMPLATE = 34;
	public const int ERR_INVALID_INSTANCE_COUNT = 35;
	public const int ERR_INVALID_INSTANCE_VALUE = 36;
	public const int ERR_MISSING_INSTANCE_VALUE = 37;
	public const int ERR_VALUE_REFERENCE_NOT_FOUND = 51;
	public const int IAE_NULL_STRING = GCVException.ERR_VALUE_NULL;
	public const int IAE_BAD_CHARACTER = GCVException.ERR_VALUE_INVALID_CHAR;
	public const int IAE_BAD_RANGE_SPEC = GCVException.ERR_BAD_RANGE_VALUE;
	public const int IAE_TYPE = GCVException.ERR_TYPE_NOT_ALLOWED_HERE;
	public const int IAE_NO_SUCH_VALUE = GCVException.ERR_INSERTION_POINT_NOT_FOUND;
	public const int IAE_DUPLICATE_VALUE = GCVException.ERR_DUPLICATE_VALUE_NAME;
	public const int IAE_INSTANCE_COUNT = GCVException.ERR_INVALID_INSTANCE_COUNT;
	public const int IAE_BAD_ACTIVEVALUE = GCVException.ERR_MISSING_ACTIVE_VALUE;
	public const int XML_BAD_SUBORDINATES_ACTIVE_VALUE = GCVException.ERR_INVALID_ACTIVE_VALUE;
	public const int XML_HEADER_NOT_ALLOWED = GCVException.ERR_HEADER_NOT_ALLOWED_HERE;
	public const int XML_BAD_STRUCTURE_TEMPLATE = GCVException.ERR_MISSING_TEMPLATE;
	public const int XML_INST_HAS_MISSING_CHILDREN = GCVException.ERR_MISSING_INSTANCE_VALUE;

	/// <summary>
	/// The common XML location string
	/// @since DirXML 2.0.2 (dxml 3.0.1d)
	/// </summary>
	private const string MSG_XML_LOCATION = "gce_xloc";

	/// <summary>
	/// The common XML location line number string
	/// @since DirXML 2.0.2 (dxml 3.0.1d)
	/// </summary>
	private const string MSG_XML_LOCATION_LN = "gce_xlocln";

	/// <summary>
	/// The exception code. </summary>
	private int code;

	/// <summary>
	/// The message source to retrieve localized messages. </summary>
	protected static LocalizedMessageSource messageSource = new LocalizedMessageSource(GCVExceptionMsgs.ResourceManager);

	/// <summary>
	/// The value name associated (if any) with the exception. </summary>
	private string valueName;

	/// <summary>
	/// The associated node (if any) with the exception. </summary>
	private XmlNode node;


	/// <summary>
	/// Gets the code. </summary>
	/// <returns> the code. </returns>
	public virtual int Code
	{
		get
		{
			return code;
		}
	}

	/// <summary>
	/// Gets the valueName. </summary>
	/// <returns> the valueName. </returns>
	public virtual string ValueName
	{
		get
		{
			return valueName;
		}
	}

	/// <summary>
	/// Gets the node. </summary>
	/// <returns> the node.
	/// @since SecureDriver 1.1.3 </returns>
	public virtual XmlNode Node
	{
		get
		{
			return node;
		}
	}

	/// <summary>
	/// Constructs a GCVException. </summary>
	/// <param name="code"> one of the ERR_ codes. </param>
	public GCVException(int code) : base(_getMessage(code))
	{
		this.code = code;
		valueName = null;
	}

	/// <summary>
	/// Constructs a GCVException based on a given code and node.
	/// </summary>
	/// <param name="code"> one of the ERR_ codes. </param>
	/// <param name="node"> extra context information to include
	/// @since Kanaka 2.7.2 </param>
	public GCVException(int code, XmlNode node) : base(_getMessage(code, node))
	{
		this.code = code;
		valueName = null;
		this.node = node;
	}

	/// <summary>
	/// Constructs a GCVException using the name from a GCValue. </summary>
	/// <param name="code">  one of the ERR_ codes. </param>
	/// <param name="value"> the associated configuration value. </param>
	public GCVException(int code, GCValue value) : base(_getMessage(code, new object[]{value.Name}))
	{
		// The value must be non-null; its name is used both in the message and as ValueName.
		this.code = code;
		valueName = value.Name;
	}

	/// <summary>
	/// Constructs a GCVException based on a given code, value, and node.
	/// </summary>
	/// <param name="code"> one of the ERR_ codes. </param>
	/// <param name="value"> the associated configuration value. </param>
	/// <param name="node"> extra context information to include
	/// @since Kanaka 2.7.2 </param>
	public GCVException(int code, GCValue value, XmlNode node) : base(_getMessage(code, new object[]{value.Name}, node))
	{
		this.code = code;
		valueName = value.Name;
		this.node = node;
	}

	/// <summary>
	/// Constructs a GCVException based on a code and the provided parameters. </summary>
	/// <param name="code">  one of the ERR_ codes. </param>
	/// <param name="parms"> an array of objects representing the complete list of format parameters. </param>
	public GCVException(int code, object[] parms) : base(_getMessage(code, parms))
	{
		this.code = code;
		valueName = null;
	}


	/// <summary>
	/// Constructs a GCVException based on a code and the provided parameters.
	/// </summary>
	/// <param name="code"> one of the ERR_ codes. </param>
	/// <param name="parms"> an array of objects representing the complete list of format parameters. </param>
	/// <param name="node">  extra context information to include.
	/// @since Kanaka 2.7.2 </param>
	public GCVException(int code, object[] parms, XmlNode node) : base(_getMessage(code, parms, node))
	{
		this.code = code;
		valueName = null;
		this.node = node;
	}

	/// <summary>
	/// Method that returns a string containing the node, document or
	/// file name if it was provided.
	/// </summary>
	/// <returns> String containing node, document or file name if provided </returns>

	private static string getNodeString(XmlNode node)
	{

		if (node != null)
		{
			// BaseURI may be empty for nodes built in memory; callers then append nothing.
			return node.BaseURI;
		}

		return string.Empty;
	}

	/// <summary>
	/// Construct the appropriate message name from the specified code. </summary>
	/// <param name="code"> a GCVException error code. </param>
	/// <returns> The message from the resources. </returns>
	private static string _getMessageName(int code)
	{
		// The code is zero-padded to four digits, e.g. 20 gives "msg_0020" and 51 gives
		// "msg_0051".
		return string.Format( "msg_{0}",code.ToString("0000"));
	}

	/// <summary>
	/// Retrieve the appropriate message from the underlying resource. </summary>
	/// <param name="code"> a valid GCVException error code.
	/// </param>
	/// <returns> The message from the resources. </returns>
	private static string _getMessage(int code)
	{
		string message = messageSource.getMessage(_getMessageName(code), null);

		if (message == null || message.Length == 0)
		{
			// When no resource text exists the message falls back to the bare code number, so an
			// exception is never built with an empty message.
			message = Convert.ToString(code);
		}

		return message;
	}


	/// <summary>
	/// Returns the message from the underlying resource for given code
	/// and appends the node or file name if provided.
	/// Method that returns a string containing the node, document or
	/// file name if it was provided.</summary>
	/// <returns> String containing node, document or file name if provided
	/// @since Kanaka 2.7.2 </returns>
	private static string _getMessage(int code, XmlNode node)
	{
		string message = _getMessage(code);

		// _getMessage already substitutes the code for an empty message, so this fallback never
		// fires.
		if (message == null || message.Length == 0)
		{
			message = Convert.ToString(code);
		}

		string nodeString = getNodeString(node);
		if (!string.IsNullOrEmpty(nodeString))
		{
			message = message + "\n" + nodeString;
		}
		return message;
	}


	/// <summary>
	/// Returns the message from the underlying resources, replacing provided parameters
	/// into the message.
	/// </summary>
	/// <param name="code">   one of the valid GCV error codes. </param>
	/// <param name="parms">  the array of parameters to be replaced in the message. </param>
	/// <returns>  the message from the underlying resources, with the provided
	/// parameters replaced. </returns>
	private static string _getMessage(int code, object[] parms)
	{

		// Parameters go to the message source for formatting; a null array means no substitution.
		string message = messageSource.getMessage(_getMessageName(code), parms);
		if (message == null || message.Length == 0)
		{
			message = Convert.ToString(code);
		}

		return message;
	}


	/// <summary>
	/// Returns the message from the underlying resources, replacing provided parameters
	/// into the message and appending the node or file name if provided.
	/// Method that returns a string containing the node, document or
	/// file name if it was provided.</summary>
	/// <returns> String containing node, document or file name if provided
	/// @since Kanaka 2.7.2 </returns>
	private static string _getMessage(int code, object[] parms, XmlNode node)
	{
		string message = _getMessage(code, parms);

		if (message == null || message.Length == 0)
		{
			message = Convert.ToString(code);
		}

		string nodeString = getNodeString(node);
		if (!string.IsNullOrEmpty(nodeString))
		{
			message = message + "\n" + nodeString;
		}
		return message;
	}
}

}
