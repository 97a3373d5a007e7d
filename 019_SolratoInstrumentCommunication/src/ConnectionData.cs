using System;
using Solrato.InstrumentCommunication.Communication;

namespace Solrato.InstrumentCommunication
{
   /// <summary>
   /// Holds meta-information about the connection state of an instrument, such as the instrument type, serial-number,
   /// detected errors etc.
   /// </summary>
   public class ConnectionData : ICloneable, IConnectionData
   {
      /// <summary>
      /// Gets the state of the connection which also may report known detected errors on the instrument.
      /// </summary>
      public ConnectionState State { get; internal set; }


      /// <summary>
      /// The serial number of the instrument, or 0 if the serial number could not be retrieved. It might be unavailable due to an error.
      /// </summary>
      public uint InstrumentId { get; internal set; }


      /// <summary>
      /// The MAC Address of the instrument.
      /// </summary>
      public string InstrumentMACAddress { get; internal set; }


      /// <summary>
      /// The instrument type returned by the instrument. It might be unavailable due to an error.
      /// </summary>
      public string InstrumentType { get; internal set; }


      /// <summary>
      /// The version of the product or the firmware running on the instrument.
      /// In case of a failure during a product switch <see cref="IsSafeBoot"/> will be true and the <see cref="ProductVersion"/> is 0.0.
      /// </summary>
      public System.Version ProductVersion { get; internal set; }


      /// <summary>
      /// Gets the type of the firmware on the instrument. It might be unavailable due to an error.
      /// </summary>
      public string FirmwareType { get; internal set; }


      /// <summary>
      /// Flags for a variety of functionality at the instrument - simulator, debugger attached/detached etc.
      /// </summary>
      public StateFlags Flags { get; internal set; }


      /// <summary>
      /// Gets if the instrument reports simulator mode.
      /// </summary>
      public bool IsSimulator => (this.Flags & StateFlags.SF_SIMULATOR) == StateFlags.SF_SIMULATOR;


      /// <summary>
      /// Gets if a startup failure is detected.
      /// </summary>
      public bool IsStartupFailureDetected => (this.Flags & StateFlags.SF_STARTFAILURE) == StateFlags.SF_STARTFAILURE;


      /// <summary>
      /// Gets if the instrument reports safe boot.
      /// Care must be taken with such instruments.
      /// </summary>
      public bool IsSafeBoot => (this.Flags & StateFlags.SF_SAFEBOOT) == StateFlags.SF_SAFEBOOT;


      /// <summary>
      /// Gets if the instrument is reported to have a debugger attached.
      /// </summary>
      public bool IsDebuggerAttached => (this.Flags & StateFlags.SF_DEBUGGER) == StateFlags.SF_DEBUGGER;


      /// <summary>
      /// Gets if the platform is Linux.
      /// </summary>
      public bool IsLinux => (this.Flags & StateFlags.SF_LINUX) == StateFlags.SF_LINUX;


      /// <summary>
      /// Gets if the file system is case sensitive.
      /// </summary>
      public bool IsCaseSensitiveFileSystem => (this.Flags & StateFlags.SF_CASESENITIVEFILESYS) == StateFlags.SF_CASESENITIVEFILESYS;


      /// <summary>
      /// If there is a known problem with the software or hardware on the instrument, i.e. State would be <see cref="ConnectionState.Failure"/>
      /// than this property might contain the exit code of the problem.
      /// </summary>
      public ExitCode FailureExitCode { get; internal set; }


      /// <summary>
      /// If there were known problems with the software or hardware on the instrument, i.e. State would be <see cref="ConnectionState.Failure"/>
      /// after completing startup on the instrument, then this property might contain the exit codes
      /// - one exit code per problem.
      /// </summary>
      public ExitCode[] StartupExitCodes { get; internal set; }


      /// <summary>
      /// Initial state
      /// </summary>
      public ConnectionData()
      {
         // Gives every property a defined starting value, with non-null strings, version and
         // arrays, and State set to NotConnected.
         this.Clear();
      }


      /// <summary>
      /// Initial state with the given connection state
      /// </summary>
      public ConnectionData(ConnectionState state)
      {
         // Clear sets State to NotConnected, so the requested state has to be assigned after it.
         this.Clear();
         this.State = state;
      }


      /// <summary>
      /// Clear data
      /// </summary>
      internal void Clear()
      {
         // Resets to the "nothing known" state: zero id, all-zero MAC text, empty strings, version
         // 0.0, no exit codes and NotConnected. Callers can then read every member without a null
         // check.
         this.Flags = StateFlags.SF_NONE;
         this.InstrumentId = 0;
         this.InstrumentMACAddress = "00-00-00-00-00-00";
         this.InstrumentType = "";
         this.FirmwareType = "";
         this.ProductVersion = new System.Version(0, 0);
         // FailureExitCode is cleared in place rather than replaced with a new value.
         this.FailureExitCode.Clear();
         // An empty array rather than null, so callers can enumerate the exit codes without a
         // check.
         this.StartupExitCodes = new ExitCode[0];

         this.State = ConnectionState.NotConnected;
      }


      internal void ClearStartupErrors()
      {
         // Acts only when the instrument is Online or in Failure. In any other state it does
         // nothing, so a disconnected or connecting state is not forced to Online.
         if (State == ConnectionState.Failure || State == ConnectionState.Online)
         {
            if (this.Flags.HasFlag(StateFlags.SF_SAFEBOOT))
            {
               // don't alter stuff at a safeboot, ProductVersion is 0.0 which must stay
               return;
            }

            // Removes only the startup-failure bits. Other flags, such as simulator, debugger or
            // Linux, are kept, and the state is then promoted to Online.
            this.Flags &= ~StateFlags.SF_ERROR_MASK;
            this.FailureExitCode.Clear();
            this.StartupExitCodes = new ExitCode[0];
            this.State = ConnectionState.Online;
         }
      }


      /// <summary>
      /// Copy content without re-allocing a new object.
      /// </summary>
      /// <param name="source"></param>
      internal void CopyContentFrom(ConnectionData source)
      {
         // Updates this instance in place, so code holding a reference to it sees the new values.
         // FailureExitCode is cloned, but the StartupExitCodes array is shared with the source.
         this.Flags = source.Flags;
         this.InstrumentId = source.InstrumentId;
         this.InstrumentMACAddress = source.InstrumentMACAddress;
         this.InstrumentType = source.InstrumentType;
         this.FirmwareType = source.FirmwareType;
         this.ProductVersion = source.ProductVersion;
         this.FailureExitCode = source.FailureExitCode.Clone();
         this.StartupExitCodes = source.StartupExitCodes;
         this.State = source.State;
      }


      #region ICloneable Members

      /// <summary>Conventional clone overriding the basic .net method - avoids typecasting</summary>
      public ConnectionData Clone()
      {
         // MemberwiseClone copies references. FailureExitCode and ProductVersion are copied
         // separately so that the clone does not share them with the original, while
         // StartupExitCodes stays a shared array.
         var result = (ConnectionData)this.MemberwiseClone();
         result.FailureExitCode = this.FailureExitCode.Clone();
         result.ProductVersion = (System.Version)this.ProductVersion.Clone();
         return result;
      }

      object ICloneable.Clone()
      {
         return Clone();
      }

      #endregion

   }

}
