/*
 * Exercises the Xds wrappers over driver XML documents. One test reads every operation kind from a
 * parsed input document. Others check the linked read flags of a query, and that new* builders
 * reuse an element with the same name. The last two build output statuses and init-params,
 * serialize them, parse them again and check that the values survive the round trip.
 */
using System;
using System.Linq;
using System.Xml;
using DXMLBase.Gcv;
using DXMLBase.Xds;
using Xunit;

namespace DXMLBase.Tests
{
    public class XdsDocumentTests
    {
        static XmlDocument Parse(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        /// <summary>
        /// Holds one element of each operation kind plus init-params. The expectations below list
        /// six operations, so init-params is not returned as an operation.
        /// </summary>
        const string Input = "<nds dtdversion=\"3.5\"><source><product>test</product></source><input>" +
            "<add class-name=\"User\" src-dn=\"\\T\\o\\u1\" event-id=\"e1\"><association>a-1</association>" +
            "<add-attr attr-name=\"cn\"><value>u1</value></add-attr>" +
            "<add-attr attr-name=\"manager\"><value type=\"dn\" association-ref=\"a-55\">boss</value></add-attr>" +
            "<add-attr attr-name=\"address\"><value type=\"structured\"><component name=\"street\">Main</component>" +
            "<component name=\"city\">Town</component></value></add-attr></add>" +
            "<modify class-name=\"User\" src-dn=\"\\T\\o\\u2\" event-id=\"e2\"><modify-attr attr-name=\"sn\">" +
            "<remove-all-values/><add-value><value>Smith</value></add-value></modify-attr></modify>" +
            "<rename class-name=\"User\" src-dn=\"\\T\\o\\u3\" event-id=\"e3\"><new-name>u4</new-name></rename>" +
            "<query class-name=\"User\" event-id=\"e4\" scope=\"subtree\"><search-class class-name=\"User\"/>" +
            "<read-attr attr-name=\"cn\"/><read-attr attr-name=\"sn\"/></query>" +
            "<sync class-name=\"User\" src-dn=\"\\T\\o\\u5\" event-id=\"e5\"/>" +
            "<modify-association event-id=\"e6\"/>" +
            "<init-params/></input></nds>";

        [Fact]
        public void InputDocumentOperationsAreRead()
        {
            XdsOperation[] ops = new XdsInput(Parse(Input)).Operations.ToArray();
            Assert.Equal(new[] { XdsOperation.OpType.Add, XdsOperation.OpType.Modify, XdsOperation.OpType.Rename,
                XdsOperation.OpType.Query, XdsOperation.OpType.Sync, XdsOperation.OpType.ModifyAssociation }, ops.Select(o => o.Type));
            Assert.Equal(new[] { "e1", "e2", "e3", "e4", "e5", "e6" }, ops.Select(o => o.EventID));

            XdsAdd add = (XdsAdd) ops[0];
            Assert.Equal("a-1", add.Association);
            Assert.Equal(new[] { "cn", "manager", "address" }, add.AddAttrs.Select(a => a.AttrName));
            XdsValue manager = add.AddAttrs.ElementAt(1).Values.Single();
            // A dn value with an association-ref reads back as "[association]name", and
            // ReferentialValue splits that into its two parts.
            Assert.Equal("[a-55]boss", manager.Value);
            Assert.Equal("a-55", manager.ReferentialValue.Association);
            Assert.Equal("boss", manager.ReferentialValue.ObjectName);
            // Writing the referential value back into the element leaves only the object name as
            // text, so the association is not stored in the element text.
            manager.ReferentialValue = manager.ReferentialValue;
            Assert.Equal("boss", manager.XmlElement.InnerText);
            XdsValue address = add.AddAttrs.Last().Values.Single();
            // Writing the structured value back keeps each component as its own child element, so
            // InnerText joins "Main" and "Town" into "MainTown".
            address.StructuredValue = address.StructuredValue;
            Assert.Equal("MainTown", address.XmlElement.InnerText);

            XdsModifyAttr sn = ((XdsModify) ops[1]).ModifyAttrs.Single();
            // Value modifications come back in document order, each as its own wrapper type.
            Assert.Equal(new[] { typeof(XdsRemoveAllValues), typeof(XdsAddValue) }, sn.ValueModifications.Select(m => m.GetType()));
            Assert.Equal("u4", ((XdsRename) ops[2]).NewName);
            XdsQuery query = (XdsQuery) ops[3];
            Assert.Equal(XdsQuery.ScopeValue.Subtree, query.Scope);
            Assert.Equal(new[] { "cn", "sn" }, query.ReadAttrNames);
            // An explicit list of read-attr entries means the query is neither read-all nor
            // read-none.
            Assert.False(query.ReadAll);
            Assert.False(query.ReadNone);
            Assert.Equal("User", ops[4].ClassName);
        }

        [Fact]
        public void QueryReadSettingsReadBackWhatWasSet()
        {
            // A freshly constructed query defaults to ReadAll true, ReadNone false and ReadParent
            // false.
            XdsQuery query = (XdsQuery) XdsOperation.construct(new XdsInput(new XdsDtd("p", "i", "1", "c")), XdsOperation.OpType.Query);
            Assert.True(query.ReadAll);
            Assert.False(query.ReadNone);
            Assert.False(query.ReadParent);

            // ReadNone and ReadAll are coupled: setting ReadNone clears ReadAll, and clearing
            // ReadNone makes ReadAll true again.
            query.ReadNone = true;
            Assert.True(query.ReadNone);
            Assert.False(query.ReadAll);
            query.ReadNone = false;
            Assert.False(query.ReadNone);
            Assert.True(query.ReadAll);

            query.ReadAll = false;
            Assert.False(query.ReadAll);
            query.newReadAttr("cn");
            // Switching ReadAll back on drops the read-attr entry added just before, leaving
            // ReadAttrs empty.
            query.ReadAll = true;
            Assert.True(query.ReadAll);
            Assert.Empty(query.ReadAttrs);

            query.ReadParent = false;
            Assert.False(query.ReadParent);
            query.ReadParent = true;
            query.ReadParent = true;
            Assert.True(query.ReadParent);
            Assert.Single(query.XmlElement.GetElementsByTagName("read-parent").Cast<XmlNode>());
            query.ReadParent = false;
            Assert.False(query.ReadParent);
        }

        [Fact]
        public void BuildersFindTheElementTheyMadeBefore()
        {
            XdsOutput output = new XdsOutput(new XdsDtd("p", "i", "1", "c"));
            XdsInstance instance = output.newXdsInstance();
            // Each new* builder returns a wrapper over an element that already has that name
            // instead of adding a duplicate. A different name gets its own element, so the query
            // ends with two read-attrs.
            Assert.Same(instance.newXdsAttr("cn").XmlElement, instance.newXdsAttr("cn").XmlElement);
            XdsInput input = new XdsInput(new XdsDtd("p", "i", "1", "c"));
            XdsAdd add = (XdsAdd) XdsOperation.construct(input, XdsOperation.OpType.Add);
            Assert.Same(add.newAddAttr("cn").XmlElement, add.newAddAttr("cn").XmlElement);
            XdsModify modify = (XdsModify) XdsOperation.construct(input, XdsOperation.OpType.Modify);
            Assert.Same(modify.newModifyAttr("sn").XmlElement, modify.newModifyAttr("sn").XmlElement);
            XdsQuery query = (XdsQuery) XdsOperation.construct(input, XdsOperation.OpType.Query);
            Assert.Same(query.newSearchClass("User").XmlElement, query.newSearchClass("User").XmlElement);
            Assert.Same(query.newSearchAttr("cn").XmlElement, query.newSearchAttr("cn").XmlElement);
            Assert.Same(query.newReadAttr("cn").XmlElement, query.newReadAttr("cn").XmlElement);
            Assert.NotSame(query.newReadAttr("cn").XmlElement, query.newReadAttr("sn").XmlElement);
            Assert.Equal(2, query.ReadAttrs.Count());
        }

        [Fact]
        public void OutputStatusesAreWrittenAndCountedAgain()
        {
            XdsDtd dtd = new XdsDtd("p", "i", "1", "c");
            XdsOutput output = new XdsOutput(dtd);
            output.addStatus(new XdsStatusReport(XdsStatusReport.LevelValue.SUCCESS, "done", "e1", null));
            XdsErrorException head = new XdsErrorException("first");
            // The chain includes its head, so two appends give a count of three.
            head.addToChain(new XdsWarningException("second"));
            head.addToChain(new XdsRetryException("third"));
            Assert.Equal(3, head.Chain.Count());
            // A report built from an exception chain maps each entry by its type: error, then
            // warning, then retry.
            XdsStatusReport report = new XdsStatusReport(head, "e2", "app");
            Assert.Equal(new[] { XdsStatusReport.LevelValue.ERROR, XdsStatusReport.LevelValue.WARNING, XdsStatusReport.LevelValue.RETRY },
                report.Chain.Select(r => r.Level));
            output.addStatus(report);
            // The chained report adds three statuses, which together with the success make four.
            Assert.Equal(4, output.StatusList.Count);
            Assert.True(output.AnyNonSuccess);

            XdsOutput read = new XdsOutput(Parse(output.XmlElement.OwnerDocument.OuterXml));
            // After parsing the serialized output again, each level is counted once.
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { read.SuccessCount, read.ErrorCount, read.WarningCount, read.RetryCount });
            XdsStatusReport error = read.StatusList.ElementAt(1);
            Assert.Equal("e2", error.EventID);
            // The error status keeps the event id. Its content carries the message and the
            // exception's simple type name as child elements.
            Assert.Equal("first", error.Content.SelectSingleNode("message").InnerText);
            Assert.Equal("XdsErrorException", error.Content.SelectSingleNode("exception-type").InnerText);

            XmlDocument statusDoc = dtd.createStatusDocument(report);
            // A status document made from the chained report holds one status per chain entry.
            Assert.Equal(3, new XdsOutput(statusDoc).StatusList.Count);
        }

        [Fact]
        public void InitParamsCarryAuthenticationAndShimParameters()
        {
            XdsInput input = new XdsInput(new XdsDtd("p", "i", "1", "c"));
            XdsInitParams init = input.newInitParams();
            init.SrcDN = "\\T\\o\\driver";
            XdsAuthenticationInfo auth = init.newAuthenticationInfo();
            auth.Server = "localhost";
            auth.User = "admin";
            auth.Password = "secret";
            ShimParams shim = new ShimParams();
            shim.appendValue(GCValue.construct("port", "Port", GCValue.ValueType.TYPE_INTEGER));
            shim.getValue("port").Value = "389";
            // ShimParams writes its values into the driver-options element created under
            // init-params, and the read side finds them there again.
            shim.toXML(init.newDriverOptions().XmlElement);

            XdsInput read = new XdsInput(Parse(input.XmlElement.OwnerDocument.OuterXml));
            // Init-params alone produce no operations. Subscriber options that were never written
            // read back as null.
            Assert.Empty(read.Operations);
            XdsInitParams readInit = read.InitParams;
            Assert.Equal("\\T\\o\\driver", readInit.SrcDN);
            Assert.Equal(new[] { "localhost", "admin", "secret" },
                new[] { readInit.AuthenticationInfo.Server, readInit.AuthenticationInfo.User, readInit.AuthenticationInfo.Password });
            Assert.Equal("389", readInit.DriverOptions.ShimParams.getValue("port").Value);
            Assert.Null(readInit.SubscriberOptions);
        }
    }
}
