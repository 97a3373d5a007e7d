using System.Runtime.Serialization;
using System.Text;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    /// <summary>
    /// Exception class for configuration exceptions
    /// </summary>
    [System.Serializable]
    public class ConfigurationException : System.Exception
    {
        /// <summary>
        /// Stays null when no arguments are given. GetExceptionString covers that case.
        /// </summary>
        private readonly string[] _arguments;
        private ConfigurationExceptionType _exceptionType;

        /// <summary>
        /// Public accessor to the exception type member variable
        /// </summary>
        public ConfigurationExceptionType ExceptionType
        {
            get { return _exceptionType; }
            private set { _exceptionType = value; }
        }

        /// <summary>
        /// Get the exception argument strings
        /// </summary>
        public string[] Arguments()
        {
            return _arguments;
        }

        /// <summary>
        /// Protected constructor used when deserializing the serialized object
        /// </summary>
        protected ConfigurationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These names must match the ones written in GetObjectData, or deserialization fails.
            ExceptionType = (ConfigurationExceptionType)info.GetValue("_exceptionType", typeof(ConfigurationExceptionType));
            _arguments = (string[])info.GetValue("_arguments", typeof(string[]));
        }

        /// <summary>
        /// Constructor for exceptions with no extra arguments
        /// </summary>
        /// <param name="type">The exception type</param>
        public ConfigurationException(ConfigurationExceptionType type)
            : base(type.ToString())
        {
            ExceptionType = type;
        }

        /// <summary>
        /// Constructor for exceptions with a wrapped inner exception
        /// </summary>
        /// <param name="type">The exception type</param>
        /// <param name="innerException">The original exception that was caught and should be wrapped</param>
        public ConfigurationException(ConfigurationExceptionType type, System.Exception innerException)
            : base(type.ToString(), innerException)
        {
            ExceptionType = type;
        }

        /// <summary>
        /// Constructor for exceptions with extra arguments
        /// </summary>
        /// <param name="type">The exception type</param>
        /// <param name="arguments">An optional list of arguments giving more information about the exception</param>
        public ConfigurationException(ConfigurationExceptionType type, params string[] arguments)
            : base(type.ToString())
        {
            ExceptionType = type;
            _arguments = arguments;
        }

        /// <summary>
        /// Implementation of the serializable interface
        /// Adds the extra values of this class to the serialized object
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_exceptionType", ExceptionType); ;
            info.AddValue("_arguments", _arguments);
        }

        /// <summary>
        /// Creates a human readable string containing exception information
        /// </summary>
        /// <param name="ex">The exception</param>
        /// <param name="header">A header the description should start with</param>
        /// <returns>A string containing the header, the exception type and the arguments</returns>
        public static string GetExceptionString(ConfigurationException ex, string header)
        {
            // The header, the type on the first line, then the arguments joined by tabs, for
            // example "Load - InvalidSectionFormat\n" with nothing after it when there are no
            // arguments.
            return new StringBuilder(header).Append(" - ").Append(ex.ExceptionType).AppendLine()
                .Append(string.Join("\t", ex._arguments ?? new string[0])).ToString();
        }
    }
}
