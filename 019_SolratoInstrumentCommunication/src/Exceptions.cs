using System;

namespace Solrato.InstrumentCommunication
{
   /// <summary>
   /// The exit code result of an action.
   /// </summary>
   public class ExitCodeResult
   {
      public ExitCode ExitCode { get; }


      /// <summary>
      /// Success means only that the exit code is not an error; the output is not checked.
      /// </summary>
      public bool IsSuccessful => !this.ExitCode.IsError;


      public ExitCodeResult(ExitCode exitCode)
      {
         this.ExitCode = exitCode;
      }
   }


   /// <summary>
   /// The result of a command, containing its exit code and output.
   /// </summary>
   public class CommandResult : ExitCodeResult
   {
      /// <summary>
      /// The text output the command produced, kept together with its exit code.
      /// </summary>
      public string Output { get; }


      public CommandResult(ExitCode exitCode, string output) : base(exitCode)
      {
         Output = output;
      }
   }


   /// <summary>
   /// Generic exception class for any detected errors during communication with an instrument.
   /// </summary>
   public class InstrumentErrorException : Exception
   {
      /// <summary>
      /// Last detected error from the instrument.
      /// </summary>
      public ExitCode ExitCode { get; }

      /// <summary>
      /// Initialization
      /// </summary>
      public InstrumentErrorException(string message, ExitCode theTheExitCode)
         : base(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, exit code: {1}", message ?? "", theTheExitCode.ToString()))
      {
         this.ExitCode = theTheExitCode;
      }


      /// <summary>
      /// Used when there is no context message; the message then shows only the exit code.
      /// </summary>
      public InstrumentErrorException(ExitCode theExitCode)
         : base(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unexpected instrument error: {0}", theExitCode.ToString()))
      {
         this.ExitCode = theExitCode;
      }
   }
}
