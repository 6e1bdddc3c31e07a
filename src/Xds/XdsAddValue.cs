using System.Xml;

namespace DXMLBase.Xds
{
	/// <summary>
	/// This class provides the ability to examine the &lt;add-value&gt; XmlElement.
	/// It is a subclass of <see cref="XdsValueParent"/>.
	/// </summary>
	public class XdsAddValue : XdsValueParent
	{
		/// <summary>
		/// Internal constructor.
		/// </summary>
		/// <param name="xdsAddValue">an &lt;add-value&gt; XmlElement.</param>
		internal XdsAddValue(XmlElement xdsAddValue)
			: base(xdsAddValue)
		{
		}
	}
}
