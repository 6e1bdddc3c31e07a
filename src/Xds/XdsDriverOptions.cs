using System.Xml;
using DXMLBase;

namespace DXMLBase.Xds
{
	/// <summary>
	/// The &lt;driver-options&gt; element in an engine request.
	/// </summary>
	public class XdsDriverOptions : XdsShimOptions
	{
		/// <summary>
		/// All behaviour comes from XdsShimOptions.
		/// </summary>
		internal XdsDriverOptions(XmlElement xdsDriverOptions)
			: base(xdsDriverOptions)
		{
		}
	}
}
