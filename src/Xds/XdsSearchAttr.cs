using System.Xml;

namespace DXMLBase.Xds
{
	/**
	 * Wraps a <search-attr> element.
	 */
	public class XdsSearchAttr : XdsValueParent
	{
		/// <summary>
		/// Wraps a &lt;search-attr&gt; element, whose children may carry values.
		/// </summary>
		internal XdsSearchAttr(XmlElement xdsSearchAttr) : base(xdsSearchAttr)
		{
		}
		
		/**
		 * The name of the attribute, or the empty string if the "attr-name"
		 * attribute was not specified.
		 * <P>
		 * This property reads/writes the "attr-name" attribute on the given
		 * <search-attr> element.
		 */
		public string AttrName
		{
			get { return this.getAttr("attr-name", string.Empty); }
			set { this.setAttr("attr-name", value, string.Empty); }
		}
	}
}
