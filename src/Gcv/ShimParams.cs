namespace DXMLBase.Gcv {
	using System;
	using System.Xml;
	using System.Collections.Generic;
	/*
		--------------------------------------------------------------------------------
		Callbacks for sharing configuration information and for reporting configuration
		state changes.
		--------------------------------------------------------------------------------
	*/
	public class ShimParams : GCDefinitions
	{
		/// <summary>
		/// Shim parameters are restricted to GCVs:
		///         TYPE_GCV_STRUCTURED,
		///			TYPE_GCV_GROUP,
		///			TYPE_GCV_OPTION,
		///			TYPE_GCV_BOOLEAN,
		///			TYPE_GCV_INTEGER,
		///			TYPE_GCV_STRING,
		///			TYPE_GCV_PICKLIST,
		///			TYPE_GCV_MULTIOPTION,
		///			TYPE_GCV_FILE_PICKER
		///			TYPE_PASSWORD_REF,
		///         TYPE_GCV_LIST,
		///			TYPE_GCV_REF,
		/// </summary>
		private static readonly bool[] SHIM_PARAM_ALLOWED_DEF_TYPES = new bool[] {
			true,//TYPE_GCV_STRUCTURED,
			true,//TYPE_GCV_GROUP,
			true,//TYPE_GCV_OPTION,
			true,//TYPE_GCV_BOOLEAN,
			true,//TYPE_GCV_INTEGER,
			true,//TYPE_GCV_STRING,
			true,//TYPE_GCV_PICKLIST,
			true,//TYPE_GCV_MULTIOPTION,
			true,//TYPE_GCV_FILE_PICKER
			true,//TYPE_GCV_BRANCH
			true,//TYPE_PASSWORD_REF
			true,//TYPE_GCV_LIST
			false,//TYPE_GCV_ATTRIBUTE
			true//TYPE_GCV_REF
		};

		/// <summary>
		/// The byte array goes to the inherited construct with a fresh ShimParams, so parsing is
		/// bound by this class's allowed types.
		/// </summary>
		public static ShimParams constructShimParams(byte[] bytes)
		{
			return (ShimParams)ShimParams.construct(bytes, new ShimParams(), null);
		}

		public static ShimParams constructShimParams(
				XmlNode parent)
		{
			// The result is cast back because construct returns the base type, filled into the
			// instance passed in.
			return (ShimParams)ShimParams.construct(parent, new ShimParams());
		}

		public ShimParams()
			:	base()
		{
			// Limits the definitions this instance accepts; the array is indexed by definition
			// type, so its order must match that enumeration.
			allowedDefTypes = SHIM_PARAM_ALLOWED_DEF_TYPES;
		}

		public virtual XmlElement toShimInitParams(
				XmlNode                 parent,
				ReferenceResolver			refResolver)
		{
			// A document node has no OwnerDocument, so in that case the parent itself is the
			// document used to create elements.
			XmlDocument doc = parent.OwnerDocument;
			if (doc == null) {
				doc = (XmlDocument)parent; //Already doc node
			}
			XmlElement first = null;
			// Each descendant produces elements appended directly to parent, so output order
			// follows descendant order.
			foreach (GCValue descendant in Descendants) {
				GCValue curValue = descendant;
				XmlElement curElement = null;
				String curName = curValue.Name;
				// A reference is replaced by the value it names; the element name is the driver
				// parameter name when one is set, otherwise the reference's own name.
				if (curValue.Type == GCValue.ValueType.TYPE_GCV_REF)
				{
					String refName = curValue.Name;
					GCVRef v = (GCVRef)curValue;
					// The resolver returns null for unknown names, which becomes
					// NoSuchReferenceException (message code 51).
					curValue = refResolver.getReferencedValue(refName);
					if (curValue == null) {
						throw new NoSuchReferenceException(refName, parent);
					}
					if (v.DriverParamName != null) {
						curName = v.DriverParamName;
					}
				}
				if (curValue.Type == GCValue.ValueType.TYPE_PASSWORD_REF) {
					curElement = doc.CreateElement(curName, null);
					curElement.AppendChild(doc.CreateTextNode(curValue.Value));
					// The password-ref element holds the reference text, not a password, and is
					// marked by its type attribute.
					curElement.SetAttribute("display-name", null, curValue.DisplayName);
					curElement.SetAttribute("type", null, "password-ref");
					parent.AppendChild(curElement);
				}
				else if (curValue.Type == GCValue.ValueType.TYPE_LIST) {
					// A list yields one element per item, all with the same name; an empty list
					// yields no element, so first may stay null.
					foreach (String curItem in ((GCListValue)curValue).Items) {
						curElement = doc.CreateElement(curName, null);
						curElement.AppendChild(doc.CreateTextNode(curItem));
						curElement.SetAttribute("display-name", null, curValue.DisplayName);
						parent.AppendChild(curElement);
						if (first == null) first = curElement;
					}
				}
				else
				if (curValue.Type == GCValue.ValueType.TYPE_STRUCTURED) {
					//Structured shim parameters represent connection handles.  The descendents of
					//structured parameters are elements containing assignment pairs.
					foreach (GCValue curChild in ((GCStructuredValue)curValue).Descendants) {
						// Structured values are flattened: each child becomes its own element
						// under parent, named by the child, not by the structured value.
						curElement = doc.CreateElement(curChild.Name, null);
						curElement.AppendChild(doc.CreateTextNode(curChild.Value));
						curElement.SetAttribute("display-name", null, curChild.DisplayName);
						parent.AppendChild(curElement);
						if (first == null) first = curElement;
					}
				}
				else {
					curElement = doc.CreateElement(curName, null);
					curElement.AppendChild(doc.CreateTextNode(curValue.Value));
					curElement.SetAttribute("display-name", null, curValue.DisplayName);
					parent.AppendChild(curElement);
				}
				// Only the first element created is returned; the rest are reached as its
				// following siblings in parent.
				if (first == null && curElement != null) {
					first = curElement;
				}
			}//loop thru descendants
			return first;
		}

		/*
			--------------------------------------------------------------------------------
			Workaround to implement older GCR style references for Shim Parameters while
			using new config system.
			--------------------------------------------------------------------------------
		*/
		public virtual XmlElement convertReferences(
				XmlNode					parent,
			ReferenceResolver		refResolver)
		{
			//List of references that we encounter.  They will need to be replaced.
			List<GCValue> references = new List<GCValue>();
			//Find references
			foreach (GCValue curValue in Descendants) {
				// References are gathered first, because replacing them inside the Descendants
				// loop would change the collection being enumerated.
				if (curValue.Type == GCValue.ValueType.TYPE_GCV_REF) {
					references.Add(curValue);
				}
			}
			//Replace References with the actual values from the named value.
			foreach (GCValue curRef in references) {
				GCValue curValue = curRef;
				String refName = curValue.Name;
				String curName = refName;
				GCVRef v = (GCVRef)curRef;
				curValue = refResolver.getReferencedValue(refName);
				if (curValue == null) {
					throw new NoSuchReferenceException(refName, parent);
				}
				if (v.DriverParamName != null) {
					curName = v.DriverParamName;
				}
				// The resolved value is cloned under the chosen name, so the referenced original
				// is neither moved nor renamed.
				replaceValue(curValue.cloneValue(curName), v);
			}

			// Serializes this whole set after replacement, so the output holds resolved values in
			// place of references.
			return toXML(parent);
		}

		[Serializable]
		public class NoSuchReferenceException : GCVException
		{
			/// <summary>
			/// Code 51 selects the "referenced value not found" message, with the reference name as
			/// its one argument.
			/// </summary>
			public NoSuchReferenceException(String referenceName, XmlNode location)
				: base(51, new Object[] { referenceName }, location)
			{
			}
		}//NoSuchReferenceException

		public interface ReferenceResolver {

			/// <summary>
			/// Returns null when no value has the given name; callers treat that as a missing
			/// reference.
			/// </summary>
			GCValue getReferencedValue(String name);

		}//ReferenceResolver
	}//ShimParams
}
