/*
 * Wraps a component element as an XdsValueBase, adding no members.
 */
using System.Xml;
using DXMLBase;

namespace DXMLBase.Xds
{
	public class XdsComponent : XdsValueBase  
	{
		public XdsComponent(XmlElement componentElement) : base (componentElement)
		{
		}
	}
}
