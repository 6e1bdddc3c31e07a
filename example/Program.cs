// The library's example: a driver step that reads a data-sync input document, lists its
// operations and answers with an output document carrying one success status per operation.
using System;
using System.Xml;
using DXMLBase;
using DXMLBase.Xds;

namespace DXMLBase.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: example <input.xml>");
                return 1;
            }

            XmlDocument inputDocument = new XmlDocument();
            inputDocument.Load(args[0]);
            XdsInput input = new XdsInput(inputDocument);

            XdsDtd dtd = new XdsDtd("DXMLBase example", "example", "1.0", "example");
            XdsOutput output = new XdsOutput(dtd);
            char[] slash = XdsDN.SLASH_DELIMS.ToCharArray();
            char[] ldap = XdsDN.LDAP_DELIMS.ToCharArray();

            foreach (XdsOperation operation in input.Operations)
            {
                // An LDAP DN names no tree, so the slash form's tree name is dropped.
                XdsDN dn = new XdsDN(operation.SrcDN, slash);
                dn.removeTreeName();
                Console.WriteLine("{0} {1} {2} -> {3}", operation.Type, operation.ClassName, operation.SrcDN, dn.getDN(ldap));
                output.addStatus(new XdsStatusReport(XdsStatusReport.LevelValue.SUCCESS, (string) null, operation.EventID, null));
            }

            DOMWriter writer = new DOMWriter(output.XmlElement.OwnerDocument, Console.Out);
            writer.Indent = true;
            writer.write();
            Console.WriteLine();
            return 0;
        }
    }
}
