namespace DXMLBase {
	using System.Xml;

	/// <summary>
	/// The main entry a driver implements; the subscription and publication parts are obtained from
	/// it.
	/// </summary>
	public   interface IDriverShim
	{
		/*
			--------------------------------------------------------------------------------
			init - called by the driver manager to initialize the driver's shim.
			--------------------------------------------------------------------------------
		*/
		XmlDocument init(
				XmlDocument                 initParameters);

		/*
		-------------------------------------------------------------------------------- 
		getSchema - called by the coder to get the schema document from driver. 
		-------------------------------------------------------------------------------- 
		*/
		XmlDocument getSchema(
				XmlDocument initParameters);

		/*
			--------------------------------------------------------------------------------
			shutdown - called by the driver manager during shutdown.  The shim
			should clean up all allocated resources.  After shutdown, the driver may
			not send any messages.
			--------------------------------------------------------------------------------
		*/
		XmlDocument shutdown(
			XmlDocument                 reason);

		/*
			--------------------------------------------------------------------------------
			getSubscriptionShim - called by the driver manager if the driver has
			subscriber capabilities.  This function should return an instance of
			the subscription portion of the shim.
			--------------------------------------------------------------------------------
		*/
		ISubscriptionShim getSubscriptionShim();

		/*
			--------------------------------------------------------------------------------
			getPublicationShim - called by the driver manager if the driver has
			publisher capabilities.  This function should return an instance of
			the publication portion of the shim.
			--------------------------------------------------------------------------------
		*/
		IPublicationShim getPublicationShim();
	}//IDriverShim
}//DXMLBase
