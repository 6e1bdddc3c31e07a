/*
 * Wraps an add-association operation element: the association value is the element's own text
 * content, and the destination entry id is read and written through its dest-entry-id attribute.
 */
using System;
using System.Xml;

namespace DXMLBase.Xds
{
	/// <summary>
	/// The XdsAddAssociation element from the source
	/// </summary>
	public class XdsAddAssociation : XdsOperation
	{

		internal XdsAddAssociation(XmlElement xdsAddAssociation)
			: base(xdsAddAssociation, OpType.AddAssociation)
		{
		}

		public override String Association
		{
			get
			{
				return this.XmlElement.InnerText;
			}
			set
			{
				// Setting InnerText replaces all existing child content of the element.
				this.XmlElement.InnerText = value;
			}
		}

		public String DestEntryID
		{
			get
			{
				return this.getAttr("dest-entry-id", String.Empty);
			}

			set
			{
				this.setAttr("dest-entry-id", value, String.Empty);
			}
		}
	}
}
