/*
 * Pairs a namespace URI with a local name so that both together can serve as a dictionary key,
 * with equality and hashing taken over both parts. One constructor takes the two strings and the
 * other copies them from an XML node.
 */
using System;
using System.Xml;

namespace DXMLBase
{
  public class ExpandedQName
  {
    private String uri;
    private String localName;

    public String Uri { get { return uri; } }
    public String LocalName { get { return localName; } }

    public ExpandedQName(String uri, String localName)
    {
      // A null URI is stored as empty so that Equals can call uri.Equals without a null check.
      this.uri = uri == null ? String.Empty : uri;
      this.localName = localName;
    }

    public ExpandedQName(XmlNode node)
    {
      this.uri = node.NamespaceURI;
      this.localName = node.LocalName;
    }

    public override bool Equals(Object o)
    {
      ExpandedQName other = o as ExpandedQName;
      if (other != null)
      {
        if (other.uri == uri || uri.Equals(other.uri))
          return localName.Equals(other.localName);
      }
      return false;
    }

    public override int GetHashCode()
    {
      return (localName + uri).GetHashCode();
    }
  }
}
