/*
 * Status exception fixed at the retry level, so a status report built from it gets level "retry".
 */
using System;

namespace DXMLBase.Xds
{
	public class XdsRetryException : XdsStatusException
	{
		const XdsStatusReport.LevelValue THIS_CLASS_LEVEL = XdsStatusReport.LevelValue.RETRY;

		public XdsRetryException(string message) : base(XdsStatusReport.LevelValue.RETRY, message)
		{
		}

		public XdsRetryException(string message, Exception cause) : base(XdsStatusReport.LevelValue.RETRY, message, cause)
		{
		}
	}
}
