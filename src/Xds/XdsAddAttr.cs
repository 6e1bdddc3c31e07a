using System;
using System.Xml;

namespace DXMLBase.Xds
{
	/// <summary>
	/// This class provides the ability to examine the &lt;add-attr&gt; element.
	/// This element can be a child of an &lt;add&gt; element in the Xml Document.
	/// </summary>
	public class XdsAddAttr : XdsValueParent
	{

		internal XdsAddAttr(XmlElement xdsAddAttr)
			: base(xdsAddAttr)
		{
		}

		/// <summary>
		/// Gets or sets the attribute name in the data model that this will modify.
		/// </summary>
		public String AttrName
		{
			get
			{
				// An absent attr-name attribute is read as the empty string.
				return this.getAttr("attr-name", String.Empty);
			}
			set
			{
				this.setAttr("attr-name", value, String.Empty);
			}
		}

	}
}
