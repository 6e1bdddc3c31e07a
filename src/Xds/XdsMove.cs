/*
 * Typed wrapper marking a move element as an operation of type Move.
 */
using System.Xml;


namespace DXMLBase.Xds
{
    internal class XdsMove : XdsOperation
    {
        internal XdsMove(XmlElement move) : base(move, OpType.Move)
        {
        }
    }
}
