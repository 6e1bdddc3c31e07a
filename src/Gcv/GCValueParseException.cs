namespace DXMLBase.Gcv
{

using System;

/// <summary>
/// This GCV exception indicates that a GCV value was syntactically
/// or semantically incorrect.
/// @version GCVModel 2.6 Release 4 Beta
/// @exclude
/// </summary>
[Serializable]
public class GCValueParseException : GCVException
{
	public const int NO_TEXT_MESSAGE = GCVException.ERR_VALUE_NULL;
	public const int INVALID_CHAR_MESSAGE = GCVException.ERR_VALUE_INVALID_CHAR;
	public const int INVALID_TEXT_MESSAGE = GCVException.ERR_VALUE_OUT_OF_RANGE;
	/// <summary>
	/// Gets the errIndex. </summary>
	/// <returns> the errIndex. </returns>
	public virtual int ErrIndex
	{
		get
		{
			return errIndex;
		}
	}

	/// <summary>
	/// When value is known, the index into the value string
	/// of the parse error </summary>
	private int errIndex;

	/// <summary>
	/// Standard constructor with only a code.
	/// @since DirXML 3.0.4b   (dxml 3.0.4)
	/// </summary>
	public GCValueParseException(int code) : base(code)
	{

		// -1 means the position in the value string is unknown.
		errIndex = - 1;
	}

	/// <summary>
	/// Constructor identifying the value causing the exception.
	/// @since DirXML 3.0.4b   (dxml 3.0.4)
	/// </summary>
	public GCValueParseException(int code, GCValue value) : base(code, value)
	{

		errIndex = - 1;
	}

	/// <summary>
	/// An exception with an error index. </summary>
	/// <param name="code"> a valid exception code.
	/// </param>
	/// <param name="errIndex"> the index into the value string of the error
	/// @since DirXML 3.0.4b   (dxml 3.0.4) </param>
	public GCValueParseException(int code, int errIndex) : base(code)
	{
		// The index is stored as given; no range check is made against the value string.
		this.errIndex = errIndex;
	}

	/// <summary>
	/// An exception that identifies the value causing the error as well
	/// as an error index.
	/// @since DirXML 3.0.4b   (dxml 3.0.4)
	/// </summary>
	public GCValueParseException(int code, int errIndex, GCValue value) : base(code, value)
	{

		this.errIndex = errIndex;
	}
}

}
