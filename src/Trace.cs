/*
 * Formats trace messages and sends them to a pluggable output strategy. Implementation types
 * register in a shared static map under a priority. Each Trace instance builds the type with the
 * smallest priority key and routes all output through it. The overloads check the requested level
 * against the strategy's Level, resolve message IDs through an IMessageSource, and put the
 * instance identifier and the current indentation in front of the text. A type must be registered
 * before the first Trace is constructed, or construction throws.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Reflection;

namespace DXMLBase
{
  public class Trace
  {
    private const String MSG_FORMAT        = "tm_fmt"    ;
    private const String MSG_NULL_DOCUMENT = "tm_nd"     ;

    /// <summary>
    /// Levels are compared as numbers: a message at level L is emitted only when the strategy's
    /// Level is at least L and above NO_TRACE, so XML_TRACE output needs a higher setting than
    /// DEFAULT_TRACE output.
    /// </summary>
    public const int NO_TRACE      = 0;
    public const int DEFAULT_TRACE = 1;
    public const int XML_TRACE     = 2;

    public virtual int TraceLevel { get { return tracer.Level; } }

    private string identifier;
    private int    tabCount;
    private Stack<int>  stack;

    private ITrace tracer;

    /// <summary>
    /// A SortedList keeps the keys in ascending order, so its first value is the type with the
    /// smallest priority. Registering a second type under the same priority makes Add throw
    /// ArgumentException.
    /// </summary>
    private static SortedList<double, Type> implMap = new SortedList<double, Type>();

    public static void registerImpl(Type implementation, double priority)
    {
      lock (implMap)
      {
        implMap.Add(priority, implementation);
      }
    }

    private static readonly String[] TABS = { "", "  ", "    ", "      ", "        ", "          ", "            " };

    private static LocalizedMessageSource  messageSource ;

    static Trace() {
      messageSource  = new LocalizedMessageSource(TraceRes.ResourceManager);
      // nullDocumentMsg has no initializer of its own, so the value assigned here is the one that
      // stays in place.
      nullDocumentMsg       = messageSource.getMessageString(MSG_NULL_DOCUMENT  );
    }

    private static String nullDocumentMsg;

    public Trace(String identifier)
    {
      this.identifier = identifier;

      Type strategyType = null;
      lock (implMap)
      {
        // Only the first value is taken, which is the smallest priority key. The lock stops a
        // concurrent registerImpl from changing the list during the enumeration.
        foreach (Type impl in implMap.Values)
        {
          strategyType = impl;
          break;
        }
      }
      if (strategyType == null)
        throw new ApplicationException("Unable to find a TraceInterface implementation");

      try
      {
        // GetConstructor returns null when the type has no public parameterless constructor. The
        // exception that Invoke then throws, like a failing constructor or cast, is rethrown as
        // ApplicationException carrying only its message.
        ConstructorInfo ctor = strategyType.GetConstructor(Type.EmptyTypes);
        tracer = (ITrace)ctor.Invoke(new object[0]);
      }
      catch (Exception e)
      {
        throw new ApplicationException("Unable to construct a TraceInterface instance: " + e.Message);
      }
    }

    /// <summary>
    /// The argument replaces the indent outright rather than adding to it. The old value is saved
    /// so that popIndent can restore it. While Level is NO_TRACE, both push and pop are ignored.
    /// </summary>
    public virtual void pushIndent(int tabCount)
    {
      if (tracer.Level > NO_TRACE)
      {
        if (stack == null)
        {
          stack = new Stack<int>();
        }
        stack.Push(this.tabCount);
        this.tabCount = tabCount;
      }
    }

    public virtual void popIndent()
    {
      // Popping an empty stack is ignored and leaves the current indent in place.
      if (tracer.Level > NO_TRACE && stack != null && stack.Count != 0)
      {
        tabCount = stack.Pop();
      }
    }

    /// <summary>
    /// Unlike push and pop, this runs at any level and discards every saved indent.
    /// </summary>
    public virtual void resetIndent()
    {
      this.tabCount = 0;
      if (stack != null)
      {
        stack.Clear();
      }
    }

    public virtual void trace(String message) 
    { 
      trace(message, DEFAULT_TRACE); 
    }

    public virtual void trace(String messageID, IMessageSource messageSource) 
    {
      if (tracer.Level > NO_TRACE)
      {
        // A bare null binds to the Object[] overload, the more specific candidate, so getMessage
        // receives a null parameter array rather than an array that holds null. The same choice
        // applies to the call below that takes a level.
        trace(messageID, messageSource, null);
      }
    }

    public virtual void trace(String msgID, IMessageSource messageSource, int level) 
    {
      int traceLevel = tracer.Level;
      if (traceLevel >= level && traceLevel > NO_TRACE)
      {
        trace(msgID, messageSource, null, level);
      }
    }

    public virtual void trace(String messageID, IMessageSource messageSource, Object parm1) 
    {
      if (tracer.Level > NO_TRACE)
      {
        trace(messageID, messageSource, new Object[] { parm1 });
      }
    }
    public virtual void trace(String messageID, IMessageSource messageSource, Object parm1, int level) 
    {
      int traceLevel = tracer.Level;
      if (traceLevel >= level && traceLevel > NO_TRACE)
      {
        trace(messageID, messageSource, new Object[] { parm1 }, level);
      }
    }

    public virtual void trace(String messageID, IMessageSource messageSource, Object parm1, Object parm2) 
    {
      if (tracer.Level > NO_TRACE)
      {
        trace(messageID, messageSource, new Object[] { parm1, parm2 });
      }
    }
    public virtual void trace(String messageID, IMessageSource messageSource, Object parm1, Object parm2, int level) 
    {
      int traceLevel = tracer.Level;
      if (traceLevel >= level && traceLevel > NO_TRACE)
      {
        trace(messageID, messageSource, new Object[] { parm1, parm2 }, level);
      }
    }

    public virtual void trace(String messageID, IMessageSource messageSource, Object parm1, Object parm2, Object parm3)
    {
      if (tracer.Level > NO_TRACE)
      {
        trace(messageID, messageSource, new Object[] { parm1, parm2, parm3 });
      }
    }

    public virtual void trace(String messageID, IMessageSource messageSource, Object parm1, Object parm2, Object parm3, int level)
    {
      int traceLevel = tracer.Level;
      if (traceLevel >= level && traceLevel > NO_TRACE)
      {
        trace(messageID, messageSource, new Object[] { parm1, parm2, parm3 }, level);
      }
    }

    public virtual void trace(String messageID, IMessageSource messageSource, Object[] parms) 
    {
      if (tracer.Level > NO_TRACE)
      {
        // The message is looked up only after the level check passes, so disabled tracing resolves
        // nothing. This overload reports at DEFAULT_TRACE.
        tracer.trace(DEFAULT_TRACE, buildMessage(messageSource.getMessage(messageID, parms)));
      }
    }

    public virtual void trace(String messageID, IMessageSource messageSource, Object[] parms, int level) 
    {
      int traceLevel = tracer.Level;
      if (traceLevel >= level && traceLevel > NO_TRACE)
      {
        tracer.trace(level, buildMessage(messageSource.getMessage(messageID, parms)));
      }
    }

    public virtual void trace(String message, int level) 
    {
      int traceLevel = tracer.Level;
      if (traceLevel >= level && traceLevel > NO_TRACE)
      {
        // Example: with Level 1, trace("x", XML_TRACE) is dropped, while trace("x", DEFAULT_TRACE)
        // reaches the strategy after buildMessage.
        tracer.trace(level, buildMessage(message));
      }
    }

    public virtual void trace(XmlDocument document) 
    {
      trace(document, XML_TRACE);
    }

    public virtual void trace(XmlDocument document, int level) 
    {
      int traceLevel = tracer.Level;
      if (traceLevel >= level && traceLevel > NO_TRACE)
      {
        if (document == null) 
        {
          // The null-document text gets the identifier and indent in trace(String, int).
          trace(nullDocumentMsg, level);
        }
        else 
        {
          // The strategy receives the document object itself, so on this path no identifier or
          // indent is added.
          tracer.trace(level, document);
        }
      }
    }

    private String buildMessage(String message) 
    {
      if (identifier == null && tabCount == 0) 
      {
        return message;
      }

      String tabs;
      try 
      {
        // Indent levels 0 to 6 come from TABS at two spaces per level. A larger count throws
        // IndexOutOfRangeException, and the catch then builds the same pattern by hand, so
        // tabCount 8 gives 16 spaces.
        tabs = TABS[tabCount];
      }
      catch (IndexOutOfRangeException) 
      {
        StringBuilder sb = new StringBuilder(tabCount);
        for (int i = 0; i < tabCount; i++) 
          sb.Append("  ");      
        tabs = sb.ToString();
      }

      if (identifier != null) 
      {
        // The identifier, the indent string and the message become the three arguments of the
        // localized format resource. Without an identifier, only the indent is put in front of the
        // message.
        return messageSource.getMessage(MSG_FORMAT, new object[] { identifier, tabs, message } );
      }
      return tabs + message;
    }
  }
}
