/*
 * Tests for the GCTest console program. Each test runs its Main with standard output and error
 * redirected into strings, and some tests feed it definition and document files written to fresh
 * temporary folders. Console streams and the current directory are process-wide, so the
 * assembly-level attribute turns off parallel test runs. The last two facts check the text of a
 * value parse exception and several distinguished names that the parser refuses.
 */
using System;
using System.IO;
using DXMLBase;
using DXMLBase.Gcv;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DXMLBase.Tests
{
    public class GCTestTests
    {
        /// <summary>
        /// Definitions with string, integer and list types. The list's second item holds the
        /// separator character itself, and it must survive as one item.
        /// </summary>
        const string Defs =
            "<configuration-values><definitions>" +
            "<definition name=\"who\" type=\"string\" display-name=\"Who\"><value>world</value></definition>" +
            "<definition name=\"n\" type=\"integer\" display-name=\"N\"><value>7</value></definition>" +
            "<definition name=\"l\" type=\"list\" display-name=\"L\" item-separator=\";\">" +
            "<value><item>one</item><item>two;three</item></value></definition>" +
            "</definitions></configuration-values>";

        static (string output, string error) Run(params string[] args)
        {
            TextWriter oldOut = Console.Out, oldErr = Console.Error;
            StringWriter output = new StringWriter(), error = new StringWriter();
            Console.SetOut(output);
            Console.SetError(error);
            // The finally block restores the real console even when Main throws, so later tests
            // still write to it.
            try { GCTest.Main(args); }
            finally { Console.SetOut(oldOut); Console.SetError(oldErr); }
            return (output.ToString(), error.ToString());
        }

        static string Write(string name, string text)
        {
            // Each call makes its own uniquely named folder, so files from different tests never
            // collide.
            string dir = Path.Combine(Path.GetTempPath(), "gctest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void SelfTestPrintsDefinitionsAndNoErrors()
        {
            // With no arguments the program runs a built-in self-test, and that test prints a
            // definitions document with an item named list-value-1.
            var (output, error) = Run();
            Assert.Equal("", error);
            Assert.Contains("<configuration-values>", output);
            Assert.Contains("name=\"list-value-1\"", output);
        }

        [Fact]
        public void DefinitionsFileLoadsAndPrintsBackWithListItems()
        {
            var (output, error) = Run(Write("defs.xml", Defs));
            Assert.Equal("", error);
            // Each list item is printed with xml:space="preserve", and the item containing ';'
            // stays whole.
            Assert.Contains("<item xml:space=\"preserve\">one</item>", output);
            Assert.Contains("<item xml:space=\"preserve\">two;three</item>", output);
            Assert.Contains("world", output);
        }

        [Fact]
        public void TokensInTextAndAttributesAreReplacedWithRelativePaths()
        {
            string defs = Write("defs.xml", Defs);
            string doc = Path.Combine(Path.GetDirectoryName(defs), "doc.xml");
            File.WriteAllText(doc, "<doc greet=\"hello ~who~\"><a>~n~ times</a></doc>");
            string oldDir = Directory.GetCurrentDirectory();
            // Changing the working directory lets Main receive bare file names and resolve them
            // against the temporary folder. The finally block puts the directory back.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(defs));
            try
            {
                var (output, error) = Run("defs.xml", "doc.xml");
                Assert.Equal("", error);
                Assert.Contains("Made replacements", output);
                // Tokens such as ~who~ are replaced in attribute values as well as in element
                // text.
                Assert.Contains("greet=\"hello world\"", output);
                Assert.Contains("<a>7 times</a>", output);
            }
            finally { Directory.SetCurrentDirectory(oldDir); }
        }

        [Fact]
        public void ExceptionMessageIsResourceTextWithValueName()
        {
            GCStringValue value = (GCStringValue) GCValue.construct("my-name", "My name", GCValue.ValueType.TYPE_STRING);
            GCValueParseException e = Assert.Throws<GCValueParseException>(() => value.Value = null);
            Assert.Equal(GCVException.ERR_VALUE_NULL, e.Code);
            // The message is built from the resource text with the value's name, not its display
            // name.
            Assert.Equal("Value \"my-name\" is missing.", e.Message);
        }

        [Fact]
        public void DNWithEmptyComponentOrTypeWithoutValueIsRefused()
        {
            char[] slash = XdsDN.SLASH_DELIMS.ToCharArray(), ldap = XdsDN.LDAP_DELIMS.ToCharArray();
            // An empty component between two delimiters, a trailing '+' with nothing after it, and
            // a type= with no value all fail to parse.
            Assert.Equal(XdsDN.ERR_INVALID_CHAR, new XdsDN("a\\\\b", slash).ParseErr);
            Assert.Equal(XdsDN.ERR_INVALID_CHAR, new XdsDN("x=a,,y=b", ldap).ParseErr);
            Assert.Equal(XdsDN.ERR_INVALID_CHAR, new XdsDN("cn=a+,o=b", ldap).ParseErr);
            Assert.Equal(XdsDN.ERR_INVALID_CHAR, new XdsDN("a\\b\\c=", slash).ParseErr);
            // A leading tree name with a trailing delimiter still parses, giving three components.
            Assert.Equal(XdsDN.ERR_NONE, new XdsDN("\\tree\\a\\b\\", slash).ParseErr);
            Assert.Equal(3, new XdsDN("\\tree\\a\\b\\", slash).ComponentCount);
        }
    }
}
