/*
 * Declares a lookup turning a message ID and parameters into text.
 */
namespace DXMLBase
{
	public interface IMessageSource
	{
		string getMessage(string msgID, object[] parms);
	}
}
