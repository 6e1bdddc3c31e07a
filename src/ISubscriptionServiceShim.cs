namespace DXMLBase {
	using System.Xml;

	/// <summary>
	/// Same contract as ISubscriptionShim, returned separately for drivers that implement
	/// IDriverShimV1.
	/// </summary>
	public interface ISubscriptionServiceShim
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
	}//ISubscriptionServiceShim
}//DXMLBase
