using System;
using System.Xml;

namespace DXMLBase.Xds
{
	/// <summary>
	/// Wraps a &lt;read-attr&gt; element, whose children may carry values.
	/// </summary>
	public class XdsReadAttr : XdsValueParent
	{
		internal XdsReadAttr(XmlElement xdsReadAttr) : base(xdsReadAttr)
		{
		}
		
		/**
		 * The name of the attribute to be read, or the empty string if the
		 * "attr-name" attribute was not specified.
		 * <P>
		 * This property reads/writes the "attr-name" attribute on the given
		 * <read-attr> element.
		 */
		public string AttrName
		{
			get { return this.getAttr("attr-name", string.Empty); }
			// Setting null or an empty string removes the attribute.
			set { this.setAttr("attr-name", value, string.Empty); }
		}
		
		/**
		 * The type of the attribute to be read, or the empty string if the
		 * "type" attribute was not specified.
		 * <P>
		 * This property reads/writes the "type" attribute on the given
		 * <read-attr> element.
		 */
		public string Type
		{
			get { return this.getAttr("type", string.Empty); }
			// Setting null or an empty string removes the attribute.
			set { this.setAttr("type", value, string.Empty); }
		}

		/**
		 * True if this <read-attr> element has no attribute name and no content.
		 */
		public bool IsReadNone
		{
			// Any child node counts as content, including whitespace text.
			get { return this.AttrName.Length == 0 && !this.XmlElement.HasChildNodes; }
		}
	}
}
