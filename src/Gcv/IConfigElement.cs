namespace DXMLBase.Gcv {
	using System.Xml;

	using DXMLBase.Gcv;

	public interface IConfigElement
	{
		/// <summary>
		/// Appends this element's XML under parent and returns the element it created.
		/// </summary>
		XmlElement toXML(
				XmlNode                 parent);

		// The resetModified/hasBeenModified protocol is designed to allow an owner
		// object to discover changes made by the client.
		//
		// Intent behind the upper-level: when a client receives a modified config
		// document from the UI, it must sync its state with the document (e.g. a drivers
		// state changes so the shims need to know it).
		// In this case, hasBeenModified :: document -> bool
		//
		// Intent in the lower-level: a config document may have many modified elements.  When 
		// a config element has been modified, its parents are also modified.
		// ie.
		// structuredValue:modified = true => it has at least one descendant which
		//			is also modified.
		bool hasBeenModified();

		/// <summary>
		/// Clears the modified mark so that later hasBeenModified calls report only changes made
		/// after this point.
		/// </summary>
		void resetModified();
	}//IConfigElement
}//DXMLBase
