using System.Xml;

namespace DXMLBase.Xds
{
	/// <summary>
	/// This class provides the ability to examine the &lt;delete&gt; element.
	///
	/// <para>
	/// This operation is used to specifiy that the object specified by the 
	/// src-dn or the src-entry-id be deleted as specified by the &lt;association&gt;
	/// child element.
	///</para>
	/// </summary>
	public class XdsDelete : XdsOperation
	{

		/// <summary>
		/// Only the Delete operation type is added; everything else comes from XdsOperation.
		/// </summary>
		internal XdsDelete(XmlElement xdsDelete)
			: base(xdsDelete, OpType.Delete)
		{
			
		}

	}
}
