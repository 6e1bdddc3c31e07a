/*
 * Holds the tag, attribute and value strings of the XDS document vocabulary, plus a product
 * identity used to build new documents. createXdsDocument builds a fresh document with an nds root
 * carrying dtdversion and a source header filled from the product fields. createOutputDocument and
 * createInputDocument each add one output or input element to that root and return it.
 * createStatusDocument and addDriverIdentification fill an output element with status or
 * identification content. The product fields are read every time a document is built, so changing
 * them after construction affects only documents built afterwards. Each build returns a new,
 * independent XmlDocument.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace DXMLBase.Xds
{
    /// <summary>
    /// Nested types and every member here are public, and the document-building methods are
    /// virtual, so a subclass can change how the header, input or output wrappers are produced.
    /// </summary>
    public class XdsDtd
    {
        // Element case
        public const String TAG_NDS = "nds";
        /// <summary>
        /// Tag names are compared and created without a namespace elsewhere in this code, so these
        /// strings must match the element local names exactly, including case.
        /// </summary>
        public const String TAG_SOURCE = "source";
        public const String TAG_PRODUCT = "product";
        public const String TAG_CONTACT = "contact";
        public const String TAG_INPUT = "input";
	    public const String TAG_OUTPUT = "output";
        public const String TAG_SCHEMA_DEF = "schema-def";
        public const String TAG_CLASS_DEF = "class-def";
        public const String TAG_ATTR_DEF = "attr-def";
        public const String TAG_QUERY_SCHEMA = "query-schema";
        public const String TAG_SEARCH_CLASS = "search-class";
        public const String TAG_SEARCH_ATTR = "search-attr";
        public const String TAG_READ_ATTR = "read-attr";
        public const String TAG_READ_PARENT = "read-parent";
        public const String TAG_SYNC = "sync";
        public const String TAG_ADD = "add";
        public const String TAG_MODIFY = "modify";
        public const String TAG_RENAME = "rename"; 
        public const String TAG_MOVE = "move"; 
        public const String TAG_DELETE = "delete";
        public const String TAG_QUERY = "query";
        public const String TAG_QUERY_EX = "query-ex";
        public const String TAG_QUERY_TOKEN = "query-token";
        public const String TAG_ADD_ASSOCIATION = "add-association";
        public const String TAG_MODIFY_ASSOCIATION = "modify-association";
        public const String TAG_REMOVE_ASSOCIATION = "remove-association";
        public const String TAG_PASSWORD = "password";
        public const String TAG_MODIFY_PASSWORD = "modify-password";
        public const String TAG_CHECK_PASSWORD = "check-password";
        public const String TAG_CHECK_OBJECT_PASSWORD = "check-object-password";
        public const String TAG_GET_NAMED_PASSWORD = "get-named-password";
        public const String TAG_GENERATED_PASSWORD = "generated-password";
        public const String TAG_INSTANCE = "instance";
        public const String TAG_STATUS = "status";
        public const String TAG_ATTR = "attr";
        public const String TAG_ADD_ATTR = "add-attr";
        public const String TAG_VALUE = "value";
        public const String TAG_COMPONENT = "component";
        public const String TAG_INIT_PARAMS = "init-params";
        public const String TAG_DRIVER_OPTIONS = "driver-options";
        public const String TAG_SUBSCRIBER_OPTIONS = "subscriber-options";
        public const String TAG_PUBLISHER_OPTIONS = "publisher-options";
        public const String TAG_DRIVER_STATE = "driver-state";
        public const String TAG_SUBSCRIBER_STATE = "subscriber-state";
        public const String TAG_PUBLISHER_STATE = "publisher-state";
        public const String TAG_ASSOCIATION = "association";
		public const String TAG_MODIFY_ATTR = "modify-attr";
		public const String TAG_REMOVE_ALL_VALUES = "remove-all-values";
		public const String TAG_REMOVE_VALUE = "remove-value";
		public const String TAG_ADD_VALUE = "add-value";
		public const String TAG_NEW_NAME = "new-name";
		public const String TAG_AUTHENTICATION_INFO = "authentication-info";
		public const String TAG_SERVER = "server";
		public const String TAG_USER = "user";
    
    
        // Attribute names
        public const String ATTR_DTDVERSION = "dtdversion";
        /// <summary>
        /// This has the same text as TAG_INSTANCE; one names the product element's attribute and
        /// the other names the instance element.
        /// </summary>
        public const String ATTR_INSTANCE = "instance";
        public const String ATTR_VERSION = "version";
        public const String ATTR_BUILD = "build";
        public const String ATTR_CLASS_NAME = "class-name";
        public const String ATTR_ATTR_NAME = "attr-name";
        public const String ATTR_SRC_ENTRY_ID = "src-entry-id";
        public const String ATTR_SRC_DN = "src-dn";
	    public const String ATTR_OLD_SRC_DN = "old-src-dn";
        public const String ATTR_QUALIFIED_SRC_DN = "qualified-src-dn";
	    public const String ATTR_QUALIFIED_OLD_SRC_DN = "qualified-old-src-dn";
        public const String ATTR_DEST_ENTRY_ID = "dest-entry-id";
        public const String ATTR_DEST_DN = "dest-dn";
        public const String ATTR_EVENT_ID = "event-id";
        public const String ATTR_LEVEL = "level";
        public const String ATTR_TYPE = "type";
        public const String ATTR_ASSOCIATION_REF = "association-ref";
        public const String ATTR_HIERARCHICAL = "hierarchical";
        public const String ATTR_APPLICATION_NAME = "application-name";
        public const String ATTR_NAMING = "naming";
        public const String ATTR_REQUIRED = "required";
        public const String ATTR_READ_ONLY = "read-only";
        public const String ATTR_MULTI_VALUED = "multi-valued";
        public const String ATTR_CASE_SENSITIVE = "case-sensitive";
        public const String ATTR_SCOPE = "scope";
        public const String ATTR_FROM_MERGE = "from-merge";
        public const String ATTR_FROM_RESET = "from-reset";
        public const String ATTR_TEMPLATE_DN = "template-dn";
        public const String ATTR_REMOVE_OLD_NAME = "remove-old-name";
        public const String ATTR_DISPLAY_NAME = "display-name";
    
        // Values for attributes
        public const String VAL_SUCCESS        = "success";
        public const String VAL_FATAL          = "fatal";
        public const String VAL_ERROR          = "error";
        public const String VAL_WARNING        = "warning";
        public const String VAL_RETRY          = "retry";
        public const String VAL_STRING         = "string";
        public const String VAL_INT            = "int";
        public const String VAL_STATE          = "state";
        public const String VAL_DN             = "dn";
        public const String VAL_OCTET          = "octet";
        public const String VAL_TELENUMBER     = "teleNumber";
        public const String VAL_CLASSNAME      = "className";
        public const String VAL_INTERVAL       = "interval";
        public const String VAL_COUNT          = "count";
        public const String VAL_TIME           = "time";
        public const String VAL_STRUCTURED     = "structured";
        public const String VAL_TRUE           = "true";
        public const String VAL_FALSE          = "false";
        public const String VAL_DRIVER_ID      = "driver-id";
        public const String VAL_DRIVER_VERSION = "driver-version";
        public const String VAL_MIN_ACTIVATION_VERSION = "min-activation-version";
        public const String VAL_QUERY_EX_SUPPORTED = "query-ex-supported";
        public const String VAL_ENTRY = "entry";
        public const String VAL_SUBORDINATES = "subordinates";
        public const String VAL_SUBTREE = "subtree";
    
        public const String VAL_PASSWORD_REF = "password-ref";
        /// <summary>
        /// addDriverIdentification writes this as the class-name of the identification instance.
        /// </summary>
        public const String VAL_DRIVER_IDENTIFICATION_CLASS = "__driver_identification_class__";
        /// <summary>
        /// This is the event-id given to the identification instance; it is a value, although its
        /// name looks like ATTR_EVENT_ID.
        /// </summary>
        public const String VAL_EVENT_ID = "query-driver-ident";

        // General Values
        //############################################################
        public String productName;
        /// <summary>
        /// These fields are public and mutable, and createXdsDocument reads them on each call
        /// rather than copying them at construction.
        /// </summary>
        public String instance;
        public String version;
        public String contact;
        /// <summary>
        /// The four-argument constructor leaves this null, and createXdsDocument still passes it to
        /// the build attribute.
        /// </summary>
        public String buildDate;
        //############################################################

	    public String DTD_VERSION_STRING = "3.5";

	    /// <summary>
	    /// Sets the product identity without a build date, so buildDate stays null.
	    /// </summary>
	    public XdsDtd(String productName, String instance, String version, String contact)
	    {
		    this.productName = productName;
		    this.instance = instance;
		    this.version = version;
		    this.contact = contact;
	    }

	    /// <summary>
	    /// Sets the same four fields as the other constructor, and also sets the build date written
	    /// to the product element's build attribute.
	    /// </summary>
	    public XdsDtd(String productName, String instance, String version, String contact, String buildDate)
	    {
		    this.productName = productName;
		    this.instance = instance;
		    this.version = version;
		    this.contact = contact;
		    this.buildDate = buildDate;
	    }

	    /// <summary>
	    /// Builds a new output document holding only the success status, through
	    /// createStatusDocument.
	    /// </summary>
	    public virtual XmlDocument createSuccessDocument() {
		    return createStatusDocument(XdsStatusReport.SUCCESS);
	    }

	    /// <summary>
	    /// Builds a new nds/output document and appends every report in the status chain under
	    /// output.
	    /// </summary>
	    public virtual XmlDocument createStatusDocument(XdsStatusReport xdsStatus) {
		    XmlElement output = createOutputDocument();
		    addStatus(output, xdsStatus);
		    // The whole owning document is returned rather than the output element, so callers get
		    // the nds root and source header too.
		    return output.OwnerDocument;
	    }

	    /// <summary>
	    /// Appends one element per report in xdsStatus.Chain to parent, in chain order, using
	    /// parent's own document so the nodes can be appended.
	    /// </summary>
	    public virtual XmlElement addStatus(XmlElement parent, XdsStatusReport xdsStatus) {
		    XmlDocument doc = parent.OwnerDocument;
		    //Add status to xml
		    XmlElement top = null;
		    // Each report converts itself to XML against doc. A chain of three reports adds three
		    // sibling elements under parent.
		    foreach (XdsStatusReport s in xdsStatus.Chain) {
			    XmlElement e = (XmlElement)parent.AppendChild(s.toXml(doc));
			    if (top == null)
				    top = e;
		    }

		    // The result is the first appended element, or null when the chain yields nothing.
		    return top;
	    }

	    //creates a generic Nds XML document
	    public virtual XmlElement createXdsDocument() {
		    // A fresh XmlDocument is created on every call, so separate documents never share
		    // nodes.
		    XmlDocument xdsDoc = new XmlDocument();
		    XmlElement xdsElement = xdsDoc.CreateElement(TAG_NDS);
		    xdsDoc.AppendChild(xdsElement);
		    // The version comes from the instance field DTD_VERSION_STRING, not a constant, so it
		    // can differ per XdsDtd instance.
		    xdsElement.SetAttribute(ATTR_DTDVERSION, DTD_VERSION_STRING);

		    //Add source element
		    XmlElement srcElement = xdsDoc.CreateElement(TAG_SOURCE);
		    xdsElement.AppendChild(srcElement);

		    //Add Product
		    XmlElement prodElement = xdsDoc.CreateElement(TAG_PRODUCT);
		    srcElement.AppendChild(prodElement);
		    // The product name becomes the element's text, while instance, version and build go
		    // into attributes.
		    prodElement.AppendChild(xdsDoc.CreateTextNode(productName));
		    prodElement.SetAttribute(ATTR_INSTANCE, instance);
		    prodElement.SetAttribute(ATTR_VERSION, version);
		    prodElement.SetAttribute(ATTR_BUILD, buildDate);

		    //Add contact
		    XmlElement contactElement = xdsDoc.CreateElement(TAG_CONTACT);
		    srcElement.AppendChild(contactElement);
		    contactElement.AppendChild(xdsDoc.CreateTextNode(contact));

		    // The root element is returned rather than the document; callers reach the document
		    // through OwnerDocument.
		    return xdsElement;
	    }

	    //Creates a generic Nds XML document with an "output" element for useful driver output
	    public virtual XmlElement createOutputDocument() {
		    // Make a couple of new elements
		    XmlElement xdsElement = createXdsDocument();
		    // Output is appended after source, so the result is nds > source, output, and the
		    // caller fills in the returned output element.
		    XmlElement output = xdsElement.OwnerDocument.CreateElement(TAG_OUTPUT);
		    xdsElement.AppendChild(output);
		    return output;
	    }

	    //Creates a generic Nds XML document with an "input" element for useful driver input
	    public virtual XmlElement createInputDocument()
	    {
		    // Make a couple of new elements
		    XmlElement xdsElement = createXdsDocument();
		    // This mirrors createOutputDocument, but the returned element is input, for building
		    // documents that act as driver input.
		    XmlElement input = xdsElement.OwnerDocument.CreateElement(TAG_INPUT);
		    xdsElement.AppendChild(input);
		    return input;
	    }

	    /// <summary>
	    /// Appends one instance element under output with three fixed attr children (driver-id,
	    /// driver-version, min-activation-version) followed by one attr per feature, in list order.
	    /// An empty features list gives only the three fixed attrs. The strings are written as
	    /// given, with no format checks here.
	    /// </summary>
	    public void addDriverIdentification(XmlElement output, String driverID, String driverVersion, String driverMinActivationLevel, List<SupportedFeature> features) {
		    XmlDocument doc = output.OwnerDocument;

		    // create a special instance for the driver identification properties...
            XmlElement instanceElement = doc.CreateElement(TAG_INSTANCE);
		    // The instance goes after any children output already has.
		    output.AppendChild(instanceElement);
                // class-name attribute value MUST be __driver_identification_class__
                instanceElement.SetAttribute(ATTR_CLASS_NAME, VAL_DRIVER_IDENTIFICATION_CLASS);
                // event-id attribute value MUST be query-driver-ident
                instanceElement.SetAttribute(ATTR_EVENT_ID, VAL_EVENT_ID);

                // Each attr holds a single value element whose type attribute tells the reader how
                // to interpret its text.
                XmlElement identElement = doc.CreateElement(TAG_ATTR);
                instanceElement.AppendChild(identElement);
                // attr-name attribute value MUST be driver-id
                identElement.SetAttribute(ATTR_ATTR_NAME, VAL_DRIVER_ID);
                XmlElement valueElement = doc.CreateElement(TAG_VALUE);
                identElement.AppendChild(valueElement);
                valueElement.SetAttribute(ATTR_TYPE, VAL_STRING);
                XmlText identText = doc.CreateTextNode(driverID);
                valueElement.AppendChild(identText);
                // Tag value contents MUST be the driver's UUID with "{","}" and "-" characters included (i.e. standard UUID/GUID format)

                identElement = doc.CreateElement(TAG_ATTR);
                instanceElement.AppendChild(identElement);
                // attr-name attribute value MUST be driver-version
                identElement.SetAttribute(ATTR_ATTR_NAME, VAL_DRIVER_VERSION);
                valueElement = doc.CreateElement(TAG_VALUE);
                identElement.AppendChild(valueElement);
                valueElement.SetAttribute(ATTR_TYPE, VAL_STRING);
                identText = doc.CreateTextNode(driverVersion);
                valueElement.AppendChild(identText);
                // Tag value contents MUST be the driver's current, running version

                identElement = doc.CreateElement(TAG_ATTR);
                instanceElement.AppendChild(identElement);
                // attr-name attribute value MUST be min-activation-version
                identElement.SetAttribute(ATTR_ATTR_NAME, VAL_MIN_ACTIVATION_VERSION);
                valueElement = doc.CreateElement(TAG_VALUE);
                identElement.AppendChild(valueElement);
                valueElement.SetAttribute(ATTR_TYPE, VAL_INT);
                // The level is written as the given text; only the type attribute marks it as int,
                // and no numeric check is made.
                identText = doc.CreateTextNode(driverMinActivationLevel);
                valueElement.AppendChild(identText);
                // Tag value contents MUST be the current minimum activation level as a whole number (i.e. "200")


                foreach (SupportedFeature feature in features)
                {
                    // Every feature adds an attr named after featureName with a state value. For
                    // example, ("query", true) gives attr-name "query" with text "true".
                    identElement = doc.CreateElement(TAG_ATTR);
                    instanceElement.AppendChild(identElement);
                    // attr-name attribute value MUST be driver message level supported ("subscriber-options", "update", "query-schema", "query", "sync", etc...
                    identElement.SetAttribute(ATTR_ATTR_NAME, feature.featureName);
                    valueElement = doc.CreateElement(TAG_VALUE);
                    identElement.AppendChild(valueElement);
                    valueElement.SetAttribute(ATTR_TYPE, VAL_STATE);
                    // The bool becomes the literal "true" or "false", matching the strings
                    // getBoolAttr compares against.
                    identText = doc.CreateTextNode(feature.supported ? VAL_TRUE : VAL_FALSE);
                    valueElement.AppendChild(identText);
                    // Tag value contents MUST be "true" or "false".
                }
	    }

        /// <summary>
        /// A plain name and flag pair consumed by addDriverIdentification. A default-constructed
        /// value has a null featureName and supported set to false.
        /// </summary>
        public struct SupportedFeature
        {
            public String featureName;
            public bool supported;

            public SupportedFeature(String featureName, bool supported)
            {
                this.featureName = featureName;
                this.supported = supported;
            }
        }
    }
}
