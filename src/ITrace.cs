namespace DXMLBase {
	using System;
	using System.Xml;
	/*
		The ITrace interface is used by Diagnostic clients to report trace
		messages from the driver.  Although defined in the shim, the trace
		interface is actually defined by the client of the driver.  During init the
		shim receives an ITrace object from the client.  The shim may use the
		ITrace object at any time after init to send trace messages to the client.

		Notice that the client can control filtering of messages on a per object
		instance basis by only passing non-null ITrace objects to objects
		which emit messages she is interested in.  The client can also control
		filtering of messages by only generating messages with trace values
		greater than or equal to a specified threshhold.
	*/
	public interface ITrace
	{

		/// <summary>
		/// Callers compare level against Level to skip building messages that would be filtered
		/// out.
		/// </summary>
		void trace(int level, String message);

		void trace(int level, System.Xml.XmlDocument document);

		/// <summary>
		/// Messages at or above this level are meant to be reported.
		/// </summary>
		int Level { get; }

	}//ITrace
}//DXMLBase
