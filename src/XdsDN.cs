using System;
using System.Collections.Generic;
using System.Text;

namespace DXMLBase
{
	/// <summary>
	/// Parses, compares and formats distinguished names in slash, dot, LDAP
	/// or custom delimited forms.
	/// 
	/// <para>Unless other stated, the term "component" refers to what a X.500 name
	/// structure refers to as a "relative distinguished name (RDN)".</para>
	/// </summary>
	public class XdsDN
	{
		#region
		/// <summary>
		/// Enumerated form types.
		/// </summary> 
		public enum Form : int
		{
			/// <summary>
			/// Slash form.
			/// </summary>
			SLASH_FORM = 0,

			/// <summary>
			/// Qualified slash form.
			/// </summary>
			QSLASH_FORM = 1,

			/// <summary>
			/// Dot form.
			/// </summary>
			DOT_FORM = 2,

			/// <summary>
			/// Qualified dot form.
			/// </summary>
			QDOT_FORM = 3,

			/// <summary>
			/// LDAP form.
			/// </summary>
			LDAP_FORM = 4,

			/// <summary>
			/// The delimiters provided are user-defined.
			/// </summary>
			CUSTOM_FORM = 5
		}

		private const string NAME_SLASH = "xdn_slash";
		private const string NAME_QSLASH = "xdn_qslash";
		private const string NAME_DOT = "xdn_dot";
		private const string NAME_QDOT = "xdn_qdot";
		private const string NAME_LDAP = "xdn_ldap";
		private const string NAME_CUSTOM = "xdn_cust";
		private const string NAME_UNKNOWN = "xdn_unkn";

		/// <summary>
		/// Delimiters for the slash form.
		/// </summary>
		public const string SLASH_DELIMS = "00.\\+=*'";

		/// <summary>
		/// Delimiters for the qualified slash form.
		/// </summary>
		public const string QSLASH_DELIMS = "10.\\+=*'";

		/// <summary>
		/// Delimiters for the dot form.
		/// </summary>
		public const string DOT_DELIMS = "00..+=*\\";

		/// <summary>
		/// Delimiters for the qualified dot form.
		/// </summary>
		public const string QDOT_DELIMS = "10..+=*\\";

		/// <summary>
		/// Delimiters for the LDAP form.
		/// </summary>
		public const string LDAP_DELIMS = "10,,+=*\\\r<>#;\"";

		/// <summary>
		/// Index into a delimiter string of the typed-form configuration flag.
		/// </summary>
		public const int DI_CFG_TYPED = 0;

		/// <summary>
		/// Index into a delimiter string of the escaped-strings configuration flag.
		/// </summary>
		public const int DI_CFG_ESC_STRINGS = 1;

		/// <summary>
		/// Index into a delimiter string of the relative delimiter.
		/// </summary>
		public const int DI_REL = 2;

		/// <summary>
		/// Index into a delimiter string of the delimiter between components.
		/// </summary>
		public const int DI_RDN = 3;

		/// <summary>
		/// Index into a delimiter string of the delimiter between the values of a multi-valued component.
		/// </summary>
		public const int DI_DV = 4;

		/// <summary>
		/// Index into a delimiter string of the type/value (field) delimiter.
		/// </summary>
		public const int DI_VALUE = 5;

		/// <summary>
		/// Index into a delimiter string of the wildcard delimiter.
		/// </summary>
		public const int DI_WILD = 6;

		/// <summary>
		/// Index into a delimiter string of the escape delimiter.
		/// </summary>
		public const int DI_ESC = 7;

		/// <summary>
		/// Size of delimiter string.
		/// </summary>
		public const int DI_SIZE = 8;

		/// <summary>
		/// Index into a delimiter string at which extra quoted characters start.
		/// </summary>
		public const int DI_EXTRA_QUOTED = 8;

		/// <summary>
		/// True value used in configuration delimiters.
		/// </summary>
		public const char DELIM_CFG_TRUE = '1';

		/// <summary>
		/// False value used in configuration delimiters.
		/// </summary>
		public const char DELIM_CFG_FALSE = '0';

		/// <summary>
		/// Lookup string for characters that may not be used as delimiters; each character
		/// is used as an index to this string.
		/// </summary> 
		public const string ILLEGAL_CHARS = "\uFEFF\uFFFE�\uFFFF\0";

		/// <summary>
		/// Successful parsing of the DN.
		/// </summary> 
		public const int ERR_NONE = 0;

		/// <summary>
		/// Error parsing the DN.
		/// </summary> 
		public const int ERR_INVALID_CHAR = 1;
		#endregion

		/// <summary>
		/// Enumerated scope values.
		/// </summary> 
		public enum Scope : int
		{
			/// <summary>
			/// Search for an entire subtree.
			/// </summary>
			SCOPE_SUBTREE = 0,

			/// <summary>
			/// Search for the subordinates of a directory entry.
			/// </summary>
			SCOPE_SUBORDINATES = 1,

			/// <summary>
			/// Only search the entry corresponding to the DN requested.
			/// </summary>
			SCOPE_ENTRY = 2
		}

		/// <summary>
		/// A class representing an individual component in X.500 name structure.
		/// </summary>
		public class DNComponent
		{
			/// <summary>
			/// The X.500 name structure type.
			/// </summary>
			private string type;

			/// <summary>
			/// The X.500 name structure value.
			/// </summary>
			private string value;

			/// <summary>
			/// The next value of a multi-valued component.
			/// </summary>
			private DNComponent next;

			/// <summary>
			/// Initializes a new instance of the DNComponent class.
			/// </summary>
			/// <param name="t">The type of component.</param> 
			/// <param name="v">The value of the component.</param>
			public DNComponent(string t, string v)
			{
				type = t;
				value = v;
				next = null;
			}

			/// <summary>
			/// Initializes a new instance of the DNComponent class.
			/// </summary>
			/// <param name="copy">The DNComponent object to copy.</param>
			public DNComponent(DNComponent copy)
			{
				this.type = copy.type;
				this.value = copy.value;
				this.next = null;

				if (copy.next != null)
					this.next = new DNComponent(copy.next);
			}

			/// <summary>
			/// Gets or sets the type of the component.
			/// </summary>
			public string Type
			{
				get { return type; }
				set { type = value; }
			}

			/// <summary>
			/// Gets or sets the value of the component.
			/// </summary>
			public string Value
			{
				get { return value; }
				set { this.value = value; }
			}

			/// <summary>
			/// Gets or sets the next component.
			/// </summary>
			public DNComponent Next
			{
				get { return next; }
				set { next = value; }
			}
		}

		/// <summary>
		/// Internal data structure representing the list of components.
		/// </summary>
		private List<DNComponent> components;

		/// <summary>
		/// Whether or not the DN contains a tree name.
		/// </summary>
		private bool bHasTreeName;

		/// <summary>
		/// Parse error status attribute.
		/// </summary>
		private int parseErr;

		/// <summary>
		/// Initializes a new instance of the XdsDN class.
		/// </summary>
		/// <param name="srcDN">The full string representation of the request DN.</param>
		/// <param name="delims">The delimiter array.</param>
		public XdsDN(string srcDN, char[] delims)
		{
			// On a parse error the component list is emptied, so an invalid DN looks empty;
			// callers need ParseErr to tell the two apart.
			if ((parseErr = parseDN(srcDN, delims)) != ERR_NONE)
				components.Clear();
		}

		/// <summary>
		/// Initializes a new instance of the XdsDN class.
		/// </summary>
		/// <param name="original">The copy to clone.</param>
		public XdsDN(XdsDN original)
		{
			components = new List<DNComponent>(original.ComponentCount);
			bHasTreeName = original.HasTreeName;

			foreach (DNComponent comp in original.Components)
			{
				components.Add(new DNComponent(comp));
			}
		}

		/// <summary>
		/// Initializes a new instance of the XdsDN class. This constructor is private to force creation
		/// only from a string DN.
		/// </summary>
		private XdsDN()
		{
			components = new List<DNComponent>();
		}

		/// <summary>
		/// Gets the delimiters corresponding to a DN form.
		/// </summary>
		/// <param name="dnForm">The DN form.</param>
		/// <returns>The delimiter string of the form, or <c>null</c> for a custom or unknown form.</returns>
		public static string getDelims(XdsDN.Form dnForm)
		{
			switch (dnForm)
			{
				case XdsDN.Form.SLASH_FORM:
					return SLASH_DELIMS;

				case XdsDN.Form.QSLASH_FORM:
					return QSLASH_DELIMS;

				case XdsDN.Form.DOT_FORM:
					return DOT_DELIMS;

				case XdsDN.Form.QDOT_FORM:
					return QDOT_DELIMS;

				case XdsDN.Form.LDAP_FORM:
					return LDAP_DELIMS;

				default:
					return null;
			}
		}

		/// <summary>
		/// Gets the delimiters corresponding to a named delmiter string.
		/// </summary>
		/// <param name="dnForm">The name of the delimiter string;
		/// "slash", "qualified-slash", "dot", "qualified-dot", "ldap"</param>
		/// <returns>
		/// <see cref="SLASH_DELIMS"/> if input is "slash",
		/// <see cref="QSLASH_DELIMS"/> if input is "qualified-slash",
		/// <see cref="DOT_DELIMS"/> if input is "dot",
		/// <see cref="QDOT_DELIMS"/> if input is "qualified-dot",
		/// <see cref="LDAP_DELIMS"/> if input is "ldap", and <c>null</c> otherwise.
		/// </returns>
		public static string getDelims(string dnForm)
		{
			if (dnForm.Equals("slash"))
				return SLASH_DELIMS;
			else if (dnForm.Equals("qualified-slash"))
				return QSLASH_DELIMS;
			else if (dnForm.Equals("dot"))
				return DOT_DELIMS;
			else if (dnForm.Equals("qualified-dot"))
				return QDOT_DELIMS;
			else if (dnForm.Equals("ldap"))
				return LDAP_DELIMS;
			else
				return null;
		}

		/// <summary>
		/// Returns the name associated with a delimiter format.
		/// </summary>
		/// <param name="dnForm">The DN format.</param>
		/// <returns>
		/// "<c>xdn_slash</c>" if input is <see cref="Form.SLASH_FORM"/>,
		/// "<c>xdn_qslash</c>" if input is <see cref="Form.QSLASH_FORM"/>,
		/// "<c>xdn_dot</c>" if input is <see cref="Form.DOT_FORM"/>,
		/// "<c>xdn_qdot</c>" if input is <see cref="Form.QDOT_FORM"/>,
		/// "<c>xdn_ldap</c>" if input is <see cref="Form.LDAP_FORM"/>,
		/// "<c>xdn_cust</c>" if input is <see cref="Form.CUSTOM_FORM"/>, and
		/// "<c>xdn_unkn</c>" for an unknown form.
		/// </returns>
		public static string getFormString(XdsDN.Form dnForm)
		{
			switch (dnForm)
			{
				case XdsDN.Form.SLASH_FORM:
					return NAME_SLASH;

				case XdsDN.Form.QSLASH_FORM:
					return NAME_QSLASH;

				case XdsDN.Form.DOT_FORM:
					return NAME_DOT;

				case XdsDN.Form.QDOT_FORM:
					return NAME_QDOT;

				case XdsDN.Form.LDAP_FORM:
					return NAME_LDAP;

				case XdsDN.Form.CUSTOM_FORM:
					return NAME_CUSTOM;
			}

			return NAME_UNKNOWN;
		}

		/// <summary>
		/// Returns the name associated with a delimiter array.
		/// </summary>
		/// <param name="delims">The delimiter array holding the particular DN form.</param>
		/// <returns>
		/// "<c>xdn_slash</c>" if input is <see cref="SLASH_DELIMS"/>,
		/// "<c>xdn_qslash</c>" if input is <see cref="QSLASH_DELIMS"/>,
		/// "<c>xdn_dot</c>" if input is <see cref="DOT_DELIMS"/>,
		/// "<c>xdn_qdot</c>" if input is <see cref="QDOT_DELIMS"/>,
		/// "<c>xdn_ldap</c>" if input is <see cref="LDAP_DELIMS"/>, and
		/// in the case of custom form, "<c>xdn_cust(</c><i>delims</i><c>)</c>" is returned, where
		/// <i>delims</i> is a concatenation of all the delimiters.
		/// </returns>
		public static string getFormString(char[] delims)
		{
			string str = new string(delims);
			if (str.Equals(SLASH_DELIMS))
				return NAME_SLASH;
			if (str.Equals(QSLASH_DELIMS))
				return NAME_QSLASH;
			if (str.Equals(DOT_DELIMS))
				return NAME_DOT;
			if (str.Equals(QDOT_DELIMS))
				return NAME_QDOT;
			if (str.Equals(LDAP_DELIMS))
				return NAME_LDAP;

			return "xdn_cust(" + str + ")";
		}

		/// <summary>
		/// Gets a parse error attribute.
		/// </summary> 
		public int ParseErr
		{
			get { return (parseErr); }
		}

		/// <summary>
		/// Gets the number of components.
		/// </summary>
		/// <returns>The number of components.</returns> 
		public int ComponentCount
		{
			get { return (components.Count); }
		}

		/// <summary>
		/// Gets the list of underlying components.
		/// </summary> 
		public IEnumerable<DNComponent> Components
		{
			get
			{				
				foreach (var comp in components) 
				{
					yield return comp;
				}
			}
		}

		/// <summary>
		/// Whether or not the DN has a tree name.
		/// </summary> 
		public bool HasTreeName
		{
			// A tree-name flag with no components does not count, so a bare marker reports no tree
			// name.
			get { return ((bHasTreeName == true) && (components.Count > 0)); }
		}

		/// <summary>
		/// Removes the tree name from the DN.
		/// </summary>
		public void removeTreeName()
		{
			if (HasTreeName)
			{
				components.RemoveAt(0);
				bHasTreeName = false;
			}
		}

		/// <summary>
		/// Copies the tree name to this DN, replaces it if one already exists.  If
		/// the source DN does not have a tree name, the existing treename will
		/// remain.
		/// </summary>
		/// <param name="src">The source DN to copy.</param>
		public void copyTreeName(XdsDN src)
		{
			if (src.HasTreeName == true && src.ComponentCount > 0)
			{
				removeTreeName();
				DNComponent comp = new DNComponent(src[0]);
				// A tree name without a type gets type "T", matching the type used by the TreeName
				// setter.
				if (comp.Type.Length == 0)
					comp.Type = "T";
				components.Insert(0, comp);
				bHasTreeName = true;
			}
		}

		/// <summary>
		/// Gets or sets the name of the tree for this DN.
		/// </summary>
		public string TreeName
		{
			get
			{
				if (HasTreeName == false)
					return null;

				return this[0].Value;
			}
			set
			{
				// Setting null only removes the tree name.
				removeTreeName();
				if (value != null)
				{
					DNComponent comp = new DNComponent("T", value);
					components.Insert(0, comp);
					bHasTreeName = true;
				}
			}
		}

		/// <summary>
		/// Returns the name in the given delimited form.
		/// </summary>
		/// <param name="delims">The desired delimiter array.</param>
		/// <returns>A string representation of the name in the given delimited form.</returns>
		public string getName(char[] delims)
		{
			string str = string.Empty;
			
			if (components.Count > 0)
			{
				// Only the last component, which is the leaf, is written, with all its multiple
				// values, without types.
				DNComponent comp = components[components.Count - 1];
				while (comp != null)
				{
					str += quote(comp.Value, delims);
					comp = comp.Next;
					if (comp != null)
						str += delims[DI_DV].ToString();
				}
			}

			return (str);
		}

		/// <summary>
		/// Returns the RDN in the given delimited form.
		/// </summary>
		/// <param name="delims">The desired delimiter array.</param>
		/// <param name="count">The number of components to include.</param>
		/// <returns>A string representation of the RDN in the given delimited form.</returns>
		public string getRDN(char[] delims, int count)
		{
			// The leaf-most count components; a count larger than the DN gives the whole DN.
			return (getDNFragment(delims, -count, count, false));
		}

		/// <summary>
		/// <para>Returns a two-element string array of the form.</para>
		/// 
		/// <item><term>0</term> <description>Parent RDN</description></item>
		/// <item><term>1</term> <description>Tail RDN</description></item>
		/// 
		/// <para>where the tail RDN has one component and the root RDN has
		/// one less than the total number of components in the original RDN.</para>
		/// </summary>
		/// <param name="delims">The desired delimiter array.</param>
		/// <returns>The parent RDN and the child RDN.</returns>
		public string[] split(char[] delims)
		{
			string[] ret = new string[2];
			// With one component the parent is empty and the component itself is the tail.
			if (components.Count > 1)
				ret[0] = getDNFragment(delims, 0, components.Count - 1, true);
			else
				ret[0] = string.Empty;

			if (components.Count > 0)
				ret[1] = getDNFragment(delims, -1, 1, true);
			else
				ret[1] = string.Empty;

			return ret;
		}

		/// <summary>
		/// Gets a DN fragment.
		/// </summary>
		/// <param name="delims">The desired delimiter array.</param>
		/// <param name="loIndex">The lower index (0 based) from which to start building the
		/// DN fragment; negative values count from the end.</param>
		/// <param name="count">The number of components to include; negative values count
		/// back from the total number of components.</param>
		/// <param name="includeRoot"><c>true</c> to prefix the component delimiter when the
		/// fragment starts at a tree name, <c>false</c> otherwise.</param>
		/// <returns>A string representation of the DN fragment.</returns>
		public string getDNFragment(char[] delims, int loIndex, int count, bool includeRoot)
		{
			StringBuilder sb;
			int since, nextIndex;
			bool bChildFirst;
			bool bTypedForm;

			// Convert negative start indexes to positions
			// counted from the end of the component list.
			if (loIndex < 0)
			{
				loIndex = components.Count + loIndex;
				if (loIndex < 0)
					loIndex = 0;
			}

			// Convert negative counts to a count relative
			// to the total number of components.
			if (count < 0)
			{
				// A count of -1 means all components; with 4 components, -1 gives 4 and -2 gives
				// 3.
				count = components.Count + 1 + count;
				if (count < 0)
					count = 0;
			}

			// Adjust count to make sure the number of components
			// requested is valid given the lower index.
			if ((loIndex + count) > components.Count)
				count = components.Count - loIndex;

			// Determine the direction in which to process the
			// components based on the delimiters.
			bTypedForm = delims[DI_CFG_TYPED] == DELIM_CFG_TRUE;
			// Equal relative and component delimiters mark a child-first form such as dot form:
			// components are stored root first but written leaf first, so the walk runs backwards.
			bChildFirst = (delims[DI_REL] == delims[DI_RDN]);
			if (bChildFirst == true)
			{
				since = -1;
				nextIndex = loIndex + count - 1;
			}
			else
			{
				since = 1;
				nextIndex = loIndex;
			}

			sb = new StringBuilder();

			// Add a leading RDN separator in the case of a leaf RDN
			// with a tree name being requested.
			if (includeRoot == true && bChildFirst == false && bHasTreeName == true &&
				loIndex == 0)
				sb.Append(delims[DI_RDN]);

			while (count-- > 0)
			{
				DNComponent comp = components[nextIndex];

				appendComponent(sb, comp, delims, bTypedForm);
				if (count > 0)
					sb.Append(delims[DI_RDN]);

				nextIndex += since;
			}

			return sb.ToString();
		}

		/// <summary>
		/// Gets the DN in the given delimited form.
		/// </summary>
		/// <param name="delims">The desired delimiter string.</param>
		/// <returns>A string representation of the DN in the given delimited form.</returns>
		public string getDN(char[] delims)
		{
			return (getDNFragment(delims, 0, components.Count, true));
		}

		/// <summary>
		/// Gets a relative DN (something that could be appended to the base DN to form a
		/// fully qualified DN).
		/// </summary>
		/// <param name="baseDN">The base DN to compare with.</param>
		/// <param name="delims">The desired delimiter array.</param>
		/// <returns>A string representation of the relative DN in the given delimited form.</returns>
		public string getRelativeDN(XdsDN baseDN, char[] delims)
		{
			int commonComponents;
			int commonLevels;
			int subLevels;
			int createLevels;
			int count;
			StringBuilder sb;

			// Child-first forms and DNs whose tree names differ or are present in only one of the
			// two cannot be expressed relative to the base, so the full DN is returned.
			if (delims[DI_REL] == delims[DI_RDN] ||
				(HasTreeName == true && baseDN.HasTreeName == false) ||
				(HasTreeName == false && baseDN.HasTreeName == true) ||
				(HasTreeName == true && baseDN.HasTreeName == true &&
				TreeName.Equals(baseDN.TreeName) == false))
			{
				return (getDNFragment(delims, 0, components.Count, true));
			}

			commonLevels = baseDN.ComponentCount;
			createLevels = ComponentCount;

			// Find out how many components match
			for (commonComponents = 0; commonComponents < commonLevels && commonComponents < createLevels; commonComponents++)
			{
				if (matchComponent(this[commonComponents],
					baseDN[commonComponents]) == false)
					break;
			}

			subLevels = commonLevels - commonComponents;
			count = createLevels - commonComponents;

			// When the whole base or the whole of this DN matches, one level is stepped back so the
			// fragment starts at the last shared component; for base a/b and this a/b/c, the
			// fragment starts at b with count 2, and for base a/b/c and this a/b it is "..\b".
			// Against an empty base nothing is shared, so the whole DN is kept.
			if ((subLevels == 0 || count == 0) && commonComponents > 0)
			{
				subLevels++;
				count++;
				commonComponents--;
			}

			sb = new StringBuilder();

			// Add one parent reference per level to climb up
			for (int ndx = 0; ndx < subLevels - 1; ndx++)
			{
				sb.Append(delims[DI_REL]);
				sb.Append(delims[DI_REL]);
				sb.Append(delims[DI_RDN]);
			}

			sb.Append(getDNFragment(delims, commonComponents, count, false));

			return (sb.ToString());
		}

		/// <summary>
		/// Parses the DN represented in a string.
		/// </summary>
		/// <param name="dn">The source DN string.</param>
		/// <param name="delims">The desired delimiter array.</param>
		/// <returns><see cref="ERR_NONE"/> on success, or an error code otherwise.</returns>
		protected int parseDN(string dn, char[] delims)
		{
			int ndx = 0;
			bool bChildFirst;
			StringBuilder sbField;
			StringBuilder sbType;
			DNComponent currentComponent;

			bChildFirst = (delims[DI_REL] == delims[DI_RDN]);

			components = new List<DNComponent>();

			// Eat any whitespace at the ends of the DN.
			dn = dn.Trim();

			// A leading component delimiter marks a tree name.
			if (dn.Length > 0 && dn[0] == delims[DI_RDN])
			{
				bHasTreeName = true;
				ndx++;
			}

			sbField = new StringBuilder();
			sbType = new StringBuilder();
			currentComponent = null;

			while (ndx < dn.Length)
			{
				char c = dn[ndx];
				if (c == delims[DI_ESC])
				{
					if (ndx == dn.Length - 1)
					{
						// Invalid character.
						return (ERR_INVALID_CHAR);
					}
					else
						ndx++;

					// The escaped character is taken literally even if it is a delimiter; an
					// escape as the last character has nothing to escape and fails the parse.
					sbField.Append(dn[ndx]);
				}
				else if (c == delims[DI_RDN])
				{
					string type, value;

					type = sbType.ToString().Trim();
					value = sbField.ToString().Trim();
					if (value.Length == 0)
						return (ERR_INVALID_CHAR);

					// Start a new RDN.
					DNComponent comp = new DNComponent(type, value);

					sbType.Length = 0;
					sbField.Length = 0;

					// With no multi-value chain open, the new component is its own RDN;
					// child-first forms insert at the front so the list always stays root first.
					if (currentComponent == null)
					{
						if (bChildFirst)
						{
							components.Insert(0, comp);
						}
						else
						{
							components.Add(comp);
						}
					}
					else
					{
						// Closing a multi-value chain: the last value is linked and the chain
						// ends, so the next value starts a new RDN.
						currentComponent.Next = comp;
						currentComponent = null;
					}
				}
				else if (c == delims[DI_DV])
				{
					// Start a new component
					DNComponent comp;

					string type, value;

					type = sbType.ToString().Trim();
					value = sbField.ToString().Trim();
					if (value.Length == 0)
						return (ERR_INVALID_CHAR);

					comp = new DNComponent(type, value);
					sbType.Length = 0;
					sbField.Length = 0;

					if (currentComponent == null)
					{
						if (bChildFirst)
						{
							components.Insert(0, comp);
						}
						else
						{
							components.Add(comp);
						}
					}
					else
					{
						currentComponent.Next = comp;
					}

					// Every value after the first in a multi-valued RDN is linked through Next,
					// not added to the list.
					currentComponent = comp;
				}
				else if (c == delims[DI_VALUE])
				{
					// A second type delimiter in one value is an error, so a type holds at most
					// one segment.
					if (sbType.Length > 0)
					{
						// Invalid character.
						return (ERR_INVALID_CHAR);
					}

					sbType.Append(sbField.ToString().Trim());
					sbField.Length = 0;
				}
				else
				{
					sbField.Append(c);
				}

				ndx++;
			}

			// A trailing component delimiter adds no empty component, but a trailing type with
			// no value is an error.
			if (sbField.Length == 0 && sbType.Length > 0)
				return (ERR_INVALID_CHAR);
			if (sbField.Length > 0)
			{
				DNComponent comp;
				string type, value;

				type = sbType.ToString().Trim();
				value = sbField.ToString().Trim();

				comp = new DNComponent(type, value);

				if (currentComponent == null)
				{
					if (bChildFirst)
					{
						components.Insert(0, comp);
					}
					else
					{
						components.Add(comp);
					}
				}
				else
				{
					currentComponent.Next = comp;
					currentComponent = null;
				}
			}

			return (ERR_NONE);
		}

		/// <summary>
		/// Tests whether or not this DN is a descendent of another.
		/// </summary>
		/// <param name="root">The reference root DN.</param>
		/// <returns><c>true</c> if this DN is a descendent of the provided root, <c>false</c> otherwise.</returns>
		public bool hasAncestor(XdsDN root)
		{
			int count1, count2;

			count1 = ComponentCount;
			count2 = root.ComponentCount;

			// An empty root matches any DN only when it is a bare tree-name marker.
			if (count2 == 0)
				return root.bHasTreeName;

			// A DN is not its own ancestor; it needs at least one component more than the root.
			if (count1 <= count2)
				return false;

			for (int ndx = 0; ndx < count2; ndx++)
			{
				if (matchComponent(this[ndx], root[ndx]) == false)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Tests whether or not this DN is included as part of the given X.500 scope.
		/// </summary>
		/// <param name="baseDN">The base DN.</param>
		/// <param name="scope">The scope at which to check.</param>
		/// <returns><c>true</c> if this DN is a part of the given scope, <c>false</c> otherwise.</returns>
		public bool checkScope(XdsDN baseDN, Scope scope)
		{
			bool bAdjust = true;
			int base_levels, levels;
			int treeMatch = 0, baseTreeMatch = 0;

			// Quick sanity checks.
			if (ParseErr != ERR_NONE || baseDN.ParseErr != ERR_NONE)
				return false;

			// A DN without a tree name is counted one level deeper, as if it had one, so DNs with
			// and without tree names can be compared by depth.
			levels = ComponentCount;
			if (HasTreeName == false)
			{
				levels++;
				bAdjust = false;
			}

			base_levels = baseDN.ComponentCount;
			if (baseDN.HasTreeName == false)
			{
				base_levels++;
				bAdjust = false;
			}

			if (levels < base_levels)
				return false;

			if (scope == Scope.SCOPE_ENTRY && levels != base_levels)
				return false;
			else if (scope == Scope.SCOPE_SUBORDINATES && levels - 1 != base_levels)
				return false;

			// Skip the tree names unless both DNs have one.
			if (bAdjust == false)
			{
				base_levels--;

				if (HasTreeName)
					treeMatch++;

				if (baseDN.HasTreeName)
					baseTreeMatch++;
			}

			while (base_levels-- > 0)
			{
				if (matchComponent(this[treeMatch++], baseDN[baseTreeMatch++]) == false)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Tests whether or not this instance of the XdsDN class is equal to the 
		/// <c>dn</c> instance of the XdsDN class. This is a convenience method
		/// for the <see cref="checkScope"/> method where the scope is <c>ENTRY</c>.
		/// </summary> 
		/// <param name="dn">The DN to test for equality.</param>
		/// <returns><c>true</c> if the given DN is equal, <c>false</c> otherwise.</returns>
		public bool Equals(XdsDN dn)
		{
			return (checkScope(dn, Scope.SCOPE_ENTRY));
		}

		/// <summary>
		/// Tests for a component match.
		/// </summary>
		/// <param name="c1">The component to test.</param>
		/// <param name="c2">The match criteria.</param>
		/// <returns><c>true</c> if the components match, <c>false</c> otherwise.</returns>
		public bool matchComponent(DNComponent c1, DNComponent c2)
		{
			// An empty type on either side matches any type, so "cn=a" matches "a"; values are
			// compared ignoring case.
			if (c1.Type.Length > 0 && c2.Type.Length > 0 &&
				c1.Type.Equals(c2.Type, StringComparison.InvariantCultureIgnoreCase) == false)
				return false;

			if (c1.Value.Equals(c2.Value, StringComparison.InvariantCultureIgnoreCase) == false)
				return false;

			// Multi-valued components match only when both chains have the same length and match
			// value by value in order.
			if (c1.Next != null)
			{
				if (c2.Next == null)
					return false;

				return matchComponent(c1.Next, c2.Next);
			}
			else if (c2.Next != null)
				return false;

			return true;
		}

		/// <summary>
		/// Indexes into this DN.
		/// </summary>
		/// <param name="n">The index.</param>
		/// <returns>The component specified by the index.</returns>
		public DNComponent this[int n]
		{
			get
			{
				// Negative indexes count from the end; -1 is the last component, which is the
				// leaf.
				if (n < 0)
				{
					n += components.Count;
				}

				return (components[n]);
			}
		}

		/// <summary>
		/// Validates that the given delimiter array can be used in a DN function.
		/// </summary>
		/// <param name="d">The delimiter array to verify.</param>
		/// <returns><c>true</c> if the array is valid, <c>false</c> otherwise.</returns>
		public static bool validateDelims(char[] d)
		{
			if (d.Length < DI_SIZE)
			{
				return false;
			}

			if (d[DI_REL] == 0 || (d[DI_CFG_TYPED] != DELIM_CFG_TRUE &&
				d[DI_CFG_TYPED] != DELIM_CFG_FALSE) ||
				(d[DI_CFG_ESC_STRINGS] != DELIM_CFG_TRUE &&
				d[DI_CFG_ESC_STRINGS] != DELIM_CFG_FALSE))
			{
				return false;
			}

			// Each character must not be found in the entire string
			// after the index it is at.
			string delStr = new string(d);
			// When the relative and component delimiters are equal, the check starts at the
			// component delimiter so that their equality does not fail it; with "00.\\+=*'" the
			// scan runs from index 2 because '.' and '\\' differ.
			for (int ndx = (d[DI_REL] == d[DI_RDN] ? DI_RDN : DI_REL); ndx < DI_SIZE; ndx++)
			{
				char c = d[ndx];

				// A delimiter may not be one of ILLEGAL_CHARS nor appear again later.
				if (ILLEGAL_CHARS.IndexOf(c) != -1 || delStr.IndexOf(c, ndx + 1) != -1)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Quotes another string based on the delimiters with the escape delimiter.
		/// </summary>
		/// <param name="str">The source string.</param>
		/// <param name="d">The delimiter array to use when quoting.</param>
		/// <returns>The quoted string.</returns>
		public static string quote(string str, char[] d)
		{
			if (d.Length <= DI_ESC)
			{
				return str;
			}

			StringBuilder sb = new StringBuilder(str.Length * 2);
			for (int ndx = 0; ndx < str.Length; ndx++)
			{
				char c = str[ndx];
				// Check well known delims
				for (int ndd = (ndx == 0 ? DI_REL : DI_RDN); ndd < d.Length; ndd++)
				{
					// The wildcard is never escaped, so a wildcard in a value is written as is.
					if (ndd != DI_WILD && c == d[ndd])
					{
						sb.Append(d[DI_ESC]);
						break;
					}
				}

				sb.Append(c);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Appends a single component to the given StringBuilder.
		/// </summary>
		/// <param name="sb">The StringBuilder to append to.</param>
		/// <param name="component">The component to add.</param>
		/// <param name="delims">The delimiter array.</param>
		/// <param name="typed">Indicates whether the type should be included.</param>
		public static void appendComponent(StringBuilder sb, DNComponent component, char[] delims,
			bool typed)
		{
			while (component != null)
			{
				// Prefix the type when the typed form is requested.
				if (typed == true && component.Type.Length != 0)
				{
					sb.Append(quote(component.Type, delims));
					sb.Append(delims[DI_VALUE]);
				}

				// Relative references without a type stay unquoted.
				if (component.Type.Length == 0 && (
					component.Value.Length == 1 && component.Value[0] == delims[DI_REL] ||
					component.Value.Length == 2 && component.Value[0] == delims[DI_REL] &&
					component.Value[1] == delims[DI_REL]))
					sb.Append(component.Value);
				else
					sb.Append(quote(component.Value, delims));

				component = component.Next;
				if (component != null)
				{
					sb.Append(delims[DI_DV]);
				}
			}
		}
	}
}
