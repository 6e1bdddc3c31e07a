using System;
using System.Xml;
using System.Collections.Generic;
using DXMLBase;

namespace DXMLBase.Xds
{
	/// <summary>
	/// The Xds &lt;add&gt; element in the instance document. A subclass of <see cref="XdsOperation"/>. 
	/// </summary>
	public class XdsAdd : XdsOperation
	{

		/// <summary>
		/// Internal constructor.
		/// </summary>
		/// <param name="xdsAdd">an &lt;add&gt; XmlElement from an &lt;input&gt;.</param>
		internal XdsAdd(XmlElement xdsAdd)
			: base(xdsAdd, OpType.Add)
		{
		}

		/// <summary>
		/// Gets an enumeration of <see cref="XdsAddAttr"/> one for each <code>&lt;add-attr&gt;</code> element.
		/// </summary>
		public IEnumerable<XdsAddAttr> AddAttrs
		{
			get
			{
				// Builds a new wrapper for each element every time the sequence is enumerated, and
				// reads the live XML each time.
				foreach (XmlElement addAttrEle in XdsUtil.getChildElementsByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "add-attr"))
				{
					yield return new XdsAddAttr(addAttrEle);
				}
			}

		}

		/// <summary>
		/// Gets or sets the template dn that the object will apply to the schema defined form.
		/// </summary>
		public String TemplateDN
		{
			get
			{
				return this.getAttr("template-dn", String.Empty);
			}
			set
			{
				this.setAttr("template-dn", value, String.Empty);
			}
		}

		/// <summary>
		/// Factory method for creating a <see cref="XdsAddAttr"/> for the 
		/// <see cref="XdsAdd"/> XmlElement. If an &lt;add-attr&gt; with the
		/// given attr-name already exists, it is returned.
		/// Otherwise the child element is added to this element, the
		/// attr-name is set, and the Xml is updated to reflect
		/// the added content.
		/// 
		/// <para>This implementation will place any new <see cref="XdsAddAttr"/>
		/// XmlElement child elements before any &lt;password&gt; elements. That is, the &lt;password&gt;
		/// element will be the last child element of the <see cref="XdsAdd"/> XmlElement.
		///</para>
		/// </summary>
		/// <param name="attrName">value for the attr-name attribute of the element.</param>
		/// <returns>A <see cref="XdsAddAttr"/> with an element inserted into this Xml document.</returns>
		public XdsAddAttr newAddAttr(String attrName)
		{
			// Returns the existing add-attr for this attr-name, so calling again with the same
			// name never creates a duplicate.
			XmlElement ele = XdsUtil.getFirstChildElementByTagNameWithAttrValue(this.XmlElement, XdsUtil.NULL_NAMESPACE,
				"add-attr", XdsUtil.NULL_NAMESPACE, "attr-name", attrName);

			if (null == ele)
			{
				ele = this.XmlElement.OwnerDocument.CreateElement("add-attr");
				// New add-attr elements go before password, which keeps password the last child.
				XmlElement passEle = this.getPasswordElement();
				if (null != passEle)
					this.XmlElement.InsertBefore(ele, passEle);
				else
					this.XmlElement.AppendChild(ele);

				ele.SetAttribute("attr-name", attrName);
			}

			return new XdsAddAttr(ele);
		}

		/// <summary>
		/// Gets or sets the Password for the add operation.
		/// </summary>
		public String Password
		{
			get
			{
				XmlElement passEle = this.getPasswordElement();
				if (null != passEle)
				{
					return passEle.InnerText;
				}

				// null means there is no password element; an empty string means the element
				// exists with no text.
				return null;
			}
			set
			{
				XmlElement passEle = this.getPasswordElement();
				// Setting null removes the password element; setting any other value creates it if
				// needed and appends it last.
				if (null == value)
				{
					//remove the element if there is one.
					if (null != passEle)
						this.XmlElement.RemoveChild(passEle);
				}
				else
				{
					if (null == passEle)
					{
						passEle = this.XmlElement.OwnerDocument.CreateElement("password");
						this.XmlElement.AppendChild(passEle);
					}

					passEle.InnerText = value;
				}

			}
		}

		private XmlElement getPasswordElement()
		{
			return XdsUtil.getFirstChildElementByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "password");
		}



	}
}
