/*
 * Builds an allow list of class names from allow-class elements under a filter element, and each
 * class holds its allowed attribute names. Both lookups ignore case. A class that is not listed
 * yields a null ClassFilter, which passClass reports as false, so the empty constructor passes no
 * class.
 */
using System;
using System.Collections.Generic;

namespace DXMLBase
{
	/// <summary>
	/// Provide filter for data sources
	/// </summary>
	public class DriverFilter
	{
		private const string ALLOW_CLASS = "allow-class";
		private const string CLASS_NAME = "class-name";
		private const string ALLOW_ATTR = "allow-attr";
		private const string ATTR_NAME = "attr-name";

		private Dictionary<string, ClassFilter> classMap = new Dictionary<string, ClassFilter>(StringComparer.OrdinalIgnoreCase);

		public DriverFilter(System.Xml.XmlElement filterElement)
		{
			// The search covers all descendants in no namespace. A class name listed twice makes
			// Dictionary.Add throw, as does a repeated attribute within one class.
			foreach (System.Xml.XmlElement allowClass in filterElement.GetElementsByTagName(ALLOW_CLASS, string.Empty))
			{
				string className = allowClass.GetAttribute(CLASS_NAME);
				ClassFilter cf = new ClassFilter();
				classMap.Add(className, cf);

				foreach (System.Xml.XmlElement allowAttr in allowClass.GetElementsByTagName(ALLOW_ATTR))
				{
					cf.addAttribute(allowAttr.GetAttribute(ATTR_NAME));
				}
			}
		}

		public DriverFilter()
		{
			// Empty constructor
		}

		public bool passClass(string className)
		{
			return getClassFilter(className) != null;
		}

		public ClassFilter getClassFilter(string className)
		{
			ClassFilter cf;
			classMap.TryGetValue(className, out cf);
			return cf;
		}
	}


	/// <summary>
	/// The ClassFilter will filter the attribute 
	/// </summary>
	public class ClassFilter
	{
		private Dictionary<string, object> attributes = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		internal ClassFilter()
		{
		}

		public bool passAttribute(string attributeName)
		{
			return attributes.ContainsKey(attributeName);
		}

		internal void addAttribute(string attributeName)
		{
			attributes.Add(attributeName, null);
		}
	}
}
