#region Using directives

using System;
using System.Xml;
using System.Collections.Generic;

#endregion

namespace DXMLBase.Xds
{
    public abstract class XdsValueBase : XdsElement
    {
        /// <summary>
        /// Values are positional: each ContentType's integer must equal the index of its name in
        /// contentTypeToString, because the static constructor casts the loop index to build the
        /// reverse map.
        /// </summary>
        public enum ContentType
        {
            String = 0,
            Int = 1,
            State = 2,
            DN = 3,
            Octet = 4,
            TeleNumber = 5,
            ClassName = 6,
            Interval = 7,
            Count = 8,
            Structured = 9,
            Time = 10
        }

        protected static string[] contentTypeToString;
        protected static Dictionary<string, ContentType> stringToContentType;
        private const string INT_FORMAT = "D";

        static XdsValueBase()
        {
            // Order must match ContentType. Adding a type means appending here and to the enum
            // together, or the string/enum mapping shifts.
            contentTypeToString = new string[]{ "string", "int", "state", "dn", "octet",
				"teleNumber", "className", "interval", "count", "structured", "time" };
            stringToContentType = new Dictionary<string, ContentType>();
            for (int i = 0; i < contentTypeToString.Length; i++)
            {
                // Dictionary.Add throws on a duplicate key, so a repeated name here would fail the
                // type initializer and make the whole class unusable.
                stringToContentType.Add(contentTypeToString[i], (ContentType)i);
            }
        }

        protected XdsValueBase(XmlElement holderElement) : base(holderElement)
        {
        }

        /// <summary>
        /// Clears both the children and association-ref, so a value reused after clearing does not
        /// keep a stale reference.
        /// </summary>
        public virtual void clearValue()
        {
            XdsUtil.removeAllChildren(XmlElement);
            XmlElement.RemoveAttribute("association-ref");
        }

        ///<summary> the raw string value of the holder element </summary>
        public virtual string Value
        {
            get
            {
                // A dn-typed value is built from association-ref plus the element text, so Value
                // and InnerText can differ for DN.
                if (Type == ContentType.DN)
                {
                    return new XdsReferentialValue(AssociationRef, XmlElement.InnerText).ToString();
                }
                return XmlElement.InnerText;
            }

            set
            {
                XmlElement.InnerText = value;
            }
        }


        ///<summary> The string value contained by the value element. </summary>
        public virtual string StringValue
        {
            get
            {
                return XmlElement.InnerText;
            }

            set
            {
                XmlElement.InnerText = value;
                Type = ContentType.String;
            }
        }


        ///<summary> The int value contained by the value element. </summary>
        public virtual int IntValue
        {
            get
            {
                return convertValueToInt();
            }

            set
            {
                // Format "D" writes plain digits with a leading minus for negatives, e.g. -42
                // becomes "-42", which int.Parse reads back.
                Value = value.ToString(INT_FORMAT);
                Type = ContentType.Int;
            }
        }


        ///<summary> The boolean value contained by the value element. </summary>
        public virtual bool StateValue
        {
            get
            {
                return convertValueToBool();
            }

            set
            {
                // Only the exact lowercase "true" reads back as true in convertValueToBool; any
                // other text reads as false.
                Value = value ? "true" : "false";
                Type = ContentType.State;
            }
        }


        ///<summary> The object interval value contained by the value element. </summary>
        public virtual int IntervalValue
        {
            get
            {
                return convertValueToInt();
            }

            set
            {
                Value = value.ToString(INT_FORMAT);
                Type = ContentType.Interval;
            }
        }


        ///<summary> The object count contained by the value element. </summary>
        public virtual int CountValue
        {
            get
            {
                return convertValueToInt();
            }

            set
            {
                Value = value.ToString(INT_FORMAT);
                Type = ContentType.Count;
            }
        }


        ///<summary> The base64 decoded bytes contained by the value element.
        ///If the Value is not a valid base64 encoded string the result is undefined. </summary>
        public virtual byte[] OctetValue
        {
            // Decoding goes through Value, so a DN-typed element decodes the referential form
            // rather than the raw text.
            get
            {
                try
                {
                    return Convert.FromBase64String(Value);
                }
                catch (Exception)
                {
                    // Malformed base64 yields an empty array, not an exception, so callers cannot
                    // tell bad data from an empty value.
                    return new byte[0];
                }
            }

            set
            {
                Value = Convert.ToBase64String(value);
                Type = ContentType.Octet;
            }
        }


        /// <summary>
        /// Get a copy of the current XdsReferentialValue.
        /// </summary>
        public virtual XdsReferentialValue ReferentialValue
        {
            get
            {
                // Returns a fresh object each time; changing it does not touch the XML until it is
                // assigned back.
                return new XdsReferentialValue(AssociationRef, XmlElement.InnerText);
            }

            set
            {
                // AssociationRef is set before Type so the DN getter sees both parts when Type
                // switches.
                AssociationRef = value.Association;
                Value = value.ObjectName;
                Type = ContentType.DN;
            }
        }

        ///<summary> A type attribute, such as "string" or "dn". </summary>
        public virtual ContentType Type
        {
            get
            {
                // A missing type attribute reads as "string", and an unknown name also falls back
                // to String in stringToType.
                return stringToType(getAttr("type", "string"));
            }

            set
            {
                // The third argument is the same default used by the getter, so both sides treat
                // "string" the same.
                setAttr("type", typeToString(value), "string");
            }
        }

        ///<summary> the association name that this element references
        /// if ((type == dn || type == structured) && associationRef != null)
        ///     this element is a _referential_ element which refers to
        ///     the object defined by associationRef, value pair </summary>
        public string AssociationRef
        {
            get
            {
                return getAttr("association-ref", string.Empty);
            }

            set
            {
                setAttr("association-ref", value, string.Empty);
            }
        }

        ///<summary> may be expanded to support application defined return contentType(s) </summary>
        ///<param name="stringValue"> a string that represents a content type which can
        ///                 be converted to a Type </param>
        ///<returns> returns the matching ContentType for the specified stringValue,
        ///                 returns the string type if no ContentType is found matching the string value </returns>
        protected virtual ContentType stringToType(string stringValue)
        {
            try
            {
                // An unknown key throws KeyNotFoundException, which the catch turns into String; a
                // null key also lands there.
                return stringToContentType[stringValue];
            }
            catch (Exception)
            {
                return ContentType.String;
            }
        }

        public static string typeToString(ContentType contentType)
        {
            try
            {
                // An out-of-range cast value throws IndexOutOfRangeException and falls back to
                // "string".
                return contentTypeToString[(int)contentType];
            }
            catch (Exception)
            {
                return "string";
            }
        }

        protected int convertValueToInt()
        {
            try
            {
                // Non-numeric, empty or out-of-range text all read as 0, the same as a real zero.
                return int.Parse(this.Value);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        protected bool convertValueToBool()
        {
            // Case-sensitive: "True" or "TRUE" read as false.
            return this.Value.Equals("true");
        }
    }
}
