/*
 * Wraps a password element whose entire text content is read and written as the password.
 */
using System.Xml;

namespace DXMLBase.Xds
{
	public class XdsPassword : XdsElement
	{
		internal XdsPassword(XmlElement xdsPassword) : base(xdsPassword)
		{
		}

		public string Password
		{
			get { return this.XmlElement.InnerText; }
			set { this.XmlElement.InnerText = value; }
		}
	}
}
