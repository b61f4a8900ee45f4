using System;

namespace Dordetro.Common.Diagnostics
{
    /// <summary>
    /// An exception that writes itself to the error log of the class that raises it.
    /// </summary>
    [Serializable]
    public class LoggedException : Exception
    {
        public LoggedException(Type source)
            : this(source, string.Format("Error in {0}", source.FullName))
        {
        }

        public LoggedException(Type source, string message)
            : base(message)
        {
            LogWrapper log = new LogWrapper(source);
            if (log.IsErrorEnabled) log.Error(message);
        }
    }
}
