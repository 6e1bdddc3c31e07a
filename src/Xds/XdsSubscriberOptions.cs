/*
 * Adds no members to XdsShimOptions and shares its on-demand shim-parameter lookup.
 */
using System.Xml;

namespace DXMLBase.Xds
{
	public class XdsSubscriberOptions : XdsShimOptions
	{
		internal XdsSubscriberOptions(XmlElement xdsSubscriberOptions) : base(xdsSubscriberOptions)
		{
		}
	}
}
