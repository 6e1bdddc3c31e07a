using System.Xml;

namespace DXMLBase.Gcv
{
	/*******************************************************************************
	 * Representation of a GCV reference.  A reference allows you to bind a named
	 * driver parameter to the value of this GCV instance.  Thus changing the value
	 * in the GCV may result in changes to the driver used by the device.
	 * 
	 * This version adds a driver-param-name attribute so that the GCV system can
	 * manage the overal DDF/DXML file more well.
	 ******************************************************************************/ 
	public class GCVRef : GCValue
	{
		private string driverParamName; // Name of driver param that we get (tunnel) our value through?
	
		public override string Value
		{
			get
			{
				// A reference has no value of its own; writes are discarded.
				return string.Empty;
			}
			set 
			{
			}
		}

		public virtual string DriverParamName
		{
			get
			{
				return driverParamName;
			}
			
			set
			{
				if ((value != null) && (!isValidName(value)))
				{
					throw new GCVArgumentException(GCVException.ERR_INVALID_NAME);
				}
				// Modified is sticky and only set when the name really changes, comparing
				// null-aware so null to null counts as no change.
				modified = modified || !(((driverParamName == null) && (value == null)) || ((driverParamName != null) && (value != null) && driverParamName.Equals(value)));
				driverParamName = value;
			}
			
		}
		public GCVRef(string name):this(name, null)
		{
		}

		public GCVRef(string name, string driverParamName):base(name, GCValue.ValueType.TYPE_GCV_REF)
		{
			if ((driverParamName != null) && (!isValidName(driverParamName)))
			{
				throw new GCVArgumentException(GCVException.ERR_INVALID_NAME);
			}
			this.driverParamName = driverParamName;
		}

		internal GCVRef(XmlElement definition):base(definition.GetAttribute("name", DXMLBase.Xml.XmlUtil.NULL_NAMESPACE), GCValue.ValueType.TYPE_GCV_REF)
		{
						
			// base section already grabbed name.  We just need to pick up driverParamName.
			string dpn = definition.GetAttribute("driver-param-name", DXMLBase.Xml.XmlUtil.NULL_NAMESPACE);
			// GetAttribute returns an empty string when the attribute is absent, so an empty value
			// leaves driverParamName null.
			if (dpn.Length > 0)
			{
				if (isValidName(dpn) == false)
				{
					throw new GCVArgumentException(GCVException.ERR_INVALID_NAME);
				}
				this.driverParamName = dpn;
			}
		}

		public override GCValue cloneValue(string name)
		{
			try 
			{
				GCVRef copy = new GCVRef(name);
				cloneCommon(copy);
				// Assigned to the field rather than the property, so the copy skips validation and
				// its modified flag is not set.
				copy.driverParamName = this.driverParamName;
				return copy;
			}
			catch (GCVArgumentException ex)
			{
				// Rethrown as a clone-state exception so callers of cloneValue see one exception
				// type.
				throw new GCValue.IllegalCloneStateException(ex);
			}
		}

		public override void  parseValue(string value)
		{
			// Ignore.  A reference does not take a value of its own.
		}

		internal override void  addTypeXml(XmlElement definition)
		{			
			// Nothing to add.
		}

		internal override System.Xml.XmlElement toXml(XmlNode parent)
		{
			XmlElement gcvNode = parent.OwnerDocument.CreateElement("gcv-ref", null);
			parent.AppendChild(gcvNode);
					
			gcvNode.SetAttribute("name", null, this.Name);
			// Omitted when null, which the XML constructor reads back as null.
			if (this.DriverParamName != null)
			{
				gcvNode.SetAttribute("driver-param-name", null, this.DriverParamName);
			}
					
			addXmlItems(gcvNode);

			return gcvNode;
		}
	}
}
