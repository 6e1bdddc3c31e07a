/*
 * An XdsQuery tagged OpType.QueryEx, with all query properties inherited unchanged.
 */
using System.Xml;

namespace DXMLBase.Xds
{
	public class XdsQueryEx : XdsQuery
	{
		internal XdsQueryEx(XmlElement queryEx) : base(queryEx, OpType.QueryEx)
		{
		}
	}
}
