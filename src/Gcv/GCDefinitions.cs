#region Using directives

using System;
using System.IO;
using System.Xml;
using System.Text;

using DXMLBase.Xds;
using DXMLBase.Xml;

#endregion

namespace DXMLBase.Gcv
{
	///<summary><p> The GCDefinitions is a container of other GCValues. 
	/// Although this class extends GCList it restricts
	/// the potential container types GCList and GCDefinitions. Thus
	/// GCDefinitions only contains GCValues which are not of type
	/// GCList or GCDefinitions. </summary>
	///
	/// <summary><p> The GCDefinitions is a container of other GCValue's.
	/// which represent entry points for global values. When a GCDefinitions
	/// is applied to an xml document, the document template, each global
	/// value name encountered is replaced with the corresponding global
	/// value.
	/// 
	/// <p> Replacement only occurs when the text value begins with the
	/// global value marker, which defaults to '~'. If the global value begins
	/// with '~~' a single '~ is used. Further a value ending with '~' is treated
	/// as a literal '~'. So to get a '~' into the result, either at the start, end,
	/// or between global names, '~~' need to used.
	/// 
	/// <p>The following are example usages are:
	/// 
	/// <table border="1" cols="2">
	/// <caption>Global Value Examples</caption>
	/// <thead>
	/// <tr><th>replacement value</th><th>result</th></tr>
	/// </thead>
	/// <tbody>
	/// <tr><td>email=~admin.email~</td><td>email=(value of admin.email)</td></tr>
	/// <tr><td>123 Fake Street~~</td><td>123 Fake Street~</td></tr>
	/// <tr><td>~~tempvar</td><td>~tempvar</td></tr>
	/// <tr><td>123 Fake Street~</td><td>123 Fake Street~</td></tr>
	/// </tbody>
	/// </table></p> 
	/// </summary>
	public class GCDefinitions : GCList, IConfigElement, IGCOwner
	{
		private const char TOKEN_DELIM = '~';
		/// <summary>
		/// An unusual marker string is used so a configured value is unlikely to contain it by
		/// chance; applyTextNode splits on it to put value elements back in.
		/// </summary>
		private const string REF_TOKEN_START = "&^%$#(";
		private const string REF_TOKEN_END = ")";

		/// <summary>
		/// Each instance starts with the shared static array; replacing an entry changes it for
		/// every instance that still refers to it.
		/// </summary>
		internal bool[] allowedDefTypes = ALLOWED_DEF_TYPES;

		public GCDefinitions() : base()
		{
		}

		///<summary> Constructs a GCDefinitions from the given bytes. </summary>
		///<param name="bytes"> the bytes of an XDS document, encoded in UTF-8. </param>
		///<param name="baseURI"> The base URI used to resolve relative system IDs in XML
		///                given by bytes. May be null. </param>
		///<returns> a new GCDefinitions representing the bytes. </returns>
		public static GCDefinitions construct(byte[] bytes, string baseURI)
		{
			return construct(bytes, new GCDefinitions(), baseURI);
		}

		///<summary>Constructs a GCDefinitions from the given bytes. </summary>
		///<param name="bytes"> the bytes of an XDS document, encoded in UTF-8. </param>
		///<param name="definitions"> a GCDefinitions to construct from rather than creating
		///        a new one. </param>
		///<param name="baseURI"> The base URI used to resolve relative system IDs in XML
		///                given by bytes. May be null. </param>
		///<returns> the given GCDefinitions constructed from the bytes </returns>
		///<exception cref="GCVXmlParseException"> if the bytes represent an unparsable XML string, 
		///         which also encapsulates any raised exceptions. </exception>
		protected internal static GCDefinitions construct(byte[] bytes, GCDefinitions definitions, string baseURI)
		{
			try
			{
				XmlReader reader = XmlReader.Create(new MemoryStream(bytes), null, baseURI);
				XmlDocument document = new XmlDocument();
				document.Load(reader);
				return construct(document, definitions);
			}
			catch (Exception e)
			{
				// All load failures, including bad XML and the errors raised in
				// construct(XmlNode,...), are rewrapped as code 24 with the original type and
				// message.
				throw new GCVXmlParseException(GCVException.ERR_BAD_XML, new object[]{ e.GetType().ToString() + " " + e.Message });
			}
		}

		///<summary>Constructs a GCDefinitions from the given XML document. </summary>
		///<param name="document"> the XML document. </param>
		///<returns> a new GCDefinitions representing the document's content. </returns>
		///<exception cref="GCVXmlParseException"> if the XML document is unparsable 
		/// which also encapsulates any raised exceptions. </exception>
		public static GCDefinitions construct(XmlDocument document)
		{
			return construct(document, new GCDefinitions());
		}

		///<summary>Constructs a GCDefinitions from the given XML node. The node 
		/// must be a part of an XmlDocument, it may be the document itself or 
		/// any descendant. </summary>
		///<param name="parent"> the XML node containing the "configuration-values" element. </param>
		///<returns> a new GCDefinitions representing the tree. </returns>
		///<exception cref="GCVXmlParseException"> if the XML is unparsable
		/// which also encapsulates any raised exceptions. </exception>
		public static GCDefinitions construct(System.Xml.XmlNode parent)
		{
			return construct(parent, new GCDefinitions());
		}

		///<summary>Constructs a GCDefinitions from the given XML Node. The node 
		/// must be a part of an XmlDocument, it may be the document itself or 
		/// any descendant. </summary>
		///<param name="parent"> the XML node containing the "configuration-values" element. </param>
		///<param name="definitions"> a GCDefinitions to construct from rather than creating
		///        a new one. </param>
		///<returns> the given GCDefinitions constructed from the XML </returns>
		///<exception cref="GCVXmlParseException"> if the XML is unparsable
		/// which also encapsulates any raised exceptions </exception>
		protected internal static GCDefinitions construct(System.Xml.XmlNode parent, GCDefinitions definitions)
		{
			// The cast would throw if parent is not a document; it checks that a node without an
			// owner document really is one.
			if (parent.OwnerDocument == null)
			{
				XmlDocument document = (XmlDocument) parent;
			}
			XmlElement cvElement = null;
			// Only direct children are searched, and the first matching configuration-values
			// element wins.
			for (System.Xml.XmlNode n = parent.FirstChild; n != null && cvElement == null; n = n.NextSibling)
			{
				if (n.NodeType == XmlNodeType.Element)
				{
					if (n.NamespaceURI.Equals(XmlUtil.NULL_NAMESPACE) && n.LocalName.Equals("configuration-values"))
					{
						cvElement = (XmlElement) n;
					}
				}
			}
			if (cvElement == null)
			{
				throw new GCVXmlParseException(GCVException.ERR_MISSING_DOCUMENT_ELEMENT, cvElement);
			}
			// GetElementsByTagName searches all descendants, so a nested definitions element also
			// counts toward the exactly-one rule.
			XmlNodeList definitionsNodeList = cvElement.GetElementsByTagName("definitions", XmlUtil.NULL_NAMESPACE);
			if (definitionsNodeList.Count == 0)
			{
				throw new GCVXmlParseException(GCVException.ERR_MISSING_DEFINITIONS_ELEMENT, cvElement);
			}
			else if (definitionsNodeList.Count > 1)
			{
				throw new GCVXmlParseException(GCVException.ERR_MULTIPLE_DEFINITIONS_ELEMENT, cvElement);
			}
			return (GCDefinitions) GCList._construct((XmlElement) definitionsNodeList.Item(0), definitions);
		}

		///<summary>Returns an XML Document representing iself. </summary>
		///<returns> the definitions represented as an XmlDocument </returns>
		public virtual XmlDocument toXml()
		{
			XmlDocument result = new XmlDocument();
			toXML(result);
			return result;
		}

		///<summary> Appends an XmlNode representing the definitions to the given parent node. </summary>
		///<param name="parent"> the node to append to. </param>
		///<returns> an XmlElement representing this definitions element </returns>
		public virtual XmlElement toXML(XmlNode parent)
		{
			XmlDocument doc = parent.OwnerDocument;
			// A document has no OwnerDocument, so the parent itself is used as the factory.
			if (doc == null)
			{
				doc = (XmlDocument) parent;
			}
			XmlElement cvElement = doc.CreateElement("configuration-values", null);
			parent.AppendChild(cvElement);
			
			XmlElement definitions = doc.CreateElement("definitions", null);
			cvElement.AppendChild(definitions);
			foreach (GCValue val in defsList)
			{
				val.toXml(definitions);
			}
			return cvElement;
		}

		///<summary> Returns a byte array representing the GCDefinitions </summary>
		///<returns> a new byte array representing this definitions </returns>
		public virtual byte[] toBytes()
		{
			XmlDocument doc = toXml();
			MemoryStream stream = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = System.Text.Encoding.UTF8;
			settings.OmitXmlDeclaration = false;
			XmlWriter xmlWriter = XmlWriter.Create(stream, settings);
			doc.WriteTo(xmlWriter);
			// The writer must be closed first to flush buffered output into the stream; ToArray
			// still works on a closed MemoryStream.
			xmlWriter.Close();

			stream.Close();
			return stream.ToArray();
		}

		///<summary>Apply this definitions to the given value as defined by this 
		/// class's description. </summary>
		///<param name="target"> the value to apply this definitions to </param>
		///<returns> returns true if any changes occurred on the value [modified] </returns>
		public virtual bool apply(string[] target)
		{
			// Try to avoid processing
			int start = target[0].IndexOf('~');
			int pos = start;
			// A quick check: with fewer than two '~' characters nothing can be replaced or
			// escaped, so parsing is skipped.
			if (start != -1 && target[0].IndexOf('~', pos + 1) != -1)
			{
				String str = getReplacementString(null, target[0], false);
				if (str != null)
				{
					// The array is used as an in/out slot; only element 0 is read or replaced.
					target[0] = str;
					return true;
				}
			}
			return false;
		}
		///<summary> Apply definitions to the given node as defined by this class's description. </summary>
		///<param name="target"> the node to apply this definitions to. </param>
		///<returns> returns true if any changes occurred on the document [modified] </returns>
		public virtual bool apply(System.Xml.XmlNode target)
		{
			bool applied = false;
			XmlNode next;
			for (; target != null; target = next)
			{
				// next is taken before processing because applyTextNode can replace the current
				// node, which would break NextSibling.
				next = target.NextSibling;
				switch (target.NodeType)
				{
					
					case XmlNodeType.Element:
						
						// process
						applied = applyElement((XmlElement) target) || applied;

						break;
					case XmlNodeType.Text:
						
						// process
						applied = applyTextNode((XmlText) target) || applied;
						
						break;
					case XmlNodeType.ProcessingInstruction:

						applied = applyProcessingInstruction((XmlProcessingInstruction) target) || applied;
						
						break;
				}
				// process children
				if (target.HasChildNodes)
				{
					// Children are visited after the node itself, so elements inserted by a text
					// replacement are also scanned.
					applied = apply(target.FirstChild) || applied;
				}
			}
			return applied;
		}
		///<summary> Applies a single element.
		/// </summary>
		private bool applyElement(XmlElement element)
		{
			bool applied = false;
			XmlNamedNodeMap map = element.Attributes;
			XmlAttribute toAttr;
			int pos = 0;
			// Item returns null past the last attribute, which ends the loop; attributes are
			// changed in place, so the count stays the same.
			while ((toAttr = (XmlAttribute) map.Item(pos++)) != null)
			{
                string value = toAttr.Value;
                int start = value.IndexOf('~');
                // A lone "~" is left alone, so "a~b" is not touched.
                if (start != -1 && value.IndexOf('~', start + 1) != -1)
				{
					String str = getReplacementString(toAttr, value, false);
					if (str != null)
					{
						applied = true;
						toAttr.Value = str;
					}
				}
			}
			return applied;
		}
		///<summary> Applies a single text node.
		/// </summary>
		private bool applyTextNode(XmlText text)
		{
            string value = text.Data;
            int start = value.IndexOf('~');
            if (start != -1 && value.IndexOf('~', start + 1) != -1)
		   {
			  // decide to replace this global with the corresponding replacement tag,
			  // or to fully expand the attribute. replacement tag insertion only happens
			  // during text element processing because an xds:value tag is allowed to
			  // exist as a text node child of an attribute.
			  bool useRef = (text.ParentNode != null && text.ParentNode.NodeType == XmlNodeType.Element);
			  String str = getReplacementString(text, value, useRef);
			  if (str != null)
			  {
				  if (useRef)
				  {
                        int refStartPos;

						// find any value tokens in the result
					  if ((refStartPos = str.IndexOf(REF_TOKEN_START)) != -1)
					  {
						  XmlDocument document = text.OwnerDocument;
						  // create a document fragment to store the output
						  XmlDocumentFragment outputFragment = document.CreateDocumentFragment();
						  int lastEnd = 0;
						  // Example: "x" + start + "a.b" + ")" + "y" becomes text "x", the value
						  // element for a.b, then text "y".
						  do
						  {
							  // if the replacement was not at the start of the
							  // substitude string, then write out the extra content
							  // into the document fragment.
							  if (refStartPos > lastEnd)
							  {
								  outputFragment.AppendChild(document.CreateTextNode(str.Substring(lastEnd, refStartPos - lastEnd)));
							  }
							  // move pointer the end of the start reference token
							  refStartPos += REF_TOKEN_START.Length;
							  // find the end of the reference token
							  int refEndPos = str.IndexOf(REF_TOKEN_END, refStartPos);
							  if (refEndPos != -1)
							  {
								  // extract the value name
								  string valueExpression = str.Substring(refStartPos, refEndPos - refStartPos);
								  // find the referenced value
								  GCValue refValue = getValue(valueExpression);
								  // An unknown name between the markers is dropped from the
								  // output.
								  if (refValue != null)
								  {
									  // append the element for this value to the document fragment
									  outputFragment.AppendChild(refValue.getXMLValue(document));
								  }
							  }
							  // record the last out put of the string
							  lastEnd = refEndPos + 1;

							  refStartPos = lastEnd;

							  if (refStartPos < str.Length)
							  {
								  // reset the position to the start at the last reference token end
								  refStartPos = str.IndexOf(REF_TOKEN_START, refStartPos);
							  }
							  else
							  {
								  refStartPos = -1;
							  }
						  } while (refStartPos != -1);
						  // if the it is possible there is more content after the extracted, write it
						  if (lastEnd < str.Length)
						  {
							  outputFragment.AppendChild(document.CreateTextNode(str.Substring(lastEnd)));
						  }
						  // replace the text node with the processed fragment
						  XmlNode cur = outputFragment.FirstChild;
						  XmlElement parent = (XmlElement) text.ParentNode;
						  XmlNode last;
						  while (cur != null)
						  {
							  last = cur.NextSibling;
							  // Each node is moved out of the fragment by InsertBefore, so the
							  // next sibling must be read first.
							  parent.InsertBefore(cur, text);
							  cur = last;
						  }
						  parent.RemoveChild(text);
						  // Merges text nodes next to each other that the split left behind.
						  parent.Normalize();

					  }
						else
						{
							// replace the inner text of the tag and mark it
							text.Data = str;
						}
				  }
				  else
				  {
					  // otherwise just replace the inner text with the result
					  text.Data = str;
				  }
                  return true;
			  }
		  }
		  return false;
		}

		///<summary> Applies a single processing instruction node.
		/// </summary>
		private bool applyProcessingInstruction(XmlProcessingInstruction pi)
		{
            int pos;
            string value = pi.Data;
            int start = value.IndexOf('~');
            pos = start;
            if (start != -1 && value.IndexOf('~', pos + 1) != -1)
            {
                String str = getReplacementString(pi, value, false);
                if (str != null)
                {
                    pi.Data = str;
                    return true;
                }
            }
			return false;
		}

		///<summary> returns a new string buffer with the defintions applied 
		/// if no substitution is made returns null.
		/// </summary>
		private string getReplacementString(XmlNode node, string data, bool useRef)
		{
            bool applied = false;
            // create a 64 character wider string builder for replacement
            StringBuilder buffer = new StringBuilder(data.Length +64);
            char[] dataChars = data.ToCharArray();
            int tokenStart = -1;
            int lastPos = 0;
            int pos = 0;
            while (pos < dataChars.Length)
            {
                // move to the next token delimiter
                while (pos < dataChars.Length && dataChars[pos] != TOKEN_DELIM)
                {
                    pos++;
                }
                // handle end of data condition
                if (pos >= dataChars.Length)
                {
                    buffer.Append(dataChars, lastPos, dataChars.Length - lastPos);
                }
                    // handle escapes
                else if (pos < dataChars.Length - 1 && tokenStart == -1 && dataChars[pos + 1] == TOKEN_DELIM)
                {
                    buffer.Append(dataChars, lastPos, pos - lastPos);
                    buffer.Append(TOKEN_DELIM);
                    pos += 2;
                    lastPos = pos;
                    applied = true;
                }
                    // handle literal
                else if (tokenStart == -1)
                {
                    // literal
                    if (pos == dataChars.Length - 1)
                    {
                        // don't process literals at end of buffer
                        buffer.Append(dataChars, lastPos, pos - lastPos);
                        buffer.Append(TOKEN_DELIM);
                        pos++;
                        lastPos = pos;
                    }
                    else
                    {
                        // append buffered data and start gathering the replacement
                        buffer.Append(dataChars, lastPos, pos - lastPos);
                        tokenStart = pos;
                        lastPos = pos;
                        pos++;
                    }
                }
                else
                {
                    // process the replacement token
                    string toReplace = new string(dataChars, tokenStart + 1, pos - (tokenStart + 1));
                    GCValue replacementValue = getValue(toReplace);

                    // handle global value not found
                    if (replacementValue == null)
                    {
                        // An unknown name throws instead of being left as it is, so one bad token
                        // stops the whole apply.
                        throw new GCValueNotFoundException(toReplace, node);
                    }

                    if (!useRef)
                    {
                        // append the replacement value
                        buffer.Append(replacementValue.Value);
                    }
                    else
                    {
                        // append a replacement start token followed by value name
                        buffer.Append(REF_TOKEN_START);
                        buffer.Append(replacementValue.Name);
                        buffer.Append(REF_TOKEN_END);
                    }

                    pos++;

                    // clear buffered state
                    tokenStart = -1;
                    lastPos = pos;
                    applied = true;
                }
            }
			// null means "no change", so callers keep the original text. A token left open at the
			// end drops its text, because the end branch appends from lastPos, which starts at the
			// "~".
			return applied ? buffer.ToString() : null;
		}

		///<summary> Merges all of the definitions from the given definitions list into this definitions.
		/// If a definition is already present it is skipped, leaving this list's definition unchanged. </summary>
		public virtual void merge(GCDefinitions other)
		{
			// Nested descendants are matched by name too, and a value is skipped if that name
			// already exists anywhere.
			foreach (GCValue value in other.Descendants)
			{			
				 if (getValue(value.Name) == null)
				 {
					 try
					 {
						appendValue(value.cloneValue(value.Name));
					 }
					 catch (GCVException)
					 {
					 }
				 }
			}
		}

		///<summary> Call the localizeValue(LocalizedMessageSource) method on every definition in this definitions. </summary>
		public virtual void  localize(LocalizedMessageSource messageSource)
		{
			foreach (GCValue value in Descendants)
			{
				value.localize(messageSource);
			}
		}

		public override bool checkAllowedType(GCValue.ValueType type)
		{
			try
			{
				// Indexed by the ValueType integer; types past the array end are refused.
				return allowedDefTypes[(int) type];
			}
			catch (System.IndexOutOfRangeException)
			{
				return false;
			}
		}
		private static readonly bool[] ALLOWED_DEF_TYPES = new bool[] { true, true, true, true, true, true, true, false, true, true, true,
																		true, false, true };
	}
}
