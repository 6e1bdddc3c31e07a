#region Using directives

using System;


#endregion

namespace DXMLBase.Xds
{
	/// <summary>
	/// This is a proxy exception indicating a return FAILURE or
	/// SUCCESS_WITH_WARNINGS status. See dxml-4.5.dtd and the XDS
	/// documentation for the various warning codes.
	/// </summary>
	public class XdsWarningException : XdsStatusException
	{
		/// <summary>
		/// Kept for reference only; both constructors pass WARNING directly.
		/// </summary>
		private const XdsStatusReport.LevelValue THIS_CLASS_LEVEL = XdsStatusReport.LevelValue.WARNING;


		///<summary> The code and document from a warning/failure status element.
		/// See dxml-4.5.dtd and  the XDS documentation for the warning codes which can be thrown. </summary>
		public XdsWarningException(string message) : base(XdsStatusReport.LevelValue.WARNING, message)
		{
		}

		public XdsWarningException(string message, Exception cause) : base(XdsStatusReport.LevelValue.WARNING, message, cause)
		{
		}
	}
}
