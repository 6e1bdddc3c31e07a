using System.Xml;

namespace DXMLBase.Xds
{
	/**
	 * Wraps a <status> element which can be a context element of a operation
	 * element such as <add-association> or <rename>.
	 * It provides the success/failure and status information for that operation.
	 */
 	public class XdsStatus : XdsElement
 	{
		/// <summary>
		/// Wraps an existing &lt;status&gt; element, which must have a parent for the Info setter
		/// to work.
		/// </summary>
		internal XdsStatus(XmlElement xdsStatus) : base(xdsStatus)
		{
		}
		
		public XdsStatusReport Info
		{
			// Each read builds a new report, so changes made to it do not reach the XML until it
			// is assigned back.
			get { return new XdsStatusReport(this.XmlElement); }
			set {
				XmlElement newElement = value.toXml(this.XmlElement.OwnerDocument);
				// The element is replaced in its parent and the wrapper is then repointed. If the
				// element has no parent, this throws.
				this.XmlElement.ParentNode.ReplaceChild(newElement, this.XmlElement);
				this.setXmlElement(newElement);
			}
		}
	}
}
