/*
 * Adapts a log4net logger to the application's IApplicationLogger interface, so callers log
 * through LoggingLevels instead of calling log4net directly. Every method switches on the same
 * five levels and forwards to the matching log4net member, with Warning mapped to log4net's Warn.
 * A level outside those five throws ArgumentOutOfRangeException rather than being dropped.
 */
using System;
using Brimeto.SCS900.Framework.Data;

class Log4NetLogger : IApplicationLogger
{
    private log4net.ILog m_log;

    /// <summary>
    /// Private, so instances come only from Create; the wrapped logger is kept for the object's
    /// lifetime and never replaced.
    /// </summary>
    private Log4NetLogger(log4net.ILog log)
    {
        m_log = log;
    }

    public static Log4NetLogger Create(log4net.ILog log)
    {
        return new Log4NetLogger(log);
    }

    /// <summary>
    /// Lets callers skip building costly messages when log4net would discard them; Program sets the
    /// root level to All, so there every mapped level reports true.
    /// </summary>
    public bool IsLevelEnabled(LoggingLevels level)
    {
        switch (level)
        {
            case LoggingLevels.Debug:
                return m_log.IsDebugEnabled;
            case LoggingLevels.Error:
                return m_log.IsErrorEnabled;
            case LoggingLevels.Fatal:
                return m_log.IsFatalEnabled;
            case LoggingLevels.Info:
                return m_log.IsInfoEnabled;
            case LoggingLevels.Warning:
                return m_log.IsWarnEnabled;
        }
        // Reached only by a LoggingLevels value that no case above matches, such as an undefined
        // number cast to the enum.
        throw new ArgumentOutOfRangeException("Unable to map logger level");
    }

    public void Log(LoggingLevels level, object message)
    {
        switch (level)
        {
            case LoggingLevels.Debug:
                m_log.Debug(message);
                return;
            case LoggingLevels.Error:
                m_log.Error(message);
                return;
            case LoggingLevels.Fatal:
                m_log.Fatal(message);
                return;
            case LoggingLevels.Info:
                m_log.Info(message);
                return;
            case LoggingLevels.Warning:
                m_log.Warn(message);
                return;
        }
        throw new ArgumentOutOfRangeException("Unable to map logger level");
    }

    /// <summary>
    /// Same mapping as the two-argument overload, but the exception is handed to log4net so that
    /// its details are recorded with the message.
    /// </summary>
    public void Log(LoggingLevels level, object message, Exception ex)
    {
        switch (level)
        {
            case LoggingLevels.Debug:
                m_log.Debug(message, ex);
                return;
            case LoggingLevels.Error:
                m_log.Error(message, ex);
                return;
            case LoggingLevels.Fatal:
                m_log.Fatal(message, ex);
                return;
            case LoggingLevels.Info:
                m_log.Info(message, ex);
                return;
            case LoggingLevels.Warning:
                m_log.Warn(message, ex);
                return;
        }
        throw new ArgumentOutOfRangeException("Unable to map logger level");
    }

    /// <summary>
    /// The values array passes unchanged to log4net's Format methods, which substitute the values
    /// into placeholders such as {0} in formattedMessage.
    /// </summary>
    public void LogFormatted(LoggingLevels level, string formattedMessage, params object[] values)
    {
        switch (level)
        {
            case LoggingLevels.Debug:
                m_log.DebugFormat(formattedMessage, values);
                return;
            case LoggingLevels.Error:
                m_log.ErrorFormat(formattedMessage, values);
                return;
            case LoggingLevels.Fatal:
                m_log.FatalFormat(formattedMessage, values);
                return;
            case LoggingLevels.Info:
                m_log.InfoFormat(formattedMessage, values);
                return;
            case LoggingLevels.Warning:
                m_log.WarnFormat(formattedMessage, values);
                return;
        }
        throw new ArgumentOutOfRangeException("Unable to map logger level");
    }
}
