/*
 * Runs the GCV classes from the command line and prints XML to standard output. With no arguments
 * it creates one GCDefinitions object and passes it through a fixed series of test methods. Each
 * method appends the values it accepts, so the final XML holds every accepted value in call order.
 * Cases that should be rejected are checked by their GCVException code, and any mismatch is
 * reported on standard error as a line starting with "BAD:". With one argument it loads a
 * definitions file and prints it back as XML; with two or more it applies the definitions from the
 * first file to the XML document in the second and prints that document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DXMLBase.Gcv
{

/*
*******************************************************************************
 **************************** G C T e s t   Class ******************************
 *******************************************************************************
 */

/**
 * A command line utility to test the GCV classes.
 *
 * GCTest
 *   <gcvfile>             = print "emptied" xml file to System.out
 *   <gcvfile> <xmlfile>   = apply gcv to xml output results to System.out
 *
 * Parsing of GCV. File:<gcvfile> can be parsed and if a subsequent <xmlfile>
 * is specified, gcv is applied to it and the results sent to System.out.
 * The results are sent to System.out
 *
 * If no parameters are specified, a variety of gcv snippets are created,
 * applied to a simple xml document, and turned back into xml and written to
 * System.out. These gcv snippets are meant to thoroughly test the serialization,
 * parsing, and validation logic of the GCV. The test cases should be examined
 * by a human to confirm that the serialization, parsing, and validation logic
 * operate in a sane manner.
 *
 */

  public static class GCTest
  {

    /**
     * Test program main
     */

    [STAThread]
    public static void Main (string[]  args)
    {
        // All three modes run inside this one handler. An error while loading, parsing, applying
        // or writing ends the run, and the exception is written to standard error. Main still
        // returns normally, and anything already written to standard output stays there.
        try
        {
            // The argument count picks the mode: zero runs the built-in tests, one prints a
            // definitions file, and any higher count uses only the first two arguments and ignores
            // the rest.
            if (args.Length == 0)
            {
                // No command line parameters
                // This is a gcv test, using a variety of gcv snippets
                // The end result should be displayed to System.out, and examined
                // to test the serialization, parsing, and validation functioning
                // of the GCV

                GCDefinitions  defs = new GCDefinitions();
                // Order matters here. When its removals succeed, testDefinitions leaves defs empty
                // again. The later tests therefore start from an empty list, and the printed XML
                // begins with the values from testString.
                testDefinitions(defs);
                testString(defs);
                // Each of these tests appends to the same defs and catches its own GCVExceptions.
                // An exception of any other type escapes to the handler above and skips every test
                // after it.
                testInteger(defs);
                testReal(defs);
                testBoolean(defs);
                testDN(defs);
                testEnum(defs);
                testList(defs);
                testStructured(defs);
                // testPIs serializes the whole defs and reads it back, so it sees every value
                // appended by the earlier tests. It writes its own lines to standard output ahead
                // of the final XML.
                testPIs(defs);
                // The single XML dump comes last, after every test has appended to the shared
                // defs. Anything a test printed to standard output appears before it, and every
                // "BAD:" line goes to standard error instead.
                displayXML(defs.toXml());
            }
            else if (args.Length == 1)
            {
                // With one argument the file is only parsed and then serialized again, which shows
                // how the definitions read back after parsing.
                GCDefinitions  defs = loadFromFile(args[0]);
                XmlDocument  doc = new XmlDocument();
                // toXML is given a fresh, empty XmlDocument, and the next line prints that same
                // document, so the output is whatever toXML wrote into it.
                defs.toXML(doc);
                displayXML(doc);
            }
            else
            {
                // Command line with gcv and xml files, in that order.
                // The end result should be displayed to System.out
                GCDefinitions  defs = loadFromFile(args[0]);
                // The second argument is read as plain XML, with an XmlReader opened on a file URI
                // built from the absolute path.
                XmlDocument  doc = parseFromFile(args[1]);
                // apply works on the parsed document. Its boolean result only controls the notice
                // line below, and the document is printed either way.
                if (defs.apply(doc))
                {
                    // This notice is written before the document, so on standard output it comes
                    // ahead of the XML.
                    Console.Out.WriteLine("\nMade replacements\n");
                }
                displayXML(doc);
            }
        }
        catch (Exception e)
        {
            // Only the label, exception type, message and stack trace are shown. Nothing is
            // rethrown.
            showException("Exception:", e);
        }
    }

    /**
     * Parse a gcv from a file
     */
    private static GCDefinitions loadFromFile(string filename)
    {
        // construct is handed a byte array, so the whole file is first copied into memory one byte
        // at a time.
        MemoryStream  bytes = new MemoryStream();
        FileStream  f = new FileStream(filename, FileMode.Open, FileAccess.Read);
        int  c;
        // ReadByte returns -1 only at end of file and otherwise a value from 0 to 255, so the cast
        // to byte loses nothing.
        while ((c = f.ReadByte()) != -1)
        {
            bytes.WriteByte((byte)c);
        }
        f.Close();
        // MemoryStream.ToArray still returns the stream's contents after Close, so closing it
        // before the call below does not lose the bytes.
        bytes.Close();
        // The second argument is the file's absolute path written as a file URI, built the same
        // way as in parseFromFile. A relative name given on the command line is first resolved
        // against the current directory.
        return GCDefinitions.construct(bytes.ToArray(), "file://" + new FileInfo(filename).FullName);
    }

    /**
     * Parse an XmlDocument from a file
     */
    private static XmlDocument parseFromFile(string filename)
    {
        using XmlReader  reader = XmlReader.Create("file://" + new FileInfo(filename).FullName);
        // The using declaration disposes the reader when the method returns. Load has already read
        // the whole document by then.
        XmlDocument doc = new XmlDocument();
        doc.Load(reader);
        return doc;
    }

    /**
     * Write out document to System.out
     */
    private static void displayXML(XmlDocument doc)
    {
       // These settings produce indented output that starts with an XML declaration.
       XmlWriterSettings settings = new XmlWriterSettings();
       settings.Indent = true;
       settings.OmitXmlDeclaration = false;
       settings.Encoding = System.Text.Encoding.UTF8;
        // CloseOutput keeps its default of false, so the Close below ends only this XmlWriter and
        // leaves Console.Out usable for later writes.
        XmlWriter writer = XmlWriter.Create(Console.Out, settings);
        // WriteTo writes every node of the document, including a declaration node if the document
        // has one.
        doc.WriteTo(writer);
        writer.Flush();
        writer.Close();
    }

    /**
     * Test definitions appending and insertion
     */
    private static void testDefinitions(GCDefinitions defs)
    {
        // Expected GCVExceptions are caught by the inner handlers next to each check. Only an
        // unexpected one reaches the outer handler, which abandons the rest of this test.
        try
        {
            // string1, with value "hey", is the first value placed in defs.
            GCValue  value = GCValue.construct (
                "string1", "this is a test string", GCValue.ValueType.TYPE_STRING
            );
            value.Value = "hey";
            defs.appendValue(value);
            // The second value reuses the name string1, which appendValue is expected to refuse.
            value = GCValue.construct (
                "string1", "this is a another test string", GCValue.ValueType.TYPE_STRING
            );
            value.Value = "ho";
            try
            {
                defs.appendValue(value);
                // This line runs only when appendValue did not throw, so it reports that the
                // duplicate name was wrongly accepted.
                Console.Error.WriteLine("BAD: testDefinitions: able to add duplicate value name");
            }
            catch (GCVException e)
            {
                // A GCVException with any other code also counts as a failure. Exceptions of other
                // types are not caught here and go up to Main, which ends all the remaining tests.
                if (e.Code != GCVException.ERR_DUPLICATE_VALUE_NAME)
                {
                    Console.Error.WriteLine("BAD: testDefinitions: wrong exception code when adding duplicate value name");
                }
            }
            value = GCValue.construct (
                "string2", "this is a yet another test string", GCValue.ValueType.TYPE_STRING
            );
            value.Value = "away";
            // insertValue places string2 relative to the existing string1. The check below
            // requires it to land before string1, so it becomes the first descendant.
            defs.insertValue(value, "string1");
            // Only the first element of Descendants is examined, so a bare enumerator is enough.
            IEnumerator<GCValue>  it = defs.Descendants.GetEnumerator();
            if (! it.MoveNext() || ! it.Current.Name.Equals("string2"))
            {
                Console.Error.WriteLine("BAD: testDefinitions: value insertion didn't work");
            }
            // The || short-circuits: if removing string1 fails, removal of string2 is not
            // attempted and string2 stays in defs.
            if (! defs.removeValue("string1") || ! defs.removeValue("string2"))
            {
                Console.Error.WriteLine("BAD: testDefinitions: removeValue didn't work");
            }
            it = defs.Descendants.GetEnumerator();
            // Any element left after both removals means removal failed. On success, defs is empty
            // for the next test.
            if (it.MoveNext())
            {
                Console.Error.WriteLine("BAD: testDefinitions: removeValue didn't work");
            }
        }
        catch (GCVException e)
        {
            showException("testDefinitions: Unexpected GCVException:", e);
        }
    }

    /**
     * Test GC String tags
     */
    private static void testString(GCDefinitions defs)
    {
        try
        {
            // test-string-1 is appended without its Value being set, so the printed XML shows how
            // a string value serializes in its initial state.
            GCStringValue  tag = (GCStringValue) GCValue.construct (
                    "test-string-1", "Empty string value", GCValue.ValueType.TYPE_STRING
                );
            defs.appendValue(tag);
            tag = (GCStringValue) GCValue.construct (
                    "test-string-2", "Non-empty string value", GCValue.ValueType.TYPE_STRING
                );
            tag.Value = "non-empty string";
            defs.appendValue(tag);
            tag = (GCStringValue) GCValue.construct (
                    "test-string-3", "Null string value", GCValue.ValueType.TYPE_STRING
                );
            // Every negative case in these tests follows the same pattern. The BAD line and the
            // append run only if the setter did not throw, so a rejected value never reaches defs
            // and is missing from the printed XML.
            try
            {
                #pragma warning disable 168
                // A null string is expected to be refused with ERR_VALUE_NULL.
                tag.Value = null;
                Console.Error.WriteLine("BAD: testString: able to set null string value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_NULL)
                {
                    Console.Error.WriteLine("BAD: testString: wrong exception code when setting null string value");
                }
            }
            tag = (GCStringValue) GCValue.construct (
                    "test-string-4", "Invalid XML chars string value", GCValue.ValueType.TYPE_STRING
                );
            try
            {
                // "\x001F" is U+001F, a control character that XML 1.0 does not allow in content.
                // The setter is expected to throw ERR_VALUE_INVALID_CHAR.
                tag.Value = "test: \x001F : more stuff";
                Console.Error.WriteLine("BAD: testString: able to invalid XML char string value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_INVALID_CHAR)
                {
                    Console.Error.WriteLine("BAD: testString: wrong exception code when setting null string value");
                }
            }
            #pragma warning restore 168
        }
        catch (GCVException e)
        {
            showException("testString: Unexpected GCVException:", e);
        }
    }

    /**
     * Test integer tags
     */
    private static void testInteger(GCDefinitions defs)
    {
        try
        {
            // Each construct result is cast to the class for its type. An InvalidCastException is
            // not caught by the GCVException handlers and would end all the tests in Main. With no
            // range set, "100" is accepted as is.
            GCIntegerValue tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-1", "Non-constrained integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            tag.Value = "100";
            defs.appendValue(tag);
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-2", "Low range constrained integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            // The bound is set before Value so the value is checked against it. Here 1 lies above
            // the lower bound 0.
            tag.RangeLo = 0;
            tag.Value = "1";
            defs.appendValue(tag);
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-3", "High range constrained integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            // The upper bound is 0, and -1 lies below it, so this value is accepted.
            tag.RangeHi = 0;
            tag.Value = "-1";
            defs.appendValue(tag);
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-4", "Range constrained integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            // With both bounds set, 2 lies between 0 and 3 and is accepted.
            tag.RangeLo = 0;
            tag.RangeHi = 3;
            tag.Value = "2";
            defs.appendValue(tag);
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-5", "Invalid char integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            try
            {
                #pragma warning disable 168
                // The non-digit "x" is expected to give ERR_VALUE_INVALID_CHAR rather than a range
                // error.
                tag.Value = "1x";
                Console.Error.WriteLine("BAD: testInteger: able to set integer value with invalid character");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_INVALID_CHAR)
                {
                    Console.Error.WriteLine("BAD: testInteger: wrong exception code when setting integer value with invalid character");
                }
            }
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-6", "Too big integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            try
            {
                // 2147483648 is int.MaxValue + 1, one past the largest 32-bit signed integer. The
                // expected code is ERR_VALUE_OUT_OF_RANGE even though no range was set.
                tag.Value = "2147483648";
                Console.Error.WriteLine("BAD: testInteger: able to set too-large integer value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testInteger: wrong exception code when setting too-large integer value");
                }
            }
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-7", "Too small integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            try
            {
                // -2147483649 is int.MinValue - 1, one below the smallest 32-bit signed integer,
                // and is expected to give the same range code.
                tag.Value ="-2147483649";
                Console.Error.WriteLine("BAD: testInteger: able to set too-small integer value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testInteger: wrong exception code when setting too-small integer value");
                }
            }
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-8", "Out of range low integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            try
            {
                // The lower bound -1 is set first, then -2, one below it. If setting the bound
                // itself threw, the same handler would report the code.
                tag.RangeLo = -1;
                tag.Value = "-2";
                Console.Error.WriteLine("BAD: testInteger: able to set out-of-range-low integer value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testInteger: wrong exception code when setting out-of-range-low integer value");
                }
            }
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-9", "Out of range high integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            try
            {
                // The upper bound 2 is set first, then 3, one above it.
                tag.RangeHi = 2;
                tag.Value = "3";
                Console.Error.WriteLine("BAD: testInteger: able to set out-of-range-high integer value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testInteger: wrong exception code when setting out-of-range-high integer value");
                }
            }
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-10", "null integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            try
            {
                // A null integer is expected to give ERR_VALUE_NULL.
                tag.Value = null;
                Console.Error.WriteLine("BAD: testInteger: able to set null integer value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_NULL)
                {
                    Console.Error.WriteLine("BAD: testInteger: wrong exception code when setting null integer value");
                }
            }
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-11", "empty integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            try
            {
                // An empty string is expected to give the same ERR_VALUE_NULL code as null, not an
                // invalid-character code.
                tag.Value = "";
                Console.Error.WriteLine("BAD: testInteger: able to set empty integer value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_NULL)
                {
                    Console.Error.WriteLine("BAD: testInteger: wrong exception code when setting empty integer value");
                }
            }
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-12", "invalid lo range integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            try
            {
                // RangeLoString takes the bound as text. "fish" is not a number and is expected to
                // give ERR_BAD_RANGE_VALUE, a code separate from the value errors.
                tag.RangeLoString = "fish";
                Console.Error.WriteLine("BAD: testInteger: able to set invalid lo range value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_BAD_RANGE_VALUE)
                {
                    Console.Error.WriteLine("BAD: testInteger: wrong exception code when setting invalid lo range value");
                }
            }
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-13", "invalid hi range integer value",
                    GCValue.ValueType.TYPE_INTEGER
                );
            try
            {
                // Same check for the upper bound as text.
                tag.RangeHiString = "fish";
                Console.Error.WriteLine("BAD: testInteger: able to set invalid hi range value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_BAD_RANGE_VALUE)
                {
                    Console.Error.WriteLine("BAD: testInteger: wrong exception code when setting invalid hi range value");
                }
            }
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-14", "Adjust value to range lo",
                    GCValue.ValueType.TYPE_INTEGER
                );
            // Only the bound is set here, with no Value. With lower bound 3, the check below
            // expects Value to read back as exactly "3", so setting a bound is expected to move
            // the value onto it.
            tag.RangeLoString = "3";
            defs.appendValue(tag);
            // Value is compared as a string, so the adjusted value must come back as "3" with no
            // sign, padding or decimal point.
            if (! tag.Value.Equals("3"))
            {
                Console.Error.WriteLine("BAD: testInteger: value not adjusted when setting range lo");
            }
            tag = (GCIntegerValue) GCValue.construct (
                    "test-integer-15", "Adjust value to range hi",
                    GCValue.ValueType.TYPE_INTEGER
                );
            // Mirror case: upper bound -3, with Value expected to read back as "-3".
            tag.RangeHiString = "-3";
            defs.appendValue(tag);
            if (! tag.Value.Equals("-3"))
            {
                Console.Error.WriteLine("BAD: testInteger: value not adjusted when setting range hi");
            }
            #pragma warning restore 168
        }
        catch (GCVException e)
        {
            showException("testInteger: Unexpected GCVException:", e);
        }
    }

    /**
     * Test real value tags
     */
    private static void testReal(GCDefinitions defs)
    {
        try
        {
            // A real value with no range accepts "1234.5678" as given.
            GCRealValue tag = (GCRealValue)GCValue.construct("test-real-1", "Non-constrained real value", GCValue.ValueType.TYPE_REAL);
            tag.Value = "1234.5678";
            defs.appendValue(tag);
            tag = (GCRealValue)GCValue.construct("test-real-2", "Low range constrained real value", GCValue.ValueType.TYPE_REAL);
            // 4.2 lies above the lower bound 3.3.
            tag.RangeLo = 3.3;
            tag.Value = "4.2";
            defs.appendValue(tag);
            tag = (GCRealValue)GCValue.construct("test-real-3", "High range constrained real value", GCValue.ValueType.TYPE_REAL);
            // -4.2 lies below the upper bound -3.3.
            tag.RangeHi = -3.3;
            tag.Value = "-4.2";
            defs.appendValue(tag);
            tag = (GCRealValue)GCValue.construct("test-real-4", "Range constrained real value", GCValue.ValueType.TYPE_REAL);
            // With both bounds set, 2.1 lies between 0.0 and 3.5.
            tag.RangeLo = 0.0;
            tag.RangeHi = 3.5;
            tag.Value = "2.1";
            defs.appendValue(tag);
            tag = (GCRealValue)GCValue.construct("test-real-5", "Invalid char real value", GCValue.ValueType.TYPE_REAL);
            try
            {
                #pragma warning disable 168
                // "1.x" is expected to give ERR_VALUE_INVALID_CHAR, as with the integer case.
                tag.Value = "1.x";
                Console.Error.WriteLine("BAD: testReal: able to set real value with invalid character");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                #pragma warning restore 168
                if (e.Code != GCVException.ERR_VALUE_INVALID_CHAR)
                {
                    Console.Error.WriteLine("BAD: testReal: wrong exception code when setting real value with invalid character");
                }
            }
            tag = (GCRealValue)GCValue.construct("test-real-6", "Too big real value", GCValue.ValueType.TYPE_REAL);
            try
            {
      // Increment the first digit of maxValue text
                String maxValue = string.Format("{0:F}", Double.MaxValue);
                // Worked example: Double.MaxValue is about 1.797 × 10^308, so its "F" text starts
                // with the digit 1. Turning that first character into 2 keeps the digit count and
                // gives about 2.797 × 10^308. That is above the largest double, and the setter is
                // expected to refuse it with ERR_VALUE_OUT_OF_RANGE.
                maxValue = (char)(maxValue[0] + 1) + maxValue.Substring(1);
                tag.Value = maxValue;
      #pragma warning disable 168
        Console.Error.WriteLine("BAD: testReal: able to set too-large real value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
#pragma warning restore 168
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testReal: wrong exception code when setting too-large real value");
                }
            }
            tag = (GCRealValue)GCValue.construct("test-real-7", "Too small real value", GCValue.ValueType.TYPE_REAL);
            try
            {
                // Increment the first digit after the sign of minValue text
                string minValue = string.Format("{0:F}", Double.MinValue);
                // The text of Double.MinValue starts with "-1", so index 1 holds that 1.
                // Rebuilding the string as "-", then the incremented digit 2, then the rest gives
                // about -2.797 × 10^308, below the smallest double.
                minValue = "-" + (char)(minValue[1] + 1) + minValue.Substring(2);
                tag.Value = minValue;
    #pragma warning disable 168
    Console.Error.WriteLine("BAD: testReal: able to set too-small real value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
    #pragma warning restore 168
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testReal: wrong exception code when setting too-small real value");
                }
            }
            tag = (GCRealValue) GCValue.construct (
                    "test-real-8", "Out of range low real value",
                    GCValue.ValueType.TYPE_REAL
                );
            try
            {
                // RangeLo is set from the integer -1 here, and the value -2.0 lies one below it.
                tag.RangeLo = -1;
                tag.Value = "-2.0";
                Console.Error.WriteLine("BAD: testReal: able to set out-of-range-low real value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testReal: wrong exception code when setting out-of-range-low real value");
                }
            }
            tag = (GCRealValue) GCValue.construct (
                    "test-real-9", "Out of range high real value",
                    GCValue.ValueType.TYPE_REAL
                );
            try
            {
                // The upper bound 2 with value 3.0 lies one above it.
                tag.RangeHi = 2;
                tag.Value = "3.0";
                Console.Error.WriteLine("BAD: testReal: able to set out-of-range-high real value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testReal: wrong exception code when setting out-of-range-high real value");
                }
            }
            tag = (GCRealValue) GCValue.construct("test-real-10", "null real value", GCValue.ValueType.TYPE_REAL);
            try
            {
                // A null real is expected to give ERR_VALUE_NULL.
                tag.Value = null;
                Console.Error.WriteLine("BAD: testReal: able to set null real value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_NULL)
                {
                    Console.Error.WriteLine("BAD: testReal: wrong exception code when setting null real value");
                }
            }
            tag = (GCRealValue) GCValue.construct("test-real-11", "empty real value", GCValue.ValueType.TYPE_REAL);
            try
            {
                // An empty real, like an empty integer, is expected to give ERR_VALUE_NULL.
                tag.Value = "";
                Console.Error.WriteLine("BAD: testReal: able to set empty real value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_NULL)
                {
                    Console.Error.WriteLine("BAD: testReal: wrong exception code when setting empty real value");
                }
            }
            tag = (GCRealValue) GCValue.construct (
                    "test-real-12", "invalid lo range real value",
                    GCValue.ValueType.TYPE_REAL
                );
            try
            {
                // A bound written as text that is not a number, "1.x", is expected to give
                // ERR_BAD_RANGE_VALUE.
                tag.RangeLoString = "1.x";
                Console.Error.WriteLine("BAD: testReal: able to set invalid lo range value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_BAD_RANGE_VALUE)
                {
                    Console.Error.WriteLine("BAD: testReal: wrong exception code when setting invalid lo range value");
                }
            }
            tag = (GCRealValue) GCValue.construct (
                    "test-real-13", "invalid hi range real value",
                    GCValue.ValueType.TYPE_REAL
                );
            try
            {
                // Same check for the upper bound, "2.x".
                tag.RangeHiString = "2.x";
                Console.Error.WriteLine("BAD: testReal: able to set invalid hi range value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_BAD_RANGE_VALUE)
                {
                    Console.Error.WriteLine("BAD: testReal: wrong exception code when setting invalid hi range value");
                }
            }
            tag = (GCRealValue) GCValue.construct (
                    "test-real-14", "Adjust value to range lo",
                    GCValue.ValueType.TYPE_REAL
                );
            // The lower bound "3.5" is set with no value. Value must then read back as exactly
            // "3.5", so the adjusted value has to be written with the same text as the bound.
            tag.RangeLoString = "3.5";
            defs.appendValue(tag);
            if (! tag.Value.Equals("3.5"))
            {
                Console.Error.WriteLine("BAD: testReal: value not adjusted when setting range lo");
            }
            tag = (GCRealValue) GCValue.construct (
                    "test-real-15", "Adjust value to range hi",
                    GCValue.ValueType.TYPE_REAL
                );
            // Mirror case: upper bound "-3.5", with Value expected to read back as "-3.5".
            tag.RangeHiString = "-3.5";
            defs.appendValue(tag);
            if (! tag.Value.Equals("-3.5"))
            {
                Console.Error.WriteLine("BAD: testReal: value not adjusted when setting range hi");
            }
            #pragma warning restore 168
        }
        catch (GCVException e)
        {
            showException("testReal: Unexpected GCVException:", e);
        }
    }

    /**
     * Test boolean value tags
     */
    private static void testBoolean(GCDefinitions defs)
    {
        try
        {
            GCBooleanValue  tag = (GCBooleanValue) GCValue.construct (
                    "boolean-value-1", "true boolean value",
                    GCValue.ValueType.TYPE_BOOLEAN
                );
            // "true" and "false" are the two spellings these tests accept. Both values are
            // appended and appear in the output.
            tag.Value = "true";
            defs.appendValue(tag);
            tag = (GCBooleanValue) GCValue.construct (
                    "boolean-value-2", "false boolean value",
                    GCValue.ValueType.TYPE_BOOLEAN
                );
            tag.Value = "false";
            defs.appendValue(tag);
            tag = (GCBooleanValue) GCValue.construct (
                    "boolean-value-3", "null boolean value",
                    GCValue.ValueType.TYPE_BOOLEAN
                );
            try
            {
                // A null boolean is expected to give ERR_VALUE_NULL.
                tag.Value = null;
                Console.Error.WriteLine("BAD: testBoolean: able to set null boolean value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                #pragma warning disable 168
                if (e.Code != GCVException.ERR_VALUE_NULL)
                {
                    Console.Error.WriteLine("BAD: testReal: wrong exception code when null boolean value");
               }
            }
            tag = (GCBooleanValue) GCValue.construct (
                    "boolean-value-4", "empty boolean value",
                    GCValue.ValueType.TYPE_BOOLEAN
                );
            try
            {
                // Unlike the integer and real tests, an empty boolean is expected to fail with
                // ERR_VALUE_OUT_OF_RANGE. That is the same code used for any text other than true
                // or false.
                tag.Value = "";
                Console.Error.WriteLine("BAD: testBoolean: able to set empty boolean value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testBoolean: wrong exception code when empty boolean value");
                }
            }
            tag = (GCBooleanValue) GCValue.construct (
                    "boolean-value-5", "invalid boolean value",
                    GCValue.ValueType.TYPE_BOOLEAN
                );
            try
            {
                // "1" is expected to be refused, so numeric spellings of a boolean are not
                // accepted.
                tag.Value = "1";
                Console.Error.WriteLine("BAD: testBoolean: able to set invalid boolean value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testBoolean: wrong exception code when invalid boolean value");
                }
            }
            #pragma warning restore 168
        }
        catch (GCVException e)
        {
            showException("testBoolean: Unexpected GCVException:", e);
        }
    }

    /**
     * Test delimited name tags
     */
    private static void testDN(GCDefinitions defs)
    {
        try
        {
            // dn-value-1 sets no DNType, so its value is checked against whatever DN type a new
            // value starts with.
            GCDNValue  tag = (GCDNValue) GCValue.construct (
                    "dn-value-1", "slash dn value", GCValue.ValueType.TYPE_DN
                );
            // In C# source "\\" is one backslash, so the stored value has single backslashes
            // between its three names.
            tag.Value = "novell\\boneheads\\admin";
            defs.appendValue(tag);
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-2", "slash dn value", GCValue.ValueType.TYPE_DN
                );
            // The type is set before the value, so the qualified form, with "=" in each
            // backslash-separated component, is checked under QSLASH.
            tag.DNType = GCDNValue.DnType.DN_TYPE_QSLASH;
            tag.Value = "O=novell\\OU=boneheads\\CN=admin";
            defs.appendValue(tag);
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-3", "dot dn value", GCValue.ValueType.TYPE_DN
                );
            // Dot form: the same names separated by dots, listed in the reverse order from the
            // slash form.
            tag.DNType = GCDNValue.DnType.DN_TYPE_DOT;
            tag.Value = "admin.boneheads.novell";
            defs.appendValue(tag);
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-4", "qualified-dot dn value",
                    GCValue.ValueType.TYPE_DN
                );
            // Qualified dot form: each dot-separated component carries an "=".
            tag.DNType = GCDNValue.DnType.DN_TYPE_QDOT;
            tag.Value = "CN=admin.OU=boneheads.O=novell";
            defs.appendValue(tag);
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-5", "ldap dn value", GCValue.ValueType.TYPE_DN
                );
            // LDAP form: comma-separated components, each with "=".
            tag.DNType = GCDNValue.DnType.DN_TYPE_LDAP;
            tag.Value = "cn=admin,ou=boneheads,o=novell";
            defs.appendValue(tag);
            // DNSpace is set on dn-value-5 after it was appended, on the same object that defs was
            // given.
            tag.DNSpace = GCDNValue.DnSpace.DN_SPACE_APPLICATION;
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-6", "custom dn value", GCValue.ValueType.TYPE_DN
                );
            // The delimiter string is eight characters long; its last character is a single
            // backslash. The value below is written to be accepted with it.
            tag.CustomDNType = "00..+~*\\";
            tag.Value = "CN~admin.OU~boneheads.O~novell";
            defs.appendValue(tag);
            // As with dn-value-5, the space is set after the append, here to DN_SPACE_DIRXML.
            tag.DNSpace = GCDNValue.DnSpace.DN_SPACE_DIRXML;
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-7", "invalid dn type", GCValue.ValueType.TYPE_DN
                );
            try
            {
                // DN_TYPE_LAST is expected to be refused with ERR_BAD_DN_FORMAT. When the setter
                // throws, the value and append lines are skipped.
                tag.DNType = GCDNValue.DnType.DN_TYPE_LAST;
                Console.Error.WriteLine("BAD: testDN: able to set invalid dn type");
                tag.Value = "O=novell\\OU=boneheads\\CN=admin";
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_BAD_DN_FORMAT)
                {
                    Console.Error.WriteLine("BAD: testDN: wrong exception code when setting invalid dn type");
                }
            }
            // This block runs on the same dn-value-7 object whatever happened above, because it
            // has its own handler. DN_SPACE_LAST is expected to give ERR_BAD_DN_SPACE. The tag is
            // never appended here.
            try
            {
                tag.DNSpace = GCDNValue.DnSpace.DN_SPACE_LAST;
                Console.Error.WriteLine("BAD: testDN: able to set invalid dn space");
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_BAD_DN_SPACE)
                {
                    Console.Error.WriteLine("BAD: testDN: wrong exception code when setting invalid dn space");
                }
            }
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-8", "invalid dn type", GCValue.ValueType.TYPE_DN
                );
            try
            {
                // This is the delimiter string from dn-value-6 without its trailing backslash,
                // seven characters instead of eight. It is expected to fail with
                // ERR_BAD_DN_DELIMS.
                tag.CustomDNType = "00..+~*";
                Console.Error.WriteLine("BAD: testDN: able to set invalid custom dn delims");
                tag.Value = "CN~admin.OU~boneheads.O~novell";
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_BAD_DN_DELIMS)
                {
                    Console.Error.WriteLine("BAD: testDN: wrong exception code when setting invalid custom dn delims type");
                }
            }
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-9", "invalid slash dn", GCValue.ValueType.TYPE_DN
                );
            try
            {
                tag.DNType = GCDNValue.DnType.DN_TYPE_SLASH;
                // A trailing "=" in an unqualified slash DN is expected to count as an invalid
                // character.
                tag.Value = "novell\\boneheads\\admin=";
                Console.Error.WriteLine("BAD: testDN: able to set invalid slash dn");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_INVALID_CHAR)
                {
                    Console.Error.WriteLine("BAD: testDN: wrong exception code when setting invalid slash dn");
                }
            }
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-10", "invalid qualified-slash dn",
                    GCValue.ValueType.TYPE_DN
                );
            try
            {
                tag.DNType = GCDNValue.DnType.DN_TYPE_QSLASH;
                // "\\\\" in C# source is two backslashes, which leaves an empty component between
                // them.
                tag.Value = "O=novell\\\\OU=boneheads\\CN=admin";
                Console.Error.WriteLine("BAD: testDN: able to set invalid qualified-slash dn");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_INVALID_CHAR)
                {
                    Console.Error.WriteLine("BAD: testDN: wrong exception code when setting invalid qualified-slash dn");
                }
            }
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-11", "invalid dot dn", GCValue.ValueType.TYPE_DN
                );
            try
            {
                tag.DNType = GCDNValue.DnType.DN_TYPE_DOT;
                // ".." leaves an empty name between the two dots, which is expected to give
                // ERR_VALUE_INVALID_CHAR.
                tag.Value = "admin.boneheads..novell";
                Console.Error.WriteLine("BAD: testDN: able to set invalid dot dn");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_INVALID_CHAR)
                {
                    Console.Error.WriteLine("BAD: testDN: wrong exception code when setting invalid dot dn");
                }
            }
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-12", "invalid qualified-dot dn",
                    GCValue.ValueType.TYPE_DN
                );
            try
            {
                tag.DNType = GCDNValue.DnType.DN_TYPE_QDOT;
                // The same empty-component case for the qualified dot form.
                tag.Value = "CN=admin.OU=boneheads..O=novell";
                Console.Error.WriteLine("BAD: testDN: able to set invalid qualified-dot dn");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_INVALID_CHAR)
                {
                    Console.Error.WriteLine("BAD: testDN: wrong exception code when setting invalid qualified-dot dn");
                }
            }
            tag = (GCDNValue) GCValue.construct (
                    "dn-value-13", "invalid ldap dn", GCValue.ValueType.TYPE_DN
                );
            try
            {
                tag.DNType = GCDNValue.DnType.DN_TYPE_LDAP;
                // ",," leaves an empty component in the LDAP form.
                tag.Value = "cn=admin,,ou=boneheads,o=novell";
                Console.Error.WriteLine("BAD: testDN: able to set invalid ldap dn");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_INVALID_CHAR)
                {
                    Console.Error.WriteLine("BAD: testDN: wrong exception code when setting invalid ldap dn");
                }
            }
            #pragma warning restore 168
        }
        catch (GCVException e)
        {
            showException("testDN: Unexpected GCVException:", e);
        }
    }

    /**
     * Test enumeration tags
     */
    private static void testEnum(GCDefinitions defs)
    {
        try
        {
            // One choice and no Value set, so the printed XML shows how such an enum serializes.
            GCEnumValue tag = (GCEnumValue) GCValue.construct (
                    "enum-value-1", "enum with one choice",
                    GCValue.ValueType.TYPE_ENUM
                );
            tag.appendEnumChoice("one", "this is one");
            defs.appendValue(tag);
            tag = (GCEnumValue) GCValue.construct (
                    "enum-value-2", "enum with two choices",
                    GCValue.ValueType.TYPE_ENUM
                );
            tag.appendEnumChoice("one", "this is one");
            tag.appendEnumChoice("two", "this is two");
            defs.appendValue(tag);
            tag = (GCEnumValue) GCValue.construct (
                    "enum-value-3", "enum with three choices",
                    GCValue.ValueType.TYPE_ENUM
                );
            tag.appendEnumChoice("uno", "this is one");
            tag.appendEnumChoice("dos", "this is two");
            tag.appendEnumChoice("tres", "this is three");
            // "dos" must be one of the three choices already appended; setting a value only after
            // its choices exist is the required order.
            tag.Value = "dos";
            defs.appendValue(tag);
            tag = (GCEnumValue) GCValue.construct(
                    "enum-value-4", "enum with three choices",
                    GCValue.ValueType.TYPE_ENUM
                );
            tag.appendEnumChoice("eins", "this is one");
            tag.appendEnumChoice("vier", "this is four");
            // This insertEnumChoice takes names: "zwei" goes before "vier", as the order check
            // below requires.
            tag.insertEnumChoice("zwei", "this is two", "vier");
            // The second overload takes an EnumChoice object and the existing choice returned by
            // getEnumChoice. "drei" must also land before "vier", and therefore after "zwei".
            tag.insertEnumChoice(new GCEnumValue.EnumChoice("drei", "this is three"), tag.getEnumChoice("vier"));
            tag.Value = "drei";
            defs.appendValue(tag);
            // The expected order after both inserts is eins, zwei, drei, vier, checked one element
            // at a time.
            IEnumerator<GCEnumValue.EnumChoice> i = tag.EnumChoices.GetEnumerator();
            i.MoveNext();
            if (!i.Current.Value.Equals("eins")) {
                Console.Error.WriteLine("BAD: testEnum: insertEnumChoice didn't work");
            }
            i.MoveNext();
            if (!i.Current.Value.Equals("zwei")) {
                Console.Error.WriteLine("BAD: testEnum: insertEnumChoice didn't work");
            }
            i.MoveNext();
            if (!i.Current.Value.Equals("drei")) {
                Console.Error.WriteLine("BAD: testEnum: insertEnumChoice didn't work");
            }
            i.MoveNext();
            if (!i.Current.Value.Equals("vier")) {
                Console.Error.WriteLine("BAD: testEnum: insertEnumChoice didn't work");
            }
            tag = (GCEnumValue) GCValue.construct (
                    "enum-value-5", "enum deletion test",
                    GCValue.ValueType.TYPE_ENUM
                );
            tag.appendEnumChoice("one", "this is one");
            tag.appendEnumChoice("three", "this is three");
            tag.appendEnumChoice("two", "this is two");
            // "three" is chosen and its choice is then removed. The check below expects Value to
            // become "one", which is both the first remaining choice and the one before the
            // removed choice.
            tag.Value = "three";
            tag.removeEnumChoice("three");
            defs.appendValue(tag);
            if (! tag.Value.Equals("one"))
            {
                Console.Error.WriteLine("BAD: testEnum: insertEnumChoice deletion didn't work");
            }
            tag = (GCEnumValue) GCValue.construct (
                    "enum-value-6", "enum with no choices",
                    GCValue.ValueType.TYPE_ENUM
                );
            try
            {
                // With no choices yet, setting Value is expected to give ERR_MISSING_ENUM_CHOICES.
                tag.Value = "one";
                Console.Error.WriteLine("BAD: testEnum: able to set value before setting choices");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_MISSING_ENUM_CHOICES)
                {
                    Console.Error.WriteLine("BAD: testEnum: wrong exception code when setting value before choices");
                }
            }
            tag = (GCEnumValue) GCValue.construct (
                    "enum-value-7", "enum with invalid value",
                    GCValue.ValueType.TYPE_ENUM
                );
            try
            {
                tag.appendEnumChoice("uno", "this is one");
                tag.appendEnumChoice("dos", "this is two");
                // "one" is not among uno and dos, so it is expected to give
                // ERR_VALUE_OUT_OF_RANGE.
                tag.Value = "one";
                Console.Error.WriteLine("BAD: testEnum: able to set invalid value");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_OUT_OF_RANGE)
                {
                    Console.Error.WriteLine("BAD: testEnum: wrong exception code when setting invalid value");
                }
            }
            tag = (GCEnumValue) GCValue.construct (
                    "enum-value-8", "enum with empty choice",
                    GCValue.ValueType.TYPE_ENUM
                );
            try
            {
                // An empty choice name is expected to give ERR_VALUE_NULL, like empty integer and
                // real values.
                tag.appendEnumChoice("", "this is one");
                Console.Error.WriteLine("BAD: testEnum: able to set empty enum choice");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_NULL)
                {
                    Console.Error.WriteLine("BAD: testEnum: wrong exception code when setting empty choice");
                }
            }
            tag = (GCEnumValue) GCValue.construct (
                    "enum-value-9", "enum with invalid choice",
                    GCValue.ValueType.TYPE_ENUM
                );
            try
            {
                // The same U+001F control character, now in a choice name, is expected to give
                // ERR_VALUE_INVALID_CHAR.
                tag.appendEnumChoice("hey \x001F there", "this is one");
                Console.Error.WriteLine("BAD: testEnum: able to set invalid enum choice");
                defs.appendValue(tag);
            }
            catch (GCVException e)
            {
                if (e.Code != GCVException.ERR_VALUE_INVALID_CHAR)
                {
                    Console.Error.WriteLine("BAD: testEnum: wrong exception code when setting invalid choice");
                }
            }
        }
        catch (GCVException e)
        {
            showException("testEnum: Unexpected GCVException:", e);
        }
    }

    /**
     * Test list tags
     */
    private static void testList(GCDefinitions defs)
    {
        try
        {
            GCListValue  tag = (GCListValue) GCValue.construct (
                    "list-value-1", "first list", GCValue.ValueType.TYPE_LIST
                );
            tag.appendListItem("one");
            tag.appendListItem("two");
            // Unlike the scalar setters, appendListItem is given an empty string here, and the
            // test expects no exception.
            tag.appendListItem("");
            tag.appendListItem("four");
            defs.appendValue(tag);
            tag = (GCListValue) GCValue.construct (
                    "list-value-2", "second list", GCValue.ValueType.TYPE_LIST
                );
            tag.appendListItem("one");
            tag.appendListItem("two");
            tag.appendListItem("four");
            // The index is zero-based: after one, two, four, inserting at 2 gives one, two, three,
            // four.
            tag.insertListItem("three", 2);
            defs.appendValue(tag);
            tag = (GCListValue) GCValue.construct (
                    "list-value-3", "third list", GCValue.ValueType.TYPE_LIST
                );
            tag.appendListItem("one");
            tag.appendListItem("two");
            tag.appendListItem("two");
            tag.appendListItem("three");
            // removeListItem(1) removes by position, taking the first of the two "two" items and
            // leaving one, two, three. The list then uses "##" as its separator.
            tag.removeListItem(1);
            tag.Separator = "##";
            defs.appendValue(tag);
            tag = (GCListValue) GCValue.construct(
                    "list-value-4", "fourth list", GCValue.ValueType.TYPE_LIST
                );
            tag.appendListItem("one");
            tag.appendListItem("two");
            tag.appendListItem("two");
            tag.appendListItem("three");
            // This overload takes an item text and a flag. Its effect on the duplicate items is
            // visible only in the printed output.
            tag.removeListItem("two", true);
            // The separator can be several characters long.
            tag.Separator = "--##--";
            defs.appendValue(tag);
            tag = (GCListValue) GCValue.construct(
                    "list-value-5", "fifth list", GCValue.ValueType.TYPE_LIST
                );
            tag.appendListItem("one");
            tag.appendListItem("two");
            tag.appendListItem("three");
            tag.appendListItem("four");
            // Round trip: Value is read as one string and written back, and the string read
            // afterwards must be identical.
            String value = tag.Value;
            tag.Value = value;
            if (! value.Equals(tag.Value))
            {
                Console.Error.WriteLine("BAD: getting then setting string value failed for testList()");
            }
            defs.appendValue(tag);
            tag = (GCListValue) GCValue.construct(
                    "list-value-6", "sixth list", GCValue.ValueType.TYPE_LIST
                );
            tag.appendListItem("one");
            tag.appendListItem("");
            tag.appendListItem("three");
            tag.appendListItem("four");
            // The same round trip with the second item empty.
            value = tag.Value;
            tag.Value = value;
            if (! value.Equals(tag.Value))
            {
                Console.Error.WriteLine("BAD: getting then setting string value with empty item failed for testList()");
            }
            defs.appendValue(tag);
        }
        catch (GCVException e)
        {
            showException("testList: Unexpected GCVException:", e);
        }
    }

    /**
     * Test structured tags
     */
    private static void testStructured(GCDefinitions defs)
    {
        try
        {
            // Structured values come from constructStructuredValue, which also takes defs, rather
            // than from construct. The value is appended before its template is filled in, so
            // every later change is made on the object defs already holds.
            GCStructuredValue  tag = (GCStructuredValue) GCValue.constructStructuredValue (
                    "structured-1", "first structured value", defs
                );
            defs.appendValue(tag);
            // The values added to the template define the named fields that an instance looks up.
            GCStructuredValue.Template template = tag.getTemplate();
            template.appendValue (
                    GCValue.construct (
                        "template-string-1", "Template String One",
                        GCValue.ValueType.TYPE_STRING
                    )
                );
            template.appendValue (
                    GCValue.construct (
                        "template-int-1", "Template Integer One",
                        GCValue.ValueType.TYPE_INTEGER
                    )
                );
            // addInstance is called after the two template values exist, so the instance can find
            // both by name through getValue. Template values added later were not there when this
            // instance was made.
            GCStructuredValue.Instance  instance = tag.addInstance();
            instance.getValue("template-string-1").Value = "this is a test";
            instance.getValue("template-int-1").Value = "1";
            // MinCount is set to 3 while one instance exists, and no exception is expected here.
            template.MinCount = 3;
      template.appendValue(
                    GCValue.construct (
                        "template-boolean-1", "Template Boolean One",
                        GCValue.ValueType.TYPE_BOOLEAN
                    )
                );

            // The group is built against the template. Its leader boolean and its subordinates are
            // added before the group itself is appended to the template.
            GCGroup  group = (GCGroup) GCValue.constructGroup(template);
            GCValue  groupLeader = GCValue.construct (
                    "template-group-leader-one", "Group Leader",
                    GCValue.ValueType.TYPE_BOOLEAN
                );
            group.appendValue(groupLeader);
            // constructSubordinates takes the text "false" and the group. The subordinate string
            // is added to subords after subords is already in the group.
            GCSubordinates  subords = (GCSubordinates) GCValue.constructSubordinates("false", group);
            group.appendValue(subords);
            subords.appendValue (
                    GCValue.construct (
                        "template-subordinate-string", "Subordinate String",
                        GCValue.ValueType.TYPE_STRING
                    )
                );
      template.appendValue(group);
            // A temporary value is appended and then removed by object reference, with MaxCount
            // set to 2 in between. Unlike GCDefinitions.removeValue, which takes a name, this
            // removeValue takes the value itself.
            GCValue  tempValue = GCValue.construct (
                    "template-temporary-value", "Temp Value",
                    GCValue.ValueType.TYPE_STRING
                );
            template.appendValue(tempValue);
            template.MaxCount = 2;
            template.removeValue(tempValue);
        }
        catch (GCVException e)
        {
            showException("testStructured: Unexpected GCVException:", e);
        }
    }

    /**
     * Test Processing Instructions in a value tag
     */
    private static void testPIs(GCDefinitions defs)
    {
        try
        {
            // The value is appended first, and the processing instructions and comment are then
            // added to that same object.
            GCValue value = GCValue.construct("test-pi-1", "Test Processing Instruction", GCValue.ValueType.TYPE_STRING);
            defs.appendValue(value);
            value.addXmlProcessingInstruction("target1", "data1");
            value.addXmlProcessingInstruction("target2", "data2");
            // Two processing instructions and then a comment, in that order. The round trip below
            // is expected to keep that order in XmlItems.
            value.addXmlComment("this is the comment");
            // Do round trip, purpose is to test that we can serialize and deserialize these
            // correctly by examining the result.
            value = GCDefinitions.construct(defs.toXml()).getValue("test-pi-1");

            // These lines go to standard output, before the final XML dump in Main.
            Console.Out.WriteLine("testPIs: first pass");
            int j = 1;
            // The j++ in the print line runs before the target check, so inside the check j - 1 is
            // the current item's number.
            foreach (GCValue.XmlItem item in value.XmlItems)
            {
                Console.Out.WriteLine("item " + (j++) + ": " + item);
                // Each processing instruction keeps its target and place: item 1 is target1 and
                // item 2 is target2.
                if (item is GCValue.ProcessingInstruction && !((GCValue.ProcessingInstruction) item).Target.Equals("target" + (j - 1))) {
                    Console.Error.WriteLine("BAD: testPIs: processing instruction target not kept");
                }
            }
            // The second pass counts from 1 again and lists XmlItems a second time, to show the
            // collection can be enumerated again with the same contents.
            j = 1;
            Console.Out.WriteLine("testPIs: second pass");
            foreach (GCValue.XmlItem item in value.XmlItems)
            {
                Console.Out.WriteLine("item " + (j++) + ": " + item);
            }
        }
        catch (Exception e)
        {
            // Only this test catches every Exception, so a failure during the round trip is
            // reported here, and the XML dump in Main still runs.
            showException("testPIs:", e);
        }
    }

    /**
     * Exception debugging display
     */
    private static void showException(String label, Exception e)
    {
        // Writes four lines to standard error: the label, the full type name, the message, and the
        // stack trace.
        Console.Error.WriteLine(label);
        Console.Error.WriteLine(e.GetType().ToString());
        Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(e.StackTrace);
    }
}
}
