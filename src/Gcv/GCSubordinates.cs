using System;
using System.Xml;
using DXMLBase.Xds;
using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
	
	/// <summary> GCSubordinates represents a special mode of GCP; see the GCP class
	/// for the general definition of this concept, and subclasses for the specific
	/// implementations.  One of the interesting properties of subordinates as opposed
	/// to groups is that subordinates do not have a leading GCV allowed.  (The definition
	/// of "leading GCV" and its use is defined in the GCP class hierarchy.)  In addition
	/// to the group specifications this grouping mechanism has an additional property,
	/// a String called the active value.
	/// <p>
	/// The active value is a String that (or may not, but should be unique or descriptive)
	/// way of labeling what is stored as the enclosed child GCVs.  It could be anything
	/// from document identification to what type of entity to use... or just about
	/// anything that is meaningful to the context in which subordinates nodes are used.
	/// 
	/// </summary>
	public class GCSubordinates:GCParent
	{
		/// <summary>
		/// The active value labels this subordinates block; it must not be null or empty, and
		/// validateActiveValue checks it against the leader.
		/// </summary>
		virtual public String ActiveValue
		{
			get
			{
				return activeValue;
			}
			set 
            {
				if (value == null || value.Length == 0)
				{
					throw new GCVArgumentException(GCVException.IAE_BAD_ACTIVEVALUE);
				}
				modified = (modified || !activeValue.Equals(value));
				activeValue = value;
			}
		}
		private String activeValue = String.Empty;
		
		/// <summary> Constructs a new empty GCSubordinates.</summary>
		protected internal GCSubordinates(String activeValue, IGCOwner owner):base(GCValue.ValueType.TYPE_SUBORDINATES, owner)
		{
			ActiveValue = activeValue;
		}

		protected internal GCSubordinates(XmlElement definition, IGCOwner owner):base(GCValue.ValueType.TYPE_SUBORDINATES, definition, owner)
		{
            // A missing active-value attribute reads as empty, which the setter rejects, so the
            // definition fails to parse.
            ActiveValue = definition.GetAttribute("active-value", XmlUtil.NULL_NAMESPACE);
			resetModified();
		}
		
		/// <summary> GCSubordinates-specific clone implementation.
		/// 
		/// </summary>
		// @Override (from GCValue)
		public override GCValue cloneValue(String name)
		{
			try
			{
				// Only the active value and the common fields are copied here; the children are
				// copied by cloneCommon in GCParent.
				GCSubordinates clone = new GCSubordinates(activeValue, null);
				cloneCommon(clone);
				return clone;
			}
			catch (GCVArgumentException e) 
			{
				throw new IllegalCloneStateException(e);
			}
		}

		/// <summary>Validates the configuration of the active value. Ensures that the active value 
		/// is a legal string for the current leader's value, for enumerations,
		/// booleans and child GCVRefs. Assumes that the active value is in the current
		/// GCSubordinates assembly along with a leader.  If there is no leader, the active
		/// value validation fails.  If the active value is null or has zero length, then
		/// the active value validation will also fail.
		/// 
		/// </summary>
		/// <returns> true if the active value is okay; false otherwise.
		/// </returns>
		protected internal virtual bool validateActiveValue()
		{
			// The value is only valid when the parent is a group that has a leader; every other
			// case is rejected.
			if (activeValue != null && activeValue.Length > 0 && Parent != null && Parent.Type == ValueType.TYPE_GROUP)
			{
				GCValue leader = ((GCGroup) Parent).Leader;
				if (leader != null)
				{
					if (leader.Type == ValueType.TYPE_BOOLEAN)
					{
						return "true".Equals(activeValue) || "false".Equals(activeValue);
					}
					
					else if (leader.Type == ValueType.TYPE_ENUM)
					{
						// For an enum leader, the active value must name one of its choices.
						return ((GCEnumValue) leader).getEnumChoice(activeValue) != null;
					}
					
					else if (leader.Type == ValueType.TYPE_GCV_REF)
					{
						/* Validation is deferred for child GCVRef's because it is entirely possible
						* that the name matched in there is a module name, and thus the validation
						* can only succeed when GCVisitor connects all modules together into one
						* mega-tree.  Thus in this case always assume the active value is legitimate.
						*/
						return true;
					}
				}
			}
			
			return false;
		}
		
		// @Override (from GCValue)
		internal override XmlElement toXml(XmlNode parent)
		{
			// Both checks run before anything is written, so a bad subordinates block adds no
			// element to the parent.
			if (ActiveValue == null || ActiveValue.Length == 0)
			{
				throw new GCVStateException(GCVException.IAE_BAD_ACTIVEVALUE);
			}
			else if (!validateActiveValue())
			{
				throw new GCVStateException(GCVException.XML_BAD_SUBORDINATES_ACTIVE_VALUE);
			}
			XmlElement gcElement = base.toXml(parent);
			
            gcElement.SetAttribute("active-value", null, ActiveValue);
			
			return gcElement;
		}
	}
}
