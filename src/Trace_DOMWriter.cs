/*
 * Writes an XML tree for tracing while masking sensitive elements. writeTree checks each element,
 * either for an is-sensitive="true" attribute or against a configured map of names and attribute
 * values. For an element that matches, it sets suppressContent around the base write, so that any
 * non-attribute node reaching this override during that write is replaced by a "content
 * suppressed" comment. ElementEntry and AttributeEntry hold the map's rules: an element name, plus
 * optional attribute values of which any one must match.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace DXMLBase
{
  public class Trace_DOMWriter : DOMWriter
  {
    private IDictionary<ExpandedQName, ElementEntry> elementMap;

    public virtual IDictionary<ExpandedQName, ElementEntry> SensitiveElements { set { this.elementMap = value; } }

    public class ElementEntry
    {
      private ExpandedQName name;
      private IDictionary<string, IList<string>> attrMap;

      public virtual ExpandedQName Name { get { return name; } }

      /// <summary>
      /// Entries that share an attribute name are grouped into one list, so (type,"a") and
      /// (type,"b") both count. With no entries, attrMap stays null and the element name alone
      /// decides.
      /// </summary>
      public ElementEntry(ExpandedQName name, AttributeEntry[] attrs)
      {
        this.name = name;

        if (attrs != null && attrs.Length > 0)
        {
          attrMap = new Dictionary<string, IList<string>>();
          for (int i = 0; i < attrs.Length; i++)
          {
            IList<string> val;
            if (attrMap.TryGetValue(attrs[i].Name, out val))
            {
              val.Add(attrs[i].Value);
            }
            else
            {
              val = new List<string>();
              val.Add(attrs[i].Value);
              attrMap[attrs[i].Name] = val;
            }
          }
        }
      }

      internal virtual bool matchElement(XmlElement element)
      {
        if (!name.Equals(new ExpandedQName(element))) 
          return false;

        if (attrMap == null) 
          return true;

        XmlNamedNodeMap nnm = element.Attributes;
        // XmlNamedNodeMap.Item returns null past the last attribute, and that ends the loop.
        for(int i=0; nnm.Item(i) != null; i++) 
        {
          XmlAttribute attr = (XmlAttribute)nnm.Item(i);
          String attrVal = attr.Value;
          IList<string> val;
          attrMap.TryGetValue(attr.Name, out val);
          if (val != null)
          {
            foreach (string value in val)
            {
              // "*" accepts any value. Otherwise both sides are upper-cased, so an entry "abc"
              // matches an attribute value ABC.
              if (value.Equals("*") || 
                value.ToUpper().Equals(attrVal.ToUpper()))
              {
                return true;
              }
            }
          }
        }
        return false;
      }
    }

    public class AttributeEntry
    {
      private String name;
      private String value;

      public virtual String Name { get { return name; } }
      public virtual String Value { get { return value; } }

      public AttributeEntry(String name, String value)
      {
        this.name = name;
        this.value = value;
      }
    }

    private bool suppressContent;

    public Trace_DOMWriter(XmlNode node, TextWriter output) : 
      base(node, output) {}

    public Trace_DOMWriter(XmlNode node, Stream output, String encoding) : 
      base(node, output, encoding) {}

    public Trace_DOMWriter(XmlNode node, StringBuilder output) :
      base(node, output) {}

    protected internal override void writeTree(XmlNode node, XmlWriter xWriter)
    {
      if (node == null) 
        return;
      
      if (suppressContent)
      {
        // Attribute nodes still go to the base writer while suppressing. Every other node is
        // replaced by the comment and is not descended into here.
        if (node.NodeType == XmlNodeType.Attribute)
        {
          // process attributes of a suppressed node
          base.writeTree(node, xWriter);
        }
        else
        {
          xWriter.WriteComment(" content suppressed ");
        }
        return;
      }

      if (isSensitive(node))
      {
        // suppressContent is an instance field, so every writeTree call made during this base
        // write sees it set. It is cleared once that write returns.
        suppressContent = true;
        base.writeTree(node, xWriter);
        suppressContent = false;
      }
      else
      {
        base.writeTree(node, xWriter);
      }
    }

    protected internal virtual bool isSensitive(XmlNode node)
    {
      if (node.NodeType == XmlNodeType.Element)
      {
        XmlElement element = (XmlElement)node;

        // GetAttribute returns an empty string for a missing attribute, so Equals is never called
        // on null. The match is exact and case-sensitive.
        if (element.GetAttribute("is-sensitive").Equals("true"))
          return true;

        if (elementMap != null)
        {
          ExpandedQName key = new ExpandedQName(node);
          ElementEntry val;
          // The map finds a candidate by name, and matchElement then checks the name again and
          // applies the attribute rule.
          elementMap.TryGetValue(key, out val);
          if (val != null && val.matchElement(element))
          {
            return true;
          }
        }
      }
      return false;
    }
  }
}
