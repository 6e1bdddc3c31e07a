using System;


namespace DXMLBase.Xds
{
	/// <summary>
	/// Used when a driver encounters an error while processing a document.  It is a normal exception that allows bundling
	/// a status into it.
	/// </summary>
	public class XdsErrorException : XdsStatusException
	{
		/// <summary>
		/// This constant matches the level passed to the base constructors but is not itself read.
		/// </summary>
		private const XdsStatusReport.LevelValue THIS_CLASS_LEVEL = XdsStatusReport.LevelValue.ERROR;

        public XdsErrorException(String message) : base(XdsStatusReport.LevelValue.ERROR, message)
		{
		}

        public XdsErrorException(String message, Exception cause) : base(XdsStatusReport.LevelValue.ERROR, message, cause)
		{
		}
	}
}
