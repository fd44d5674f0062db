/*
 * Logging contract: a LoggingLevels level with a message, an optional exception, or a format
 * string with values, plus a per-level enabled check.
 */
using System;

namespace Brimeto.SCS900.Framework.Data
{
    public interface IApplicationLogger
    {
        bool IsLevelEnabled(LoggingLevels level);

        void Log(LoggingLevels level, object message);

        void Log(LoggingLevels level, object message, Exception ex);

        void LogFormatted(LoggingLevels level, string formattedMessage, params object[] values);
    }
}
