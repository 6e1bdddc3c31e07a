using System;
using System.Collections.Generic;

using System.Xml;

namespace DXMLBase.Gcv
{
    /// <summary> GCGroup holds a group of GCValues used to control a dependent set of values. This is
    /// used to control another group of GCValues, and only make them accessible if certain values are
    /// set.
    ///
    /// </summary>
    /// <seealso cref="GCValue">
    /// 
    /// </seealso>
    /// <version> 0.2.4.3
    /// </version>
    
    public class GCGroup : GCParent
    {
        /// <summary> Returns the GCValue that must be enabled for this GCGroup to become
        /// valid, usually this is the first GCValue that is enabled.
        /// </summary>
        public virtual GCValue Leader
        {
            // The first leaf of the group's control values leads it; headers and nested owners are
            // skipped by Descendants, so an empty control list gives null.
            get
            {
                // Any failure while enumerating is treated as having no leader rather than
                // propagating.
                try
                {
                    IEnumerator<GCValue> valueEnum = controlValues.Descendants.GetEnumerator();
                    return valueEnum.MoveNext() ? valueEnum.Current : null;
                }
                catch
                {
                }
                return null;
            }
            
        }
        protected internal GCGroup(IGCOwner owner):base(GCValue.ValueType.TYPE_GROUP, owner)
        {
		}

        /// <summary> This constructor is used ONLY by the XML construction to build this GCGroup from an XML
        /// file. This assumes that an XML validity check has already been done on this definition
        /// element. All necessary error checks will take place within this constructor (should never be
        /// null since validity has already been checked).
        /// 
        /// </summary>
        /// <param name="definition">XML defining element to build this GCGroup from
        /// </param>
        /// <seealso cref="GCValue">
        /// 
        /// </seealso>
        /// <exception cref="GCVXmlParseException">if the leading value can not control the group
        /// </exception>
        protected internal GCGroup(XmlElement definition, IGCOwner owner):base(GCValue.ValueType.TYPE_GROUP, definition, owner)
        {

            // MUST be an enumerable, boolean or relational value to control the group
            var leader = Leader;
            // A group without a leader is accepted; only a leader of the wrong type is refused.
            if (leader != null)
            {
                switch (leader.Type)
                {
                    // Only boolean, enum and gcv-ref values can switch a group on or off; any
                    // other leader type fails the build.
                    case GCValue.ValueType.TYPE_BOOLEAN:
                    case GCValue.ValueType.TYPE_ENUM:
                    case GCValue.ValueType.TYPE_GCV_REF:
                        break;
                    default:
                        throw new GCVXmlParseException(GCVStateException.INVALID_CONTROL_MESSAGE, definition);
                }
            }
        }

        /// <summary>
        /// Returns a clone of this GCGroup. The clone MUST be completely independent from
        /// this GCGroup object, therefor all nested GCValues (child values) are recursivly cloned/returned
        /// along with this clone.<br>Note the direct Parent reference of the clone will not be set.
        /// </summary>
        /// <param name="name">the name to give the clone GCValue
        /// </param>
        /// <returns> new GCValue that is a completely independent copy of this GCGroup
        /// </returns>
        /// <seealso cref="cloneValue">
        /// </seealso>
        /// <exception cref="GCValue.IllegalCloneStateException">If this GCValue can't be cloned
        /// </exception>
        public override GCValue cloneValue(String name)
        {
            try
            {
                //Clone the children first (this)
                GCGroup clone = new GCGroup(null);
                cloneCommon(clone);
                return clone;
            }
            catch (GCVArgumentException gste)
            {
                throw new GCValue.IllegalCloneStateException(gste);
            }
        }
        /// <summary>
        /// This method will check to determine that a valid control value is the first child till creating
        /// the XML representation of this GCGroup object.
        /// </summary>
        /// <param name="parent">The XmlNode parent of the defintion/valueList that represents this
        /// GCGroup.
        /// </param>
        /// <seealso cref="GCValue#toXml()">
        /// </seealso>
        /// <seealso cref="GCParent#toXml(XmlNode)">
        /// 
        /// </seealso>
        internal override XmlElement toXml(XmlNode parent)
        {
            //MUST be a enumerable or boolean group to control the group
            var leader = Leader;
            // The leader is checked again before writing because it may have changed since the
            // group was read, and an invalid group must not be saved.
            if (leader != null)
            {
                switch (leader.Type)
                {
                    case GCValue.ValueType.TYPE_BOOLEAN:
                    case GCValue.ValueType.TYPE_ENUM:
                    case GCValue.ValueType.TYPE_GCV_REF:
                        break;
                    default:
                        // Unlike the constructor, this raises a state error since there is no
                        // source element to point to.
                        throw new GCVStateException(GCVStateException.INVALID_CONTROL_MESSAGE);
                }
            }
            // Writing of the element and its children is left to GCParent once the leader is
            // valid.
            return base.toXml(parent);
        }
    }
}
