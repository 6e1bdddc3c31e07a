using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace DXMLBase.Xds
{
	/**
 	 * Wraps any element that contains operation elements (such as <runtime-options>),
	 * as well as <instance> elements, and operation status info in the form
	 * of <status> elements, in the way that XdsDocument wraps a <nds> element.
 	 */
	public abstract class XdsOpParent : XdsElement
	{
		private const string MSG_NO_OP_PARENT = "No <{0}> element was found.";
		List<XdsStatusReport> statusList = new List<XdsStatusReport>();
		int[] levelCounts = new int[(int)XdsStatusReport.LevelValue.LEVEL_COUNT];

		/// <summary>
		/// With initStatus true, every unnamespaced &lt;status&gt; child already in the element is
		/// counted into statusList and the level counts without being appended a second time.
		/// </summary>
		protected XdsOpParent(System.Xml.XmlElement opParent, bool initStatus) : base(opParent)
		{
			if (initStatus)
				foreach (XmlNode child in opParent.ChildNodes)
					if (child.NodeType == XmlNodeType.Element && child.NamespaceURI.Length == 0 &&
							child.LocalName.Equals("status"))
						_addStatus(new XdsStatusReport((XmlElement) child), false);
		}

		protected XdsOpParent(XmlDocument xdsDocument, string tagName, bool initStatus) : this(findOpParent(xdsDocument, tagName), initStatus)
		{
		}

		/// <summary>
		/// Looks only at direct children: first the &lt;nds&gt; element under the document, then
		/// the first &lt;tagName&gt; under it. If either is absent this throws a warning-level
		/// exception instead of returning null.
		/// </summary>
		static XmlElement findOpParent(XmlDocument xdsDocument, string tagName)
		{
			XmlElement nds = XdsUtil.getFirstChildElementByTagName(xdsDocument, XdsUtil.NULL_NAMESPACE, "nds");
			if (nds != null)
			{
				XmlElement parent = XdsUtil.getFirstChildElementByTagName(nds, XdsUtil.NULL_NAMESPACE, tagName);
				if (parent != null)
					return parent;
			}
			throw new XdsWarningException(string.Format(MSG_NO_OP_PARENT, tagName));
		}

		public ICollection<XdsStatusReport> StatusList
		{
			get { return statusList.AsReadOnly(); }
		}

		/**
		 * Returns the total number of <status level="success"> elements
		 * that were added to this element.
		 */
		public int SuccessCount
		{
			get { return levelCounts[(int)XdsStatusReport.LevelValue.SUCCESS]; }
		}

		/**
		 * Returns the total number of <status level="error"> elements
		 * that were added to this element.
		 */
		public int ErrorCount
		{
			get { return levelCounts[(int)XdsStatusReport.LevelValue.ERROR]; }
		}

		/**
		 * Returns the total number of <status level="fatal"> elements
		 * that were added to this element.
		 */
		public int FatalCount
		{
			get { return levelCounts[(int)XdsStatusReport.LevelValue.FATAL]; }
		}

		/**
		 * Returns the total number of <status level="warning"> elements
		 * that were added to this element.
		 */
		public int WarningCount
		{
			get { return levelCounts[(int)XdsStatusReport.LevelValue.WARNING]; }
		}

		/**
		 * Returns the total number of <status level="retry"> elements
		 * that were added to this element.
		 */
		public int RetryCount
		{
			get { return levelCounts[(int)XdsStatusReport.LevelValue.RETRY]; }
		}

		/**
		 * Returns true if there are any <status> elements which have a level that is not
		 * "success".
		 */
		public bool AnyNonSuccess
		{
			get {
				return levelCounts[(int)XdsStatusReport.LevelValue.ERROR] != 0 ||
					levelCounts[(int)XdsStatusReport.LevelValue.WARNING] != 0 ||
					levelCounts[(int)XdsStatusReport.LevelValue.RETRY] != 0 ||
					levelCounts[(int)XdsStatusReport.LevelValue.FATAL] != 0;
			}
		}

		/**
		 * Returns an iterator for current Xds operations.  It will iterate over all
		 * operation elements (such as <add-association>), but not any <init-params> elements
		 * which it finds.
		 */
		public IEnumerable<XdsOperation> Operations
		{
			get {
				foreach (XmlNode node in XmlElement.ChildNodes)
					if (node.NodeType == XmlNodeType.Element) {
						XmlElement opElement = (XmlElement) node;
						// Skips only an unnamespaced <init-params>; a namespaced element with that
						// local name is still passed on as an operation.
						if (!opElement.NamespaceURI.Equals(XdsUtil.NULL_NAMESPACE) || !opElement.LocalName.Equals("init-params"))
							yield return XdsOperation.construct(opElement);
					}
			}
		}

		/**
		 * Returns an XdsInitParams element, or null if there is no child <init-params>.
		 */
		public XdsInitParams InitParams
		{
			get {
				XmlElement initParams = XdsUtil.getFirstChildElementByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "init-params");
				return initParams != null ? new XdsInitParams(initParams) : null;
			}
		}

		/**
		 * Clears existing <init-params> element or creates it if it does not yet exist.
		 */
		public XdsInitParams newInitParams()
		{
			// An existing <init-params> is emptied in place, so it keeps its position among the
			// siblings.
			XdsInitParams initParams = this.InitParams;
			if (initParams == null) {
				XmlElement elem = this.XmlElement.OwnerDocument.CreateElement("init-params");
				this.XmlElement.AppendChild(elem);
				initParams = new XdsInitParams(elem);
			} else
				initParams.XmlElement.RemoveAll();
			return initParams;
		}

		/// <summary>
		/// Appends and counts every report of the chain, and returns the first element appended.
		/// </summary>
		public XmlElement addStatus(XdsStatusReport status)
		{
			XmlElement top = null;
			foreach (XdsStatusReport s in status.Chain) {
				XmlElement elem = _addStatus(s, true);
				if (top == null)
					top = elem;
			}
			return top;
		}

		/// <summary>
		/// The report is always listed and counted. Its XML is only appended when appendElement is
		/// true, because the constructor passes false for &lt;status&gt; elements that are already
		/// in the tree.
		/// </summary>
		XmlElement _addStatus(XdsStatusReport status, bool appendElement)
		{
			statusList.Add(status);
			// Level indexes levelCounts directly, so a level of LEVEL_COUNT or higher throws
			// IndexOutOfRangeException. That happens after the report has already been added to
			// statusList.
			levelCounts[(int)status.Level]++;
			if (appendElement) {
				XmlElement elem = status.toXml(this.XmlElement.OwnerDocument);
				this.XmlElement.AppendChild(elem);
				return elem;
			}
			return null;
		}
	}
}
