/*
 * Holds an association and object name that are parsed from, or formatted as, a bracketed value
 * such as "[a1]obj".
 */
using System;

namespace DXMLBase.Xds
{
	/**
	 * A simple structure class for values of the form "[association]objectName".
	 */
	public class XdsReferentialValue
	{
		const char START_DELIM = '[';
		const char END_DELIM = ']';
		
		public XdsReferentialValue(string association, string objectName)
		{
			this.Association = association;
			this.ObjectName = objectName;
		}
		
		public XdsReferentialValue(string value)
		{
			int startIndex = value.IndexOf(START_DELIM);
			int endIndex = value.IndexOf(END_DELIM);
			// The text must begin with '[' and contain a ']'. The association is everything
			// between index 0 and the first ']'.
			if ((startIndex != 0) || (endIndex == -1))
				throw new Exception("Not a valid referential value");

			// For "[a1]obj", endIndex is 3, so Association is "a1" and ObjectName is "obj". For
			// "[a1]", ObjectName is the empty string.
			this.Association = value.Substring(1, endIndex - 1);
			if (endIndex < value.Length)
				this.ObjectName = value.Substring(endIndex + 1);
			else
				this.ObjectName = null;
		}
		
		public string Association
		{
			get; set;
		}
		
		public string ObjectName
		{
			get; set;
		}
		
		public override string ToString()
		{
			return "[" + this.Association + "]" + this.ObjectName;
		}

		/// <summary>
		/// Keeps only the bracketed association and drops the object name.
		/// </summary>
		public string ToNormalizedString()
		{
			return "[" + this.Association + "]";
		}
	}
}
