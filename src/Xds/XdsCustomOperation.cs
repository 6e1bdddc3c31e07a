/*
 * Wraps an operation element tagged with OpType.Custom, adding no members.
 */
using System.Xml;

namespace DXMLBase.Xds
{
	public class XdsCustomOperation : XdsOperation
	{
		internal XdsCustomOperation(XmlElement opElement)
			: base(opElement, OpType.Custom)
		{
		}
	}
}
