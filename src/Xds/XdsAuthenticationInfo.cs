/*
 * Wraps an auth-info element and reads or writes the text of its server, user and password child
 * elements through getChildContent and setChildContent.
 */
using System;
using System.Xml;
using DXMLBase;

namespace DXMLBase.Xds
{
	/// <summary>
	/// This class provides the ability to examine the get-named-password &lt;auth-info&gt; subelements.
	/// </summary>
	public class XdsAuthenticationInfo : XdsElement
	{
		internal XdsAuthenticationInfo(XmlElement xdsAuthenticationInfo)
			: base(xdsAuthenticationInfo)
		{
		}
		public String Server
		{
			get
			{
				return this.getChildContent("server");
			}

			set
			{
				this.setChildContent("server", value);
			}
		}

		public String User
		{
			get
			{
				return this.getChildContent("user");
			}
			set
			{
				this.setChildContent("user", value);
			}
		}

		/// <summary>
		/// The password is handled the same way as server and user, looked up by child element
		/// name.
		/// </summary>
		public String Password
		{
			get
			{
				return this.getChildContent("password");
			}
			set
			{
				this.setChildContent("password", value);
			}
		}

	}
}
