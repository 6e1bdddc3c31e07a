using System;
using System.Collections.Generic;
using System.Xml;
using DXMLBase.Xds;
using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
	/// <summary> GCParent represents all that GCGroup and GCSubordinates have in
	/// common.  This is an internal-use abstract class that just provides some
	/// implementation commonality.
	/// 
	/// </summary>
	public abstract class GCParent:GCValue, IGCOwner
	{
		/// <summary>
		/// Parent containers carry no scalar value; reads give an empty string and writes are
		/// ignored, so callers must walk Children instead.
		/// </summary>
		override public String Value
		{
			get
			{
				return String.Empty;
			}
			
			set
			{
			}
			
		}
		/// <summary> Provides the "owner" interface for nested GCV containers.</summary>
		protected internal IGCOwner owner;
		
		/// <summary> Indicates whether this GCV is "officially" part of its owner's GCV tree.
		/// This is used when parsing the definition of this GCV so that it doesn't
		/// get added to the owner until it is successfully constructed.
		/// </summary>
		protected internal bool cloning;
		
		/// <summary> GCV-container child values are placed on this GCVList.</summary>
		internal GCList controlValues = new GCList();
		
		protected internal GCParent(GCValue.ValueType type, IGCOwner owner):base(String.Empty, type)
		{
			this.owner = owner;
		}
		
		/// <summary>
		/// Builds the children from the definition element; only definition, group, subordinates
		/// and gcv-ref elements become children, other elements are skipped, and a header element
		/// is rejected.
		/// </summary>
		protected internal GCParent(GCValue.ValueType type, XmlElement definition, IGCOwner owner):base(String.Empty, type)
		{
			this.owner = owner;
			
			/* Iterate over the sub-nodes of the top-level definition Element. */
			for (XmlNode subNode = definition.FirstChild; subNode != null; subNode = subNode.NextSibling)
			{
				/* Only handle the element nodes. */
				if (subNode.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				
				/* If this is one of the "official" GCV types, then construct, wire in
				* and validate it.  Otherwise, if there's an unsupported (e.g. child
				* group/subordinates) XML type, report the exception.
				*/
				String tagName = ((XmlElement) subNode).Name;
				if (tagName.Equals("definition") || tagName.Equals("group") || tagName.Equals("subordinates") || tagName.Equals("gcv-ref"))
				{
					// A definition element names its type in the type attribute, while the other
					// three tags are their own type name.
					String typeString = (tagName.Equals("definition")?((XmlElement) subNode).GetAttribute("type", XmlUtil.NULL_NAMESPACE):tagName);
					GCValue.ValueType childType = GCValue.typeFromString(typeString);
					// The allowed-type check goes to the owner, so the rule comes from the
					// enclosing tree rather than from this container.
					if (!owner.checkAllowedType(childType))
					{
						throw new GCVXmlParseException(GCVException.IAE_TYPE, new Object[]{typeString}, subNode);
					}
					
					GCValue child = GCValue.construct((XmlElement) subNode, owner);
					// The child is appended before the subordinates check because
					// validateActiveValue reads the child's Parent, which appendValue sets.
					appendValue(child);
					
					if (child is GCSubordinates && !((GCSubordinates) child).validateActiveValue())
					{
						throw new GCVXmlParseException(GCVException.XML_BAD_SUBORDINATES_ACTIVE_VALUE, subNode);
					}
				}
				else if (tagName.Equals("header"))
				{
					throw new GCVXmlParseException(GCVException.XML_HEADER_NOT_ALLOWED, subNode);
				}
			}
			
			// Building the children marks values modified, so the flag is cleared to leave a
			// freshly parsed tree unmodified.
			resetModified();
		}
		
		/// <summary> GCParent-specific clone implementation.
		/// 
		/// </summary>
		// @Override (from GCValue)
		protected internal override void  cloneCommon(GCValue newValue)
		{
			// The cloning flag makes insertValue skip the duplicate-name check and owner
			// registration, since the copy is not yet in any tree; finally clears it even when a
			// child clone fails.
			try 
			{
			    base.cloneCommon(newValue);
			    ((GCParent) newValue).cloning = true;
			    foreach (GCValue child in Children)
			    {
				    ((GCParent) newValue).appendValue(child.cloneValue(child.Name));
			    }
			} 
			catch (GCVArgumentException e) 
			{
				throw new IllegalCloneStateException(e);
			}
			finally
			{
				((GCParent) newValue).cloning = false;
			}
		}
		
		// @Override (from GCValue)
		internal override void setOwner(IGCOwner newOwner)
		{
			// Leaving early when the owner is unchanged keeps descendant names from being removed
			// and added again.
			if (owner == newOwner)
			{
			    // nothing to do
				return ;
			}
			IGCOwner oldOwner = owner;
			
			base.setOwner(newOwner);
			owner = newOwner;
			
			// Remove our original children from the old owner
			if (oldOwner != null)
			{
				// Descendant names are moved from the old owner to the new one so name lookups in
				// each tree stay in step with where the subtree lives.
				foreach(GCValue descendant in Descendants)
				{
					oldOwner.removeName(descendant);
				}
			}
			
			// Add our descendants to our new owner
			if (owner != null)
			{
				foreach(GCValue descendant in Descendants)
				{
					owner.addName(descendant);
				}
			}
			
		}
		
		// @Override (from GCValue)
		public override IGCOwner getOwner()
		{
			return owner;
		}
		
		public virtual void  appendValue(GCValue value)
		{
			insertValue(value, (GCValue) null);
		}
		
		public virtual void  insertValue(GCValue newValue, String insertionPoint)
		{
			GCValue it = controlValues.getValue(insertionPoint);
			if (it == null)
			{
				throw new GCVArgumentException(GCVException.IAE_NO_SUCH_VALUE);
			}
			else
			{
				insertValue(newValue, it);
			}
		}
		
		public virtual void  insertValue(GCValue newValue, GCValue insertionPoint)
		{
			// Names must be unique across the owner's tree; the check runs before the list is
			// touched so a rejected value leaves no trace.
			if (!cloning && !owner.isNameAllowed(newValue.Name))
			{
				throw new GCVArgumentException(GCVException.IAE_DUPLICATE_VALUE, newValue);
			}
			
			controlValues.insertValue(newValue, insertionPoint);
			newValue.setOwner(this);
			
			// If we're cloning, then we're not attached until it is fully constructed.
			if (!cloning)
			{
				owner.addName(newValue);
			}
			
			// The parent link is set last, after the value is in the list and registered with the
			// owner.
			newValue.setParent(this);
		}
		
		public virtual void  replaceValue(GCValue newValue, GCValue oldValue)
		{
			// The old name is released first so a replacement with the same name passes the owner;
			// if adding the new name fails, the old name is put back before rethrowing.
			owner.removeName(oldValue);
			try
			{
				owner.addName(newValue);
			}
			catch (GCVArgumentException e)
			{
				owner.addName(oldValue);
				throw e;
			}
			controlValues._replaceValue(newValue, oldValue, true);
			newValue.setOwner(this);
			
			newValue.setParent(this);
			
			modified = true;
		}
		
		public virtual bool removeValue(String name)
		{
			GCValue old = controlValues.getValue(name);
			if (old == null)
			{
				return false;
			}
            return removeValue(old);
		}
		
		public virtual bool removeValue(GCValue value)
		{
			// Only a value actually found loses its owner name and parent link; modified is set
			// only on a real removal.
			bool found = controlValues.removeValue(value);
			if (found)
			{
				owner.removeName(value);
				value.setParent(null);
			}
			modified |= found;
			return found;
		}
		
		public virtual bool isNameAllowed(String name)
		{
			return owner.isNameAllowed(name);
		}
		
		/// <summary>
		/// Names go up the owner chain first and then into this list, so every ancestor can see the
		/// name.
		/// </summary>
		public virtual void  addName(GCValue newValue)
		{
			// add new values to ancestors
			if (owner != null) owner.addName(newValue);
			
			// add new values to self
			controlValues.addName(newValue);
		}
		
		public virtual void  removeName(GCValue oldValue)
		{
			// remove old values from ancestors
			if (owner != null) owner.removeName(oldValue);
			
			// remove old values from self
			controlValues.removeName(oldValue);
		}
		
		// @Override (from GCValue)
		public override bool hasBeenModified()
		{
			return base.hasBeenModified() || controlValues.hasBeenModified();
		}

		// @Override (from GCValue)
		public override void resetModified()
		{
			base.resetModified();
			controlValues.resetModified();
		}

		public virtual IEnumerable<GCValue> Descendants
		{
            get 
            {
			    foreach (GCValue descendant in controlValues.Descendants)
                {
                    yield return descendant;
                }
		    }
        }

		public virtual IEnumerable<GCValue> Children
		{
            get 
            {
			    foreach (GCValue child in controlValues.Children)
                {
                    yield return child;
                }
		    }
		}

		// @Override  (from IGCOwner)
		public virtual bool checkAllowedType(GCValue.ValueType type)
		{
			return owner.checkAllowedType(type);
		}
		
		public override void  parseValue(String value)
		{
			/* GCP does not really have a value. */
		}
		
		// @Override (from GCValue)
		internal override void  addTypeXml(XmlElement definition)
		{
			/* GCP does not really have a value. */
		}
		
		// @Override (from GCValue)
		internal override XmlElement toXml(XmlNode parent)
		{
			XmlDocument doc = parent.OwnerDocument;
			// Any parent type other than group is written as a subordinates element.
			String tagType = (Type == ValueType.TYPE_GROUP?"group":"subordinates");
			
			XmlElement gcElement = doc.CreateElement(tagType, null);
			parent.AppendChild(gcElement);
			
			// Common attributes are written before the children so they sit on the element itself.
			addXmlItems(gcElement);
			
			foreach (GCValue cv in Children)
			{
				cv.toXml(gcElement);
			}
			
			return gcElement;
		}
	}
}
