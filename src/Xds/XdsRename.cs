/*
 * Wraps a rename operation. The old source DNs and the remove-old-name flag are attributes, while
 * the new name is the text of a new-name child element.
 */
using System.Xml;

namespace DXMLBase.Xds
{
	/**
	 * Wraps the <rename> operation.
	 */
	public class XdsRename : XdsOperation
	{
		internal XdsRename(XmlElement xdsRename) : base(xdsRename, OpType.Rename)
		{
		}
		
		public string OldSrcDN
		{
			get { return this.getAttr("old-src-dn", string.Empty); }
			set { this.setAttr("old-src-dn", value, string.Empty); }
		}

		public string QualifiedOldSrcDN
		{
			get { return this.getAttr("qualified-old-src-dn", string.Empty); }
			set { this.setAttr("qualified-old-src-dn", value, string.Empty); }
		}

		/**
		 * true by default.
		 */
		public bool RemoveOldName
		{
			// The attribute is read as true when absent, and true is passed as the default on
			// writes.
			get { return this.getBoolAttr("remove-old-name", true); }
			set { this.setBoolAttr("remove-old-name", value, true); }
		}
		
		public string NewName
		{
			get {
				// Only the first new-name child is read, and the name is empty when there is none.
				XmlElement newName = XdsUtil.getFirstChildElementByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "new-name");
				return (newName != null) ? newName.InnerText : string.Empty;
			}
			set {
				XmlElement newName = XdsUtil.getFirstChildElementByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "new-name");
				// The first set creates and appends new-name, and later sets rewrite that same
				// element's text.
				if (newName == null) {
					newName = this.XmlElement.OwnerDocument.CreateElement("new-name");
					this.XmlElement.AppendChild(newName);
				}
				newName.InnerText = value;
			}
		}
	}
}
