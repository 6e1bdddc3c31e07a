using System.Xml;

namespace DXMLBase.Xds
{
	/// <summary>
	/// Wraps an &lt;output&gt; element. Operation elements and &lt;instance&gt; elements are
	/// appended to the end of it.
	/// </summary>
	public class XdsOutput : XdsOpParent
	{
		/**
		 * Constructs an XdsOutput from an existing XdsDocument or one loaded from
		 * a file containing an Xds output document.
		 */
		public XdsOutput(XmlElement outputElement) : base(outputElement, true)
		{
		}
		
		/**
		 * Constructs an XdsOutput from an existing XmlDocument or one loaded from
		 * a file containing an Xds (so long as it has an <output> element).
		 */
		public XdsOutput(XmlDocument xdsDocument) : base(xdsDocument, "output", true)
		{
		}
		
		/**
		 * Constructs an XdsOutput from the output document created by an XdsDtd.
		 */
		public XdsOutput(XdsDtd ndsDtd) : base(ndsDtd.createOutputDocument(), true)
		{
		}
		
		/**
		 * Creates a new <instance> element and appends it to this output.
		 */
		public XdsInstance newXdsInstance()
		{
			// Each call appends a new element, so repeated calls produce sibling elements rather
			// than reusing one.
			XmlElement elem = XmlElement.OwnerDocument.CreateElement("instance");
			XmlElement.AppendChild(elem);
			return new XdsInstance(elem);
		}
		
		/**
		 * Creates a new <add-association> element and appends it to this output.
		 */		
		public XdsAddAssociation newAddAssociation()
		{
			XmlElement elem = XmlElement.OwnerDocument.CreateElement("add-association");
			XmlElement.AppendChild(elem);
			return new XdsAddAssociation(elem);
		}
		
		/**
		 * Creates a new <remove-association> element and appends it to this output.
		 */		
		public XdsRemoveAssociation newRemoveAssociation()
		{
			XmlElement elem = XmlElement.OwnerDocument.CreateElement("remove-association");
			XmlElement.AppendChild(elem);
			return new XdsRemoveAssociation(elem);
		}
	}
}
