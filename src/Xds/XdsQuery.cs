using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace DXMLBase.Xds
{
	/// <summary>
	/// Also used as the base of XdsQueryEx, so every accessor here reads and writes
	/// &lt;query-ex&gt; elements as well.
	/// </summary>
	public class XdsQuery : XdsOperation
	{
		internal XdsQuery(XmlElement opElement) : base(opElement, OpType.Query)
		{
		}

		internal XdsQuery(XmlElement opElement, OpType queryEx) : base(opElement, queryEx)
		{
		}

		/// <summary>
		/// The array is indexed by ScopeValue, so its order must match the enum values 0 to 2.
		/// </summary>
		static string[] scopeToString = new string[]{"entry", "subordinates", "subtree"};
		public enum ScopeValue { Entry = 0, Subordinates = 1, Subtree = 2 };

		/// <summary>
		/// The match is case-sensitive. Any unknown string, such as "Subtree", maps to Subtree.
		/// </summary>
		static ScopeValue stringToScope(string scopeString)
		{
			int i = 0;
			foreach (string value in scopeToString) {
				if (value.Equals(scopeString))
					return (ScopeValue) i;
				++i;
			}
			return ScopeValue.Subtree;
		}
		
		/**
		 * The scope of the query, one of ScopeValue.Entry,
		 * ScopeValue.Subordinates, or ScopeValue.Subtree.
		 * This property reads/writes the "scope" attribute on <query> and
		 * <query-ex> elements.
		 */
		public ScopeValue Scope {
			// The attribute is optional; when it is missing the scope is Subtree.
			get { return stringToScope(this.getAttr("scope", "subtree")); }
			// Casting the value to an index throws IndexOutOfRangeException for a value outside 0
			// to 2.
			set { this.setAttr("scope", scopeToString[(int) value], "subtree"); }
		}

		/**
		 * Iterator yielding XdsSearchClass for all <search-class> elements appended
		 * to this <query> or <query-ex> element.
		 */
		public IEnumerable<XdsSearchClass> SearchClasses
		{
			get {
				foreach (XmlElement elem in XdsUtil.getChildElementsByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "search-class"))
					yield return new XdsSearchClass(elem);
			}
		}

		/**
		 * Iterator yielding search class name strings for all <search-class> elements appended
		 * to this <query> or <query-ex> element.
		 */
		public IEnumerable<string> SearchClassNames
		{
			get {
				// An element without a class-name attribute yields an empty string here rather
				// than being skipped.
				foreach (XmlElement elem in XdsUtil.getChildElementsByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "search-class"))
					yield return elem.GetAttribute("class-name");
			}
		}

		/**
		 * Returns an a existing XdsSearchClass with the matching class name, or
		 * created a new one for the given class name.
		 */
		public XdsSearchClass newSearchClass(string className)
		{
			// Reuses an existing <search-class> whose class-name matches exactly, so the same name
			// is never added twice.
			XmlElement elem = XdsUtil.getFirstChildElementByTagNameWithAttrValue(
				this.XmlElement, XdsUtil.NULL_NAMESPACE, "search-class", XdsUtil.NULL_NAMESPACE,
				"class-name", className);
			if (elem == null) {
				elem = this.XmlElement.OwnerDocument.CreateElement("search-class");
				elem.SetAttribute("class-name", className);
				this.XmlElement.AppendChild(elem);
			}
			return new XdsSearchClass(elem);
		}

		/**
		 * Iterator yielding XdsSearchAttrElement for all <search-attr> elements appended
		 * to this <query> or <query-ex> element.
		 */
		public IEnumerable<XdsSearchAttr> SearchAttrs
		{
			get {
				foreach (XmlElement elem in XdsUtil.getChildElementsByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "search-attr"))
					yield return new XdsSearchAttr(elem);
			}
		}

		/**
		 * Returns an a existing XdsSearchAttr with the matching attribute name, or
		 * create a new one if the given attribute name does not match any existing
		 * <search-attr> element.
		 */
		public XdsSearchAttr newSearchAttr(string attrName)
		{
			XmlElement elem = XdsUtil.getFirstChildElementByTagNameWithAttrValue(
				this.XmlElement, XdsUtil.NULL_NAMESPACE, "search-attr", XdsUtil.NULL_NAMESPACE,
				"attr-name", attrName);
			if (elem == null) {
				elem = this.XmlElement.OwnerDocument.CreateElement("search-attr");
				elem.SetAttribute("attr-name", attrName);
				this.XmlElement.AppendChild(elem);
			}
			return new XdsSearchAttr(elem);
		}

		/**
		 * Iterator yielding XdsReadAttr for all <read-attr> elements appended
		 * to this <query> or <query-ex> element.
		 */
		public IEnumerable<XdsReadAttr> ReadAttrs
		{
			get {
				foreach (XmlElement elem in XdsUtil.getChildElementsByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "read-attr"))
					yield return new XdsReadAttr(elem);
			}
		}

		/**
		 * Iterator yielding read attr names for all <read-attr> elements appended
		 * to this <query> or <query-ex> element.
		 */
		public IEnumerable<string> ReadAttrNames
		{
			get {
				// Unlike SearchClassNames, entries with an empty or missing attr-name are skipped.
				foreach (XmlElement elem in XdsUtil.getChildElementsByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "read-attr")) {
					string attrName = elem.GetAttribute("attr-name");
					if (attrName.Length != 0)
						yield return attrName;
				}
			}
		}

		/**
		 * Returns an a existing XdsReadAttr with the matching attribute name, or
		 * create a new one if the given attribute name does not match any existing
		 * <read-attr> element.
		 */
		public XdsReadAttr newReadAttr(string attrName)
		{
			XmlElement elem = XdsUtil.getFirstChildElementByTagNameWithAttrValue(
				this.XmlElement, XdsUtil.NULL_NAMESPACE, "read-attr", XdsUtil.NULL_NAMESPACE,
				"attr-name", attrName);
			if (elem == null) {
				elem = this.XmlElement.OwnerDocument.CreateElement("read-attr");
				elem.SetAttribute("attr-name", attrName);
				this.XmlElement.AppendChild(elem);
			}
			return new XdsReadAttr(elem);
		}

		/// <summary>
		/// True when there are &lt;read-attr&gt; children and none has a non-empty attr-name. With
		/// no &lt;read-attr&gt; children at all, every attribute is read.
		/// </summary>
		public bool ReadNone
		{
			get {
				bool any = false;
				foreach (XdsReadAttr readAttr in ReadAttrs)
					if (readAttr.AttrName.Length != 0)
						return false;
					else
						any = true;
				return any;
			}
			set {
				// The children are copied into a list first because removing nodes while iterating
				// over the live child list would skip some of them.
				foreach (XdsReadAttr readAttr in new List<XdsReadAttr>(ReadAttrs))
					if (value || readAttr.AttrName.Length == 0)
						this.XmlElement.RemoveChild(readAttr.XmlElement);
				// True leaves exactly one <read-attr> with attr-name set to empty; false only
				// removes that form.
				if (value)
					newReadAttr(string.Empty);
			}
		}

		public bool ReadAll
		{
			// True when no <read-attr> child exists.
			get { return XdsUtil.getFirstChildElementByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "read-attr") == null; }
			set {
				// True removes every <read-attr> child; false writes the read-none form when all
				// attributes would be read.
				if (value)
					foreach (XdsReadAttr readAttr in new List<XdsReadAttr>(ReadAttrs))
						this.XmlElement.RemoveChild(readAttr.XmlElement);
				else if (ReadAll)
					newReadAttr(string.Empty);
			}
		}

		public bool ReadParent
		{
			get { return XdsUtil.getFirstChildElementByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "read-parent") != null; }
			set {
				// True adds <read-parent> if it is missing; false removes it.
				if (value && !ReadParent) {
					XmlElement elem = this.XmlElement.OwnerDocument.CreateElement("read-parent");
					this.XmlElement.AppendChild(elem);
				}
				else if (!value && ReadParent)
					this.XmlElement.RemoveChild(XdsUtil.getFirstChildElementByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "read-parent"));
			}
		}
	}
}
