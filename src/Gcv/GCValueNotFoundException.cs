namespace DXMLBase.Gcv
{
	using System;
	using System.Xml;

	/// <summary>
	/// This exception is thrown when a value cannot be found.  This exception provides
	/// facilities for throwing exceptions that can be located within a Schema or Policy 
	/// document by the person debugging a driver configuration.
	/// @version 3.0
	/// @exclude
	/// </summary>
	[Serializable]
	public class GCValueNotFoundException : GCVException
	{
		/// <summary>
		/// Gets the document URI.
		/// @since DirXML 2.0.2   (dxml 3.0.1d)
		/// </summary>
		/// <returns> a string holding the document URI. </returns>
		public virtual string DocumentURI
		{
			get
			{
				return docURI;
			}
		}

		/// <summary>
		/// Gets the line number. </summary>
		/// <returns> the line number. </returns>
		public virtual int LineNumber
		{
			get
			{
				return lineNumber;
			}
		}

		public override string ValueName
		{
			get
			{
				return valueName;
			}
		}

		/// <summary>
		/// Set to -1 here and never assigned, so it always reads -1.
		/// </summary>
		private int lineNumber = - 1;

		private string docURI;

		private string valueName;

		/// <summary>
		/// Constructs a GCValueNotFoundException based on a given value
		/// and node.
		/// </summary>
		/// <param name="valueName"> the name of the non-existent value </param>
		/// <param name="node"> extra context information to include
		/// @since Kanaka 2.7.2 </param>
		public GCValueNotFoundException(string valueName, XmlNode node) : base(GCVException.ERR_VALUE_REFERENCE_NOT_FOUND, new object[]{valueName}, node)
		{
			// Kept in this class's own field because the base constructor taking a node leaves its
			// valueName null.
			this.valueName = valueName;
			// The node is null when a string, not a document, was being replaced.
			docURI = node != null ? node.BaseURI : null;
		}
	}

}
