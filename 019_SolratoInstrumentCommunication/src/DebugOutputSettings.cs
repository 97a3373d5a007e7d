using System.Runtime.Serialization;

namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Holds debug output settings.
    /// </summary>
    [DataContract]
    public class DebugOutputSettings
    {
        /// <summary>
        /// Gets or sets if output will be sent to the debug console.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ToConsole = false;

        /// <summary>
        /// Gets true if Output is enabled at all.
        /// </summary>
        public bool IsEnabled => ToConsole || !string.IsNullOrWhiteSpace(ToFileName);

        /// <summary>
        /// Gets or sets the file path of the output file. 
        /// Including %AppData%, %ApplicationName% and %ApplicationVersion%.
        /// </summary>     
        /// <example>@"%AppData%\Solrato\InstrumentCommunication.log"</example>
        /// <example>@"C:\Logs\InstrumentCommunication.log"</example>
        [DataMember(IsRequired = false)]
        public string ToFileName = "";

        /// <summary>
        /// Gets or sets the maximum file size in bytes of the log file
        /// when reaching size a new file will be created (.1 will be appended)
        /// </summary>
        [DataMember(IsRequired = false)]
        public int MaxFileSize = 50 * 1024 * 1024; /* 50 MBytes */

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugOutputSettings"/> class.
        /// </summary>
        public DebugOutputSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugOutputSettings"/> class.
        /// </summary>
        /// <param name="fileName">The target output log file</param>
        public DebugOutputSettings(string fileName)
        {
            this.ToFileName = fileName;
        }

        /// <summary>
        /// Constructor taking console and file target.
        /// </summary>
        /// <param name="logToConsole">Log to the console?</param>
        /// <param name="fileName">Log to the file?</param>
        public DebugOutputSettings(bool logToConsole, string fileName)
        {
            this.ToConsole = logToConsole;
            this.ToFileName = fileName;
        }

        /// <summary>
        /// Constructor taking console and file target.
        /// </summary>
        /// <param name="logToConsole">Log to the console?</param>
        /// <param name="fileName">Log to the file?</param>
        /// <param name="maxFileSize">Maximum target file size in bytes.</param>
        public DebugOutputSettings(bool logToConsole, string fileName, int maxFileSize)
        {
            this.ToConsole = logToConsole;
            this.ToFileName = fileName;
            this.MaxFileSize = maxFileSize;
        }
    }
}
