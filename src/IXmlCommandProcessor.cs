namespace DXMLBase {
	using System.Xml;

	/// <summary>
	/// The query processor passed to execute can be handed back to the client and used after
	/// execute returns.
	/// </summary>
	public interface IXmlCommandProcessor
	{
		//An XML command processor must take an incoming command
		//and return a response.  In addition, it must take a
		//IXMLQueryProcessor object, which it can then return to its
		//client.  The Client can then use the IXmlQueryProcessor
		//object for the duration of the client.
		XmlDocument execute(
			XmlDocument		    doc,
			IXmlQueryProcessor        query);

	}//IXmlCommandProcessor
}//DXMLBase
