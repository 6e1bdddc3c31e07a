using System;
using System.Xml;


namespace DXMLBase.Xds
{
	/// <summary>
	/// This class provides the ability to examine the &lt;attr&gt; element.
	/// This element can be a instanceDocument(Input) or result(Output).
	/// The &lt;attr&gt; element is contained inside a &lt;add&gt; or &lt;modify&gt; 
	/// element in the Xml Document.
	/// </summary>
	public class XdsAttr : XdsValueParent
	{

		internal XdsAttr(XmlElement xdsAttr): base(xdsAttr)
		{
		}
		
		/// <summary>
		/// Gets or sets the attribute name in the data model that this will will modify.
		/// </summary>
		public String AttrName
		{
			get
			{
				// Reads the attr-name attribute, and an absent attribute comes back as the empty
				// string.
				return this.getAttr("attr-name", String.Empty);
			}
			set
			{
				this.setAttr("attr-name", value, String.Empty);
			}
		}
		
	}
}
