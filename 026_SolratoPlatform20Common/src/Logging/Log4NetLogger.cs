/*
 * Wraps a log4net ILog behind ILogger and forwards each level call; with a null log every
 * Is...Enabled property reports false and every write is skipped.
 */
using log4net;

namespace Solrato.Platform20.Common.Logging
{
    public class Log4NetLogger : ILogger
    {
        public Log4NetLogger(ILog log)
        {
            _log = log;
        }

        /// <summary>
        /// May be null; every member checks it before use, so a logger built on null stays silent.
        /// </summary>
        private ILog? _log;

        public bool IsDebugEnabled
        {
            get => _log != null ? _log.IsDebugEnabled : false;
        }

        public void Debug(object message)
        {
            if (_log != null)
            {
                _log.Debug(message);
            }
        }

        public bool IsInfoEnabled
        {
            get => _log != null ? _log.IsInfoEnabled : false;
        }

        public void Info(object message)
        {
            if (_log != null)
            {
                _log.Info(message);
            }
        }

        public bool IsWarnEnabled
        {
            get => _log != null ? _log.IsWarnEnabled : false;
        }

        public void Warn(object message)
        {
            if (_log != null)
            {
                _log.Warn(message);
            }
        }

        public bool IsErrorEnabled
        {
            get => _log != null ? _log.IsErrorEnabled : false;
        }

        public void Error(object message)
        {
            // Unlike the other levels, the message is made into one line: ToString, then
            // Environment.NewLine and any remaining \r become spaces, so on Windows "a\r\nb" is
            // logged as "a b" while a lone \n stays. A null message is passed on as null.
            _log?.Error(message?.ToString().Replace(System.Environment.NewLine, " ").Replace("\r", " "));
        }

        public bool IsFatalEnabled
        {
            get => _log != null ? _log.IsFatalEnabled : false;
        }

        public void Fatal(object message)
        {
            if (_log != null)
            {
                _log.Fatal(message);
            }
        }
    }
}
