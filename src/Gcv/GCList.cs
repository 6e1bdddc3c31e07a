using System;
using System.Collections.Generic;
using System.Xml;

namespace DXMLBase.Gcv
{
    /*******************************************************************************
    * List holds an ordered list of GCValues. This is used to order GCValues into sections and
    * groups.
    *
    * @version  0.2.4.3
    * @see GCValue
    ******************************************************************************/
    public class GCList : IGCOwner
    {
        /***********************
        * This block is used to support assure the GC class can not have these constructors or elements
        * modified directly through the API. Thus the GC class return objects of class GCList, which
        * support a limited API relating to the construction, use and manipulation of GCValues. The
        * control of these methods is governed by imposing direct package level access on the pertinent
        * new/reset methods and disallowing the use of the GCList constructor. In this way the logic for
        * creation and manipulation is alway consistent with the standards set forth by the man GC class.
        */
        internal GCList()
        {
            defsMap = new Dictionary<string, GCValue>();
            defsList = new List<GCValue>();
            // A new list starts marked modified; _construct clears the flag once the content is
            // read.
            modified = true;
        }

        /*
        * This new method is used by all GCList to create and read from XML. An error result if a serious
        * issues occurs the XML such as it cannot be converted to a meanigful class instance (be it a DC,
        * GC etc).
        *
        * This method will add a definitions to this GCList assume the element supplied follows the
        * correct format. The recursive type of this method makes it veyr versitle. The calls to add the
        * GCValue are made to the method GCValue.construct with check for any of the GCValue derived
        * object types. All clean up must be done externally
        *
        * @param element parent element to parse for GCValue children
        * @exception GCVBadFileException this exception is gernarly due to some serious error in construct
        *            a GCValue/GC/DC etc.
        */
        protected internal static GCList _construct(XmlElement element, GCList list)
        {
            for (XmlNode n = element.FirstChild; n != null; n = n.NextSibling)
            {
                // Only element nodes are considered; text, comments and other node kinds are
                // skipped.
                if (n.NodeType == XmlNodeType.Element)
                {
                    String elementName = ((XmlElement)n).Name;
                    if (elementName.Equals("definition") || elementName.Equals("header") ||
                            elementName.Equals("group") || elementName.Equals("gcv-ref"))
                    {
                        // Each value is built with this list as its owner before it is appended.
                        GCValue newValue = GCValue.construct((XmlElement)n, list);
                        list.appendValue(newValue);
                    }
                    else if (elementName.Equals("subordinates"))
                    {
                        // Subordinates are refused in this context; any other unknown element is
                        // ignored without error.
                        throw new GCVXmlParseException(GCVXmlParseException.GCV_SUBORDINATES_MESSAGE, n);
                    }
                }
            }
            // Reading from XML is not a user change, so flags set by the appends are cleared.
            list.resetModified();
            return list;
        }

        /**************************************************
        * GCList operations
        */
        /* @return boolean true if this has been modified. This assumes that no modifications can take
        * place without changing the document hold by this GCList, and uses the internal variable
        * <code>modified</code> (set by all official methods) to determine whether a modification has
        * occured.
        * @see GCList#hasBeenModified()
        */
        public virtual bool hasBeenModified()
        {
            if (modified == true)
            {
                return true;
            }
            // Each child is checked, and a nested owner checks itself and its own children.
            foreach (var value in Children)
            {
                if (value.hasBeenModified())
                {
                    return true;
                }
            }
            return false;
        }

        /* Resets any flags relating to modifcation retained in any children elements.
        * @see GCList#resetModified()
        */
        public virtual void resetModified()
        {
            modified = false;
            foreach (var value in Children)
            {
                value.resetModified();
            }
        }

        /*
        * This method will attempt to retrieve a value from the list of defined GCValues held by this.
        * Note that any structure may be held by a GCList, and thus should any of the children in the
        * structure maybe the element sought after it may be return. To retrieve only the defined valued
        * call the method <code>getChildValue(String)</code>
        * @return GCValue any of the values specified int he internal Vectors structure. If the value is
        *         not found (i.e. null) then null is returned.
        */
        public virtual GCValue getValue(string name)
        {
            try
            {
                // The indexer throws for an unknown or null name; both give null.
                return defsMap[name];
            }
            catch
            {
                // value does not exist
                return null;
            }
        }

        /*
        * This method will attempt to retrieve a value from the list of defined GCValues held by this.
        * Note that unlike the method <code>getValue(String)</code> this will only return a value that
        * is an actual child of this GCList.
        * @return any child GCValue of this GCList that is defined as <code>name</code>. If the value is
        *         not found (i.e. null) or the value is not a child then null is returned.
        * @see GCList#getChildValue(java.lang.String)
        */
        public virtual GCValue getChildValue(string name)
        {
            try
            {
                GCValue value = getValue(name);
                // Only direct children are returned; a value known to the map but not held in
                // defsList yields null.
                if (value == null || defsList.Contains(value))
                {
                    return value;
                }
            }
            catch
            {
            }
            return null;
        }

        /*
        * @param newValue the value to add
        * @see GCList#appendValue(GCValue)
        */
        public virtual void appendValue(GCValue value)
        {
            this.insertValue(value, (GCValue)null);
        }

        /*
        * inserts a new value into this GCList before the GCValue identified by the argument.
        * @param newValue the GCValue to add
        * @param insertionPoint the name of the GCValue before which to insert newValue
        * @see GCList#insertValue(GCValue, java.lang.String)
        */
        public virtual void insertValue(GCValue newValue, string insertionPoint)
        {
            GCValue value = getValue(insertionPoint);
            // The insertion point must be a direct child; a name found only in the map is refused.
            if (value == null || !defsList.Contains(value))
            {
                throw new GCVArgumentException(GCVArgumentException.INSERTION_POINT_MESSAGE);
            }
            insertValue(newValue, value);
        }

        /*
        * Inserts a new value into this GCList before the GCValue identified by the argument (i.e.
        * directly before the insertionPoint). If the insertionPoint is null the new value is appended to
        * the end of this GCList.
        * @param newValue the GCValue to add
        * @param insertionPoint the GCValue before which to insert newValue
        * @see GCList#insertValue(GCValue, GCValue)
        */
        public virtual void insertValue(GCValue newValue, GCValue insertionPoint)
        {
            // A duplicate name is refused before the list is touched, so a failed insert leaves
            // the list unchanged.
            if (defsMap.ContainsKey(newValue.Name))
            {
                throw new GCVArgumentException(GCVArgumentException.HIDDEN_DUPLICATE_NAME_MESSAGE, newValue);
            }
            if (insertionPoint != null)
            {
                Int32 index;

                index = defsList.IndexOf(insertionPoint);

                if (index == -1)
                {
                    throw new GCVArgumentException(GCVArgumentException.INSERTION_POINT_MESSAGE);
                }
                // The new value takes the insertion point's index, landing just before it.
                defsList.Insert(index, newValue);
            }
            else defsList.Add(newValue);

            // Unnamed values are added to the list but not the map.
            addName(newValue);
            //also tell the GCValue to link back to this
            newValue.setOwner(this);
            modified = true;
        }

        public virtual void replaceValue(GCValue newValue, GCValue oldValue)
        {
            _replaceValue(newValue, oldValue, false);
        }

        /*
        * replaces a GCValue with another GCValue. The old GCValue will be removed from the documement
        * and any reference to its name will be remove a long with all its childen.
        *
        * @param newValue the new value to replace the oldValue GCValue with
        * The argument must be defined the the scope of this object
        * @param oldValue The existing GCValue to replace with newValue
        * @param ignoreParent Consider the veryness of the old/new property assignments before changing!!!
        */
        internal virtual void _replaceValue(GCValue newValue, GCValue oldValue, bool ignoreParent)
        {

            if (oldValue == null)
            {
                throw new GCVArgumentException(GCVArgumentException.INSERTION_POINT_MESSAGE);
            }
            else if (!ignoreParent && oldValue.Parent != null)
            {
                oldValue.Parent.replaceValue(newValue, oldValue);
                return;
            }

            Int32 index;
            if ((index = defsList.IndexOf(oldValue)) == -1)
            {
                throw new GCVArgumentException(GCVArgumentException.INSERTION_POINT_MESSAGE);
            }
            // The old value is taken out of this list only, so that the new value may reuse its name.
            bool wasModified = modified;
            defsList.RemoveAt(index);
            removeName(oldValue);
            oldValue.setOwner(null);
            // If the new name still clashes, the old value is put back at its index, in the map and
            // under this owner before throwing, so a failed replace leaves the list as it was.
            if (defsMap.ContainsKey(newValue.Name))
            {
                defsList.Insert(index, oldValue);
                addName(oldValue);
                oldValue.setOwner(this);
                modified = wasModified;
                throw new GCVArgumentException(GCVArgumentException.HIDDEN_DUPLICATE_NAME_MESSAGE, newValue);
            }

            defsList.Insert(index, newValue);
            addName(newValue);
            //also tell the GCValue to link back to this
            newValue.setOwner(this);
            modified = true;
        }

        /// <summary> This method will attampt to remove and entry by its name from this GCList.
        /// 
        /// </summary>
        /// <param name="name">the name of the GCValue to remove
        /// </param>
        /// <returns> boolean true if the name value is removed, false if name is not found.
        /// If the GCList has been modified during the course of this call then it will return true.
        /// </returns>
        public virtual bool removeValue(string name)
        {
            GCValue gcv = getValue(name);
            if (gcv == null)
            {
                return false;
            }
            // A nested value is removed by its parent.
            if (!defsList.Contains(gcv))
            {
                return gcv.Parent != null && gcv.Parent.removeValue(gcv);
            }
            defsList.Remove(gcv);
            // Removal by name finds values through the map only, so an unnamed value cannot be
            // removed by this overload.
            removeName(gcv);
            try
            {
                // Clearing the owner may fail; the value is still removed from the list and map.
                gcv.setOwner(null);
            }
            catch (GCVArgumentException)
            {
            }
            modified = true;
            return true;
        }

        /// <summary> Removes a GCValue from the values held by this GCList.
        /// 
        /// </summary>
        /// <param name="value">the GCValue to remove. This value must be in scope of the current GCList.
        /// </param>
        /// <returns> boolean true if the value is removed, false if name is not found.
        /// If the GCList has been modified during the course of this call then it will return true.
        /// </returns>
        public virtual bool removeValue(GCValue value)
        {
            bool ret = defsList.Contains(value);
            defsList.Remove(value);
            if (ret)
            {
                removeName(value);
                try
                {
                    value.setOwner(null);
                }
                catch (GCVArgumentException)
                {
                }
                // The list counts as modified only when a child was really removed.
                modified = true;
            }
            return ret;
        }

        /// <summary> Provides a list of all the GCValues currently defined in this GCList as
        /// leaf nodes, that is nodes that are not owners of other values. Nested owners
        /// are iterated into, headers are left out.
        /// 
        /// </summary>
        /// <returns> Iterator of GCValue
        /// </returns>
        public virtual IEnumerable<GCValue> Descendants
        {
            get
            {
                foreach (var childValue in defsList)
                {
                    // Owners are descended into and never yielded themselves, so groups do not
                    // appear in the result.
                    if (childValue is IGCOwner)
                    {
                        foreach (var c in ((IGCOwner)childValue).Descendants)
                        {
                            yield return c;
                        }
                        continue;
                    }
                    // Headers hold no value and are left out.
                    if (!(childValue is GCHeader))
                    {
                        yield return childValue;
                    }
                }
            }
        }

        /// <summary> Provides a list of all the GCValues directly defined as children in this GCList.
        /// 
        /// </summary>
        /// <returns> Enumeration of GCValue representing the List current children values.
        /// </returns>
        public virtual IEnumerable<GCValue> Children
        {
            // Yields from the live list, so changing the list while enumerating throws from the
            // list enumerator.
            get
            {
                foreach (var c in defsList)
                {
                    yield return c;
                }
            }
        }


        //    	Other Operations
        /*
        * Used locally to determine if a duplicate name already exists for a modification.
        *
        * @param name the name fo the GCValue to test
        * @return boolean true if this name if not taken by a GCValue.
        */
        public virtual bool isNameAllowed(string name)
        {
            return !defsMap.ContainsKey(name);
        }

        /*
        * Used locally to add a entry in the map for a valid name change.
        *
        * @param oldValue atempty to add a name the below list
        * @see GCList#addName(GCValue)
        */
        public virtual void addName(GCValue newValue)
        {
            string name = newValue.Name;
            // An empty or null name is never indexed, which lets many unnamed headers share a
            // list.
            if (name != null && name.Length > 0)
            {
                if (!isNameAllowed(newValue.Name))
                {
					throw new GCVArgumentException(GCVArgumentException.HIDDEN_DUPLICATE_NAME_MESSAGE, newValue);
                }
                // The name is stored only after the duplicate check, so the map keeps at most one
                // value per name.
                defsMap[name] = newValue;
                modified = true;
            }
        }

        /*
        * Used locally to remove a entry in the map when a value has been removed.
        *
        * @param oldValue atempty to remove a name the below list
        * @see GCList#removeName(GCValue)
        */
        public virtual void removeName(GCValue oldValue)
        {
            String name = oldValue.Name;
            // Only a name actually removed from the map marks the list changed.
            if (name != null && name.Length > 0 && defsMap.Remove(name)) modified = true;
        }

        /*
        * Used locally to determine if a GCValue can hold this GCList as a parent (owner). This check
        * is contingent on the hierarchal rules outlined by the GCV Specification, as follows: Document
        * Type Control : Section : Group : ValueHolder
        *
        * @param type int of the type (from GCValue) to to test
        * @return boolean true if this type if allowed as a child.
        */
        public virtual bool checkAllowedType(GCValue.ValueType type)
        {
            // Always false at this level: a plain GCList admits no child types through this check.
            return false;
        }

        /* ********************* Instance members
        * ***************************
        */
        /** Value set/get/clr methods: allways use the method calls to insure the modified flag is
        * operational for all operations = not object property-for-property protected
        */
        /*
        * true if this group has been modifed, otherwise false. This is rest via reset modifed or an
        * operation designed to clear it. In other words, if any operation that directly effects the
        * structure of the internal properties of an object occurs (toggle, value set, deletion,
        * addition or any other operation that woudl change the properties) then this val must be
        * true to imply any attempt to retrieve the modified structure shall be accurately represented.
        */
        private Dictionary<string, GCValue> defsMap;
        protected internal List<GCValue> defsList;
        protected internal bool modified;
    }
}
