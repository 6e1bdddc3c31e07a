using System.Xml;

namespace DXMLBase.Xds
{
	/// <summary>
	/// Wraps a &lt;search-class&gt; element.
	/// </summary>
	public class XdsSearchClass : XdsElement
	{
		internal XdsSearchClass(XmlElement xdsSearchClass) : base(xdsSearchClass)
		{
		}
		
		/**
		 * The name of the class specified in the "class-name" attribute,
		 * or the empty string if no class-name was specified.
		 * <P>
		 * This property reads/writes the "class-name" attribute on the given
		 * <search-class> element.
		 */
		public string ClassName
		{
			get { return this.getAttr("class-name", string.Empty); }
			set { this.setAttr("class-name", value, string.Empty); }
		}
	}
}
