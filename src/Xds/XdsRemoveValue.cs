/*
 * Remove-value wrapper that inherits all value handling from XdsValueParent.
 */
using System.Xml;

namespace DXMLBase.Xds
{
	/**
	 * Wraps a <remove-value> element.
	 */
 	public class XdsRemoveValue : XdsValueParent
	{
		internal XdsRemoveValue(XmlElement xdsRemoveValue) : base(xdsRemoveValue)
		{
		}
	}
}
