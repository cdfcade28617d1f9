using System;
using System.Diagnostics;

namespace Brarovo.Framework.Common.Helpers
{
    /// <summary>
    /// Gives loggers named after the class that logs; they write to the trace listeners.
    /// </summary>
    public class LogFactory
    {
        public static readonly LogFactory Instance = new LogFactory();

        public Logger GetLogger(Type type)
        {
            return new Logger(type.FullName);
        }
    }

    public class Logger
    {
        private readonly string name;

        public Logger(string name)
        {
            this.name = name;
        }

        public void Error(string message, Exception exception)
        {
            Trace.TraceError("{0}: {1}{2}{3}", name, message, Environment.NewLine, exception);
        }
    }
}
