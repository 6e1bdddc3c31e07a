using System;
using System.Collections.Generic;
using System.Xml;

using DXMLBase.Xds;
using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
    /*******************************************************************************
    * GCEnumValue holds an enum value 
    *
    * @version  0.2.4.3
    * @see      GCValue
    ******************************************************************************/
    public class GCEnumValue : GCValue
    {
        /// <summary>
        /// A selectable entry of a GCEnumValue. Equality, hashing and ordering all use only the
        /// enum value string, so two choices with different display names but the same value are
        /// equal and collide in the owner's map.
        /// </summary>
        public class EnumChoice : IComparable
        {
            /* @return  java.lang.String value of this enum string*/
            public virtual string Value
            {
                get
                {
                    return enumValue;
                }
            }

            /* @return  java.lang.String display name of this enum string*/
            public virtual string DisplayName
            {
                get
                {
                    return displayName;
                }
            }

            /* @return java.lang.String  display-name-ref for this enum true
            *  @see LocalizedMessageSource
            ******* ****/
            public virtual string DisplayNameRef
            {
                get
                {
                    return displayNameRef;
                }
            }

            //Enum value and display identifiers
            private string enumValue;
            private string displayName;
            private string displayNameRef;

            // has this enum choice been modified
            private bool modified;

            /*******************
            * EnumChoice constructor compliant with GCV schema v 1.0
            * @param enumValue the an enum string
            * @param displayName display name for the enum string
            * @throws GCValueParseException if the enumValue (being used as text) is invalid
            * */
            public EnumChoice(string value, string displayName)
            {
                // A null or empty value or display name is rejected before the value's characters
                // are checked, so the no-text error wins over the invalid-character error.
                if (value == null || displayName == null || value.Length == 0 ||
                        displayName.Length == 0)
                {
                    throw new GCValueParseException(GCValueParseException.NO_TEXT_MESSAGE);
                }
                else if (!GCValue.isValidText(value))
                {
                    // The value is written as XML text by toXml, so it must pass the same text
                    // check as any other GCValue text.
                    throw new GCValueParseException(GCValueParseException.INVALID_CHAR_MESSAGE, 0);
                }
                enumValue = value;
                this.displayName = displayName;
                this.displayNameRef = null;
                modified = false;
            }

            /*******************
            * EnumChoice constructor compliant with GCV schema v 1.1 and greater
            * @param enumValue the an enum string
            * @param displayName display name for the enum string
            * @param displayNameRef the tag for a message source name to use for display
            *        instead of the displayName selectlist for the enum string
            * @throws GCValueParseException if the enumValue (being used as text) is invalid
            ******************* ********/
            public EnumChoice(string value, string displayName, string displayNameRef)
                : this(value, displayName)
            {
                // An empty reference is stored as null, so toXml and localize treat "" and null
                // alike and never write an empty display-name-ref attribute.
                if (displayNameRef == null || displayNameRef.Length == 0) this.displayNameRef = null;
                else
                {
                    this.displayNameRef = displayNameRef;
                }
                // The chained constructor already cleared the flag; a new choice starts unmodified
                // whichever constructor built it.
                modified = false;
            }

            /* @return boolean true if has been modified
            ******* ****/
            public virtual bool hasBeenModified()
            {
                return modified;
            }

            /* Resets the modified flag to false.
            ******* ****/
            public virtual void resetModified()
            {
                modified = false;
            }

            /*
            * @return int hashcode
            ***************/
            public override int GetHashCode()
            {
                // Hashes on the value only, matching Equals, so a choice can be looked up by value
                // in hashed collections.
                return enumValue.GetHashCode();
            }

            /*
            * @param obj object to check like to
            * @return boolean whether they are equal
            ************ ***/
            public override bool Equals(object o)
            {
                if (o is EnumChoice)
                {
                    return enumValue.Equals(((EnumChoice)o).Value);
                }
                return false;
            }

            /*
            * @param obj object to compare against
            * @return int 0 if <code>obj</code> is equal to this, 1 if greater, -1 if less
            ********** *******/
            public virtual int CompareTo(object o)
            {
                if (o is EnumChoice)
                {
                    // Ordinal comparison gives a culture-independent order; a non-choice always
                    // sorts before this one.
                    return String.CompareOrdinal(this.Value, ((EnumChoice)o).Value);
                }
                // Anything that is not an EnumChoice, including null, compares as less rather than
                // throwing.
                return -1;
            }

            internal virtual void toXml(XmlElement parent)
            {
                XmlDocument document = parent.OwnerDocument;
                // The choice element is appended before its attributes and text are set; the order
                // in the output is the order of the calls on the owner.
                XmlElement e = document.CreateElement("enum-choice", null);
                parent.AppendChild(e);
                e.SetAttribute("display-name", null, DisplayName);
                // The reference attribute is written only when one was given, so files without it
                // round-trip unchanged.
                if (DisplayNameRef != null) e.SetAttribute("display-name-ref", null, DisplayNameRef);
                XmlText text = document.CreateTextNode(Value);
                e.AppendChild(text);
            }

            /**
            * Replace the display-name with a localized version by geting the value in the message
            * source associated with the displayNameRef
            *
            * @param messageSource a message source to find a localized version of the
            */
            public virtual void localize(LocalizedMessageSource messageSource)
            {
                /* Replace the display-name with a localized version
                */
                if (DisplayNameRef != null)
                {
                    // The message source is called only when a reference exists; a null source
                    // with a reference set would fail here.
                    String newName = messageSource.getMessage(DisplayNameRef, null);
                    // A missing, empty or unchanged lookup (the source echoing the key back) keeps
                    // the current display name and leaves the modified flag alone.
                    if (newName != null && newName.Length > 0 && !newName.Equals(DisplayNameRef))
                    {
                        displayName = newName;
                        // Marks the choice changed so the owning GCEnumValue reports a change
                        // after localizing.
                        modified = true;
                    }
                }
            }
        }

        //Current enum valued held by this
        private string enumValue = "";

        // Allowable enum values
        private Dictionary<string, EnumChoice> choiceMap = new Dictionary<string, EnumChoice>();
        /// <summary>
        /// choiceList keeps display order and choiceMap gives lookup by value; every add and remove
        /// must update both or they drift apart.
        /// </summary>
        private List<EnumChoice> choiceList = new List<EnumChoice>();

        /*
        * @param name to name this value GCValue
        */
        internal GCEnumValue(string name)
            : base(name, GCValue.ValueType.TYPE_ENUM)
        {
        }

        /*
        * This constructor is used ONLY by the XML construction to build this GCEnumValue from an XML
        * file. This assumes that an XML validity check has already been done on this definition
        * element. All necessary error checks will take place within this constructor (should never be
        * null since validity has already been checked).
        *
        * @param name to name this semantic value
        * @param definition XML defining element to build this GCEnumValue from
        * @see GCValue
        */
        internal GCEnumValue(string name, XmlElement definition)
            : base(name, GCValue.ValueType.TYPE_ENUM)
        { // GOTCHA: this is a new GCValue

            // Build the allowable enums from the gcv-file
            foreach (XmlElement definitionElement in XdsUtil.getChildElementsByTagName(definition, XmlUtil.NULL_NAMESPACE, "enum-choice"))
            {  // enum element
                // An absent attribute yields an empty string from GetAttribute, so this catches
                // both missing and blank display names.
                string display = definitionElement.GetAttribute("display-name", XmlUtil.NULL_NAMESPACE);
                if (display.Length == 0) throw new GCVArgumentException(GCVArgumentException.DISPLAY_NAME_MESSAGE);
                string enumValue = definitionElement.InnerText;
                if (enumValue == null || enumValue.Length == 0) throw new GCVArgumentException(GCVArgumentException.ENUM_VALUE_MESSAGE);
                appendEnumChoice(enumValue, display, definitionElement.GetAttribute("display-name-ref", XmlUtil.NULL_NAMESPACE));
            }

            XmlElement v = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, "value");
            // Choices are built first because setting Value checks it against the choice map; the
            // reverse order would throw.
            if (v != null) Value = v.InnerText;
            // Building from XML is not a user change, so the flags raised by the appends and the
            // value set are cleared.
            resetModified();
        }

        /* @see GCValue
        */
        public override GCValue cloneValue(string name)
        {
            try
            {
                GCEnumValue clone = new GCEnumValue(name);
                cloneCommon(clone);
                foreach (var choice in EnumChoices)
                {
                    // Choices are rebuilt from strings rather than shared, so localizing or
                    // modifying the clone's choices does not touch this value's.
                    clone.appendEnumChoice(choice.Value , choice.DisplayName, choice.DisplayNameRef);
                }
                // The value is copied after the choices, since each append resets it to the first
                // choice while it is not yet in the map.
                clone.enumValue = enumValue;
                return clone;
            }
            catch (GCVException gste)
            {
                throw new GCValue.IllegalCloneStateException(gste);
            }
        }

        /* @return boolean true if has been modified
        * @see GCValue
        */
        public override bool hasBeenModified()
        {
            // A change to any choice, such as a localized display name, counts as a change to the
            // whole value.
            if (base.hasBeenModified() == true)
            {
                return true;
            }
            foreach (var choice in EnumChoices)
            {
                if (choice.hasBeenModified() == true)
                {
                    return true;
                }
            }
            return false;
        }


        /* Resets the modified flag to false.
        * @see GCValue
        */
        public override void resetModified()
        {
            base.resetModified();
            foreach (var choice in EnumChoices)
            {
                choice.resetModified();
            }
        }

        // the definitions of the elements
        /*
        * This value holder requires that the value be a valid enum. Use the method
        * <code>appendEnumType(GCEnumValue.EnumChoice enum)</code> to define the enums.
        * @see GCValue#setValue(java.lang.String)
        */
        /*
        * This is defined for older API compatability, and may not be supported in newer releases.
        *
        * @see GCValue#getValue() */
        public override string Value
        {
            get
            {
                return enumValue;
            }
            set
            {
                parseValue(value);
                // Setting the same value again leaves the flag as it was; any earlier change stays
                // recorded.
                modified = modified || !enumValue.Equals(value);
                enumValue = value;
            }
        }
        /*
        * @see GCValue#parseValue(java.lang.String)
        */
        public override void parseValue(string value)
        {
            if (value == null || value.Length == 0)
            {
                // Empty input is rejected before the choice check, so an empty value is never
                // accepted even if no choices exist.
                throw new GCValueParseException(GCValueParseException.NO_TEXT_MESSAGE, this);
            }
            else if (choiceList.Count == 0) {
                // With no choices defined nothing can be valid, which is reported as a state error
                // rather than a parse error.
                throw new GCVStateException(GCVStateException.NO_ENUM_TYPE_MESSAGE);
            }
            else if (!choiceMap.ContainsKey(value))
            {
                throw new GCValueParseException(GCValueParseException.INVALID_TEXT_MESSAGE, this);
            }
        }

        /*
        * @param enumStr the value of an enum string for which to obtain the object
        * @return EnumChoice object representing this enumString, and null if it hasn't been defined
        */
        public virtual EnumChoice getEnumChoice(string enumString)
        {
            try
            {
                // findEnumChoice already returns null for unknown keys; the catch also covers a
                // null key, which makes the dictionary throw.
                return findEnumChoice(enumString);
            }
            catch
            {
                return null;
            }
        }
        //   Operations
        /*
        * Adds an enum choice to the end of the allowed entries
        * @param enumStr the enum string value
        * @param display the display text for this enum string
        */
        public virtual void appendEnumChoice(string enumString, string displayName)
        {
            insertEnumChoice(new EnumChoice(enumString, displayName), null);
        }

        /*
        * Adds an enum choice to the end of the allowed entries
        * @param enumStr the enum string value
        * @param display the display text for this enum string
        * @param displayNameRef the tag for a message source name to use for display instead of the
        *        displayName for the enum string
        * @throws see GCVArgumentException
        */
        public virtual void appendEnumChoice(string enumString, string displayName, string displayNameRef)
        {
            insertEnumChoice(new EnumChoice(enumString, displayName, displayNameRef), null);
        }

        /*
        * Adds an enum choice to the end of the allowed entries
        * @param enumChoice the enum choice object to add
        * @throws see GCVArgumentException
        */
        public virtual void appendEnumChoice(EnumChoice enumChoice)
        {
            insertEnumChoice(enumChoice, null);
        }

        /*
        * inserts a new enum at location
        *
        * @param enumStr the enum string value
        * @param display the display text for this enum string
        * @param insertionPoint the enum string at which to insert the new string, or null to append
        * @throws see GCVArgumentException
        */
        public virtual void insertEnumChoice(string enumString, string displayName, string insertionPoint)
        {
            insertEnumChoice(enumString, displayName, null, insertionPoint);
        }

        /*
        * inserts a new enum at location
        *
        * @param enumStr the enum string value
        * @param display the display text for this enum string
        * @param displayNameRef the tag for a message source name to use for display instead of the displayName
        *        for the enum string
        * @param insertionPoint the enum string at which to insert the new string, or null to append
        * @throws see GCVArgumentException
        */
        public virtual void insertEnumChoice(string enumString, string displayName, string displayNameRef,
                string insertionPoint)
        {
            EnumChoice newChoice = new EnumChoice(enumString, displayName, displayNameRef);
            if (insertionPoint == null)
            {
                insertEnumChoice(newChoice, null);
                return;
            }
            else if (choiceMap == null)
            {
                // choiceMap is created at construction, so this branch is not taken by the shown
                // code.
                throw new GCVArgumentException(GCVArgumentException.INSERTION_POINT_MESSAGE);
            }
            // The new choice is built before the insertion point is checked, so invalid text or
            // names throw first even when the insertion point is also bad.
            EnumChoice choice = findEnumChoice(insertionPoint);
            if (choice == null)
            {
                throw new GCVArgumentException(GCVArgumentException.INSERTION_POINT_MESSAGE);
            }
            insertEnumChoice(newChoice, choice);
        }

        /* inserts a new enum at location
        *
        * @param enumStr the enum string value
        * @param display the display text for this enum string
        * @param insertionPoint the enum string at which to insert the new string, or null to append
        * @throws see GCVArgumentException
        */
        public virtual void insertEnumChoice(EnumChoice enumChoice, EnumChoice insertionPoint)
        {
            //Illegal to add a duplicate enum
            string testValue = enumChoice.Value;
            // Duplicates are detected by value only; the display name plays no part.
            if (choiceMap.ContainsKey(testValue))
            {
                throw new GCVArgumentException(GCVArgumentException.DUPLICATE_ENUM_MESSAGE);
            }
            if (insertionPoint != null)
            {
                int index = choiceList.IndexOf(insertionPoint);
                if (index == -1)
                {
                    throw new GCVArgumentException(GCVArgumentException.INSERTION_POINT_MESSAGE);
                }
                // Insert places the new choice before the insertion point, taking its index; e.g.
                // inserting at "b" in [a,b,c] gives [a,new,b,c].
                choiceList.Insert(index, enumChoice);
            }
            else choiceList.Add(enumChoice);
            choiceMap.Add(enumChoice.Value, enumChoice);

            // The first choice added to an empty value becomes the current value, since the empty
            // value is not in the map.
            adjustValue();
            modified = true;
        }

        /*
        * Removes an enum and its enum choice from the current definitions. If the value of this
        * GCValue is the deleted enum choice, then the current value will be set to the first enum
        * option, or name empty if no enum choices remain
        *
        * @param enumStr the enum string value to remove
        * @return boolean true if removed, false if not found or if this is the only enum choice
        */
        public virtual bool removeEnumChoice(string enumValue)
        {
            EnumChoice choice = findEnumChoice(enumValue);
            return removeEnumChoice(choice);
        }

        /*
        * Removes an enum and its enum choice from the current definitions. If the value of this
        * GCValue is the deleted enum choice, then the current value will be set to the first enum
        * option, or name empty if no enum choices remain
        *
        * @param enumChoice the enum choice to remove
        * @return boolean true if removed, false if not found or if this is the only enum choice
        */
        public virtual bool removeEnumChoice(EnumChoice enumChoice)
        {
            // Membership is tested before Remove so the result can be reported; Remove on a
            // missing or null choice just does nothing.
            bool gotIt = choiceList.Contains(enumChoice);
            choiceList.Remove(enumChoice);
            if (enumChoice == null || !gotIt) return false;
            // The map entry goes only after a real removal, keeping list and map in step.
            choiceMap.Remove(enumChoice.Value);

            // If the removed choice was the current value, the value falls back to the first
            // remaining choice, or to empty when none remain.
            adjustValue();
            modified = true;

            return true;
        }

        /*
        * @return Iterators.all EnumChoice defined for this GCEnumValue
        */
        public IEnumerable<EnumChoice> EnumChoices
        {
            // Yields from the live list, so adding or removing choices while enumerating throws
            // from the list enumerator.
            get
            {
                foreach (var c in choiceList)
                {
                    yield return c;

                }
            }
        }

        // searches through for the enum choice tagged by enumString, 
        // returns null if can't find it
        private EnumChoice findEnumChoice(string key)
        {
            try
            {
                // The indexer throws for a missing or null key; both end up as null here.
                return choiceMap[key];
            }
            catch
            {
                return null;
            }
        }


        /*
        * @param definition the XML element to inject all this GCEnumValue's required XML to represent
        *        this GCEnumValue ond conversion of GCEnumValue to XML.
        * @see GCValue
        */
        internal override void addTypeXml(XmlElement definition)
        {

            // An enum with no value or no choices cannot be written, so the XML is never produced
            // in a state that could not be read back.
            if (enumValue == null || enumValue.Length == 0) throw new GCVStateException(GCVStateException.NO_VALUE_MESSAGE);
            if (choiceList.Count == 0) throw new GCVStateException(GCVStateException.NO_ENUM_TYPE_MESSAGE);

            XmlDocument document = definition.OwnerDocument;

            // Add the current value
            XmlElement value = document.CreateElement("value", null);
            // The value element comes before the choices, matching the order the XML constructor
            // reads.
            XmlText text = document.CreateTextNode(Value);
            value.AppendChild(text);
            definition.AppendChild(value);

            //   add the available choices for value
            foreach (EnumChoice choice in EnumChoices)
            {
                choice.toXml(definition);
            }
        }

        // Set the value to be the first on the list, if not present.
        private void adjustValue()
        {
            if (choiceList.Count == 0)
            {
                // Clearing to empty counts as a change only if there was a value to lose.
                modified = modified || this.enumValue.Length > 0;
                enumValue = String.Empty;
            }
            else if (!choiceMap.ContainsKey(enumValue))
            {
                // e.g. choices [x,y] with value "z" become value "x".
                enumValue = choiceList[0].Value;
                modified = true;
            }
        }

        /**
        * Replace the display-name of choices with a localized version by geting the value in the
        * message source associated with the displayNameRef
        *
        * @param messageSource a message source to find a localized version of the
        */
        public override void localize(LocalizedMessageSource messageSource)
        {
            // The value's own display name is localized first, then each choice's.
            base.localize(messageSource);
            foreach (var choice in EnumChoices)
            {
                choice.localize(messageSource);
            }
        }
    }
}
