// Stand-in for the maker's logging library: every line goes to standard output.
using System;
using Utility.Export;

/// <summary>
/// Hands out logs named after a type; each line reads "LEVEL Type: message".
/// </summary>
public static class XLog
{
    private static readonly IXLog s_log = new TypeLog("Log");

    public static IXLog Log
    {
        get { return s_log; }
    }

    public static IXLog GetLog<T>()
    {
        return new TypeLog(typeof(T).Name);
    }

    public static void Init()
    {
    }

    public static void Close()
    {
        Console.Out.Flush();
    }

    private class TypeLog : IXLog
    {
        private string m_strName;

        public TypeLog(string strName)
        {
            m_strName = strName;
        }

        public void Debug(object message)
        {
            Write("DEBUG", message);
        }

        public void Error(object message)
        {
            Write("ERROR", message);
        }

        public void Fatal(object message)
        {
            Write("FATAL", message);
        }

        private void Write(string strLevel, object message)
        {
            Console.Out.WriteLine(strLevel + " " + m_strName + ": " + message);
            Console.Out.Flush();
        }
    }
}
