/*
 * Remove-association operation whose association is the element's own text.
 */
using System.Xml;

namespace DXMLBase.Xds
{
	public class XdsRemoveAssociation : XdsOperation
	{
		internal XdsRemoveAssociation(XmlElement xdsRemoveAssociation)
			: base(xdsRemoveAssociation, OpType.RemoveAssociation)
		{
		}

		/// <summary>
		/// Reads the whole inner text, and setting it replaces all of the element's children.
		/// </summary>
		public override string Association
		{
			get { return this.XmlElement.InnerText; }
			set { this.XmlElement.InnerText = value; }
		}
	}
}
