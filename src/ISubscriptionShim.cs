namespace DXMLBase {
	using System.Xml;

	/// <summary>
	/// Each execute call receives a query processor that the shim can use to read data back while
	/// handling that message.
	/// </summary>
	public interface ISubscriptionShim
	{
		/*
		--------------------------------------------------------------------------------
		init - called by the driver manager to initialize the subscription portion
		of the driver's shim.
		--------------------------------------------------------------------------------
		*/
		XmlDocument init(
			XmlDocument             initParameters);

		/*
		--------------------------------------------------------------------------------
		execute - called by the driver manager to deliver a subscription message
		to the adapter.  The callbacks can be used as many times as desired.
		--------------------------------------------------------------------------------
		*/
		XmlDocument execute(
			XmlDocument		    doc,
			IXmlQueryProcessor        query);
	}//ISubscriptionShim
}//DXMLBase
