/*
 * Represents a namespace URI as a number taken from a shared static string cache, so that equality
 * and hashing compare integers. The number given to "*" acts as a wildcard that equals any
 * namespace, and String maps a number back to its text.
 */
using System;
using DXMLBase.Xml;

namespace DXMLBase.Xml
{
  public class NamespaceName : IComparable
  {
    private static AtomCache uriCache = new AtomCache(CACHE_INITIAL_SIZE);
    /// <summary>
    /// Static fields are initialized in textual order, so uriCache must stay above this line and
    /// the static instances below it. The const CACHE_INITIAL_SIZE is available in either case.
    /// </summary>
    private static readonly int wildcard_number = uriCache.getNumber("*");

    public static readonly NamespaceName XML_NAMESPACE   = new NamespaceName("http://www.w3.org/XML/1998/namespace");
    public static readonly NamespaceName XMLNS_NAMESPACE = new NamespaceName("http://www.w3.org/2000/xmlns/");
    public static readonly NamespaceName NULL_NAMESPACE  = new NamespaceName("");
    public static readonly NamespaceName WILDCARD_NAMESPACE  = new NamespaceName(wildcard_number);
    public static readonly NamespaceName UNKNOWN_NAMESPACE  = new NamespaceName("#{Unknown}#");

    public const string WILDCARD_URI = "*";

    private int namespace_number;
    private const int CACHE_INITIAL_SIZE = 8;

    public virtual String String { get { return uriCache.getString(this.namespace_number); } }

    public virtual bool Empty { get { return namespace_number == 0; } }
    
    public NamespaceName(String namespaceName)
    {
      // A null URI takes number 0 without touching the cache.
      this.namespace_number = namespaceName == null ? 0 : NamespaceName.uriCache.getNumber(namespaceName);
    }
          
    private NamespaceName(int number)
    {
      this.namespace_number = number;
    }
    
    public override int GetHashCode() 
    {
      return this.namespace_number;
    }

    public override bool Equals(Object rhs) 
    {
      if (rhs is NamespaceName) 
        return this.Equals((NamespaceName)rhs);

      else if (rhs is String) 
        return uriCache.getString(this.namespace_number).Equals(rhs) || (this.namespace_number == NamespaceName.wildcard_number);

      return false;
    }

    public bool Equals(NamespaceName rhs) 
    {
      if (rhs == null)
        return false;
      // A wildcard on either side matches, so A equals "*" and "*" equals B even when A and B
      // differ.
      return (this == rhs
              || (this.namespace_number == rhs.namespace_number)
              || (this.namespace_number == NamespaceName.wildcard_number)
              || (rhs.namespace_number == NamespaceName.wildcard_number));
    }

    public bool Equals(String rhs) 
    {
      return uriCache.getString(this.namespace_number).Equals(rhs) || (this.namespace_number == NamespaceName.wildcard_number);
    }

    public virtual int CompareTo(Object rhs) 
    {
      // Ordering follows the cache numbers, not the alphabetical order of the URIs. A string
      // argument is instead compared ordinally by its text.
      if (rhs is NamespaceName) 
        return this.namespace_number - ((NamespaceName)rhs).namespace_number;
      
      else if (rhs is String) 
        return String.CompareOrdinal(uriCache.getString(this.namespace_number), (String)rhs);

      return -1;
    }
  }
}
