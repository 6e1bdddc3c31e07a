/*
 * Element wrapper that adds nothing beyond XdsElement.
 */
using System.Xml;

namespace DXMLBase.Xds
{
	public class XdsRemoveAllValues : XdsElement
	{
		internal XdsRemoveAllValues(XmlElement xdsElement) : base(xdsElement)
		{
		}
	}
}
