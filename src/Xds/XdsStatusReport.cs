using System;
using System.Collections.Generic;
using System.Xml;

namespace DXMLBase.Xds
{
 	/// <summary>
 	/// A status level with a text message or an XML content node, never both, plus optional
 	/// event-id and type, and a doubly linked chain of further reports.
 	/// </summary>
 	public class XdsStatusReport
 	{
		/// <summary>
		/// One shared instance. Its setters are public, so any change to it affects everyone using
		/// it.
		/// </summary>
		public static readonly XdsStatusReport SUCCESS = new XdsStatusReport();
		/// <summary>
		/// Indexed by LevelValue, so the order must match the enum values 0 to 4.
		/// </summary>
		private static readonly string[] LEVEL_STRINGS = {"success", "fatal", "error", "warning", "retry"};
		private const string STR_UNKNOWN = "unknown";

		public enum LevelValue
		{
			SUCCESS = 0,
			FATAL = 1,
			ERROR = 2,
			WARNING = 3,
			RETRY = 4,

			/// <summary>
			/// Not a real level. It sizes the per-level count arrays.
			/// </summary>
			LEVEL_COUNT = 5
		};

		LevelValue level;
		string message;
		string eventID;
		string type;
		XmlNode content;   // Can be a DocumentFragment
		XdsStatusReport next;
		XdsStatusReport prev;

		private XdsStatusReport() : this(LevelValue.SUCCESS, (string) null, null, null)
		{
		}

		/**
		 * Constructs an XdsStatusReport object that has a simple text message.
		 */
		public XdsStatusReport(LevelValue level, string message, string eventID, string type)
		{
			this.level = level;
			this.Message = message;
			this.eventID = eventID;
			this.type = type;
		}

		public XdsStatusReport(LevelValue level, Exception exception, string eventID, string type)
		{
			this.level = level;
			this.Content = constructExceptionData(exception);
			this.eventID = eventID;
			this.type = type;
		}

		public XdsStatusReport(Exception exception, string eventID, string type) : this(exception, eventID, type, true)
		{
		}

		private XdsStatusReport(Exception exception, string eventID, string type, bool followChain)
		{
			// Any exception that is not an XdsStatusException is reported at ERROR level.
			this.level = exception is XdsStatusException ? ((XdsStatusException) exception).Level : LevelValue.ERROR;
			this.Content = constructExceptionData(exception);
			this.eventID = eventID;
			this.type = type;
			// followChain is false for sub-reports, so chains are not expanded recursively.
			if (followChain && exception is XdsStatusException) {
				// The first exception in the list is the one that has already
				// turned into an StatusReport object, and the tail end of
				// its chain contains XdsStatusReport objects.
				bool first = true;
				// The exception's Chain walks next links starting from itself, so the sub-reports
				// come from the exceptions that were chained after it.
				foreach (XdsStatusException e in ((XdsStatusException) exception).Chain) {
					if (!first) {
						XdsStatusReport subReport = new XdsStatusReport(e, eventID, type, false);
						this.addToChain(subReport);
					}
					first = false;
				}
			}
		}

		public XdsStatusReport(XmlElement statusElement)
		{
			// Only an unnamespaced <status> element is accepted.
			if (statusElement.NamespaceURI.Length != 0 || !statusElement.LocalName.Equals("status"))
				throw new ArgumentException("Not a <status> element");
			// A missing or unrecognised level becomes ERROR through stringToLevel.
			this.LevelString = statusElement.GetAttribute("level");
			this.EventID = XdsUtil.getNullAttribute(statusElement, "event-id");
			this.Type = XdsUtil.getNullAttribute(statusElement, "type");
			// A single text child becomes Message. Anything else is copied into a fragment in a
			// private document, so the report does not hold onto the source tree.
			if (!statusElement.HasChildNodes) {
				this.Message = null;
				this.Content = null;
			} else if (statusElement.ChildNodes.Count == 1 && statusElement.FirstChild.NodeType == XmlNodeType.Text)
				this.Message = statusElement.InnerText;
			else {
				XmlDocument document = new XmlDocument();
				XmlDocumentFragment fragment = document.CreateDocumentFragment();
				foreach (XmlNode child in statusElement.ChildNodes)
					fragment.AppendChild(document.ImportNode(child, true));
				this.Content = fragment;
			}
		}

		public XdsStatusReport(LevelValue level, XmlNode content, string eventID, string type)
		{
			this.level = level;
			this.eventID = eventID;
			this.type = type;
			this.Content = content;
		}
		
		public LevelValue Level
		{
			get { return level; }
			set { level = value; }
		}

		/**
		 * Valid values are as follows:  "success", "error", "warning", "fatal", "retry".
		 * <P>
		 * This value is written to the "level" attribute of a <status> element.
		 */
		public string LevelString
		{
			get { return levelToString(this.level); }
			set { this.level = stringToLevel(value); }
		}
		
		/**
		 * Returns the message, or null if it is not a simple text message.
		 * <P>
		 * This property sets/gets the text contents of a <status> element.
		 * If the contents are not simple text, then this element returns null.
		 * Setting the property replaces any existing contents.
		 */
		public string Message
		{
			get { return message; }
			// Message and Content exclude each other: setting one clears the other.
			set { content = null; message = value; }
		}

		/**
		 * The event ID, or null if not specified.
		 * <P>
		 * This value is written to the "event-id" attribute of a <status> element.
		 */
		public string EventID
		{
			get { return eventID; }
			set { eventID = value; }
		}

		/**
		 * The error type, or null if no type has been specified.
		 * <P>
		 * This value is written to the "type" attribute of a <status> element.
		 */
		public string Type
		{
			get { return type; }
			set { type = value; }
		}
		
		/**
		 * Returns the content, or null if it is a simple text message.  The returned value is
		 * a DOM node, usually a document fragment.  This value may be inspected but should
		 * not be modified.  Any changes must be performed on a copy of the value that is
		 * then assigned back through the Content property.
		 * <P>
		 * This property sets/gets the contents of a <status> element.
		 * Setting the property replaces any existing content.
		 */
		public XmlNode Content
		{
			get { return content; }
			set { message = null; content = value; }
		}
		
		/**
		 * Returns each XdsStatusReport as part of an encapsulation chain.  The
		 * first one returned is always this XdsStatusReport.  If this is the
		 * only item retured then this XdsStatusReport does not contain a chain.
		 */
		public IEnumerable<XdsStatusReport> Chain
		{
			get {
				XdsStatusReport current = this;
				while (current != null) {
					yield return current;
					current = current.next;
				}
			}
		}

		/// <summary>
		/// Walks to the end of the chain and links the new report there. The new report's own next
		/// is cleared, so any chain it already carried is cut off.
		/// </summary>
		public void addToChain(XdsStatusReport end)
		{
			XdsStatusReport tail = this;
			while (tail.next != null)
				tail = tail.next;
			tail.next = end;
			end.prev = tail;
			end.next = null;
		}

		public XmlElement toXml(XmlDocument document)
		{
			XmlElement statusElement = document.CreateElement("status");
			statusElement.SetAttribute("level", this.LevelString);
			// Null or empty event-id and type values are left out of the XML rather than written
			// as empty attributes.
			XdsUtil.setNonEmptyAttribute(statusElement, "event-id", this.EventID);
			XdsUtil.setNonEmptyAttribute(statusElement, "type", this.Type);
			// Content takes precedence over Message. The content is copied into the target
			// document, and a fragment contributes its children.
			if (this.Content != null)
				XdsUtil.appendNode(statusElement, this.Content);
			else if (this.Message != null)
				statusElement.AppendChild(document.CreateTextNode(this.Message));
			return statusElement;
		}
		
		/// <summary>
		/// An out-of-range level returns "unknown" instead of throwing.
		/// </summary>
		public static string levelToString(LevelValue level)
		{
			try {
				return LEVEL_STRINGS[(int) level];
			}
			catch (Exception) {
				return STR_UNKNOWN;
			}
		}
		
		/// <summary>
		/// The comparison ignores case. A null or unmatched string gives ERROR; a null input throws
		/// inside the try and is caught.
		/// </summary>
		public static LevelValue stringToLevel(string levelString)
		{
			try {
				int myLevel = 0;
				foreach (string value in LEVEL_STRINGS) {
					if (levelString.Equals(value, StringComparison.InvariantCultureIgnoreCase))
						return (LevelValue) myLevel;
					++myLevel;
				}
			}
			catch (Exception) {}
			return LevelValue.ERROR;
		}

		public const string TAG_MESSAGE = "message";
		public const string TAG_EXCEPTION_TYPE = "exception-type";
		public const string TAG_STACK_TRACE = "stack-trace";
		
		static XmlElement constructElement(XmlDocument document, string tagName, string content)
		{
			XmlElement elem = document.CreateElement(tagName);
			elem.AppendChild(document.CreateTextNode(content));
			return elem;
		}

		/// <summary>
		/// Builds the &lt;message&gt;, &lt;exception-type&gt; and &lt;stack-trace&gt; elements. An
		/// exception that was never thrown has a null StackTrace, which gives an empty element.
		/// </summary>
		static XmlNode constructExceptionData(Exception e)
		{
			// <message>human english message</message>
			// <exception-type>DuplicateVirtualAttributeException</exception-type>
			// <stack-trace>...</stack-trace>
			XmlDocument document = new XmlDocument();
			XmlDocumentFragment exceptionInfo = document.CreateDocumentFragment();
			exceptionInfo.AppendChild(constructElement(document, TAG_MESSAGE, e.Message));
			exceptionInfo.AppendChild(constructElement(document, TAG_EXCEPTION_TYPE, e.GetType().Name));
			exceptionInfo.AppendChild(constructElement(document, TAG_STACK_TRACE, e.StackTrace));
			return exceptionInfo;
		}
 	}
}
