/*
 * Tests for single configuration values: loading and writing every value type, refusing bad input
 * with specific error codes, instance count rules for structured values, edits and modified flags,
 * token replacement in documents and strings, and localisation of display names. Doc wraps
 * definition markup in the configuration-values and definitions elements, and Load builds a
 * GCDefinitions from that document. GcvTreeTests reuses both helpers. The shared EveryType markup
 * holds one definition of each type, plus a header, a group with subordinates and a structured
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using DXMLBase;
using DXMLBase.Gcv;
using Xunit;

namespace DXMLBase.Tests
{
    public class GcvValueTests
    {
        internal static XmlDocument Doc(string definitions)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<configuration-values><definitions>" + definitions + "</definitions></configuration-values>");
            return doc;
        }

        internal static GCDefinitions Load(string definitions)
        {
            return GCDefinitions.construct(Doc(definitions));
        }

        /// <summary>
        /// The cast throws if the named value has another type, so a wrong name or type fails the
        /// test at once.
        /// </summary>
        static T Value<T>(GCDefinitions defs, string name) where T : GCValue
        {
            return (T) defs.getValue(name);
        }

        /// <summary>
        /// Includes an empty list item and one containing the ';' separator, a range-limited
        /// integer, two reals checked for exact round-tripping, an enum choice with a display-name
        /// reference, and a structured value with min-count 1 and one instance.
        /// </summary>
        const string EveryType =
            "<header display-name=\"Head\"/>" +
            "<definition name=\"s\" type=\"string\" display-name=\"S\"><value>text &amp; more</value></definition>" +
            "<definition name=\"b\" type=\"boolean\" display-name=\"B\"><value>true</value></definition>" +
            "<definition name=\"i\" type=\"integer\" display-name=\"I\" range-lo=\"0\" range-hi=\"100\"><value>42</value></definition>" +
            "<definition name=\"r1\" type=\"real\" display-name=\"R1\"><value>0.04</value></definition>" +
            "<definition name=\"r2\" type=\"real\" display-name=\"R2\"><value>1234.5678</value></definition>" +
            "<definition name=\"d\" type=\"dn\" display-name=\"D\" dn-type=\"slash\"><value>o\\ou\\cn</value></definition>" +
            "<definition name=\"e\" type=\"enum\" display-name=\"E\"><value>c</value>" +
            "<enum-choice display-name=\"A\" display-name-ref=\"ref-a\">a</enum-choice><enum-choice display-name=\"C\">c</enum-choice></definition>" +
            "<definition name=\"p\" type=\"password-ref\" display-name=\"P\"><value>secret-ref</value></definition>" +
            "<definition name=\"l\" type=\"list\" display-name=\"L\" item-separator=\";\"><value><item>x</item><item></item><item>y;z</item></value></definition>" +
            "<group><definition name=\"lead\" type=\"boolean\" display-name=\"Lead\"><value>true</value></definition>" +
            "<subordinates active-value=\"true\"><definition name=\"sub\" type=\"string\" display-name=\"Sub\"><value>under</value></definition></subordinates></group>" +
            "<definition name=\"st\" type=\"structured\" display-name=\"ST\" value-separator=\"|\">" +
            "<template min-count=\"1\"><definition name=\"x\" type=\"string\" display-name=\"X\"><value/></definition>" +
            "<definition name=\"y\" type=\"integer\" display-name=\"Y\"><value>0</value></definition></template>" +
            "<value><instance><definition name=\"x\" type=\"string\" display-name=\"X\"><value>first</value></definition>" +
            "<definition name=\"y\" type=\"integer\" display-name=\"Y\"><value>7</value></definition></instance></value></definition>";

        [Fact]
        public void EveryValueTypeSurvivesWriteAndLoad()
        {
            GCDefinitions first = Load(EveryType);
            // Writing to bytes and loading again must give identical XML, so no attribute, item or
            // instance is lost or reordered.
            GCDefinitions second = GCDefinitions.construct(first.toBytes(), null);
            Assert.Equal(first.toXml().OuterXml, second.toXml().OuterXml);

            Assert.Equal("text & more", second.getValue("s").Value);
            // The real texts must come back as the same doubles, 0.04 and 1234.5678, with no
            // rounding drift.
            Assert.Equal(0.04, Value<GCRealValue>(second, "r1").RealValue);
            Assert.Equal(1234.5678, Value<GCRealValue>(second, "r2").RealValue);
            Assert.Equal("ref-a", Value<GCEnumValue>(second, "e").getEnumChoice("a").DisplayNameRef);
            Assert.Equal("c", second.getValue("e").Value);
            // Items keep their empty entry and their embedded separator, so items are stored one
            // by one rather than as joined text.
            Assert.Equal(new[] { "x", "", "y;z" }, Value<GCListValue>(second, "l").Items);
            Assert.Equal("under", second.getValue("sub").Value);
            GCStructuredValue.Instance instance = Value<GCStructuredValue>(second, "st").Instances.Single();
            Assert.Equal("first", instance.getValue("x").Value);
            Assert.Equal("7", instance.getValue("y").Value);
        }

        static int Code(Action action)
        {
            return Assert.ThrowsAny<GCVException>(action).Code;
        }

        [Fact]
        public void ValueTypesRefuseBadInputWithTheirCodes()
        {
            GCDefinitions defs = Load(EveryType);
            GCIntegerValue i = Value<GCIntegerValue>(defs, "i");

            // null
            Assert.Equal(GCVException.ERR_VALUE_NULL, Code(() => defs.getValue("s").Value = null));
            Assert.Equal(GCVException.ERR_VALUE_NULL, Code(() => i.Value = ""));
            // bad character
            Assert.Equal(GCVException.ERR_VALUE_INVALID_CHAR, Code(() => i.Value = "1x"));
            // A bare minus sign has no digits and is an invalid character, as are a second decimal
            // point in a real and a control character in a string.
            Assert.Equal(GCVException.ERR_VALUE_INVALID_CHAR, Code(() => i.Value = "-"));
            Assert.Equal(GCVException.ERR_VALUE_INVALID_CHAR, Code(() => defs.getValue("r1").Value = "1.2.3"));
            Assert.Equal(GCVException.ERR_VALUE_INVALID_CHAR, Code(() => defs.getValue("s").Value = "bell\u0007"));
            // out of range
            Assert.Equal(GCVException.ERR_VALUE_OUT_OF_RANGE, Code(() => i.Value = "101"));
            // A number too big for the integer type reports out of range rather than a bad
            // character, and so does an enum value that is not one of the choices.
            Assert.Equal(GCVException.ERR_VALUE_OUT_OF_RANGE, Code(() => i.Value = "99999999999"));
            Assert.Equal(GCVException.ERR_VALUE_OUT_OF_RANGE, Code(() => defs.getValue("e").Value = "zzz"));
            // None of the refused assignments changed the stored value.
            Assert.Equal("42", i.Value);
            // bad range text, and null range text changes nothing
            Assert.Equal(GCVException.ERR_BAD_RANGE_VALUE, Code(() => i.RangeLoString = "fish"));
            Assert.Equal(GCVException.ERR_BAD_RANGE_VALUE, Code(() => i.RangeHiString = "99999999999"));
            // Null range text is ignored, so the bounds stay 0 and 100 from the markup.
            i.RangeLoString = null;
            i.RangeHiString = null;
            Assert.Equal(0, i.RangeLo);
            Assert.Equal(100, i.RangeHi);
            // enum without choices
            GCEnumValue empty = (GCEnumValue) GCValue.construct("no-choices", "No choices", GCValue.ValueType.TYPE_ENUM);
            // An enum with no choices refuses any value with its own code.
            Assert.Equal(GCVException.ERR_MISSING_ENUM_CHOICES, Code(() => empty.Value = "a"));
            // duplicate name, in the same list and inside a group
            Assert.Equal(GCVException.ERR_DUPLICATE_VALUE_NAME,
                Code(() => defs.appendValue(GCValue.construct("s", "S again", GCValue.ValueType.TYPE_STRING))));
            // Names must be unique through the whole tree: sub sits inside the group's
            // subordinates, yet appending it at top level still fails.
            Assert.Equal(GCVException.ERR_DUPLICATE_VALUE_NAME,
                Code(() => defs.appendValue(GCValue.construct("sub", "Sub again", GCValue.ValueType.TYPE_STRING))));
            // The duplicate check also runs while loading, not only on append.
            Assert.Equal(GCVException.ERR_DUPLICATE_VALUE_NAME, Code(() => Load(
                "<definition name=\"a\" type=\"string\" display-name=\"A\"/><definition name=\"a\" type=\"string\" display-name=\"A\"/>")));
        }

        [Fact]
        public void StructuredInstancesFollowTheirTemplateCounts()
        {
            const string template = "<template min-count=\"1\"><definition name=\"x\" type=\"string\" display-name=\"X\"/>" +
                "<definition name=\"y\" type=\"string\" display-name=\"Y\"/></template>";
            // min-count="1" with no value element gives too few instances.
            Assert.Equal(GCVException.ERR_INVALID_INSTANCE_COUNT, Code(() => Load(
                "<definition name=\"st\" type=\"structured\" display-name=\"ST\">" + template + "</definition>")));
            // An instance lacking one of the template's definitions is refused, and one with an
            // extra definition z gets a different code.
            Assert.Equal(GCVException.ERR_MISSING_INSTANCE_VALUE, Code(() => Load(
                "<definition name=\"st\" type=\"structured\" display-name=\"ST\">" + template +
                "<value><instance><definition name=\"x\" type=\"string\" display-name=\"X\"/></instance></value></definition>")));
            Assert.Equal(GCVException.ERR_INVALID_INSTANCE_VALUE, Code(() => Load(
                "<definition name=\"st\" type=\"structured\" display-name=\"ST\">" + template +
                "<value><instance><definition name=\"x\" type=\"string\" display-name=\"X\"/><definition name=\"y\" type=\"string\" display-name=\"Y\"/>" +
                "<definition name=\"z\" type=\"string\" display-name=\"Z\"/></instance></value></definition>")));
        }

        [Fact]
        public void EditsKeepTheirValuesAndMarkTheChange()
        {
            GCDefinitions defs = Load(EveryType);
            GCListValue list = Value<GCListValue>(defs, "l");
            // Splitting on ';' keeps empty edge items, so ";a;" gives three items, and reading
            // Value back and setting it again restores the same items.
            list.Value = ";a;";
            Assert.Equal(new[] { "", "a", "" }, list.Items);
            list.Value = list.Value;
            Assert.Equal(new[] { "", "a", "" }, list.Items);
            // With an empty separator the text is not split and becomes a single item.
            list.Separator = "";
            list.Value = "a;b";
            Assert.Equal(new[] { "a;b" }, list.Items);

            GCEnumValue clone = (GCEnumValue) defs.getValue("e").cloneValue("e2");
            Assert.Equal("c", clone.Value);

            defs.resetModified();
            // The typed setters on boolean and real values mark the tree as modified, just as the
            // text setter does.
            Value<GCBooleanValue>(defs, "b").BooleanValue = false;
            Assert.True(defs.hasBeenModified());
            defs.resetModified();
            Value<GCRealValue>(defs, "r1").RealValue = 2.5;
            Assert.True(defs.hasBeenModified());
            Assert.Equal("2.5", defs.getValue("r1").Value);

            GCRealValue real = Value<GCRealValue>(defs, "r2");
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under a comma-decimal culture, "1.5" still parses as 1.5 and prints with a dot, so
            // real text is culture-independent.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                real.Value = "1.5";
                Assert.Equal(1.5, real.RealValue);
                Assert.Equal("1.5", real.Value);
                real.RealValue = 1e30;
                // 1e30 is written as the double's full integer digits, with no exponent and no
                // rounding to 1 followed by zeros.
                Assert.Equal("1000000000000000019884624838656", real.Value);
            }
            finally
            {
                // The culture is restored in finally so other tests keep the original culture.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ApplyReplacesTokensInDocumentsAndStrings()
        {
            GCDefinitions defs = Load(EveryType);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<doc at=\"~s~\"><a>n=~i~ ~~ literal</a></doc>");
            // Tokens are replaced in attribute values and text, and ~~ becomes one literal ~. The
            // &amp; in the result comes from serialising the substituted & in the text.
            Assert.True(defs.apply(doc));
            Assert.Equal("<doc at=\"text &amp; more\"><a>n=42 ~ literal</a></doc>", doc.OuterXml);

            // Strings in the array are replaced in place, and the return value says whether any
            // token was replaced.
            string[] target = { "value ~i~ and ~e~" };
            Assert.True(defs.apply(target));
            Assert.Equal("value 42 and c", target[0]);
            Assert.False(defs.apply(new[] { "no tokens" }));

            // An unknown token throws GCValueNotFoundException, whose message quotes the missing
            // name, for string input and documents alike.
            GCValueNotFoundException e = Assert.Throws<GCValueNotFoundException>(() => defs.apply(new[] { "~missing~" }));
            Assert.Equal(GCVException.ERR_VALUE_REFERENCE_NOT_FOUND, e.Code);
            Assert.Equal("referenced value \"missing\" not found", e.Message);
            doc.LoadXml("<doc>~missing~</doc>");
            Assert.Equal(GCVException.ERR_VALUE_REFERENCE_NOT_FOUND, Code(() => defs.apply(doc)));
        }

        class DictionarySource : LocalizedMessageSource
        {
            readonly Dictionary<string, string> texts;
            /// <summary>
            /// Unknown IDs come back unchanged, and the base class gets no underlying source.
            /// </summary>
            public DictionarySource(Dictionary<string, string> texts) : base(null) { this.texts = texts; }
            public override string getMessageString(string msgID)
            {
                // The lookup falls back to returning msgID itself.
                return texts.TryGetValue(msgID, out string text) ? text : msgID;
            }
        }

        [Fact]
        public void LocalizeReachesValuesAndEnumChoices()
        {
            GCDefinitions defs = Load(
                "<definition name=\"s\" type=\"string\" display-name=\"S\" display-name-ref=\"ref-s\"/>" +
                "<definition name=\"e\" type=\"enum\" display-name=\"E\"><value>a</value>" +
                "<enum-choice display-name=\"A\" display-name-ref=\"ref-a\">a</enum-choice><enum-choice display-name=\"B\" display-name-ref=\"unknown\">b</enum-choice></definition>");
            defs.resetModified();
            // Display-name references are looked up in the source, and enum choices are localised
            // too.
            defs.localize(new DictionarySource(new Dictionary<string, string> { { "ref-s", "Ess" }, { "ref-a", "Ay" } }));
            Assert.Equal("Ess", defs.getValue("s").DisplayName);
            GCEnumValue e = (GCEnumValue) defs.getValue("e");
            Assert.Equal("Ay", e.getEnumChoice("a").DisplayName);
            // Choice b's reference is unknown, so the source answers with the ID itself, and the
            // display name is expected to stay B.
            Assert.Equal("B", e.getEnumChoice("b").DisplayName);
            // Localising counts as a modification, even after resetModified.
            Assert.True(defs.hasBeenModified());
        }
    }
}
