/*
 * Base exception that carries a status level and a forward-linked chain of further status
 * exceptions. XdsStatusReport copies the level and turns each exception chained after the first
 * into a sub-report.
 */
using System;
using System.Collections.Generic;

namespace DXMLBase.Xds
{
	public abstract class XdsStatusException : Exception
	{
		protected XdsStatusException(XdsStatusReport.LevelValue level, string message) : base(message)
		{
			this.level = level;
		}

		protected XdsStatusException(XdsStatusReport.LevelValue level, string message, Exception cause) : base(message, cause)
		{
			this.level = level;
		}

		public XdsStatusReport.LevelValue Level
		{
			get { return this.level; }
		}

		/// <summary>
		/// Walks to the current tail and links end after it, which cuts end off from anything it
		/// followed before. For A-&gt;B, adding C gives A-&gt;B-&gt;C.
		/// </summary>
		public void addToChain(XdsStatusException end)
		{
			XdsStatusException tail = this;
			while (tail.next != null)
				tail = tail.next;
			tail.next = end;
			end.next = null;
			end.prev = tail;
		}

		/// <summary>
		/// Like XdsStatusReport.Chain, this walks forward through next links, from this exception
		/// to the end of the chain.
		/// </summary>
		public IEnumerable<XdsStatusException> Chain
		{
			get {
				XdsStatusException current = this;
				while (current != null) {
					yield return current;
					current = current.next;
				}
			}
		}

		private XdsStatusReport.LevelValue level;
		private XdsStatusException next;
		private XdsStatusException prev;
	}
}
