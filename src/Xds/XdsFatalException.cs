using System;


namespace DXMLBase.Xds
{
	/// <summary>
	/// Used when a driver encounters a fatal error while processing a document that requires the driver to exit.  It is a normal exception that
	/// allows bundling a status-fatal into it.
	/// </summary>
	public class XdsFatalException : XdsStatusException
	{
		/// <summary>
		/// This constant matches the level passed to the base constructors but is not itself read.
		/// </summary>
		private const XdsStatusReport.LevelValue THIS_CLASS_LEVEL = XdsStatusReport.LevelValue.FATAL;

        public XdsFatalException(String message) : base(XdsStatusReport.LevelValue.FATAL, message)
		{
		}

        public XdsFatalException(String message, Exception cause) : base(XdsStatusReport.LevelValue.FATAL, message, cause)
		{
		}
	}
}
