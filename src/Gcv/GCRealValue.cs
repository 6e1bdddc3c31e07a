using System;
using System.Globalization;
using System.Numerics;
using System.Xml;
using DXMLBase.Xds;
using DXMLBase.Xml;

namespace DXMLBase.Gcv
{
	
	/// <summary> The GCRealValue type represents a simple-content double value.
	/// 
	/// </summary>
    public class GCRealValue:GCValue
    {
        /// <summary> The Value is internally stored and manipulated as a number but is
        /// parsed to and from Strings.  The format is general, in the form of
        /// [-][digit]*[.[digit]*].  If there are no digits before the decimal point,
        /// then a zero is assumed.  The same behavior occurs after the decimal
        /// point when there are no digits specified (though it is unnecessary
        /// in that case).
        /// 
        /// </summary>
        override public String Value
        {
            get
            {
                return getStringValue(realValue);
            }
            
            set
            {
                // parseValue rejects empty, non-numeric, infinite and out-of-range text before the
                // stored number changes.
                parseValue(value);
                double val = convertToNumber(value);
                modified = (modified || (realValue != val));
                realValue = val;
            }
        }

		private double realValue = 0.0;
		private double rangeLo = double.MinValue;
		private double rangeHi = double.MaxValue;


        ///<summary>Returns the value as a double.</summary>
        public virtual double RealValue
        {
            get
            {
                return realValue;
            }

            // This setter does no range check, unlike Value.
            set
            {
                modified = (modified || (realValue != value));
                realValue = value;
            }
        }
        
        public virtual double RangeLo 
        {
           get
           {
               return rangeLo;
           }
           
           // Raising the low bound pulls the high bound and the current value up with it; for
           // example, with range 0..5 and value 2, RangeLo = 8 gives range 8..8 and value 8.
           set
           {
              modified = (modified || rangeLo != value);
              rangeLo = value;
              if (rangeHi < rangeLo)
              {
                  rangeHi = rangeLo;
              }
              if (realValue < rangeLo)
              {
                  realValue = rangeLo;
              }
           }
        }
           
        public virtual String RangeLoString 
        {
            get
            {
                return getStringValue(RangeLo);
            }
            
            set
            {
                double val = convertToNumber(value);
                
                // NaN here means the text would not parse; infinite bounds are refused so range
                // attributes always hold finite numbers.
                if (double.IsNaN(val) || double.IsInfinity(val))
                {
                    throw new GCVArgumentException(GCVException.IAE_BAD_RANGE_SPEC);
                }
                
                RangeLo = val;
            }
        }

        public virtual double RangeHi 
        {
           get
           {
               return rangeHi;
           }
           
           // Lowering the high bound pulls the low bound and the value down with it; for example,
           // with range 3..10 and value 7, RangeHi = 1 gives range 1..1 and value 1.
           set
           {
              modified = (modified || rangeHi != value);

              rangeHi = value;
              if (rangeLo > rangeHi)
              {
                 rangeLo = rangeHi;
              }
              if (realValue > rangeHi)
              {
                  realValue = rangeHi;
              }
           }
        }

        public virtual String RangeHiString 
        {
            get
            {
                return getStringValue(RangeHi);
            }
            
            set
            {
                double val = convertToNumber(value);
                
                if (double.IsNaN(val) || double.IsInfinity(val))
                {
                    throw new GCVArgumentException(GCVException.IAE_BAD_RANGE_SPEC);
                }
                
                RangeHi = val;
            }
        }

		/// <summary> Constructs a new GCRealValue with the given name and value.
		/// 
		/// </summary>
		/// <param name="name">the name.
		/// 
		/// </param>
        internal GCRealValue(String name):base(name, GCValue.ValueType.TYPE_REAL)
        {
            realValue = 0.0;
        }
        
		/// <summary> Internal-use constructor specific to XML parsing.
		/// 
		/// </summary>
		/// <param name="name">the name.
		/// </param>
		/// <param name="definition">the XML definition.
		/// </param>
		internal GCRealValue(String name, XmlElement definition):base(name, GCValue.ValueType.TYPE_REAL)
		{
			/* Handle name, range attributes */
            String rangeString = definition.GetAttribute("range-lo", XmlUtil.NULL_NAMESPACE);
            // Range attributes are applied before the value so the value is checked against them.
            if (rangeString.Length > 0)
            {
                RangeLoString = rangeString;
            }
            rangeString = definition.GetAttribute("range-hi", XmlUtil.NULL_NAMESPACE);
            if (rangeString.Length > 0)
            {
                RangeHiString = rangeString;
            }
			
			/* Handle RealValue value. */
			XmlElement valueElement = XdsUtil.getFirstChildElementByTagName(definition, XmlUtil.NULL_NAMESPACE, "value");
			if (valueElement != null)
			{
				Value = valueElement.InnerText;
			}
			resetModified();
		}

		/// <summary> GCRealValue-specific clone implementation.
		/// 
		/// </summary>
		// @Override (from GCValue)
		public override GCValue cloneValue(String name)
		{
			try 
            {
                GCRealValue ret = new GCRealValue(name);
                cloneCommon(ret);
                ret.realValue = realValue;
                ret.rangeLo = rangeLo;
                ret.rangeHi = rangeHi;
                return ret;
			}
            catch (GCVArgumentException e) 
            {
				throw new IllegalCloneStateException(e);
			}
		}

		// @Override (from GCValue)
		public override void  parseValue(String value)
		{
			if (value == null || value.Length == 0)
			{
				throw new GCValueParseException(GCVException.IAE_NULL_STRING, this);
			}
			
			double val = convertToNumber(value);
			
			// On a parse failure the text is scanned again only to report which character is bad;
			// for example, "1.2.3" fails at index 3, the second dot.
			if (Double.IsNaN(val))
			{
				int i = 0;
				if (value[i] == '-')
				{
					i++;
				}
				
				bool seenDigit = false;
				bool seenDecimal = false;
				for (; i < value.Length; i++)
				{
					char c = value[i];
					if (c == '.')
					{
						if (!seenDigit || seenDecimal)
						{
							throw new GCValueParseException(GCVException.IAE_BAD_CHARACTER, i, this);
						}
						seenDecimal = true;
					}
					else if (c >= '0' && c <= '9')
					{
						seenDigit = true;
					}
					else
					{
						throw new GCValueParseException(GCVException.IAE_BAD_CHARACTER, i, this);
					}
				}
				
				// Text that passes the scan but still does not parse gets code 4 if it ends in a
				// dot and code 3 otherwise.
				if (value[value.Length - 1] == '.')
				{
					throw new GCValueParseException(GCVException.ERR_VALUE_INCOMPLETE, this);
				}
				else
				{
					throw new GCValueParseException(GCValueParseException.INVALID_TEXT_MESSAGE, this);
				}
			}
			
			if (Double.IsInfinity(val))
			{
				throw new GCValueParseException(GCValueParseException.INVALID_TEXT_MESSAGE, this);
			}
			
			if (val < RangeLo || val > RangeHi)
			{
				throw new GCValueParseException(GCValueParseException.INVALID_TEXT_MESSAGE, this);
			}
		}
		
		
		// @Override (from GCValue)
		internal override void  addTypeXml(XmlElement definition)
		{
			XmlDocument doc = definition.OwnerDocument;
			
			/* Add range indications. */
			if (RangeLo != Double.MinValue)
			{
                definition.SetAttribute("range-lo", null, RangeLoString);
			}
			if (RangeHi != Double.MaxValue)
			{
                definition.SetAttribute("range-hi", null, RangeHiString);
			}
			
			/* Add RealValue value element. */
			XmlElement valueElement = doc.CreateElement("value", null);
			valueElement.AppendChild(doc.CreateTextNode(Value));
			definition.AppendChild(valueElement);
		}

        private static String getStringValue(double number)
        {
            // Whole numbers are written in full without a decimal part, for example 5.0 becomes
            // "5"; others use the round-trip form, so 2.75 stays "2.75" and 0.04 stays "0.04".
            // Both use the invariant culture, whose decimal mark is the dot.
            return (System.Math.Floor(number) == number) ? new BigInteger(number).ToString(CultureInfo.InvariantCulture) : number.ToString("R", CultureInfo.InvariantCulture);
		}

		private static double convertToNumber(String str)
		{
            try 
            {
                // double.Parse reads the dot form of the invariant culture; any failure is mapped
                // to NaN.
                return double.Parse(str, CultureInfo.InvariantCulture);
			} 
            catch
            {
                return double.NaN;
			}
		}
	}
}
