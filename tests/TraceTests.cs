/*
 * Checks that Trace forwards messages to a registered ITrace implementation, dropping those above
 * the implementation's level and adding an optional prefix and indent. RecordingTrace stores every
 * forwarded call as "level:text" in a static list and reads its level from a static field. The
 * test changes that field and clears the list between phases.
 */
using System.Collections.Generic;
using System.Xml;
using DXMLBase;
using Xunit;

namespace DXMLBase.Tests
{
    public class TraceTests
    {
        /// <summary>
        /// The list and level are static and so shared across instances, which is why each phase
        /// clears Lines and sets CurrentLevel before tracing.
        /// </summary>
        public class RecordingTrace : ITrace
        {
            public static readonly List<string> Lines = new List<string>();
            public static int CurrentLevel = Trace.DEFAULT_TRACE;
            public void trace(int level, string message) { Lines.Add(level + ":" + message); }
            public void trace(int level, XmlDocument document) { Lines.Add(level + ":" + document.OuterXml); }
            public int Level { get { return CurrentLevel; } }
        }

        [Fact]
        public void TraceFiltersByLevelAndFormatsLines()
        {
            // Registers the recording type so that Trace instances created afterwards forward to
            // it.
            Trace.registerImpl(typeof(RecordingTrace), -1000);
            RecordingTrace.Lines.Clear();
            RecordingTrace.CurrentLevel = Trace.DEFAULT_TRACE;
            Trace plain = new Trace(null);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<a/>");

            plain.trace("one");
            // The expected output leaves out this message and the document on the next line: at
            // the default level only level 1 lines pass. pushIndent(2) yields four spaces, so each
            // indent step is two spaces.
            plain.trace("hidden", Trace.XML_TRACE);
            plain.trace(doc);
            plain.pushIndent(2);
            plain.trace("two");
            plain.popIndent();
            plain.trace("three");
            Assert.Equal(new[] { "1:one", "1:    two", "1:three" }, RecordingTrace.Lines);

            RecordingTrace.Lines.Clear();
            RecordingTrace.CurrentLevel = Trace.XML_TRACE;
            Trace named = new Trace("ID ");
            named.pushIndent(1);
            named.trace("msg");
            named.trace(doc);
            named.trace((XmlDocument) null);
            // With prefix "ID " and one indent step, text becomes "ID   msg". A document is
            // written as its OuterXml with no prefix. A null document becomes a prefixed text line
            // that is still logged at level 2.
            Assert.Equal(new[] { "1:ID   msg", "2:<a />", "2:ID   Document is null." }, RecordingTrace.Lines);

            RecordingTrace.CurrentLevel = Trace.NO_TRACE;
            RecordingTrace.Lines.Clear();
            // With the recorder at NO_TRACE, even a message sent at NO_TRACE is dropped.
            named.trace("off", Trace.NO_TRACE);
            Assert.Empty(RecordingTrace.Lines);
        }
    }
}
