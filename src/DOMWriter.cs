/*
 * Serializes an XmlNode tree to a stream, a text writer or a string builder, with the target fixed
 * by the constructor used. The properties change a shared XmlWriterSettings and the doctype
 * fields, and write reads them when it creates the XmlWriter, so they must be set before write.
 * write picks document or fragment conformance, writes the declaration if wanted, then hands the
 * tree to writeTree, which recurses node by node. Text and attribute values go through writeText,
 * where control characters other than tab, newline and carriage return become hexadecimal
 * character references.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace DXMLBase
{
	public class DOMWriter
	{
		/// <summary>
		/// Each match is a single character from 0x00 to 0x1F; the compiled expression is built on
		/// first use and shared by every instance.
		/// </summary>
		private static Lazy<Regex> ControlChars = new Lazy<Regex>(() => new Regex(
			@"[\x00-\x1F]", RegexOptions.Compiled));

		private string doctypePublic;

		private string doctypeSystem;

		private XmlNode root;

		private XmlWriterSettings settings = new XmlWriterSettings();

		private bool standalone;

		private object output;

		public virtual bool WriteDeclaration
		{
			set
			{
				settings.OmitXmlDeclaration = !value;
			}
			get
			{
				return !settings.OmitXmlDeclaration;
			}
		}

		private string invalidChar_Replace(Match match)
		{
			// Tab, newline and carriage return are allowed in XML text, so they come back
			// unchanged and writeText sends them through WriteString.
			if (match.Value.Equals("\t") || match.Value.Equals("\n") || match.Value.Equals("\r"))
			{
				return match.Value;
			}
			else
			{
				// Other control characters become a hexadecimal character reference; for example
				// 0x01 becomes "&#x0001;".
				return "&#x" + ((int)match.Value[0]).ToString("X4") + ";";
			}
		}

		/// <summary>
		/// Writes text with WriteString, but each reference that invalidChar_Replace makes is
		/// written as it is, so the writer does not escape its ampersand.
		/// </summary>
		private void writeText(string data, XmlWriter xWriter)
		{
			int start = 0;
			for (Match match = ControlChars.Value.Match(data); match.Success; match = match.NextMatch())
			{
				string replaced = invalidChar_Replace(match);
				// Text before the match goes through WriteString, so the writer still escapes
				// markup characters in it.
				xWriter.WriteString(data.Substring(start, match.Index - start));
				// An unchanged value marks kept whitespace; any other value is a reference, which
				// must be written raw.
				if (replaced == match.Value)
					xWriter.WriteString(replaced);
				else
					xWriter.WriteRaw(replaced);
				start = match.Index + 1;
			}
			xWriter.WriteString(data.Substring(start));
		}

		private string replaceInvalidChars(object data, MatchEvaluator replacer = null)
		{
			// A null value stays null rather than becoming an empty string.
			if (data == null) return null;
			if (replacer != null)
			{
				return ControlChars.Value.Replace(data.ToString(), replacer);
			}
			else
			{
				return ControlChars.Value.Replace(data.ToString(), invalidChar_Replace);
			}
		}

		public virtual string Encoding
		{
			set
			{
				// An encoding name that the platform does not know makes GetEncoding throw here.
				settings.Encoding = System.Text.Encoding.GetEncoding(value);
			}
			get
			{
				return settings.Encoding.WebName;
			}
		}

		public virtual bool Indent
		{
			set
			{
				settings.Indent = value;
			}
			get
			{
				return settings.Indent;
			}
		}


		public virtual string IndentString
		{
			set
			{
				settings.IndentChars = value;
			}
			get
			{
				return settings.IndentChars;
			}
		}

		public virtual int BaseIndentLevel
		{
			set
			{
				// IndentChars is read now, so IndentString must be set first. With IndentChars of
				// two spaces and a value of 2, NewLineChars becomes a newline and four spaces,
				// which shifts every line the writer breaks.
				StringBuilder tmp = new StringBuilder(value * IndentString.Length + 1);
				// A newline is assumed to preceed the base indent level
				tmp.Append('\n');
				for (int i = 0; i < value; i++)
				{
					tmp.Append(settings.IndentChars);
				}
				settings.NewLineChars = tmp.ToString();
			}
		}

		public virtual bool Standalone
		{
			set
			{
				standalone = value;
			}
			get
			{
				return standalone;
			}
		}

		public virtual string DoctypePublic
		{
			set
			{
				doctypePublic = value;
			}
			get
			{
				return doctypePublic;
			}
		}

		public virtual string DoctypeSystem
		{
			set
			{
				doctypeSystem = value;
			}
			get
			{
				return doctypeSystem;
			}
		}

		public DOMWriter(XmlNode node, TextWriter output)
		{
			settings = new XmlWriterSettings();
			// The writer's own encoding is kept, so the declaration names the encoding that is
			// actually used.
			settings.Encoding = output.Encoding;
			this.root = node;
			this.output = output;
		}

		public DOMWriter(XmlNode node, StringBuilder output)
		{
			settings = new XmlWriterSettings();
			this.root = node;
			this.output = output;
		}

		public DOMWriter(XmlNode node, Stream output, string encoding)
		{
			settings = new XmlWriterSettings();
			this.root = node;
			this.Encoding = encoding;
			this.output = output;
		}

		public virtual void write()
		{
			XmlWriter xWriter = null;
			// A fragment or a text node is no document, so it is checked as a fragment and gets no
			// declaration.
			bool isFragment = root is XmlDocumentFragment || root is XmlCharacterData;
			settings.ConformanceLevel = isFragment ? ConformanceLevel.Fragment : ConformanceLevel.Document;

			if (output is Stream)
			{
				xWriter = XmlWriter.Create((Stream)output, settings);
			}
			else if (output is TextWriter)
			{
				xWriter = XmlWriter.Create((TextWriter)output, settings);
			}
			else if (output is StringBuilder)
			{
				xWriter = XmlWriter.Create((StringBuilder)output, settings);
			}

			// Fragments never get a declaration, even when WriteDeclaration is true.
			if (!settings.OmitXmlDeclaration && !isFragment)
			{
				if (standalone)
				{
					// Only a true flag is passed on, so a false Standalone leaves the standalone
					// attribute out entirely.
					xWriter.WriteStartDocument(standalone);
				}
				else
				{
					xWriter.WriteStartDocument();
				}
			}

			writeTree(root, xWriter);

			// Flush pushes buffered output to the target; nothing here closes the writer or the
			// target.
			xWriter.Flush();
		}


		protected internal virtual void writeDTD(XmlDocument node, XmlWriter xWriter)
		{
			// The doctype name comes from the DocumentType node if there is one, and otherwise
			// from the first element child; the identifiers come from this writer's fields, not
			// from the document.
			XmlDocumentType doctype = node.DocumentType;
			XmlNode child = node.FirstChild;

			while (child != null && child.NodeType != System.Xml.XmlNodeType.Element)
			{
				child = child.NextSibling;
			}

			if (doctype == null && child == null)
			{
				return;
			}

			string name;
			if (doctype != null)
			{
				name = doctype.Name;
			}
			else
			{
				name = child.Name;
			}

			xWriter.WriteDocType(name, doctypePublic, doctypeSystem, null);
		}

		protected internal virtual void writeTree(XmlNode node, XmlWriter xWriter)
		{

			if (node == null)
			{
				return;
			}

			System.Xml.XmlNodeType nodeType = node.NodeType;

			switch (nodeType)
			{
				case System.Xml.XmlNodeType.Document:
				case System.Xml.XmlNodeType.DocumentFragment:
					// A DOCTYPE is written only for a whole document, and only when a public or
					// system identifier is set.
					if (nodeType == System.Xml.XmlNodeType.Document &&
						((doctypeSystem != null && doctypeSystem.Length > 0) || (doctypePublic != null && doctypePublic.Length > 0)))
					{
						writeDTD((XmlDocument)node, xWriter);
					}

					foreach (XmlNode child in node.ChildNodes)
					{
						writeTree(child, xWriter);
					}

					break;
				case System.Xml.XmlNodeType.Element:
					XmlElement e = (XmlElement)node;
					xWriter.WriteStartElement(e.Prefix, e.LocalName, e.NamespaceURI);

					// Attributes are written before any child, so the writer can still attach them
					// to the open start tag.
					foreach (XmlAttribute attribute in e.Attributes)
					{
						writeTree(attribute, xWriter);
					}

					foreach (XmlNode child in node.ChildNodes)
					{
						writeTree(child, xWriter);
					}
					xWriter.WriteEndElement();
					break;
				case System.Xml.XmlNodeType.Attribute:
					{
						XmlAttribute attr = (XmlAttribute)node;
						// The escaped text is written, and the source node is left unchanged.
						xWriter.WriteStartAttribute(replaceInvalidChars(attr.Prefix), attr.LocalName, attr.NamespaceURI);
						writeText(attr.Value, xWriter);
						xWriter.WriteEndAttribute();
						break;
					}
				case System.Xml.XmlNodeType.Text:
					writeText(node.Value, xWriter);
					break;
				case System.Xml.XmlNodeType.Whitespace:
				case System.Xml.XmlNodeType.SignificantWhitespace:
					xWriter.WriteWhitespace(node.Value);
					break;
				case System.Xml.XmlNodeType.CDATA:
					xWriter.WriteCData(node.Value);
					break;
				case System.Xml.XmlNodeType.ProcessingInstruction:
					xWriter.WriteProcessingInstruction(node.Name, node.Value);
					break;
				case System.Xml.XmlNodeType.Comment:
					xWriter.WriteComment(node.Value);
					break;
				case System.Xml.XmlNodeType.EntityReference:
				case System.Xml.XmlNodeType.Entity:
				// These produce no output; a document type node is covered by writeDTD instead.
				case System.Xml.XmlNodeType.DocumentType:

					break;
			}
		}
	}
}
