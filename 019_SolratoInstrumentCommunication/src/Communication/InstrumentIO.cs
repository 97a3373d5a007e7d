using System;

namespace Solrato.InstrumentCommunication.Communication 
{
    #region Protocol flags

    /// <summary>
    /// These bit values are used in FPGA_STATUS<br/> 
    /// IMPORTANT!: Read communication.proto lower half FPGA 'packet send registers' and 
    /// FPGA 'packet receive registers' documentation first.
    /// </summary>
    /// <remarks>
    /// These values must match the ones in ViperIOStateFlags.h.
    /// </remarks>
    [Flags]
    public enum StateFlags : uint
    {
        /// <summary>
        /// Bits 0 to 6 describe the connection, bits 16 to 19 carry errors.
        /// </summary>
        SF_NONE = 0,

        /// <summary>CommandOption, also, if bit in MCU FPGA_STATUS set on disconnect.</summary>
        SF_NEW_CONNECTION = 0x01,

        /// <summary>CommandOption.</summary>
        SF_RECONNECT = 0x02,

        /// <summary>CommandOption.</summary>
        SF_CONNECTION_MASK = SF_NEW_CONNECTION | SF_RECONNECT,
        SF_DEBUGGER = 0x04,
        SF_SIMULATOR = 0x08,
        SF_PADTO64 = 0x10,
        SF_LINUX = 0x20,
        SF_CASESENITIVEFILESYS = 0x40,

        /// <summary>CommandOption.</summary>
        SF_SAFEBOOT = 1 << 16,   // these last bits must not be used in 'CommandOption', since their

        /// <summary>CommandOption.</summary>
        SF_STARTFAILURE = 1 << 17, // values will not be part of the final exit code.
        /// <summary>
        /// Covers bits 16 to 19 (0xF0000), which includes SF_SAFEBOOT and SF_STARTFAILURE.
        /// </summary>
        SF_ERROR_MASK = 0xF0000,
    }
    #endregion

    /// <summary>
    /// The pipes defines the USB endpoints used. Note how the read/write pipes are bi-directional.
    /// </summary>
    /// <remarks>
    /// Refer to communication.proto in HW for more protocol documentation.
    /// </remarks>
    public enum UsbPipeType : int
    {

        /// <summary>
        /// Each pipe value is 0x10 or 0x20 for the direction plus 1 for the bulk pipe or 2 for the
        /// interrupt pipe.
        /// </summary>
        Read = 0x11, // Pipe for read communication from pc to instrument.
        Write = 0x21, // and write-direction back to the pc.
        InterruptRead = 0x12, // One-way interupt pipe, reading.
        InterruptWrite = 0x22 // and writing.
    }
}
