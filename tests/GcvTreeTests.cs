/*
 * Tests for editing a loaded definitions tree: removing groups and nested values, editing a
 * structured value's template, clearing modified flags, merging two definition sets, and resolving
 * gcv-ref references in shim parameters. Loading is borrowed from GcvValueTests, and small helpers
 * build definition markup, string values and the error code of a thrown GCVException. Several
 * facts mutate a tree and then check name lookup, ownership, the XML output or every instance of a
 * structured value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using DXMLBase.Gcv;
using Xunit;

namespace DXMLBase.Tests
{
    public class GcvTreeTests
    {
        static GCDefinitions Load(string definitions)
        {
            return GcvValueTests.Load(definitions);
        }

        /// <summary>
        /// The display name is set equal to the name, and the value text is inserted unescaped.
        /// </summary>
        static string Def(string name, string type = "string", string value = "")
        {
            return "<definition name=\"" + name + "\" type=\"" + type + "\" display-name=\"" + name + "\"><value>" + value + "</value></definition>";
        }

        /// <summary>
        /// A group whose lead boolean sits beside a subordinates block holding inner, used to test
        /// names nested two levels down.
        /// </summary>
        const string Group = "<group>" + "<definition name=\"lead\" type=\"boolean\" display-name=\"lead\"><value>true</value></definition>" +
            "<subordinates active-value=\"true\"><definition name=\"inner\" type=\"string\" display-name=\"inner\"><value>in</value></definition></subordinates></group>";

        static GCValue String(string name)
        {
            return GCValue.construct(name, name, GCValue.ValueType.TYPE_STRING);
        }

        static int Code(Action action)
        {
            // ThrowsAny also accepts subclasses, so any GCVException subtype gives back its code.
            return Assert.ThrowsAny<GCVException>(action).Code;
        }

        [Fact]
        public void RemovingAGroupOrANestedValueDropsTheirNames()
        {
            GCDefinitions defs = Load(Def("a") + Group);
            Assert.Equal("in", defs.getValue("inner").Value);
            GCValue group = defs.Children.Single(v => v is GCGroup);
            // Removing the group drops every name inside it from lookup, clears the group's owner,
            // and makes a ~inner~ token unresolvable.
            Assert.True(defs.removeValue(group));
            Assert.Null(defs.getValue("lead"));
            Assert.Null(defs.getValue("inner"));
            Assert.Null(group.getOwner());
            Assert.Equal(GCVException.ERR_VALUE_REFERENCE_NOT_FOUND, Code(() => defs.apply(new[] { "~inner~" })));
            // Once removed, the name inner can be appended again without a duplicate-name error.
            defs.appendValue(String("inner"));

            defs = Load(Def("a") + Group);
            // Removal by name also reaches a value inside a group's subordinates. A second removal
            // finds nothing and returns false.
            Assert.True(defs.removeValue("inner"));
            Assert.Null(defs.getValue("inner"));
            Assert.DoesNotContain("inner", defs.toXml().OuterXml);
            Assert.False(defs.removeValue("inner"));
            defs.appendValue(String("inner"));

            // Removal by object needs that very object: a new value with the same name is not
            // removed, and its name still counts as a duplicate.
            Assert.False(defs.removeValue(String("a")));
            Assert.NotNull(defs.getValue("a"));
            Assert.Equal(GCVException.ERR_DUPLICATE_VALUE_NAME, Code(() => defs.appendValue(String("a"))));
        }

        [Fact]
        public void TemplateEditsFollowIntoInstances()
        {
            GCDefinitions defs = Load("<definition name=\"st\" type=\"structured\" display-name=\"st\" value-separator=\"|\"><template>" +
                Def("x") + Group + "</template><value>" +
                "<instance>" + Def("x", value: "one") + Group + "</instance>" +
                "<instance>" + Def("x", value: "two") + Group + "</instance></value></definition>");
            GCStructuredValue st = (GCStructuredValue) defs.getValue("st");
            GCStructuredValue.Template template = st.getTemplate();
            GCValue group = template.Children.Single(v => v is GCGroup);

            GCValue newX = String("x");
            newX.DisplayName = "new x";
            // Edits to the template are copied into each instance: the replacement's display name
            // appears everywhere, and w inserted before the group lands at index 1, right after x.
            template.replaceValue(newX, template.getValue("x"));
            template.insertValue(String("w"), group);
            Assert.All(st.Instances, i => Assert.Equal("new x", i.getValue("x").DisplayName));
            Assert.All(st.Instances, i => Assert.Equal("w", i.Children.ElementAt(1).Name));

            // After the group is removed each instance holds only x and w.
            Assert.True(template.removeValue(group));
            Assert.All(st.Instances, i => Assert.Null(i.getValue("lead")));
            Assert.All(st.Instances, i => Assert.Equal(2, i.Children.Count()));

            // The group is built against the template, filled, and only then appended, and its
            // boolean still shows up in each instance.
            GCGroup added = (GCGroup) GCValue.constructGroup(template);
            added.appendValue(GCValue.construct("lead2", "lead2", GCValue.ValueType.TYPE_BOOLEAN));
            template.appendValue(added);
            Assert.All(st.Instances, i => Assert.NotNull(i.getValue("lead2")));

            // The clone's text is the same as the original's and joins its two instances with the
            // | separator.
            GCValue clone = st.cloneValue("copy");
            Assert.Equal(st.Value, clone.Value);
            Assert.Contains("|", clone.Value);
        }

        [Fact]
        public void ResetModifiedClearsInstanceAndSubordinatesChanges()
        {
            GCDefinitions defs = Load(Group + "<definition name=\"st\" type=\"structured\" display-name=\"st\"><template>" + Def("x") +
                "</template><value><instance>" + Def("x", value: "one") + "</instance></value></definition>");
            // A freshly loaded tree reports no changes.
            Assert.False(defs.hasBeenModified());

            ((GCStructuredValue) defs.getValue("st")).Instances.Single().getValue("x").Value = "changed";
            Assert.True(defs.hasBeenModified());
            defs.resetModified();
            Assert.False(defs.hasBeenModified());

            // Group is placed first in the markup, so it is the first child, and its subordinates
            // block is the group's last child.
            GCSubordinates subordinates = (GCSubordinates) ((GCGroup) defs.Children.First()).Children.Last();
            subordinates.ActiveValue = "false";
            // Changing ActiveValue counts as a change, is written to the XML, and resetModified
            // clears it like any value edit.
            Assert.True(defs.hasBeenModified());
            Assert.Contains("active-value=\"false\"", defs.toXml().OuterXml);
            defs.resetModified();
            Assert.False(defs.hasBeenModified());
        }

        [Fact]
        public void MergeCopiesValuesInsteadOfSharingThem()
        {
            GCDefinitions defs = Load(Def("a", value: "mine"));
            GCDefinitions other = Load(Def("a", value: "theirs") + Def("b", value: "only theirs"));
            // merge keeps a value the target already has and adds those it lacks.
            defs.merge(other);
            Assert.Equal("mine", defs.getValue("a").Value);
            Assert.Equal("only theirs", defs.getValue("b").Value);
            // The added value is a copy: editing it leaves the source untouched, and the source's
            // value is still owned by the source.
            defs.getValue("b").Value = "edited";
            Assert.Equal("only theirs", other.getValue("b").Value);
            Assert.Same(other, other.getValue("b").getOwner());
        }

        /// <summary>
        /// Resolves a referenced name by looking it up in the From definitions, which the test
        /// swaps out later.
        /// </summary>
        class Resolver : ShimParams.ReferenceResolver
        {
            public GCDefinitions From;
            public GCValue getReferencedValue(string name) { return From.getValue(name); }
        }

        [Fact]
        public void ShimParamsResolveReferences()
        {
            // The list expands into one element per item, the plain string becomes one element,
            // and the gcv-ref maps port-value to a driver parameter named port.
            byte[] bytes = Encoding.UTF8.GetBytes("<configuration-values><definitions>" +
                "<definition name=\"names\" type=\"list\" display-name=\"names\"><value><item>x</item><item>y</item></value></definition>" +
                Def("host", value: "example") + "<gcv-ref name=\"port-value\" driver-param-name=\"port\"/>" +
                "</definitions></configuration-values>");
            Resolver resolver = new Resolver { From = Load(Def("port-value", "integer", "389")) };

            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("shim-params"));
            // Elements are appended under the given shim-params parent. The returned element is
            // the first one appended, and a reference takes its element name from
            // driver-param-name but its display name from the referenced value.
            XmlElement first = ShimParams.constructShimParams(bytes).toShimInitParams(doc.DocumentElement, resolver);
            Assert.Equal("<shim-params><names display-name=\"names\">x</names><names display-name=\"names\">y</names>" +
                "<host display-name=\"host\">example</host><port display-name=\"port-value\">389</port></shim-params>", doc.OuterXml);
            Assert.Same(doc.DocumentElement.FirstChild, first);

            ShimParams shim = ShimParams.constructShimParams(bytes);
            // convertReferences puts a typed copy named port in place of the reference; the copy
            // keeps the value but is not the resolver's object.
            XmlElement converted = shim.convertReferences(new XmlDocument(), resolver);
            Assert.Equal("389", shim.getValue("port").Value);
            Assert.Contains("name=\"port\" type=\"integer\"", converted.OuterXml);
            Assert.NotSame(resolver.From.getValue("port-value"), shim.getValue("port"));

            // With an empty definitions set the reference cannot be found, and both conversion
            // paths fail with the same code.
            resolver.From = new GCDefinitions();
            Assert.Equal(GCVException.ERR_VALUE_REFERENCE_NOT_FOUND, Code(() => ShimParams.constructShimParams(bytes).toShimInitParams(doc.DocumentElement, resolver)));
            Assert.Equal(GCVException.ERR_VALUE_REFERENCE_NOT_FOUND, Code(() => ShimParams.constructShimParams(bytes).convertReferences(new XmlDocument(), resolver)));
        }
    }
}
