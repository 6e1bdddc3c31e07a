/*
 * Operation wrapper that only fixes its type as OpType.QuerySchema.
 */
using System.Xml;

namespace DXMLBase.Xds
{
	public class XdsQuerySchema : XdsOperation
	{
		internal XdsQuerySchema(XmlElement opElement) : base(opElement, OpType.QuerySchema)
		{
		}
	}
}
