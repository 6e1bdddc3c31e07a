using System;
using System.Xml;

using DXMLBase.Xds;
using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
    /*******************************************************************************
    * GCIntegerValue holds an integer value
    *
    * @version  0.2.4.3
    * @see      GCValue
    ******************************************************************************/
    public class GCIntegerValue : GCValue
    {
        //  Members
        // intger value to hold and allowed range
        private int intValue;
        /// <summary>
        /// Full int limits mean no range; addTypeXml writes a bound only when it differs from these
        /// defaults.
        /// </summary>
        private int rangeLo = Int32.MinValue;
        private int rangeHi = Int32.MaxValue;

        /*
        * @param name to name this value GCValue
        */
        internal GCIntegerValue(string name)
            : base(name, GCValue.ValueType.TYPE_INTEGER)
        {
            intValue = 0;
        }

        /*
        * This constructor is used ONLY by the XML construction to build this GCIntegerValue from an XML
        * file. This assumes that an XML validity check has already been done on this definition
        * element. All necessary error checks will take place within this constructor (should never be
        * null since validity has already been checked).
        *
        * @param name to name this semantic value
        * @param definition XML defining element to build this GCIntegerValue from
        * @see GCValue
        */
        internal GCIntegerValue(string name, XmlElement definition)
            : base(name, GCValue.ValueType.TYPE_INTEGER)
        { // GOTCHA: this is a new GCValue

            // Bounds are set before the value so that the value is checked against the file's
            // range and not the default one.
            string rl = definition.GetAttribute("range-lo", XmlUtil.NULL_NAMESPACE);
            // Setting the low bound first can push the high bound up; the high bound set next then
            // lowers both if it is below, so the stored range is the file's high value when the
            // file gives lo > hi.
            if (rl.Length > 0) RangeLoString = rl;

            string rh = definition.GetAttribute("range-hi", XmlUtil.NULL_NAMESPACE);
            if (rh.Length > 0) RangeHiString = rh;

            XmlElement v = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, "value");
            if (v != null) Value = v.InnerText;
            // Loading from XML is not a user change, so flags set by the bounds and value are
            // cleared.
            resetModified();
        }

        /*
        * Returns a clone of this GCIntegerValue. The clone MUST be completely independent from
        * this GCValue object, therefor all nested GCValues (child values) are recursivly cloned/returned
        * along with this clone.
        * @param name  the name to give the clone GCValue
        * @return  new GCIntegerValue that is a completely independent copy of this GCIntegerValue
        * @see GCValue
        * @see GCValue#cloneValue()
        * @throws GCValue.IllegalCloneStateException thrown should the clone operation
        *         fail  do to internal errors (should never occur).
        */
        public override GCValue cloneValue(string name)
        {
            try
            {
                GCIntegerValue clone = new GCIntegerValue(name);
                cloneCommon(clone);
                // Fields are copied directly to skip the range clamping in the setters, which
                // could alter a value mid-copy.
                clone.intValue = intValue;
                clone.rangeLo = rangeLo;
                clone.rangeHi = rangeHi;
                return clone;
            }
            catch (GCVArgumentException gste)
            {
                throw new GCValue.IllegalCloneStateException(gste);
            }

        }

        /*
        * This value holder requires that the value be a valid integer. A value will be invalid if is
        * outside the allowable range. This may be changed, enlarged by changing the range specs for
        * this value (since the range specs take precedence over the binary value for determining valid
        * input).
        * @see GCValue#setValue(java.lang.String)
        * @throws GCValueParseException should the new value not be a parsable integer
        */
        public override void parseValue(string value)
        {
            if (value == null || value.Length == 0)
            {
                throw new GCValueParseException(GCValueParseException.NO_TEXT_MESSAGE, this);
            }

            int ret = 0;
            try
            {
                // Int32.Parse accepts the current culture's format, including surrounding white
                // space and a leading sign.
                ret = Int32.Parse(value);
            }
            catch (OverflowException)
            {
                // A number too large or small for int is reported as invalid text, not as a bad
                // character.
                throw new GCValueParseException
                        (GCValueParseException.INVALID_TEXT_MESSAGE, this);
            }
            catch (FormatException)
            {
                // On a format error the offending character's position is found and reported; e.g.
                // "12a" reports index 2.
                int i = 0;
                // A leading minus is skipped so it is not taken as a bad character.
                if (value[i] == '-')
                {
                    i++;
                }
                // If every character is a digit (a lone "-"), the last character is reported.
                while (i < value.Length)
                {
                    char c = value[i];
                    if (c < '0' || c > '9')
                    {
                        throw new GCValueParseException
                                (GCValueParseException.INVALID_CHAR_MESSAGE, i, this);
                    }
                    i++;
                }
                throw new GCValueParseException
                        (GCValueParseException.INVALID_CHAR_MESSAGE, value.Length - 1, this);
            }
            // Range is checked on the parsed number; e.g. with range 1..10, "0" fails and "10"
            // passes.
            if (ret < this.RangeLo || ret > this.RangeHi)
            {
                throw new GCValueParseException(GCValueParseException.INVALID_TEXT_MESSAGE, this);
            }
        }

        //		GCValue Value methods
        /*
        * If the Integer value held exceeds RangeHi, the Integer value will be changed to RangeHi, if
        * the Integer value is less then RangeLo it will deflate to RangeLo.
        * @return integer value allowable between RangeLo and RangeHi
        */
        public virtual int IntegerValue
        {
            get
            {
                return intValue;
            }

        }

        /*
        * This value holder requires that the value be a valid integer. A value will be invalid if is
        * outside the allowable range. This may be changed, enlarged by changing the range specs for
        * this value (since the range specs take precedence over the binary value for determining valid
        * input).
        * @see GCValue#setValue(java.lang.String)
        */
        public override string Value
        {
            get
            {
                return intValue.ToString();
            }
            set
            {
                // parseValue throws for empty, malformed or out-of-range text, so only valid text
                // reaches the parse below.
                parseValue(value);
                try
                {
                    int newValue = Int32.Parse(value);
                    // Setting the same number again leaves the flag as it was.
                    modified = modified || this.intValue != newValue;
                    intValue = newValue;
                }
                catch (FormatException)
                {
                }
            }
        }


        /*
        * @return int low value of this GCIntegerValue
        */
        public virtual int RangeLo
        {
            get
            {
                return rangeLo;
            }
            set
            {
                // Only a real change to the bound marks the value modified.
                modified = modified || rangeLo != value;
                rangeLo = value;

                // Raising the low bound above the high bound drags the high bound up to it; e.g.
                // range 1..5 with lo set to 8 becomes 8..8.
                if (rangeHi < rangeLo)
                {
                    rangeHi = rangeLo;
                }
                // The value is clamped into the new range without setting the modified flag for
                // the value itself.
                if (intValue < rangeLo)
                {
                    intValue = rangeLo;
                }
            }

        }

        /*
        * Convience method for reading/writing rangeLo as a String. Internally the GCIntegerValue stores
        * rangeLo as an int. In the case that a null argument is given, just no operation will take
        * place.
        * @param range the lower range boundary as a String
        * @throws GCVArgumentException if the argument is an invalid number
        */
        public virtual string RangeLoString
        {
            get
            {
                return RangeLo.ToString();
            }
            set
            {
                // A null argument changes nothing.
                if (value == null) return;
                try
                {
                    RangeLo = Int32.Parse(value);
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    throw new GCVArgumentException(GCVArgumentException.VALUE_MESSAGE);
                }
            }

        }

        /*
        * @return int high value of this GCIntegerValue
        */
        public virtual int RangeHi
        {
            get
            {
                return rangeHi;
            }
            set
            {
                modified = modified || rangeHi != value;
                rangeHi = value;

                // Lowering the high bound below the low bound drags the low bound down to it; e.g.
                // range 5..9 with hi set to 2 becomes 2..2.
                if (rangeLo > rangeHi)
                {
                    rangeLo = rangeHi;
                }
                // The value is clamped down to the new high bound.
                if (intValue > rangeHi)
                {
                    intValue = rangeHi;
                }
            }
        }


        /*
        * Convience method for reading/writing rangeHi as a String. Internally the GCIntegerValue stores
        * rangeHi as an int. In the case that a null argument is given, just no operation will take
        * place.
        * @param range the upper range boundary as a String
        * @throws GCVArgumentException if the argument is an invalid number
        */
        public virtual string RangeHiString
        {
            get
            {
                return RangeHi.ToString();
            }
            set
            {
                // A null argument changes nothing.
                if (value == null) return;
                try
                {
                    RangeHi = Int32.Parse(value);
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    throw new GCVArgumentException(GCVArgumentException.VALUE_MESSAGE);
                }
            }

        }

        // GCValue Operations
        /*
        * @param definition the XML element to inject all this GCIntegerValue's required XML to represent
        *        this GCValue
        * @see GCValue
        */
        internal override void addTypeXml(XmlElement definition)
        {
            XmlDocument document = definition.OwnerDocument;

            // set the value range attributes
            if (RangeLo != Int32.MinValue)
                definition.SetAttribute("range-lo", null, System.Convert.ToString(RangeLo));

            // Default bounds are left out so that an unbounded value writes no range attributes.
            if (RangeHi != Int32.MaxValue)
                definition.SetAttribute("range-hi", null, System.Convert.ToString(RangeHi));

            // Add the current value
            XmlElement value = document.CreateElement("value", null);
            // Value is written after the range attributes; the XML constructor reads the range
            // first too.
            XmlText text = document.CreateTextNode(Value);
            value.AppendChild(text);
            definition.AppendChild(value);
        }
    }
}
