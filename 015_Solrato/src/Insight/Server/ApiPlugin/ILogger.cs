namespace Solrato.Insight.Server.ApiPlugin
{
   /// <summary>
   /// Defines a simple interface for logging a simple message.
   /// </summary>
   public interface ILogger
   {
      /// <summary>
      /// Determines whether the specified logging level will result in a log message.
      /// </summary>
      /// <param name="level">The level to query.</param>
      /// <returns><c>true</c> if a log message will be generated; otherwise, <c>false</c>.</returns>
      bool IsLevelEnabled(LogLevel level);

      /// <summary>
      /// Logs the specified plain-text message, using the specified logging level.
      /// </summary>
      /// <param name="message">The plain-text message to log.</param>
      /// <param name="level">The logging level to use.</param>
      void Log(string message, LogLevel level = LogLevel.Info);
   }

   /// <summary>
   /// Log4Net's logging levels, less Off, and with a Debug value.
   /// </summary>
   public enum LogLevel
   {
      /// <summary>
      /// Verbose debugging logging.
      /// </summary>
      Debug = 0,

      /// <summary>
      /// Information-level logging.
      /// </summary>
      Info = 1000000,

      /// <summary>
      /// A warning message.
      /// </summary>
      Warning = 2000000,

      /// <summary>
      /// An error has occurred.
      /// </summary>
      Error = 3000000,

      /// <summary>
      /// A fatal error has occurred.
      /// </summary>
      Fatal = 4000000,

      /// <summary>
      /// This only ever applies to log analysis, and never to logging itself.
      /// Using this as a threshold means that everything should be logged.
      /// </summary>
      All = int.MaxValue,
   }
}
