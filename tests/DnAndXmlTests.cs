/*
 * Unit tests for the distinguished-name class, the XML helper functions, the atom cache, namespace
 * names, the DOM writers and the driver filter. Each fact builds its input inline, calls the
 * public members and asserts the exact strings, flags or error codes they return. The DOM writer
 * facts serialise through a shared Write helper that captures output in a string, and they check
 * that writing leaves the source document unchanged. The facts share no state, so they can run in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using DXMLBase;
using DXMLBase.Xml;
using Xunit;

namespace DXMLBase.Tests
{
    public class DnAndXmlTests
    {
        /// <summary>
        /// Turns one of the XdsDN delimiter constants into the char array that the parse and format
        /// calls take.
        /// </summary>
        static char[] D(string delims) { return delims.ToCharArray(); }

        [Fact]
        public void DNsConvertBetweenFormsAndCompare()
        {
            // The C# literal is \T\o\ou\cn, so the leading delimiter marks T as the tree name, and
            // the parse is expected to report no error.
            XdsDN dn = new XdsDN("\\T\\o\\ou\\cn", D(XdsDN.SLASH_DELIMS));
            Assert.Equal(XdsDN.ERR_NONE, dn.ParseErr);
            Assert.Equal("T", dn.TreeName);
            // The copy lets the tree name be removed without touching dn, which later checks still
            // use with its tree-rooted form.
            XdsDN noTree = new XdsDN(dn);
            noTree.removeTreeName();
            // In dot form the leaf comes first, so o, ou, cn read from the root are printed as
            // cn.ou.o.
            Assert.Equal("cn.ou.o", noTree.getDN(D(XdsDN.DOT_DELIMS)));
            XdsDN ldap = new XdsDN("cn=u,ou=ou,o=o", D(XdsDN.LDAP_DELIMS));
            // The LDAP input lists cn first, while the qualified slash form is expected root
            // first, keeping each type=value pair.
            Assert.Equal("o=o\\ou=ou\\cn=u", ldap.getDN(D(XdsDN.QSLASH_DELIMS)));
            Assert.Equal("cn=u.ou=ou.o=o", ldap.getDN(D(XdsDN.QDOT_DELIMS)));
            // Equality holds across delimiter forms: a qualified slash DN parsed from text equals
            // the DN parsed from LDAP text.
            Assert.True(new XdsDN("o=o\\ou=ou\\cn=u", D(XdsDN.QSLASH_DELIMS)).Equals(ldap));

            // a is a\b and abc is a\b\c; the expected relative names below, including the ..\
            // forms and the result against an empty DN, are the behaviour these asserts fix.
            XdsDN a = new XdsDN("a\\b", D(XdsDN.SLASH_DELIMS)), abc = new XdsDN("a\\b\\c", D(XdsDN.SLASH_DELIMS));
            Assert.Equal("b\\c", abc.getRelativeDN(a, D(XdsDN.SLASH_DELIMS)));
            Assert.Equal("..\\b", a.getRelativeDN(abc, D(XdsDN.SLASH_DELIMS)));
            Assert.Equal("..\\x", new XdsDN("a\\x", D(XdsDN.SLASH_DELIMS)).getRelativeDN(abc, D(XdsDN.SLASH_DELIMS)));
            Assert.Equal("a\\b", a.getRelativeDN(new XdsDN("", D(XdsDN.SLASH_DELIMS)), D(XdsDN.SLASH_DELIMS)));

            // Ancestry is strict: a DN is not its own ancestor. The bare root delimiter counts as
            // an ancestor of the tree-rooted dn, but an empty DN does not.
            Assert.True(abc.hasAncestor(a));
            Assert.False(a.hasAncestor(abc));
            Assert.False(a.hasAncestor(a));
            Assert.True(dn.hasAncestor(new XdsDN("\\", D(XdsDN.SLASH_DELIMS))));
            Assert.False(dn.hasAncestor(new XdsDN("", D(XdsDN.SLASH_DELIMS))));

            // SCOPE_SUBORDINATES accepts a\b\c one level under a\b and refuses a\b\c\d two levels
            // under. SCOPE_SUBTREE also accepts the child, and SCOPE_ENTRY refuses it.
            Assert.True(abc.checkScope(a, XdsDN.Scope.SCOPE_SUBORDINATES));
            Assert.True(abc.checkScope(a, XdsDN.Scope.SCOPE_SUBTREE));
            Assert.False(abc.checkScope(a, XdsDN.Scope.SCOPE_ENTRY));
            Assert.False(new XdsDN("a\\b\\c\\d", D(XdsDN.SLASH_DELIMS)).checkScope(a, XdsDN.Scope.SCOPE_SUBORDINATES));
        }

        [Fact]
        public void DelimiterStringsAreValidated()
        {
            // Every predefined delimiter set must pass validation, and the message argument names
            // the set that failed.
            foreach (string delims in new[] { XdsDN.SLASH_DELIMS, XdsDN.QSLASH_DELIMS, XdsDN.DOT_DELIMS, XdsDN.QDOT_DELIMS, XdsDN.LDAP_DELIMS })
                Assert.True(XdsDN.validateDelims(D(delims)), delims);
            // Four strings close to the valid sets must each be refused.
            Assert.False(XdsDN.validateDelims(D("00.\\+=*")));
            Assert.False(XdsDN.validateDelims(D("20.\\+=*'")));
            Assert.False(XdsDN.validateDelims(D("00.\\+\\*'")));
            Assert.False(XdsDN.validateDelims(D("00.\\+=*\uFFFF")));
        }

        [Fact]
        public void XmlNameCharacterAndEscapeHelpers()
        {
            // A name may contain '-' and '.' but may not start with a digit. A
            // processing-instruction target spelled XmL in mixed case is refused.
            Assert.True(XmlUtil.isXmlName("a-b.c"));
            Assert.False(XmlUtil.isXmlName("1a"));
            Assert.True(XmlUtil.isQName("p:local"));
            Assert.False(XmlUtil.isPITarget("XmL"));
            Assert.True(XmlUtil.isXmlWhitespace(" \t\r\n"));
            // Whitespace checks need at least one character, and every character must be XML
            // whitespace, so the empty string fails.
            Assert.False(XmlUtil.isXmlWhitespace(""));
            Assert.False(XmlUtil.isXmlWhitespace(" x"));

            // A surrogate pair forming a supplementary character is valid. A lone high surrogate
            // and the BEL control character are not.
            Assert.True(XmlUtil.isXmlValid("smile \U0001F600"));
            Assert.False(XmlUtil.isXmlValid("lone \uD83D"));
            Assert.False(XmlUtil.isXmlValid("bell \u0007"));

            // Named entities and hexadecimal references are decoded, including one beyond the
            // 16-bit range that becomes a surrogate pair.
            Assert.Equal("a<b>\U0001F600&'\"", XmlUtil.replaceBuiltInEntities("a&lt;b&gt;&#x1F600;&amp;&apos;&quot;"));
            // A decimal reference and a hexadecimal one without its closing semicolon are both
            // expected to decode.
            Assert.Equal("AB", XmlUtil.replaceBuiltInEntities("&#65;&#x42"));
            Assert.Equal("a &lt; b &amp; c", XmlUtil.escape("a < b & c"));

            // Pseudo-attributes may use either quote style, and a missing one yields an empty
            // string rather than null.
            const string decl = "version=\"1.0\" standalone='yes'";
            Assert.Equal("1.0", XmlUtil.getPseudoAttribute(decl, "version"));
            Assert.Equal("yes", XmlUtil.getPseudoAttribute(decl, "standalone"));
            Assert.Equal("", XmlUtil.getPseudoAttribute(decl, "encoding"));
        }

        [Fact]
        public void AtomsAndNamespaceNames()
        {
            // The same string always gets the same number, the empty string maps to 0, and an
            // unassigned number gives back null.
            AtomCache atoms = new AtomCache();
            int x = atoms.getNumber("x");
            Assert.Equal(x, atoms.getNumber("x"));
            Assert.NotEqual(x, atoms.getNumber("y"));
            Assert.Equal(0, atoms.getNumber(""));
            Assert.Equal("x", atoms.getString(x));
            Assert.Null(atoms.getString(99));

            NamespaceName ns = new NamespaceName("urn:x");
            Assert.True(ns.Equals(new NamespaceName("urn:x")));
            Assert.False(ns.Equals(new NamespaceName("urn:y")));
            Assert.True(ns.Equals("urn:x"));
            // The wildcard namespace equals any namespace URI, through both the string and the
            // object overloads, and a concrete name also equals the wildcard.
            Assert.True(NamespaceName.WILDCARD_NAMESPACE.Equals("urn:x"));
            Assert.True(NamespaceName.WILDCARD_NAMESPACE.Equals((object) "urn:x"));
            Assert.True(ns.Equals(NamespaceName.WILDCARD_NAMESPACE));
        }

        /// <summary>
        /// configure runs after construction and before write, so settings such as WriteDeclaration
        /// or Indent take effect in the output.
        /// </summary>
        static string Write(XmlNode node, Action<DOMWriter> configure = null)
        {
            StringWriter output = new StringWriter();
            DOMWriter writer = new DOMWriter(node, output);
            if (configure != null) configure(writer);
            writer.write();
            return output.ToString();
        }

        [Fact]
        public void DOMWriterWritesDocumentsAndFragmentsWithoutChangingThem()
        {
            // PreserveWhitespace keeps the space text node between b and i, and the control
            // characters added after loading force the writer to emit character references.
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml("<p xml:space=\"preserve\" a=\"x\"><b>a</b> <i>b</i></p>");
            doc.DocumentElement.SetAttribute("ctl", "v\u0001\t");
            doc.DocumentElement.AppendChild(doc.CreateTextNode("t\u0002"));
            string before = doc.OuterXml;

            string written = Write(doc);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?>", written);
            Assert.Contains("<b>a</b> <i>b</i>", written);
            Assert.Contains("ctl=\"v&#x0001;&#x9;\"", written);
            Assert.Contains("t&#x0002;", written);
            // Serialising must leave the document exactly as it was before.
            Assert.Equal(before, doc.OuterXml);

            // With WriteDeclaration off the output starts directly at the root element.
            Assert.Equal("<p", Write(doc, w => w.WriteDeclaration = false).Substring(0, 2));

            MemoryStream stream = new MemoryStream();
            // The stream constructor takes an encoding name, which the Encoding property reports
            // back and which shows up in the written declaration.
            DOMWriter utf8 = new DOMWriter(doc, stream, "utf-8");
            Assert.Equal("utf-8", utf8.Encoding);
            utf8.Encoding = utf8.Encoding;
            utf8.write();
            Assert.Contains("encoding=\"utf-8\"", Encoding.UTF8.GetString(stream.ToArray()));

            XmlDocumentFragment fragment = doc.CreateDocumentFragment();
            fragment.AppendChild(doc.CreateElement("one"));
            fragment.AppendChild(doc.CreateElement("two"));
            // A fragment is written as its children in sequence with no declaration, and a lone
            // text node comes out escaped.
            Assert.Equal("<one /><two />", Write(fragment));
            Assert.Equal("plain &lt;text&gt;", Write(doc.CreateTextNode("plain <text>")));
        }

        [Fact]
        public void TraceWriterHidesSensitiveContent()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<input><password is-sensitive=\"true\">secret</password>" +
                "<attr attr-name=\"pin\"><value>1234</value></attr><attr attr-name=\"cn\"><value>bob</value></attr></input>");
            StringWriter output = new StringWriter();
            Trace_DOMWriter writer = new Trace_DOMWriter(doc, output) { WriteDeclaration = false };
            // The map is keyed by element name; the attribute entry gives PIN in capitals, yet it
            // is expected to match attr-name="pin" and not match the cn element.
            writer.SensitiveElements = new Dictionary<ExpandedQName, Trace_DOMWriter.ElementEntry> {
                { new ExpandedQName("", "attr"), new Trace_DOMWriter.ElementEntry(new ExpandedQName("", "attr"),
                    new[] { new Trace_DOMWriter.AttributeEntry("attr-name", "PIN") }) } };
            writer.write();
            // Marked content is replaced with a comment, both where the element carries
            // is-sensitive="true" and where the map matches it, while unmatched elements stay
            // whole.
            Assert.Equal("<input><password is-sensitive=\"true\"><!-- content suppressed --></password>" +
                "<attr attr-name=\"pin\"><!-- content suppressed --></attr><attr attr-name=\"cn\"><value>bob</value></attr></input>",
                output.ToString());
        }

        [Fact]
        public void DriverFilterAllowsListedClassesAndAttributes()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<filter><allow-class class-name=\"User\"><allow-attr attr-name=\"cn\"/><allow-attr attr-name=\"Surname\"/></allow-class>" +
                "<allow-class class-name=\"Group\"/></filter>");
            DriverFilter filter = new DriverFilter(doc.DocumentElement);
            // Class names match without regard to case, and a class absent from the filter is
            // refused.
            Assert.True(filter.passClass("user"));
            Assert.True(filter.passClass("Group"));
            Assert.False(filter.passClass("Printer"));
            Assert.True(filter.getClassFilter("USER").passAttribute("surname"));
            Assert.False(filter.getClassFilter("User").passAttribute("mail"));
            // An allowed class with no allow-attr children lets no attribute through, and
            // attribute names also match without regard to case.
            Assert.False(filter.getClassFilter("Group").passAttribute("cn"));
        }
    }
}
