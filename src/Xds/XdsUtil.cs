using System;
using System.Collections.Generic;
using System.Xml;

namespace DXMLBase.Xds
{
	/**
 	 * Helper methods used to implement the Xds wrapper classes.
 	 */
	public static class XdsUtil
	{
		/// <summary>
		/// An empty string, which is what XmlNode.NamespaceURI returns for an element with no
		/// namespace.
		/// </summary>
		public static string NULL_NAMESPACE { get { return string.Empty; } }

		public static string WILDCARD_NAMESPACE { get { return "*"; } }

		public static string WILDCARD_NAME { get { return "*"; } }

		/**
		 * Removes all children of a node.
		 */
		public static void removeAllChildren(XmlNode parent)
		{
			XmlNode child;
			// Always reads FirstChild again, because removing a child while enumerating the live
			// child list would skip nodes.
			while ((child = parent.FirstChild) != null)
				parent.RemoveChild(child);
		}

		/**
		 * Finds a childe element that matches the namespaceURI and tag name.
		 * The namespaceURI and tag name parameters can use XdsUtil.NULL_NAMESPACE,
		 * XdsUtil.WILDCARD_NAMESPACE, XdsUtil.WILDCARD_NAME wildcards instead of
		 * literal strings.
		 */
		public static XmlElement getFirstChildElementByTagName(XmlNode parent,
				string namespaceURI, string tagName)
		{
			// "*" as the name or namespace matches anything. Only direct children are searched,
			// never deeper descendants.
			bool anyName = WILDCARD_NAME.Equals(tagName);
			bool anyNamespace = WILDCARD_NAMESPACE.Equals(namespaceURI);
			foreach (XmlNode child in parent.ChildNodes)
				if (child.NodeType == XmlNodeType.Element &&
						(anyNamespace || child.NamespaceURI.Equals(namespaceURI)) &&
						(anyName || child.LocalName.Equals(tagName)))
					return (XmlElement) child;
			return null;
		}

		/**
		 * Finds a child element of the given tag name, namespace URI, and where the element
		 * has an attribute with the give local part, namespace URI, and value.  The
		 * namespaceURI and tag name parameters can use XdsUtil.NULL_NAMESPACE,
		 * XdsUtil.WILDCARD_NAMESPACE, XdsUtil.WILDCARD_NAME wildcards instead of
		 * literal strings.
		 */
		public static XmlElement getFirstChildElementByTagNameWithAttrValue(XmlNode parentNode, string namespaceURI, string localPart, string attrNamespaceURI, string attrLocalPart, string attrValue)
		{
			bool anyName = localPart.Equals(WILDCARD_NAME);
			// A null namespace never matches an element, since NamespaceURI is never null.
			bool anyNamespace = namespaceURI != null && namespaceURI.Equals(WILDCARD_NAMESPACE);
			foreach (XmlNode child in parentNode.ChildNodes)
				if (child.NodeType == XmlNodeType.Element &&
						(anyNamespace || child.NamespaceURI.Equals(namespaceURI)) &&
						(anyName || child.LocalName.Equals(localPart)) &&
						((XmlElement) child).GetAttribute(attrLocalPart, attrNamespaceURI).Equals(attrValue))
					return (XmlElement) child;
			return null;
		}
		
		/// <summary>
		/// The results are produced lazily from the live child list, so callers that remove
		/// children must copy the results into a list first.
		/// </summary>
		public static IEnumerable<XmlElement> getChildElementsByTagName(XmlNode parent, string namespaceURI, string tagName)
		{
			bool isWildcardName = XdsUtil.WILDCARD_NAME.Equals(tagName);
			bool isWildcardNamespace = XdsUtil.WILDCARD_NAMESPACE.Equals(namespaceURI);
			foreach (XmlNode childNode in parent.ChildNodes) {
				if (childNode.NodeType == XmlNodeType.Element &&
					(isWildcardNamespace || childNode.NamespaceURI.Equals(namespaceURI)) &&
					(isWildcardName || childNode.LocalName.Equals(tagName)))
					yield return (XmlElement) childNode;
			}
		}

		public static bool setNonEmptyAttribute(XmlElement target, string attrName, string attrValue)
		{
			if (attrValue == null || attrValue.Length == 0) {
				// Any exception thrown by the removal is swallowed.
				try {
					target.RemoveAttribute(attrName);
				}
				catch (Exception) {}
				return false;
			}
			target.SetAttribute(attrName, attrValue);
			return true;
		}

		public static string getNullAttribute(XmlElement source, string attrName)
		{
			string value = source.GetAttribute(attrName);
			return (value.Length == 0) ? null : value;
		}

		public static string getAttr(XmlElement element, string attrName, string defaultValue)
		{
			string value = element.GetAttribute(attrName);
			return (value.Length != 0) ? value : defaultValue;
		}

		/// <summary>
		/// defaultValue is not used. Null or an empty string removes the attribute, and any other
		/// value is written, even one equal to the default.
		/// </summary>
		public static void setAttr(XmlElement element, string attrName, string value, string defaultValue)
		{
			if (value == null || value.Length == 0)
				element.RemoveAttribute(attrName);
			else
				element.SetAttribute(attrName, value);
		}

		/**
		 * Copies a node from the source document into the target.
		 */
		public static XmlNode appendNode(XmlNode target, XmlNode source)
		{
			// Create/obtain a copy of the node that belongs to the output document.
			XmlDocument targetDocument = target.OwnerDocument;
			XmlNode childCopy;
			// A node from another document is deep-imported. A node from the same document is
			// moved, which detaches it from its current parent.
			if (targetDocument != source.OwnerDocument)
				childCopy = targetDocument.ImportNode(source, true);
			else
				childCopy = source;
			if (childCopy.NodeType == XmlNodeType.DocumentFragment) {
				// The children are copied into a list first because appending each one moves it
				// out of the fragment and changes the fragment's child list.
				List<XmlNode> newChildren = new List<XmlNode>();
				foreach (XmlNode child in childCopy.ChildNodes)
					newChildren.Add(child);
				XmlNode first = null;
				foreach (XmlNode child in newChildren) {
					XmlNode appendedChild = target.AppendChild(child);
					if (first == null)
						first = appendedChild;
				}
				// For a fragment this returns the first appended child, or null if the fragment
				// was empty.
				childCopy = first;
			}
			else
				target.AppendChild(childCopy);
			return childCopy;
		}

		public static string getAssociation(XmlElement opElement)
		{
			XmlElement assoc = getFirstChildElementByTagName(opElement, NULL_NAMESPACE, "association");
			return (assoc == null) ? string.Empty : assoc.InnerText;
		}

		public static string[] getValues(XmlElement valueParent)
		{
			List<string> valueList = new List<string>();
			foreach (XmlElement valueElement in getChildElementsByTagName(valueParent, NULL_NAMESPACE, "value")) {
				string value;
				// Structured values join their <component> texts with '#'. Example: components "a"
				// and "b" give "a#b".
				if (valueElement.GetAttribute("type").Equals("structured")) {
					// Add all components together to make a value
					value = null;
					foreach(XmlElement componentElement in getChildElementsByTagName(valueElement, NULL_NAMESPACE, "component"))
						if (value == null)
							value = componentElement.InnerText;
						else
							value += "#" + componentElement.InnerText;
				}
				else
					value = valueElement.InnerText;
				// Empty values, and structured values with no components, are left out.
				if (value != null && !value.Equals(string.Empty))
					valueList.Add(value);
			}
			return valueList.ToArray();
		}
	}
}
