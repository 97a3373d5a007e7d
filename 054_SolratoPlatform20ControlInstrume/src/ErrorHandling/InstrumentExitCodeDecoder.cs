/*
 * Turns an instrument exit code into a command name, library name, description and user message.
 * It reads a per-instrument-type exit code list and a shared user-message file, both in the System
 * folder under the application base directory. An interface exit code is converted by formatting
 * it as text and parsing it back. When no type is given, the static ConnectedInstrumentType
 * chooses the list file. TryGetForSystemOrFallBackToDefault uses a type-specific list only if that
 * file exists. Decoding failures are caught and recorded in ErrorDescription instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.ErrorHandling
{
  internal class InstrumentExitCodeDecoder
  {
    private const string UnknownCommand = "<Unknown command>";

    /// <summary>
    /// Static, so it is shared by every decoder. The parameterless constructor reads it each time
    /// it builds a file name.
    /// </summary>
    public static string ConnectedInstrumentType { get; set; }
    internal InstrumentExitCode InstrumentExitCode { get; private set; }
    internal ExitCode NativeExitCode { get; private set; }
    internal string CommandName { get; private set; }
    internal string LibraryName { get; private set; }
    internal string ErrorDescription { get; private set; }
    internal string UserErrorMessage { get; private set; }

    /// <summary>
    /// Throws ArgumentException when the text does not parse. Because this runs in the constructor
    /// chain before the try block, that exception leaves the interface-taking constructor.
    /// </summary>
    private static ExitCode ConvertInstrumentExitCodeToExitCode(IInstrumentExitCode instrumentExitCode)
    {
      ExitCode exitCode;
      if (ExitCode.TryParse(instrumentExitCode.ToString(), out exitCode))
      {
        return exitCode;
      }
      throw new ArgumentException("Bad instrument exitCode: " + instrumentExitCode);
    }

    /// <summary>
    /// Generate the path and filename of the list of exit codes for
    /// the specified instrument type.
    /// </summary>
    public static string GenerateErrorListFileName(string forInstrumentType)
    {
      var applicationDirectory = AppDomain.CurrentDomain.BaseDirectory;

      // Used when no type is given, which yields System\InstrumentExitCodeList.txt.
      var instrumentType = "Instrument";
      if (!string.IsNullOrWhiteSpace(forInstrumentType))
      {
        // Variants map onto a shared base list; for example "Solrato8K+" reads "Solrato8K"
        // (matched case-insensitively).
        Dictionary<string, string> knownInstrumentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
          { "Invalid", "Solrato1K" },

          { "Solrato1K+", "Solrato1K" },
          { "Solrato1S+", "Solrato1K" },
          { "Solrato8K+", "Solrato8K" }
        };

        // Lookup ignores case, and unlisted types are used as given: "solrato8k+" maps to
        // Solrato8K, while "Solrato8K" gives System\Solrato8KExitCodeList.txt unchanged.
        if (!knownInstrumentTypes.TryGetValue(forInstrumentType, out instrumentType))
        {
          instrumentType = forInstrumentType;
        }
      }

      // Build file name from components.
      return Path.Combine(applicationDirectory, @"System\" + instrumentType + "ExitCodeList.txt");
    }

    /// <summary>
    /// Generate the path and filename of the list of exit codes for
    /// the instrument type last used to connect to an instrument.
    /// </summary>
    private static string GenerateErrorListFileName()
    {
      return GenerateErrorListFileName(ConnectedInstrumentType);
    }

    private static string GenerateUserMessagesFileName()
    {
      var applicationDirectory = AppDomain.CurrentDomain.BaseDirectory;

      // Build file name from components.
      return Path.Combine(applicationDirectory, @"System\InstrumentExitCodeUserMessages.txt");
    }

    internal InstrumentExitCodeDecoder(IInstrumentExitCode instrumentExitCode) :
      this(ConvertInstrumentExitCodeToExitCode(instrumentExitCode))
    {
    }

    /// <summary>
    /// CommandName and LibraryName are preset so they keep defined values if decoding throws.
    /// Properties assigned before the failure keep their values. For example, if ExitCodeDecoder
    /// throws, NativeExitCode and InstrumentExitCode are set, ErrorDescription holds the exception
    /// message and UserErrorMessage stays null.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    internal InstrumentExitCodeDecoder(ExitCode exitCode, string fileName, string userMessagesFileName)
    {
      CommandName = UnknownCommand;
      LibraryName = "";
      try
      {
        NativeExitCode = exitCode;
        InstrumentExitCode = new InstrumentExitCode(exitCode);
        var exitCodeDecoder = new ExitCodeDecoder(exitCode, fileName);
        CommandName = exitCodeDecoder.CommandName;
        ErrorDescription = exitCodeDecoder.ErrorDescription;
        LibraryName = exitCodeDecoder.LibraryName;
        // The formatter reads from the decoder, so it has to be built after the decoder has
        // succeeded.
        var formatter = new ExitCodeUserMessageFormatter(exitCodeDecoder, userMessagesFileName);
        UserErrorMessage = formatter.Message;
      }
      catch (Exception decoderException)
      {
        ErrorDescription = "<Exception while decoding error: " + decoderException.Message + ">";
      }
    }

    /// <summary>
    /// Uses the list file for ConnectedInstrumentType.
    /// </summary>
    internal InstrumentExitCodeDecoder(ExitCode exitCode) : this(exitCode, GenerateErrorListFileName(), GenerateUserMessagesFileName())
    { }

    public override string ToString()
    {
      string libraryNamePart = "";
      // The library part is left out when it is empty, for example after a failed decode.
      if (!string.IsNullOrEmpty(LibraryName))
      {
        libraryNamePart = " Library: \"" + LibraryName + "\"";
      }
      return string.Format(CultureInfo.CurrentCulture, "Error: {0} Command: \"{1}\"{2} Description: \"{3}\" UserErrorMessage: \"{4}\"", NativeExitCode, CommandName, libraryNamePart, ErrorDescription, UserErrorMessage);
    }


    /// <summary>
    /// A blank systemName falls back to the default. So does a missing list file, and that default
    /// uses ConnectedInstrumentType, not systemName. Only the list file's existence is checked, not
    /// the user-message file's.
    /// </summary>
    public static InstrumentExitCodeDecoder TryGetForSystemOrFallBackToDefault(ExitCode exitCode, string systemName)
    {
      if (string.IsNullOrWhiteSpace(systemName))
      {
        return new InstrumentExitCodeDecoder(exitCode);
      }

      string fileName = GenerateErrorListFileName(systemName);
      if (File.Exists(fileName))
      {
        return new InstrumentExitCodeDecoder(exitCode, fileName, GenerateUserMessagesFileName());
      }

      return new InstrumentExitCodeDecoder(exitCode);
    }
  }


}
