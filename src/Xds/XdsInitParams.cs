/*
 * Wraps an init-params element and exposes its src-dn attribute and its option and state children.
 * For authentication-info and each options kind, the getter wraps the first matching child or
 * returns null. The paired new method reuses that child after clearing it, or appends a new one.
 * The three state containers follow the same rule through getStateElement but return raw
 * XmlElements. Every getter call builds a new wrapper object over the same underlying element.
 */
using System;
using System.Xml;


namespace DXMLBase.Xds
{
    public class XdsInitParams : XdsElement
    {
        internal XdsInitParams(XmlElement xdsInitParams) : base(xdsInitParams)
        {
        }

        // DN attributes
        public String SrcDN
        {
            get
            {
                // A missing src-dn is read as an empty string through the XdsElement helper.
                return getAttr(XdsDtd.ATTR_SRC_DN, "");
            }

            set
            {
                setAttr(XdsDtd.ATTR_SRC_DN, value, "");
            }
        }

        /********************************************************************
         * child content methods
         */

        // return the "authentication-info" child or null if not present
        public XdsAuthenticationInfo AuthenticationInfo
        {
            get
            {
                // there should be a single authentication-info content element
                XmlElement authenticationInfo = XdsUtil.getFirstChildElementByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, XdsDtd.TAG_AUTHENTICATION_INFO);
                // Only the first authentication-info child is wrapped; any later ones are ignored.
                if (authenticationInfo != null)
                {
                    return new XdsAuthenticationInfo(authenticationInfo);
                }
                return null;
            }
        }

        /// <summary>
        /// The new method always returns an empty authentication-info. If one already exists, its
        /// old content is discarded instead of a second element being added, so at most one is
        /// created here.
        /// </summary>
        public XdsAuthenticationInfo newAuthenticationInfo()
        {
            XdsAuthenticationInfo existingAuthenticationInfo = AuthenticationInfo;
            if (existingAuthenticationInfo == null)
            {
                XmlElement newAuthInfo = XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_AUTHENTICATION_INFO);
                XmlElement.AppendChild(newAuthInfo);
                existingAuthenticationInfo = new XdsAuthenticationInfo(newAuthInfo);
            }
            else
            {
                // XmlElement.RemoveAll drops the element's attributes as well as its children.
                existingAuthenticationInfo.XmlElement.RemoveAll();
            }
            return existingAuthenticationInfo;
        }

        // return the "driver-options" child or null if not present
        public XdsDriverOptions DriverOptions
        {
            get
            {
                // there should be a single driver-options content element
                XmlElement driverOptions = XdsUtil.getFirstChildElementByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, XdsDtd.TAG_DRIVER_OPTIONS);
                if (driverOptions != null)
                {
                    return new XdsDriverOptions(driverOptions);
                }
                return null;
            }
        }

        /// <summary>
        /// Same clear-or-append rule as newAuthenticationInfo, with the branches in the opposite
        /// order.
        /// </summary>
        public XdsDriverOptions newDriverOptions()
        {
            XdsDriverOptions existingDriverOptions = DriverOptions;
            if (existingDriverOptions != null)
            {
                existingDriverOptions.XmlElement.RemoveAll();
            }
            else
            {
                XmlElement newDriverOptions = XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_DRIVER_OPTIONS);
                XmlElement.AppendChild(newDriverOptions);
                existingDriverOptions = new XdsDriverOptions(newDriverOptions);
            }
            return existingDriverOptions;
        }

        // return the "subscriber-options" child or null if not present
        public XdsSubscriberOptions SubscriberOptions
        {
            get
            {
                // there should be a single subscriber-options content element
                XmlElement subscriberOptions = XdsUtil.getFirstChildElementByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, XdsDtd.TAG_SUBSCRIBER_OPTIONS);
                if (subscriberOptions != null)
                {
                    return new XdsSubscriberOptions(subscriberOptions);
                }
                return null;
            }
        }

        /// <summary>
        /// Clears or creates subscriber-options; the element keeps its place if it already existed.
        /// </summary>
        public XdsSubscriberOptions newSubscriberOptions()
        {
            XdsSubscriberOptions existingSubscriberOptions = SubscriberOptions;
            if (existingSubscriberOptions != null)
            {
                existingSubscriberOptions.XmlElement.RemoveAll();
            }
            else
            {
                XmlElement newSubscriberOptions = XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_SUBSCRIBER_OPTIONS);
                XmlElement.AppendChild(newSubscriberOptions);
                existingSubscriberOptions = new XdsSubscriberOptions(newSubscriberOptions);
            }
            return existingSubscriberOptions;
        }

        // return the "publisher-options" child or null if not present
        public XdsPublisherOptions PublisherOptions
        {
            get
            {
                // there should be a single publisher-options content element
                XmlElement publisherOptions = XdsUtil.getFirstChildElementByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, XdsDtd.TAG_PUBLISHER_OPTIONS);
                if (publisherOptions != null)
                {
                    return new XdsPublisherOptions(publisherOptions);
                }
                return null;
            }
        }

        /// <summary>
        /// Clears or creates publisher-options; a newly created one is appended at the end of
        /// init-params.
        /// </summary>
        public XdsPublisherOptions newPublisherOptions()
        {
            XdsPublisherOptions existingPublisherOptions = PublisherOptions;
            if (existingPublisherOptions != null)
            {
                existingPublisherOptions.XmlElement.RemoveAll();
            }
            else
            {
                XmlElement newPublisherOptions = XmlElement.OwnerDocument.CreateElement(XdsDtd.TAG_PUBLISHER_OPTIONS);
                XmlElement.AppendChild(newPublisherOptions);
                existingPublisherOptions = new XdsPublisherOptions(newPublisherOptions);
            }
            return existingPublisherOptions;
        }

        // return the driver state parameter "driver-state" container or null if not present
        public XmlElement DriverState
        {
            get
            {
                // Passing create=false makes this a pure lookup that never changes the document.
                return getStateElement(XdsDtd.TAG_DRIVER_STATE, false);
            }
        }

        public XmlElement newDriverState()
        {
            return getStateElement(XdsDtd.TAG_DRIVER_STATE, true);
        }

        // return the subscriber state parameter "subscriber-state" container or null if not present
        public XmlElement SubscriberState
        {
            get
            {
                return getStateElement(XdsDtd.TAG_SUBSCRIBER_STATE, false);
            }
        }

        public XmlElement newSubscriberState()
        {
            return getStateElement(XdsDtd.TAG_SUBSCRIBER_STATE, true);
        }

        // return the publisher state parameter "publisher-state" container or null if not present
        public XmlElement PublisherState
        {
            get
            {
                return getStateElement(XdsDtd.TAG_PUBLISHER_STATE, false);
            }
        }

        public XmlElement newPublisherState()
        {
            return getStateElement(XdsDtd.TAG_PUBLISHER_STATE, true);
        }

        /// <summary>
        /// There are three cases. With create false, the result is the existing element or null,
        /// unchanged. With create true and a match, the match is emptied and returned. With create
        /// true and no match, a new empty element is appended and returned.
        /// </summary>
        private XmlElement getStateElement(String tagName, bool create)
        {
            XmlElement stateElement = XdsUtil.getFirstChildElementByTagName(XmlElement, XdsUtil.NULL_NAMESPACE, tagName);
            if ((stateElement != null) && create)
            {
                stateElement.RemoveAll();
            }
            else
            if ((stateElement == null) && create)
            {
                stateElement = XmlElement.OwnerDocument.CreateElement(tagName);
                XmlElement.AppendChild(stateElement);
            }
            // Null is only possible when create is false.
            return stateElement;
        }
    }
}
