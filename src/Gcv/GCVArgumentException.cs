using System;

namespace DXMLBase.Gcv
{
    /// <summary>
    /// Argument-specific GCVException; both constructors only forward to the base.
    /// </summary>
    [Serializable]
    public class GCVArgumentException : GCVException
    {
        public GCVArgumentException(int code)
            : base(code)
        { }
        /// <summary>
        /// Also passes the offending GCValue to the base.
        /// </summary>
        public GCVArgumentException(int code, GCValue value)
            : base(code, value)
        { }

    }
}
