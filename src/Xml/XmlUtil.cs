using System;
using System.Text;
using System.Xml;
using System.Globalization;
using System.IO;

namespace DXMLBase.Xml { 
	/// <summary>
	///  A collection of useful XML-related utilities.
	/// </summary>
	public static class XmlUtil
	{
		/// <summary>
		/// Pairs the name of a built-in entity, written without '&amp;' and ';', with the character
		/// it stands for.
		/// </summary>
		private struct BuiltInRef
		{
			internal readonly String reference;
			internal readonly char value;
		  
			internal BuiltInRef(String refStr, char v)
			{
				reference = refStr;
				value = v;
			}
		}

		public const String DIGITS     = "0123456789";
		public const String HEX_DIGITS = "0123456789abcdefABCDEF";

		private const String AMP  = "amp";
		private const String APOS = "apos";
		private const String QUOT = "quot";
		private const String LT   = "lt";
		private const String GT   = "gt";

		private const String AMP_FULL  = "&amp;";
		private const String APOS_FULL = "&apos;";
		private const String QUOT_FULL = "&quot;";
		private const String LT_FULL   = "&lt;";
		private const String GT_FULL   = "&gt;";

		/// <summary>
		/// Lookup table for replaceBuiltInEntities; each reference is compared by exact,
		/// case-sensitive match.
		/// </summary>
		private static readonly BuiltInRef[] BUILT_IN_REFS = 
		{
			new BuiltInRef(AMP,  '&'),
			new BuiltInRef(APOS, '\''),
			new BuiltInRef(QUOT, '\u0022'),
			new BuiltInRef(LT,   '<'),
			new BuiltInRef(GT,   '>')
		};

		/// <summary>
		/// Must equal the number of entries in BUILT_IN_REFS, since the lookup loop uses this count
		/// and not the array length.
		/// </summary>
		private const int BUILT_IN_REF_COUNT = 5;

		/// <summary>
		///	 Returns the constant defining the null namespace.
		/// </summary>
		public static String NULL_NAMESPACE
		{
			get
			{
				return String.Empty;
			}
		}
	  
		/// <summary>
		///  Escapes a string that is to be used as part of an XML value.
		///  This method does not validate XML characters.  It is intended
		///  for use on attributes, comments, text data, CDATA sections,
		///  and PI data.
		///
		///	 <para>
		///  Anything in a String that is expanded by an XML parser when read
		///  as raw XML data will be escaped.  The characters are, in
		///  general, &amp;, &lt;, &gt;, &quot;, and &apos;, and code points
		///  outside the acceptable ranges.
		/// </para>
		///
		///	 <para>
		///	 An escaped string will look like:  &amp;amp;  &amp;#xb;  
		///  &amp;#x10FFFF;  &amp;lt;  &amp;quot;  etc.
		///  </para>
		///
		///	 <para>
		///  Note: only XML 1.0 character refs are output.
		///  </para>
		/// </summary>
		/// <param name="str">String to be XMLized; null yields "(null)"</param>
		/// <returns>Escaped string.  No quotes will be put around the string.</returns>
		public static String escape(String str)
		{
			return escape(str, int.MaxValue);
		}

		/// <summary>
		///  Identical to escape(String), but length-limited return String.
		/// </summary>
		/// <param name="str">String to be XMLized.</param>
		/// <param name="maxLength">Limit on return length</param>
		/// <returns>Escaped string.  No quotes will be put around the string.</returns>
		/// <seealso cref="escape(String)">
		/// </seealso>
		public static String escape(
			String str, int maxLength)
		{
			if (str == null)
				return "(null)";

			String XML = toXml(str);

			// With the escaped text over the limit it is cut to maxLength - 3 characters plus
			// "...", so the result is exactly maxLength long; e.g. maxLength 10 keeps 7
			// characters. A maxLength below 3 makes Substring throw. The cut can fall inside an
			// entity such as "&amp;".
			if (XML.Length > maxLength)
				XML = XML.Substring(0, maxLength - 3) + "...";

			return XML;
		}

		/// <summary>
		///  Identical to escape(String), but quotes are placed around the returned
		///  value.  Additionally, any quotes in the input string will be escaped.
		/// </summary>
		/// <param name="str">String to be XMLized; null yields "(null)"</param>
		/// <seealso cref="escape(String)">
		/// </seealso>
		/// <returns>Escaped string (bounded by quotes)</returns>
		public static String quote(String str)
		{
			return quote(str, int.MaxValue);
		}
		
		/// <summary>
		///  Identical to quote(String), but length-limited return String.
		/// </summary>
		/// <param name="str">String to be XMLized; null yields "(null)"</param>
		/// <param name="maxLength">Maximum length of escaped string.  
		/// If the escaped string 
		/// is longer than this value, it will be truncated and the suffix '...' will be appended
		/// to indicate that the string has been truncated.</param>
		/// <returns>Escaped string (bounded by quotes)</returns>
		public static String quote(String str, int maxLength)
		{
			if (str == null)
				return "(null)";

			String XML = toXml(str, "\"");

			// Two characters are set aside for the surrounding quotes, so the quoted result is at
			// most maxLength; e.g. maxLength 10 keeps 5 escaped characters, then "..." and two
			// quotes.
			if (XML.Length > (maxLength - 2))
				XML = XML.Substring(0, maxLength - 5) + "...";

			return "\"" + XML + "\"";
		}

		/// <summary>
		///  Provides whitespace normalization as according to the XML spec.
		/// </summary>
		/// <param name="source">String to be normalized.</param>
		/// <returns>Normalized String.</returns>
		public static String normalizeWhitespace(String source) 
		{
			// A null source throws. Leading whitespace is skipped, each run of tabs, CR, LF and
			// spaces becomes one space, and a trailing run is dropped, so "  a \t\n b  " becomes
			// "a b".
			StringBuilder NormalizedString = new StringBuilder(source.Length);
			int i = 0;
			// Skip over characters at the head of the String until we get
			// to non-whitespace.
			while (i < source.Length && isXmlWhitespace(source[i])) ++i;
			bool WhitespaceSequence = false;
			// wipe out any sequences of whitespace
			for (; i < source.Length ; ++i) 
			{
				char c = source[i];
				if (isXmlWhitespace(c)) 
				{
					if (WhitespaceSequence) continue;
					// Only the first whitespace character of a run is written, as a plain space;
					// the rest of the run is skipped through the flag.
					c = ' ';
					WhitespaceSequence = true;
				}
				else WhitespaceSequence = false;
				NormalizedString.Append(c);
			}
			// If the last character in the String is a space, it needs to go away
			if (WhitespaceSequence)
				NormalizedString.Length = NormalizedString.Length - 1;
			return NormalizedString.ToString();
		}		
		
		/// <summary>
		///  Tests to see if a String satisfies the XML Name production
		/// </summary>
		/// <param name="str">The String to be tested</param>
		/// <returns>Whether the String S satisfies the XML Name production or not</returns>
		public static bool isXmlName(String str) 
		{
			// The empty string is not a Name. A null string throws.
			if (str.Length == 0) return false;
			if (!isXmlName(str[0])) return false;
			for (int i = 1 ; i < str.Length ; i++) 
			{
				if (!XmlCharDefs.isXmlNameChar(str[i])) return false;
			}
			return true;
		}
		
		/// <summary>
		///  Tests to see if a character satisfies the XML [5] Name production
		/// </summary>
		/// <param name="c">The character to be tested</param>
		/// <returns>If the character satisfies the Name production.</returns>
		public static bool isXmlName(char c)
		{
			return ((	XmlCharDefs.isXmlLetter(c)) ||
				(c == '_') ||
				(c == ':'));
		}

		public static bool isXmlNameChar(char ch)
		{
			return XmlCharDefs.isXmlNameChar(ch);
		}

		/// <summary>
		///  Tests to see if a character satisfies the NCName production defined in the Namespaces in XML W3C recommendation.
		/// </summary>
		public static bool isNCName(char c)
		{
			return ((	XmlCharDefs.isXmlLetter(c)) ||
				(c == '_'));
		}

		/// <summary>
		///  Tests to see if a String satisfies the NCName production defined in the Namespaces in XML W3C recommendation.
		/// </summary>
		public static bool isNCName(String str)
		{
			if (str.Length == 0) return false;
			char ch = str[0];
			if (!isNCName(ch)) return false;
			
			for (int i = 1 ; i < str.Length ; i++) 
			{
				// NCName excludes the colon even though the general name-character test allows it.
				if ((str[i] == ':') || (!XmlCharDefs.isXmlNameChar(str[i]))) 
					return false;
			}

			return true;
		}
		
		public static bool isNCNameChar(char ch) 
		{
			return ((ch != ':') && XmlCharDefs.isXmlNameChar(ch));
		}

		/// <summary>
		///  Tests to see if a String satisfies the QName production defined in the Namespaces in XML W3C recommendation.
		/// </summary>
		public static bool isQName(String name) 
		{
			int i = name.IndexOf(':');
			if (i != -1) 
			{
				// A colon at the start or end leaves an empty prefix or local part, so the name is
				// rejected before either half is tested.
				if ((i == 0) || (i == name.Length - 1))
					// Colon can't be at front or back
					return false;

				// Splits at the first colon only; any later colon falls in the local part and
				// fails the NCName test.
				return (isNCName(name.Substring(0, i)) && isNCName(name.Substring(i + 1)));
			} 
			else 
			{
				// No colon
				return isNCName(name);
			}
		}

		/// <summary>
		///  Tests to see if a String satisfies the PITarget production defined in the XML W3C recommendation.
		/// </summary>
		public static bool isPITarget(String name) 
		{
			// Rejects "xml" in any letter case, as a PI target.
			return (isXmlName(name) && (name.Equals("xml", StringComparison.InvariantCultureIgnoreCase) == false));
		}

		/// <summary>
		///  Tests to see if a String satisfies the S production defined in the XML W3C recommendation.
		/// </summary>
		public static bool isXmlWhitespace(String str) 
		{
			// The S production needs at least one character.
			if (str.Length < 1) 
			{ 
				return false; 
			}
			for (int i = 0; i < str.Length; i++) 
			{
				if (!XmlUtil.isXmlWhitespace(str[i])) 
					return false;
			}
			return true;
		}

		/// <summary>
		///  Tests to see if a char satisfies the S production defined in the XML W3C recommendation.
		/// </summary>
		public static bool isXmlWhitespace(char c) 
		{
			return ((c == 0x20) || (c == 0x09) || (c == 0x0D) || (c == 0x0A));
		}
	  
		/// <summary>
		///  Tests to see if a String satisfies the VersionNum production defined in the XML W3C recommendation.
		/// </summary>
		public static bool isXmlVersionNum(String str) 
		{
			if (str.Length < 1) 
			{ 
				return false; 
			}
			for (int i = 0; i < str.Length; i++) 
			{
				char c = str[i];
				if (((c < 'a') || (c > 'z')) && ((c < 'A') || (c > 'Z')) && ((c < '0') || (c > '9')) && (c != '_') && (c != '.') && (c != ':') && (c != '-')) 
				{
					return false; 
				}
			}
			return true;
		}
		
		/// <summary>
		///  Tests to see if a String satisfies the EncName production defined in the XML W3C recommendation.
		/// </summary>
		public static bool isXmlEncName(String str) 
		{
			if (str.Length < 1)
			{ 
				return false; 
			}
			char c = str[0];
			if (((c < 'a') || (c > 'z')) && ((c < 'A') || (c > 'Z'))) 
			{
				return false; 
			}
			for (int i = 1; i < str.Length; i++) 
			{
				c = str[i];
				if (((c < 'a') || (c > 'z')) && ((c < 'A') || (c > 'Z')) && ((c < '0') || (c > '9')) && (c != '_') && (c != '.') && (c != ':') && (c != '-')) 
				{
					return false; 
				}
			}
			return true;
		}
		
		/// <summary>
		///  Tests to see if a String begins with xmlns and begins a [7] NSDecl production or is xmlns.
		/// </summary>
		public static bool isNamespaceDecl(String name) 
		{
			// True for "xmlns" itself and for "xmlns:" followed by anything; "xmlnsx" is rejected
			// because the sixth character must be a colon.
			return ((name.StartsWith("xmlns")) && ((name.Length > 5) ? (name[5] == ':') : true));
		}

		/// <summary>
		///  Tests to see if a String contains only allowable XML characters.
		/// </summary>
		/// <param name="str">The String to be tested.</param>
		/// <returns>True if the string does not contain non-allowable XML characters.</returns>
		public static bool isXmlValid(String str) 
		{
			for (int i = 0; i < str.Length; i++) 
			{
				// A surrogate pair is tested as the one character it encodes.
				int c = str[i];
				if (char.IsSurrogatePair(str, i))
					c = char.ConvertToUtf32(str[i], str[++i]);
				if (!(XmlCharDefs.isXmlChar(c))) 
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		///  XMLize a string so that it is safe for substitution into XML intended for a parser.
		/// </summary>
		/// <param name="rawString">The String to be encoded.</param>
		public static String toXml(String rawString) 
		{
			return toXml(rawString, null);
		}
		
		/// <summary>
		///  XMLize a string so that it is safe for substitution into XML intended for a parser.
		/// </summary>
		/// <param name="rawString">The String to be encoded.</param>
		/// <param name="specials">A string containing additional characters that should be escaped, with numeric character references.</param>
		/// <returns>The properly escaped and encoded String.</returns>
		public static String toXml(String rawString, String specials) 
		{
			// An empty input is returned as is; a null input throws here.
			if (rawString.Length == 0) 
			{
				return rawString;
			}
			// Doubling the input length as the starting capacity reduces regrowth when many
			// characters expand into entities.
			StringBuilder strBuf = new StringBuilder(rawString.Length * 2);
			for (int i = 0; i < rawString.Length; i++) 
			{
				char character = rawString[i];
				if (character == '&') 
				{
					strBuf.Append(AMP_FULL);
				} 
				else if (character == '<') 
				{
					strBuf.Append(LT_FULL);
				} 
				else if (character == '>') 
				{
					strBuf.Append(GT_FULL);
				} 
				else if (character == '"') 
				{
					strBuf.Append(QUOT_FULL);
				} 
				else if (character == '\'') 
				{
					strBuf.Append(APOS_FULL);
				} 
				else if ((specials != null) && (specials.IndexOf(character) != -1)) 
				{
					strBuf.Append("&#x");
					strBuf.Append(((int)character).ToString("x"));
					strBuf.Append(';');
				} 
				else if (character >= 0xD800 && character <= 0xDC00) 
				{
					char next = rawString[++i];
					// Combines a surrogate pair into one code point: high 0xD83D with low 0xDE00
					// gives ((0x3D << 10) + 0x200) + 0x10000 = 0x1F600. The following char is
					// consumed as the low half; a high surrogate at the end of the string throws.
					int numericValue = (((character - 0xD800) << 10) + (next - 0xDC00)) + 0x10000;
					strBuf.Append("&#x");
					strBuf.Append(numericValue.ToString("x"));
					strBuf.Append(';');
				} 
				else if (character < 0x20 && !isXmlWhitespace(character))
				{
					strBuf.Append("&#x");
					// Control characters other than TAB, CR and LF are written as 0xF8FF minus the
					// character, so 0x01 is written as "&#xf8fe;".
					strBuf.Append((0xF8FF - character).ToString("x"));
					strBuf.Append(';');
				} 
				else 
				{
					strBuf.Append(character);
				}
			}
			return strBuf.ToString();
		}

		/// <summary>
		///  Writes XML encoded text to a stream.
		/// </summary>
		public static void encodeText(TextWriter stream, String text) 
		{
			int lengthToProcess = 0;
			int lengthRemaining = text.Length;
			while (lengthToProcess < lengthRemaining) 
			{
				try 
				{
					char character = text[lengthToProcess];
					if (character == '&') 
					{
						stream.Write(AMP_FULL);
					} 
					else if (character == '<') 
					{
						stream.Write(LT_FULL);
					} 
					else if (character >= 0xD800 && character <= 0xDC00) 
					{
						char next = text[++lengthToProcess];
						int numericValue = (((character - 0xD800) << 10) + (next - 0xDC00)) + 0x10000;
						stream.Write("&#x");
						stream.Write(numericValue.ToString("x"));
						stream.Write(';');
					} 
					else if ((character < 0x20) && (isXmlWhitespace(character) == false))
					{
						stream.Write("&#x");
						stream.Write((0xF8FF - character).ToString("x"));
						stream.Write(';');
					} 
					else 
					{
						stream.Write(character);
						// Writes the sequence "]]>" as "]]&gt;" so that it cannot be read as the
						// end of a CDATA section; the two extra characters are skipped by the
						// index step.
						if ((character == ']') && (((lengthToProcess + 2) < lengthRemaining) && (text[lengthToProcess + 1] == ']') && (text[lengthToProcess + 2] == '>'))) 
						{
							lengthToProcess += 2;
							stream.Write(character);
							stream.Write(GT_FULL);
						}
					}
					lengthToProcess++;
				} 
				catch (EncoderFallbackException e) 
				{
					stream.Write("&#x");
					int c = e.CharUnknown;
					stream.Write(c.ToString("x"));
					stream.Write(';');
					// Steps over one char for a BMP character and two for a character reported
					// outside the BMP.
					lengthToProcess += ((c < 0xFFFF) ? 1 : 2);
				}
			}
		}
		
		/// <summary>
		///  Identical to XmlUtil.encodeText(TextWriter, String) but will not escape anything (it is assumed that something else has already escaped things).
		/// </summary>
		private static void writeAlreadyEscaped(TextWriter stream, String text) 
		{
			// Still turns surrogate pairs and control characters into character references,
			// because toXml's output can contain them.
			int lengthToProcess = 0;
			int lengthRemaining = text.Length;
			while (lengthToProcess < lengthRemaining) 
			{
				try 
				{
					char character = text[lengthToProcess];
					if (character >= 0xD800 && character <= 0xDC00) 
					{
						char next = text[++lengthToProcess];
						int numericValue = (((character - 0xD800) << 10) + (next - 0xDC00)) + 0x10000;
						stream.Write("&#x");
						stream.Write(numericValue.ToString("x"));
						stream.Write(';');
					} 
					else if ((character < 0x20) && (isXmlWhitespace(character) == false))
					{
						stream.Write("&#x");
						stream.Write((0xF8FF - character).ToString("x"));
						stream.Write(';');
					} 
					else 
					{
						stream.Write(character);
					}
					lengthToProcess++;
				} 
				catch (EncoderFallbackException e) 
				{
					stream.Write("&#x");
					int c = e.CharUnknown;
					stream.Write(c.ToString("x"));
					stream.Write(';');
					lengthToProcess += ((c < 0xFFFF) ? 1 : 2);
				}
			}
		}

		/// <summary>
		///  Writes a XML encoded attribute to a stream.
		/// </summary>
		public static void encodeAttribute(TextWriter stream, String value) 
		{
			bool hasDoubleQuote = (value.IndexOf('"') != -1);
			bool hasSingleQuote = (value.IndexOf('\'') != -1);
			bool hasNewLine     = (value.IndexOf('\n') != -1);
			bool hasCarriageRet = (value.IndexOf('\r') != -1);
			bool hasTab         = (value.IndexOf('\t') != -1);
			// Attribute normalization rules state that the values must not contain <, &, ', ", TAB, CR, or LF
			if (hasDoubleQuote & hasSingleQuote | hasNewLine | hasCarriageRet | hasTab) 
			{
				String encodedValue = toXml(value, "\"\n\r\t");
				stream.Write('"');
				writeAlreadyEscaped(stream, encodedValue);
				stream.Write('"');
			} 
			else if (hasDoubleQuote) 
			{
				// Only double quotes are present, so single-quote delimiters let them stay
				// literal.
				stream.Write('\'');
				encodeText(stream, value);
				stream.Write('\'');
			} 
			else 
			{
				stream.Write('"');
				encodeText(stream, value);
				stream.Write('"');
			}
		}
		
		/// <summary>
		///  Encodes a string as a CDATA block when it is sent to a stream.
		/// </summary>
		public static void encodeAsCData(TextWriter stream, String value) 
		{
			// Text goes inside CDATA sections. Each disallowed control character closes the
			// section, is written as a character reference, and a new section is opened for the
			// text that follows.
			int lengthToProcess = 0;
			char ch = ' ';
			while (true) 
			{
				try 
				{
					stream.Write("<![CDATA[");
					while (lengthToProcess < value.Length) 
					{
						char character = value[lengthToProcess];
						if ((character < 0x20) && (isXmlWhitespace(character) == false))
						{
							// Remembers the offending character so the catch block can write it; a
							// space marks "none", because a space can never reach this branch.
							ch = character;
							throw new EncoderFallbackException();
						}
						stream.Write(character);
						if ((character == ']') && (((lengthToProcess + 2) < value.Length) && (value[lengthToProcess + 1] == ']') && (value[lengthToProcess + 2] == '>'))) 
						{
							// Splits "]]>" across two CDATA sections: "]]" ends the first, and the
							// '>' is written after the new "<![CDATA[" on the next pass.
							stream.Write(value[++lengthToProcess]);
							stream.Write("]]>");
							stream.Write("<![CDATA[");
						}
						lengthToProcess++;
					}
					stream.Write("]]>");
				} 
				catch (EncoderFallbackException e) 
				{
					stream.Write("]]>");
					stream.Write("&#x");
					int c;
					if (ch == ' ') 
					{
						c = e.CharUnknown;
					} 
					else 
					{
						c = ch;
						ch = ' ';
					}
					if (c < 0x20 && !isXmlWhitespace((char)c)) 
					{
						c = 0xF8FF - c;
					}
					stream.Write(c.ToString("x"));
					stream.Write(';');
					lengthToProcess += ((c < 0xFFFF) ? 1 : 2);
					// If the control character was the last one, the method stops here, so no
					// empty CDATA section is opened.
					if (lengthToProcess >= value.Length) 
					{
						break;
					}
					continue;
				}
				break;
			}
		}

		/// <summary>
		///  Takes an XML encoded string and decodes the built in XML entities like &amp; and &apos;
		///  back into characters ('&amp;' and '\'').
		/// </summary>
		/// <param name="rawString">An XML encoded String containing built in XML entities.</param>
		/// <returns>The String with entities decoded back into characters.</returns>
		public static String replaceBuiltInEntities(String rawString) 
		{
			// Only &amp;, &apos;, &quot;, &lt; and &gt; and numeric references are decoded. An
			// unknown named entity is copied through unchanged, and a lone '&' with no ';' after
			// it stays as it is.
			StringBuilder unescapedXml = new StringBuilder(64);
			int refStart;
			int prevRefEnd = 0;
			while (true) 
			{
				refStart = rawString.IndexOf('&', prevRefEnd);
				if (refStart == -1) 
				{
					unescapedXml.Append(rawString.Substring(prevRefEnd, rawString.Length - prevRefEnd));
					return unescapedXml.ToString();
				}
				unescapedXml.Append(rawString, prevRefEnd, refStart - prevRefEnd);
				++refStart;
				// A trailing '&', or "&#" with nothing after it, makes the index run past the end
				// and throw.
				if (rawString[refStart] == '#') 
				{
					++refStart;
					String validDigits;
					NumberStyles parseType;
					// Only a lowercase 'x' marks a hexadecimal reference.
					if (rawString[refStart] == 'x') 
					{
						validDigits = HEX_DIGITS;
						parseType = NumberStyles.HexNumber;
						++refStart;
					} 
					else 
					{
						validDigits = DIGITS;
						parseType = NumberStyles.Integer;
					}
					int endPos = refStart;
					while (endPos < rawString.Length && validDigits.IndexOf(rawString[endPos]) != -1) 
					{
						++endPos;
					}
					// The code point is converted whole, so a reference above 0xFFFF becomes a
					// surrogate pair. An empty digit run makes Parse throw.
					unescapedXml.Append(char.ConvertFromUtf32(int.Parse(rawString.Substring(refStart, endPos - refStart), parseType)));
					refStart = endPos;
				} 
				else 
				{	// is a built-in entity
					int refEnd = rawString.IndexOf(';', refStart);
					if (refEnd != -1) 
					{
						char ch = (char) 0;
						String CharRef = rawString.Substring(refStart, refEnd - refStart);
						for (int i = 0; i < BUILT_IN_REF_COUNT; ++i) 
						{
							if (BUILT_IN_REFS[i].reference.Equals(CharRef)) 
							{
								ch = BUILT_IN_REFS[i].value;
								break;
							}
						}
						if (ch != 0) 
							unescapedXml.Append(ch);
						else 
						{
							unescapedXml.Append('&');
							unescapedXml.Append(rawString.Substring(refStart, refEnd + 1 - refStart));
						}
						refStart = refEnd;
					}
					else
						unescapedXml.Append('&');
				}
				// The ';' is optional for numeric references; digit parsing stops at the first
				// character that is not a digit.
				if (refStart < rawString.Length && rawString[refStart] == ';') 
				{
					++refStart;
				}
				prevRefEnd = refStart;
			}
		}

		/// <summary>
		///  Gets the value of a pseudo-attribute from processing instruction data.
		///  Returns the empty string if the pseudo-attribute is not found.
		/// </summary>
		public static String getPseudoAttribute(String data, String attrName) 
		{
			// Any read past the end of data, such as an unterminated quote, is caught below and
			// gives the empty string.
			try 
			{
				int length = data.Length;
				if (length == 0) 
				{
					return String.Empty;
				}
				char ch = attrName[0];
				int i = 0;
				char ch2;
				while (i < length) 
				{
					ch2 = data[i];
					if (ch2 == ch) 
					{
						if (attrName.Length != 1) 
						{
							// Substring throws when the name would run past the end of the data;
							// the catch turns that into "not found".
							if (!data.Substring(i, attrName.Length).Equals(attrName)) 
							{
								i++;
								continue;
							} 
							else 
							{
								i += attrName.Length;
								break;
							}
						} 
						else 
						{
							i += attrName.Length;
							break;
						}
					} 
					// Quoted values are skipped whole, so a name that appears inside another
					// attribute's value is not matched.
					if (ch2 == '"' || ch2 == '\'') 
					{
						i = data.IndexOf(ch2, i + 1);
						if (i == -1) 
						{
							return String.Empty;
						}
					}
					i++;
				}
				if (i >= length) 
					return String.Empty;
				while (isXmlWhitespace(data[i])) 
					i++;
				
				if (data[i] != '=') 
					return String.Empty;
				i++;
				while (isXmlWhitespace(data[i])) 
					i++;
				
				ch2 = data[i];
				switch (ch2) 
				{
					case '"': case '\'':
						i++;
						int j = i;
						while (data[i] != ch2) 
							i++;
						
						// The value lies between the matching quotes, and built-in entities in it
						// are decoded.
						return replaceBuiltInEntities(data.Substring(j, i - j));
					
					default:
						return String.Empty;
				}
			} 
			catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
			{
				return String.Empty;
			}
		}
		
		/// <summary>
		///  Gets a namespace QName's local name.  This method just returns the passed string if there is no colon.
		/// </summary>
		public static String getLocalName(String qname) 
		{
			// Splits at the first colon; "a:b:c" has local name "b:c".
			int colonPos = qname.IndexOf(':');
			if (colonPos == -1) 
				return qname;
			
			return qname.Substring(colonPos + 1);
		}

		/// <summary>
		///  Gets a namespace QName's prefix.  This method returns the empty string if there was no colon.
		/// </summary>
		public static String getPrefix(String qname) 
		{
			int colonPos = qname.IndexOf(':');
			if (colonPos == -1) 
				return String.Empty;
			
			return qname.Substring(0, colonPos);
		}
	}
}
