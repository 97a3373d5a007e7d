namespace Solrato.Platform20.Common.Import
{
    /// <summary>
    /// File Converter Error codes supplied by the Instrument Library. These codes can probably not be changed.
    /// </summary>
    public enum BlrFileImportError
    {
        /// <summary>
        /// The file was not found.
        /// </summary>
        FileNotFound = 0,

        /// <summary>
        /// The blr-file could not be recognized.
        /// </summary>
        UnrecognizedFormat,

        /// <summary>
        /// Chip information could not be found in the blr-file.
        /// </summary>
        ChipInformationMissing,

        /// <summary>
        /// The blr-file was recorded on an incompatible instrument.
        /// </summary>
        IncompatibleInstrument,

        /// <summary>
        /// No sensorgram could be found in the blr-file.
        /// </summary>
        NoSensorgrams,

        /// <summary>
        /// The blr-file has an invalid event log.
        /// </summary>
        InvalidEventLog,

        /// <summary>
        /// The path was not found.
        /// </summary>
        PathNotFound,

        /// <summary>
        /// Access Denied was returned during file operation.
        /// </summary>
        AccessDenied,

        /// <summary>
        /// An invalid handle was encountered.
        /// </summary>
        InvalidHandle,

        /// <summary>
        /// Memory was insufficient to perform the operation.
        /// </summary>
        InsufficientMemory,

        /// <summary>
        /// An invalid pointer was encountered, that is, the pointer addressed an invalid memory area.
        /// </summary>
        InvalidPointer,

        /// <summary>
        /// Disk is write protected.
        /// </summary>
        DiskIsWriteProtected,
        /// <summary>
        /// Seek error.
        /// </summary>
        SeekError,
        /// <summary>
        /// Write fault.
        /// </summary>
        WriteFault,
        /// <summary>
        /// Read fault.
        /// </summary>
        ReadFault,
        /// <summary>
        /// Share violation.
        /// </summary>
        ShareViolation,
        /// <summary>
        /// Lock violation.
        /// </summary>
        LockViolation,
        /// <summary>
        /// The file could not be created because it already exists.
        /// </summary>
        FileAlreadyExists,
        /// <summary>
        /// Invalid parameter.
        /// </summary>
        InvalidParameter,
        /// <summary>
        /// Medium has no more space.
        /// </summary>
        MediumFull,
        /// <summary>
        /// An invalid name was encountered.
        /// </summary>
        InvalidName,
        /// <summary>
        /// A parameter value is out of range.
        /// </summary>
        InvalidParameterValue,
        /// <summary>
        /// File is locked (most common reason is a datafile is being edited).
        /// </summary>
        InUse,
        /// <summary>
        /// File has been recovered succesfully
        /// </summary>
        Reverted,
        /// <summary>
        /// Share required
        /// </summary>
        ShareRequired,

        /// <summary>
        /// Any error that does not have an existing enum value.
        /// </summary>
        Unknown
    }
}
