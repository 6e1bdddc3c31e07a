/*
 * Serializable argument exception that gives six of the base exception's error codes alternate
 * names and passes a code, and optionally a value, to the base constructors.
 */
using System;

namespace DXMLBase.Gcv
{
    [Serializable]
    public class GCVArgumentException : GCVException
    {
        /// <summary>
        /// Each constant equals a base error code, so either name gives the same code.
        /// </summary>
        public const int DISPLAY_NAME_MESSAGE = GCVException.ERR_MISSING_DISPLAY_NAME;
        public const int ENUM_VALUE_MESSAGE = GCVException.ERR_VALUE_NULL;
        public const int INSERTION_POINT_MESSAGE = GCVException.ERR_INSERTION_POINT_NOT_FOUND;
        public const int DUPLICATE_ENUM_MESSAGE = GCVException.ERR_DUPLICATE_ENUM_CHOICE;
        public const int HIDDEN_DUPLICATE_NAME_MESSAGE = GCVException.ERR_DUPLICATE_VALUE_NAME;
        public const int VALUE_MESSAGE = GCVException.ERR_BAD_RANGE_VALUE;
        public GCVArgumentException(int code)
            : base(code)
        { }
        public GCVArgumentException(int code, GCValue value)
            : base(code, value)
        { }

    }
}
