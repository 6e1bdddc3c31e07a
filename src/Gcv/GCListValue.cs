using System;
using System.Collections.Generic;
using System.Xml;

using DXMLBase.Xds;
using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
    /// <summary>
    /// A GCValue holding an ordered list of strings; Value joins and splits them using the
    /// separator.
    /// </summary>
    public class GCListValue : GCValue
    {
        // Allowed attribute for this type of GCValue
        /// <summary>
        /// Allowed values for TypeHint
        /// </summary>
        private static readonly string[] ALLOWED_HINTS = { "string", "boolean", "integer","real", "dn" };
        //String type-hints

        /*
        * @param hint The type of list items
        * @return boolean true if it's ok
        */
        private static bool checkHint(string hint)
        {
            // No hint is allowed, meaning the list items carry no type.
            if (hint == null) return true;
            for (int i = 0; i < GCListValue.ALLOWED_HINTS.Length; i++)
            {
                // Hints are compared exactly, so case matters; "String" is refused.
                if (GCListValue.ALLOWED_HINTS[i].Equals(hint)) return true;
            }
            return false;
        }

        public virtual string TypeHint
        {
            get
            {
                return typeHint;
            }
            set
            {
                if (GCListValue.checkHint(value) == true)
                {
                    typeHint = value;
                }
                else
                    throw new ArgumentException("type-hint value not allowed: " + value);
            }
        }

        public override string Value
        {
            get
            {
                System.Text.StringBuilder buffer = new System.Text.StringBuilder();
                bool first = true;
                foreach (var li in itemList)
                {

                    // Every item but the first is preceded by the separator, even an empty one;
                    // e.g. items ["", "a"] give ";a", which splits back to ["", "a"].
                    if (!first)
                    {
                        buffer.Append(separator);
                    }
                    first = false;
                    buffer.Append(li);
                }
                return buffer.ToString();
            }
            // A null value makes value.Length throw after the items are already cleared.
            set
            {
                itemList.Clear();
                int separatorLen = separator.Length;
                int slen = value.Length;
                int lastPos = 0;
                int pos = 0;
                while (pos < slen)
                {
                    // An empty separator matches nowhere, so the whole text is one item.
                    if (separatorLen > 0 && (slen - pos) >= separatorLen)
                    {
                        // The outer check keeps the substring within the string.
                        if (separator.Equals(value.Substring(pos, separatorLen)))
                        {
                            // Two separators in a row, or one at the start, give an empty item;
                            // e.g. ";a;;b" gives ["", "a", "", "b"].
                            if (lastPos < pos)
                            {
                                itemList.Add(value.Substring(lastPos, pos - lastPos));
                            }
                            else
                            {
                                itemList.Add(String.Empty);
                            }
                            pos += separatorLen;
                            lastPos = pos;
                        }
                        else
                            pos++;
                    }
                    else
                        pos++;
                }
                // A trailing separator adds an empty last item; e.g. "a;b;" gives ["a", "b", ""].
                if (slen > 0)
                    itemList.Add(value.Substring(lastPos, slen - lastPos));
                // Any set counts as a change even when the text is the same.
                modified = true;
            }
        }

        /*
        * @return the String used as a separator between items in the List
        */
        public virtual string Separator
        {
            get
            {
                return separator;
            }
            set
            {

                // Null restores the default separator instead of storing null, so Value never
                // joins or splits with a null separator.
                if (value == null)
                {
                    modified = modified || !separator.Equals(GCListValue.DEFAULT_SEPARATOR);
                    separator = GCListValue.DEFAULT_SEPARATOR;
                }
                else
                {
                    // The items are not re-split, so a new separator changes how Value joins them
                    // but not their content.
                    modified = modified || !separator.Equals(value);
                    separator = value;
                }
            }
        }

        /// <summary>
        /// Default separator between list items
        /// </summary>
        public const string DEFAULT_SEPARATOR = ";";

        //  Members
        // The values of this list item and any external values reference by this
        private List<string> itemList = new List<string>();
        private string separator = GCListValue.DEFAULT_SEPARATOR;
        private string typeHint;

        /*
        * @param name to name this value GCValue
        */
        internal GCListValue(string name)
            : base(name, GCValue.ValueType.TYPE_LIST)
        {
        }

        /*
        * This constructor is used ONLY by the XML construction to build this GCListValue from an XML
        * file. This assumes that an XML validity check has already been done on this definition
        * element. All necessary error checks will take place within this constructor (should never be
        * null since validity has already been checked).
        *
        * @param name to name this semantic value
        * @param definition XML defining element to build this GCStringValue from
        * @see GCValue
        */
        internal GCListValue(string name, XmlElement definition) 
			: base(name, GCValue.ValueType.TYPE_LIST)
		{ 
			//GOTCHA: New GCValue type
			separator = definition.GetAttribute("item-separator", XmlUtil.NULL_NAMESPACE);

            // An empty or missing attribute falls back to the default.
            if (separator == null || separator.Length == 0) separator = GCListValue.DEFAULT_SEPARATOR;
            typeHint = definition.GetAttribute("type-hint", XmlUtil.NULL_NAMESPACE);
            // An absent attribute reads as empty, which is not an allowed hint and so becomes
            // null; an unknown hint is dropped here rather than thrown as the setter would.
            if (typeHint == null || GCListValue.checkHint(typeHint) == false)
                typeHint = null;

            // Items are read one element each from the value child, so item text may contain the
            // separator without being split.
            XmlElement valueElement = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, "value");
            if (valueElement != null)
            foreach (XmlElement item in XdsUtil.getChildElementsByTagName(valueElement, XmlUtil.NULL_NAMESPACE, "item"))
            {
                appendListItem(item.InnerText);
            }

            // Loading from XML is not a user change, so flags set by the appends are cleared.
            resetModified();
        }

        /*
        * Returns a clone of this GCListValue. The clone MUST be completely independent from
        * this GCValue object, therefor all nested GCValues (child values) are recursivly cloned/returned
        * along with this clone.
        * @param name  the name to give the clone GCValue
        * @return  new GCListValue that is a completely independent copy of this GCListValue
        * @see GCValue
        * @see GCValue#cloneValue()
        * @throws GCValue.IllegalCloneStateException thrown should the clone
        *         operation fail  do to internal errors (should never occur).
        */
        public override GCValue cloneValue(string name)
        {
            try
            {
                GCListValue clone = new GCListValue(name);
                cloneCommon(clone);
                // Fields are copied directly, bypassing the setters and their change tracking.
                clone.separator = separator;
                clone.typeHint = typeHint;
                foreach (string li in Items)
                {
                    clone.appendListItem(li);
                }
                return clone;
            }
            catch (GCVArgumentException gste)
            {
                throw new GCValue.IllegalCloneStateException(gste);
            }
        }

        /*
        * @see GCValue#parseValue(java.lang.String)
        */
        public override void parseValue(string value)
        {
            //no-op
        }

        /*
        * @see GCValue#getXMLValue(XmlDocument)
        */
        public override XmlNode getXMLValue(XmlDocument document)
        {
            XmlElement list = document.CreateElement("list", null);
            foreach (var li in Items)
            {
                XmlElement item = document.CreateElement("item", null);
                list.AppendChild(item);
                XmlText text = document.CreateTextNode(li);
                item.AppendChild(text);
            }
            return list;
        }

        // GCListValue Operations
        /*
        * Adds a list item at the end of the list.
        * @param listItem the new item to add
        */
        public virtual void appendListItem(string item)
        {
            insertListItem(item, itemList.Count);
        }

        /*
        * inserts a new listItem into the list of items hold by this GCListValue.
        *
        * @param item The new Item to add
        * @param insertionPoint The index at which to insert the item
        */
        public virtual void insertListItem(string item, int insertionPoint)
        {
            // Out-of-range positions are clamped rather than refused; e.g. inserting at 9 in a
            // list of 3 appends, at -1 puts it first.
            if (insertionPoint > itemList.Count)
            {
                insertionPoint = itemList.Count;
            }
            else if (insertionPoint < 0)
            {
                insertionPoint = 0;
            }
            // A null item is stored as an empty string, so the list never holds null.
            if (item == null)
            {
                item = new System.Text.StringBuilder().ToString();
            }
            itemList.Insert(insertionPoint, item);
            modified = true;
        }

        /*
        * removeListItem removes an item from the list of items hold by this GCListValue that is held at
        * the specified index. If the index is out of range, no error will result but the method will
        * return false.
        *
        * @param index The number of the item to remove where 0 is the first index
        * @return boolean true if successful, false if failed
        */
        public virtual bool removeListItem(int index)
        {
            // An out-of-range index is reported as false rather than thrown.
            if (index < 0 || index >= itemList.Count)
            {
                return false;
            }
            object removedItem;
            try
            {
                removedItem = itemList[index];
            }
            catch
            {
                removedItem = null;
            }
            itemList.RemoveAt(index);
            // Items are never null, so any removal in range returns true and marks the list
            // changed.
            bool ret = removedItem != null;
            modified |= ret;
            return ret;
        }

        /*
        * removeListValue removes an item from the list of items hold by this GCListValue that matches
        * the specifed item. if the parameter removeAll is true, then all occurances of item will be
        * removed from the list, otherewise only the element will be removed. No exceptions will be rasies
        * in the case that the item does not exist.
        *
        * @param item The value of the item to remove (if found)
        * @param removeAll true if all such items should be removed, false otherwise
        * @return boolean true if successful, false if no item(s) found
        */
        public virtual bool removeListItem(string item, bool removeAll)
        {
            if (removeAll == true)
            {
                int numItems = 0;
                // Contains is rescanned after each removal, so this costs a pass per copy removed.
                for (bool gotIt = itemList.Contains(item); gotIt; gotIt = itemList.Contains(item))
                {
                    numItems++;
                    itemList.Remove(item);
                }
                bool ret = numItems != 0;
                modified |= ret;
                return ret;
            }
            else
            {
                bool ret = itemList.Contains(item);
                // Only the first matching item is removed.
                itemList.Remove(item);
                modified |= ret;
                return ret;
            }
        }

        /*
        * @param definition the XML element to inject all this GCListValue required XML to represent
        *        this GCValue
        * @see GCValue
        */
        internal override void addTypeXml(XmlElement definition)
        {
            XmlDocument document = definition.OwnerDocument;

            // Define the separator and type-hint attributes
            definition.SetAttribute("item-separator", null, this.separator);
            if (this.typeHint != null)
            {
                definition.SetAttribute("type-hint", null, this.typeHint);
            }

            // Add the list items
            XmlElement value = document.CreateElement("value", null);
            definition.AppendChild(value);
            foreach (string item in Items)
            {
                XmlElement itemElement = document.CreateElement("item", null);
                value.AppendChild(itemElement);
                // Each item is marked to preserve white space so that leading or trailing spaces
                // survive a read back.
                itemElement.SetAttribute("xml:space", "preserve");
                XmlText itemText = document.CreateTextNode(item);
                itemElement.AppendChild(itemText);
            }
        }

        public virtual IEnumerable<string> Items
        {
            get
            {
                foreach (string item in itemList)
                {
                    yield return item;

                }
            }
        }

    }
}
