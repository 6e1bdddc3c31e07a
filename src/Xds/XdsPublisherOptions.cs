/*
 * Adds no members to XdsShimOptions, which builds shim parameters once, on demand.
 */
using System.Xml;

namespace DXMLBase.Xds
{
	public class XdsPublisherOptions : XdsShimOptions
	{
		internal XdsPublisherOptions(XmlElement xdsPublisherOptions) : base(xdsPublisherOptions)
		{
		}
	}
}
