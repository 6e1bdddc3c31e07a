/*
 * Looks up messages by ID in a ResourceManager, falls back to the ID itself when the lookup
 * throws, and fills placeholders with string.Format.
 */
using System;
using System.Resources;

namespace DXMLBase
{
	public class LocalizedMessageSource : IMessageSource
	{
		protected internal ResourceManager bundle = null;
		protected internal LocalizedMessageSource parent = null;

		public LocalizedMessageSource(ResourceManager bundle)
		{
			this.bundle = bundle;
		}

		public virtual string getMessage(string msgID, object[] parms)
		{
			// A null parms becomes one empty argument, so "{0}" formats to nothing.
			return string.Format(getMessageString(msgID), parms == null ? new object[] { string.Empty } : parms);
		}


		public virtual string getMessageString(string msgID)
		{
			try
			{
				string str = bundle.GetString(msgID);
				return str == null ? string.Empty : str;
			}
			catch (Exception)
			{
				return msgID;
			}
		}
	}
}
