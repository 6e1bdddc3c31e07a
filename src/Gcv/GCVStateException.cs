namespace DXMLBase.Gcv
{
	using System;

/*
	--------------------------------------------------------------------------------
	The GCVStateException marks exceptions related to type mis-match, index out-of-
	bounds, and value-not-found conditions.
	--------------------------------------------------------------------------------
*/
	[System.Serializable]
	public class GCVStateException : GCVException
	{
		public const int NO_ENUM_TYPE_MESSAGE = GCVException.ERR_MISSING_ENUM_CHOICES;
		public const int NO_VALUE_MESSAGE = GCVException.ERR_VALUE_NULL;
		public const int DISPLAY_NAME_MESSAGE = GCVException.ERR_MISSING_DISPLAY_NAME;
		public const int INVALID_CONTROL_MESSAGE = GCVException.ERR_INVALID_GROUP_LEADER;
		/// <summary>
		/// Carries only a message code, with no arguments or XML node for locating the fault.
		/// </summary>
		public GCVStateException(int code)
			: base(code)
		{
		}
	}//GCVStateException
}//namespace DXMLBase.Gcv
