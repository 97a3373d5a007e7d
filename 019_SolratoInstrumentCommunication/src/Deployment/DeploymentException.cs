namespace Solrato.InstrumentCommunication.Deployment
{
  using System;

  /// <summary>
  ///   Deployment framework exception to express deployment specific error conditions.
  /// </summary>
  public class DeploymentException : Exception
  {
    /// <summary>
    ///   Gets the exit code that has occurred.
    /// </summary>
    public ExitCode ExitCode { get; private set; }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DeploymentException" /> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="exitCode">The deployment exit code.</param>
    public DeploymentException(string message, ExitCode exitCode)
      : base(message)
    {
      ExitCode = exitCode;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DeploymentException" /> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="errorCode">The error code.</param>
    public DeploymentException(string message, InstrumentCommunicationExitCodes errorCode)
    : base(message)
    {
      // Exit codes from this library use the fixed first part 65000; the enum value goes in as the
      // second part.
      ExitCode = new ExitCode(65000, (uint)errorCode);
    }

    public override string ToString()
    {
      return Message + ", ExitCode: " + ExitCode;
    }
  }
}
