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
		/// <summary>
		/// Carries only a message code, with no arguments or XML node for locating the fault.
		/// </summary>
		public GCVStateException(int code)
			: base(code)
		{
		}
	}//GCVStateException
}//namespace DXMLBase.Gcv
