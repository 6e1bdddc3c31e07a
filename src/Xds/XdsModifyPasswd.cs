/*
 * Wraps a modify-password element, with the password held as the text of a password child.
 */
using System;
using System.Xml;


namespace DXMLBase.Xds
{
    public class XdsModifyPasswd : XdsOperation
    {

        internal XdsModifyPasswd(XmlElement xdsModifyPasswd) : base(xdsModifyPasswd, OpType.ModifyPassword)
        {
        }

        public String Password
        {
            get
            {
                XmlElement passwordElement = getPasswordElement();
                if (passwordElement != null)
                {
                    return passwordElement.InnerText;
                }
                // A null result means there is no password child, which differs from an empty
                // password.
                return null;
            }

            set
            {
                XmlElement passwordElement = getPasswordElement();
                // Assigning null removes the password child entirely instead of leaving an empty
                // element.
                if (value == null)
                {
                    if (passwordElement != null)
                        XmlElement.RemoveChild(passwordElement);
                    return;
                }

                if (passwordElement == null)
                {
                    passwordElement = XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_PASSWORD);
                    XmlElement.AppendChild(passwordElement);
                }
                passwordElement.InnerText = value;
            }
        }

        private XmlElement getPasswordElement()
        {
            return XdsUtil.getFirstChildElementByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, XdsDtd.TAG_PASSWORD);
        }
    }
}
