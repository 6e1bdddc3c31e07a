namespace DXMLBase {
	using System.Xml;

	/// <summary>
	/// Publication runs inside start; events are pushed through the command processor it is given.
	/// </summary>
	public interface IPublicationShim
	{
		/*
			--------------------------------------------------------------------------------
			init - called by the driver manager to initialize the publication portion
			of the driver's shim.
			--------------------------------------------------------------------------------
		*/
		XmlDocument init(
			XmlDocument                 initParameters);

		/*
			--------------------------------------------------------------------------------
			start - called by the driver manager to initiate the publication portion
			of the driver's shim.  The shim can use execute as many times as it wishes.
			It should not use query.
			--------------------------------------------------------------------------------
		*/
		XmlDocument start(
			IXmlCommandProcessor          execute);
	}//IPublicationShim
}//DXMLBase
