using System;
using System.Xml;

namespace DXMLBase.Xds
{
	/// <summary>
	/// The Xds &lt;check-object-password&gt; element in the Xml Document. Specifies that the named object 
	/// password should be compared with the specified password value. The object and attribute 
	/// are specified by the src value attributes. No result is returned, but all attributes 
	/// of the operation element are copied to the result.
	/// 
	/// <para>
	/// The operation is performed against the src-entry-id or src-dn if present. The src-entry-id 
	/// is the preferred means of identification since it does not change when the DN changes. 
	/// If the src-entry-id and the src-dn are omitted, then the operation is performed against 
	/// the project dn.	
	///</para>
	/// </summary>
	public class XdsCheckObjectPassword : XdsOperation
	{
		/// <summary>
		/// The operation type is fixed to CheckObjectPassword by this constructor.
		/// </summary>
		internal XdsCheckObjectPassword(XmlElement xdsCheckObjectPassword) : base(xdsCheckObjectPassword, OpType.CheckObjectPassword)
		{
		}

		/// <summary>
		/// Gets the Password for the check operation.
		/// <para>
		/// From the Xds DTD, the password is required wrapped in a cdata section. 
		/// The text content of the password element is returned without the CDATA markup.
		/// </para>
		/// </summary>
		public String Password
		{
			get
			{
				XmlElement passEle = this.getPasswordElement();
				if (null != passEle)
				{
					// InnerText merges CDATA and text nodes, so the password comes back without
					// the CDATA markers. The result is null when there is no password element, and
					// empty when the element has no text.
					return passEle.InnerText;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the subelement with tagname "password" from this element.
		/// </summary>
		private XmlElement getPasswordElement()
		{
			return XdsUtil.getFirstChildElementByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "password");
		}


	}
}
