namespace DXMLBase {
	using System.Xml;

	/// <summary>
	/// Takes a query document and returns the response document.
	/// </summary>
	public interface IXmlQueryProcessor
	{
		/*
			--------------------------------------------------------------------------------
			query - all XML queries must pass through here.
			--------------------------------------------------------------------------------
		*/
		XmlDocument query(
			XmlDocument                 doc);

	}//IXmlQueryProcessor
}//DXMLBase
