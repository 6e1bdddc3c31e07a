using System.Collections.Generic;
using System.Xml;

namespace DXMLBase.Xds
{
	/**
	 * XdsValue wraps a <value> XML element in an Xds document.
	 */
	public class XdsValue : XdsValueBase
	{
		public XdsValue(XmlElement valueElement) : base(valueElement)
		{
		}
		
		/**
		 * Returns the structured value of the value element, an iterator for all
		 * <component> children of this <value> element.
		 * <B>
		 * Note that changes made to values in this iterator will not be effected on
		 * this element.  Set the StructuredValue to commit changes.
		 * <P>
		 * This property reads/writes the child <component> elements of this element.
		 * Setting the property replaces all children.
		 */
		public IEnumerable<XdsComponent> StructuredValue
		{
			get {
			    return getComponents(this);
			}
			// Existing children are removed before new components are appended. Components from
			// another document are imported, while components from this document are moved.
			set {
				// The components are taken first, since value may be derived lazily from this
				// element's own children.
				List<XdsComponent> components = new List<XdsComponent>(value);
				XdsUtil.removeAllChildren(this.XmlElement);
				XmlDocument document = this.XmlElement.OwnerDocument;
				foreach (XdsComponent component in components)
				    if (document != component.XmlElement.OwnerDocument)
					    this.XmlElement.AppendChild(document.ImportNode(component.XmlElement, true));
					else
				        this.XmlElement.AppendChild(component.XmlElement);
			}
		}

		private IEnumerable<XdsComponent> getComponents(XdsValue xdsValue)
		{
			foreach (XmlElement element in XdsUtil.getChildElementsByTagName(xdsValue.XmlElement, XdsUtil.NULL_NAMESPACE, "component")) {
				yield return new XdsComponent(element);
			}
		}
	}
}
