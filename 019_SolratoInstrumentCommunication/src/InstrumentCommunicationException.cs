/*
 * Wraps instrument-communication failures in an exception that carries a type from
 * InstrumentCommunicationExitCodes and an ExitCode, which is built with 65000 as its first value
 * unless one is passed in. Each constructor sets both properties. Callers can branch on Type
 * through the IsConnectionLost, IsWindowsApiError and IsCommunicationProtocolError groupings and
 * report ExitCode. The static CreateExitCode overloads turn a type, or any caught exception, into
 * an ExitCode of the same form.
 */
using System;
using System.Net.Sockets;

namespace Solrato.InstrumentCommunication
{
    [Serializable]
    public class InstrumentCommunicationException : Exception
    {
        /// <summary>
        /// The category callers test. The Win32 and socket constructors fix it themselves, and the
        /// ExitCode constructor may set it to a value that does not match the stored ExitCode.
        /// </summary>
        public InstrumentCommunicationExitCodes Type { get; }

        /// <summary>
        /// Built from the type's numeric value in most constructors; the Win32 and socket
        /// constructors add the system error number as a third value.
        /// </summary>
        public ExitCode ExitCode { get; }

        public InstrumentCommunicationException(InstrumentCommunicationExitCodes useType)
            : base(useType.ToString())
        {
            ExitCode = new ExitCode(65000, (uint)useType);
            Type = useType;
        }

        /// <summary>
        /// The message is the type name and the description joined by a semicolon, e.g. "Offline;no
        /// reply" for type Offline and description "no reply".
        /// </summary>
        public InstrumentCommunicationException(InstrumentCommunicationExitCodes useType, string description)
            : base(useType + ";" + description)
        {
            ExitCode = new ExitCode(65000, (uint)useType);
            Type = useType;
        }

        public InstrumentCommunicationException(InstrumentCommunicationExitCodes useType, string description, Exception innerException)
            : base(useType + ";" + description, innerException)
        {
            ExitCode = new ExitCode(65000, (uint)useType);
            Type = useType;
        }

        /// <summary>
        /// The message comes from Win32Exception for that error number, and the ExitCode uses 101
        /// as its second value with the raw error number as its third.
        /// </summary>
        public InstrumentCommunicationException(uint win32ErrorCode)
            : base(new System.ComponentModel.Win32Exception((int)win32ErrorCode).Message)
        {
            ExitCode = new ExitCode(65000, 101, win32ErrorCode);
            Type = InstrumentCommunicationExitCodes.WinNTApiError;
        }

        /// <summary>
        /// Reuses the socket exception's message, keeps it as the inner exception, and stores its
        /// ErrorCode as the third value after 300.
        /// </summary>
        public InstrumentCommunicationException(SocketException ex)
            : base(ex.Message, ex)
        {
            ExitCode = new ExitCode(65000, 300, (uint)ex.ErrorCode);
            Type = InstrumentCommunicationExitCodes.WinSocketError;
        }

        public InstrumentCommunicationException(InstrumentCommunicationExitCodes useType, Exception innerException) : base(useType.ToString(), innerException)
        {
            ExitCode = new ExitCode(65000, (uint)useType);
            Type = useType;
        }

        /// <summary>
        /// Carries an exit code from elsewhere (e.g. the instrument's reject reason) under the given type.
        /// </summary>
        public InstrumentCommunicationException(InstrumentCommunicationExitCodes useType, ExitCode exitCode)
            : base(useType + ";" + exitCode)
        {
            // The passed code is kept as given, so ToExitCode reports it instead of one derived
            // from useType.
            ExitCode = exitCode;
            Type = useType;
        }

        /// <summary>
        /// CreateExitCode(Exception) calls this when the caught exception is already of this class;
        /// it returns the result of ExitCode.Clone().
        /// </summary>
        public ExitCode ToExitCode()
        {
            return ExitCode.Clone();
        }

        /// <summary>
        /// The four connection-lost types all collapse to one fixed ExitCode, (65000, 0, 1); every
        /// other type falls through to the stored code.
        /// </summary>
        public ExitCode ToExitCodeFavourConnectionLost()
        {
            if (IsConnectionLost)
            {
                // Return the connection lost exit code for these types of exceptions so
                // we can distinguish them from the InstrumentCommunicationException that
                // could be raised for instance in the Instrument class from IC.
                return new ExitCode(65000, 0, 1u);
            }

            return ExitCode.Clone();
        }

        /// <summary>
        /// True only for Offline, NotConnected, ShutdownFromInstrument and
        /// AccessedUsbDeviceThatHasNotBeenOpened; ToExitCodeFavourConnectionLost depends on this
        /// list.
        /// </summary>
        public bool IsConnectionLost
        {
            get
            {
                return
                    Type == InstrumentCommunicationExitCodes.Offline ||
                    Type == InstrumentCommunicationExitCodes.NotConnected ||
                    Type == InstrumentCommunicationExitCodes.ShutdownFromInstrument ||
                    Type == InstrumentCommunicationExitCodes.AccessedUsbDeviceThatHasNotBeenOpened;
            }
        }

        public bool IsWindowsApiError
        {
            get
            {
                return Type == InstrumentCommunicationExitCodes.WinNTApiError;
            }
        }

        /// <summary>
        /// Groups six packet and protocol types so callers test a single flag.
        /// </summary>
        public bool IsCommunicationProtocolError
        {
            get
            {
                if (
                    Type == InstrumentCommunicationExitCodes.AckOrderOutOfSequence ||
                    Type == InstrumentCommunicationExitCodes.OutOfReceiveBufferSpace ||
                    Type == InstrumentCommunicationExitCodes.OverwritePacketSlot ||
                    Type == InstrumentCommunicationExitCodes.UnexpectedPacketIndex ||
                    Type == InstrumentCommunicationExitCodes.SendOffsetOutOfBounds ||
                    Type == InstrumentCommunicationExitCodes.UnsupportedProtocolVersion
                    )
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gives the same code that a constructor taking only this type would store, without
        /// creating an exception.
        /// </summary>
        public static ExitCode CreateExitCode(InstrumentCommunicationExitCodes type)
        {
            return new ExitCode(65000, (uint)type);
        }

        /// <summary>
        /// An exception of this class keeps its own code, including Win32 and socket codes. Other
        /// exceptions map by runtime type to a matching type name, and anything unmatched maps to
        /// Exception.
        /// </summary>
        public static ExitCode CreateExitCode(Exception ex)
        {
            if (ex is InstrumentCommunicationException)
            {
                return ((InstrumentCommunicationException)ex).ToExitCode();
            }

            InstrumentCommunicationExitCodes exitCodeType = InstrumentCommunicationExitCodes.Exception;

            // Order matters here. ArgumentNullException and ArgumentOutOfRangeException derive
            // from ArgumentException, so they are tested before it; otherwise an
            // ArgumentNullException would map to ArgumentException.
            if (ex is ArgumentNullException)
            {
                exitCodeType = InstrumentCommunicationExitCodes.ArgumentNullException;
            }
            else if (ex is ArgumentOutOfRangeException)
            {
                exitCodeType = InstrumentCommunicationExitCodes.ArgumentOutOfRangeException;
            }
            else if (ex is ArgumentException)
            {
                exitCodeType = InstrumentCommunicationExitCodes.ArgumentException;
            }
            else if (ex is NotSupportedException)
            {
                exitCodeType = InstrumentCommunicationExitCodes.NotSupportedException;
            }
            else if (ex is System.IO.FileNotFoundException)
            {
                // FileNotFound, DirectoryNotFound and PathTooLong exceptions derive from
                // IOException, so they are tested before the IOException branch. A
                // FileNotFoundException therefore maps to FileNotFoundException, not IOException.
                exitCodeType = InstrumentCommunicationExitCodes.FileNotFoundException;
            }
            else if (ex is System.IO.DirectoryNotFoundException)
            {
                exitCodeType = InstrumentCommunicationExitCodes.DirectoryNotFoundException;
            }
            else if (ex is System.IO.PathTooLongException)
            {
                exitCodeType = InstrumentCommunicationExitCodes.PathTooLongException;
            }
            else if (ex is System.IO.IOException)
            {
                exitCodeType = InstrumentCommunicationExitCodes.IOException;
            }
            else if (ex is System.Security.SecurityException)
            {
                exitCodeType = InstrumentCommunicationExitCodes.SecurityException;
            }
            else if (ex is UnauthorizedAccessException)
            {
                exitCodeType = InstrumentCommunicationExitCodes.UnauthorizedAccessException;
            }

            return new ExitCode(65000, (uint)exitCodeType);
        }
    }
}
