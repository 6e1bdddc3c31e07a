namespace DXMLBase.Gcv
{
	using System;
	using System.Xml;

	/*
		--------------------------------------------------------------------------------
		GCVXmlParseException marks exceptions having to do with incorrect syntax in the
		DXML XML.
		--------------------------------------------------------------------------------
	*/
	[System.Serializable]
	public class GCVXmlParseException : GCVException
	{
		public const int GCV_SUBORDINATES_MESSAGE = GCVException.ERR_SUBORDINATE_NOT_ALLOWED;
		/// <summary>
		/// Overloads add format arguments for the message and the XML node where the syntax fault
		/// was found.
		/// </summary>
		public GCVXmlParseException(int code)
			: base(code)
		{
		}
		/// <summary>
		/// The node lets the base report where in the document the fault was found.
		/// </summary>
		public GCVXmlParseException(int code, XmlNode node)
			: base(code, node)
		{
		}
		/// <summary>
		/// The parms fill the numbered placeholders of the message for this code.
		/// </summary>
		public GCVXmlParseException(int code, Object[] parms)
			: base(code, parms)
		{
		}
		public GCVXmlParseException(int code, Object[] parms, XmlNode node)
			: base(code, parms, node)
		{
		}
	}//GCVXmlParseException
}//namespace DXMLBase.Gcv
