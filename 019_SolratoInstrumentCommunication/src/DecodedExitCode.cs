namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Data structure used for normalizing error exit codes from server lowlevel, intermediate and lower levels.
    /// </summary>
    public class DecodedExitCode : IDecodedExitCode
    {
        /// <summary>
        /// Exit code being decoded
        /// </summary>
        public ExitCode ExitCode             { get; set; }

        /// <summary>
        /// Name of the command, macro or program raising the exit code
        /// </summary>
        public string CommandName            { get; set; }

        /// <summary>
        /// Name of the library raising the error
        /// </summary>
        public string LibraryName            { get; set; }

        /// <summary>
        /// The error description detailed on the instrument
        /// </summary>
        public string ErrorDescription       { get; set; }

        /// <summary>
        /// Description of where the error was triggered (i.e. part of instrument)
        /// </summary>
        public string PartDescription        { get; set; }

        /// <summary>
        /// Description of the command that was running
        /// </summary>
        public string CommandDescription     { get; set; }

        /// <summary>
        /// Creates an empty instance
        /// </summary>
        public DecodedExitCode()
        {
        }

        /// <summary>
        /// Creates an empty instance with exit code set
        /// </summary>
        /// <param name="exitCode">Exit code to set</param>
        public DecodedExitCode(ExitCode exitCode)
        {
            this.ExitCode = exitCode;
        }

        /// <summary>
        /// Creates a copy of another instance
        /// </summary>
        /// <param name="source">Instance to base on</param>
        public DecodedExitCode(IDecodedExitCode source)
        {
            // A null source leaves every property at its default, with null strings, rather than
            // throwing.
            if (source == null)
            {
                return;
            }
            this.ExitCode = source.ExitCode;
            this.CommandName = source.CommandName;
            this.LibraryName = source.LibraryName;
            this.ErrorDescription = source.ErrorDescription;
            this.PartDescription = source.PartDescription;
            this.CommandDescription = source.CommandDescription;
        }
    }
}
