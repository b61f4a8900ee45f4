using System;
using System.Diagnostics;

namespace Dordetro.Common.Diagnostics
{
    /// <summary>
    /// Writes log entries for one class through System.Diagnostics.Trace. The level comes from the
    /// "Dordetro" trace switch of the application's config file and is Info when none is set.
    /// </summary>
    public class LogWrapper
    {
        private static TraceSwitch _Switch = new TraceSwitch("Dordetro", "Dordetro log level", "Info");

        private string _Name;

        public LogWrapper(Type type)
        {
            _Name = type.FullName;
        }

        public bool IsInfoEnabled
        {
            get { return _Switch.TraceInfo; }
        }

        public bool IsErrorEnabled
        {
            get { return _Switch.TraceError; }
        }

        public void Info(object message)
        {
            Trace.TraceInformation("{0}: {1}", _Name, message);
        }

        public void Error(object message)
        {
            Trace.TraceError("{0}: {1}", _Name, message);
        }

        public void Error(object message, Exception exception)
        {
            Trace.TraceError("{0}: {1} {2}", _Name, message, exception);
        }
    }
}
