using System.Xml;

using DXMLBase.Gcv;

namespace DXMLBase.Xds
{
	/**
	 * Wraps either a <publisher-options> or <subscriber-options> element.
	 */
	public class XdsShimOptions : XdsElement
	{
		const string MSG_MISSING_REQUIRED_PARAMETER = "Required parameter '{0}' is missing.";

		// Not null only if there is a <configuration-values> child element.
		ShimParams shimParams;
		/// <summary>
		/// Remembers that the lookup found nothing, so a null result is cached and the child search
		/// runs only once.
		/// </summary>
		bool alreadyLooked = false;

		protected internal XdsShimOptions(XmlElement xdsOptionsElement) : base(xdsOptionsElement)
		{
		}

		/**
		 * The shim parameters built from a <configuration-values> child element,
		 * or null if this element has none.
		 */
		public ShimParams ShimParams
		{
			get {
				// The result is computed on first access, so later edits to <configuration-values>
				// are not seen.
				if (this.shimParams != null || this.alreadyLooked)
					return this.shimParams;
				this.alreadyLooked = true;
				if (XdsUtil.getFirstChildElementByTagName(this.XmlElement, XdsUtil.NULL_NAMESPACE, "configuration-values") != null)
					this.shimParams = ShimParams.constructShimParams(this.XmlElement);
				return this.shimParams;
			}
		}
	}
}
