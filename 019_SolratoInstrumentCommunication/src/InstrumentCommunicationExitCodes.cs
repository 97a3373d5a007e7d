/*
 * Exit codes raised by the communication layer itself, grouped by numeric range. 0–7 cover link
 * and transfer loss, and 100–138 protocol and file-command parsing. 200–227 cover host-side and
 * .NET failures, 500–534 and 550–590 firmware and deployment, and 600–628 simulator, ELF and other
 * faults. 1000–1001 cover OS errors. Every value is below 0x10000, clear of the bits 16–19 masked
 * by StateFlags.SF_ERROR_MASK.
 */
using System;

namespace Solrato.InstrumentCommunication
{
    // The actual initialization values matter, since the exit code will be bit-or'ed with the CommandOption,
    // that will be set to non-zero if the reply packet was tagged as an error.
    // Thus, once these has been added to an instrument package, there is no going back - all numbers
    // will have to be incremented for each change in order to have the new values propagated to the .net
    // application.
    [Serializable]
    public enum InstrumentCommunicationExitCodes
    {
        /// <summary>
        /// Low range, 0–7; None is zero and means no communication error.
        /// </summary>
        None = 0,
        ConnectionLost = 1,
        InvalidExitCode = 2,
        BadEndOfTransfer = 3,
        InvalidUploadState = 4,
        FailedToStartQueueCommand = 5,
        DisconnectedFromClient = 6,
        InstrumentNotConnectedToUSB = 7,

        /// <summary>
        /// Protocol and link faults, each given an explicit value from 100 to 138 with no gaps.
        /// </summary>
        AlreadyConnected = 100,
        ConnectionRejected = 101,
        InvalidConnectionReplyType = 102,
        MissingConnectionReplyData = 103,
        InvalidConnectionReplyLength = 104,
        UnsupportedProtocolVersion = 105,
        AckOrderOutOfSequence = 106,
        UnexpectedPacketIndex = 107,
        OverwritePacketSlot = 108,
        StdoutPacketTextNotAvailable = 109,
        ExitCodePacketDataNotAvailable = 110,
        UploadPacketDataNotAvailable = 111,
        InvalidDownloadState = 112,
        InvalidUSBPortName = 113,
        InvalidInstrumentAddressOrPortName = 114,
        InstrumentLinkIsBusy = 115,
        InvalidLinkId = 116,
        LinkIsNotPresent = 117,
        SendOffsetOutOfBounds = 118,
        MaxPacketLengthExceeded = 119,
        TooManyBytesSent = 120,
        AckNotAllowed = 121,
        OutOfReceiveBufferSpace = 122,
        InvalidPacketMagicKey = 123,
        ReceiveBufferOverrun = 124,
        ShutdownFromInstrument = 125,
        DisconnectTimeout = 126,
        NotConnected = 127,
        MaxPendingPacketsMustBeAnEvenTwoBase = 128,
        MissingMatchingQuoteInUploadDownloadFileCommand = 129,
        InvalidUploadFileCommandName = 130,
        InvalidUploadFileCommandOption = 131,
        TooManyUploadFileCommandArguments = 132,
        MissingUploadFileCommandArgument = 133,
        InvalidDownloadFileCommandName = 134,
        InvalidDownloadFileCommandOption = 135,
        TooManyDownloadFileCommandArguments = 136,
        MissingDownloadFileCommandArgument = 137,
        BinaryOutPacketDataNotAvailable = 138,

        /// <summary>
        /// Host-side failures with explicit values. 203 and 204 are unassigned, and most names from
        /// 208 on mirror a .NET exception type.
        /// </summary>
        Aborted = 200,
        Offline = 201,
        Timeout = 202,
        DotNetIOReadFailure = 205,
        DotNetConnectionFailure = 206,
        DownloadFileNotFound = 207,
        ArgumentNullException = 208,
        ArgumentException = 209,
        NotSupportedException = 210,
        FileNotFoundException = 211,
        IOException = 212,
        SecurityException = 213,
        DirectoryNotFoundException = 214,
        UnauthorizedAccessException = 215,
        PathTooLongException = 216,
        ArgumentOutOfRangeException = 217,
        Exception = 218,
        AccessedUsbDeviceThatHasNotBeenOpened = 219,
        InvalidUsbPipeId = 220,
        UsbPipeIdNotAvailable = 221,
        UsbClearNotSupportedForOutputPipes = 222,
        DotNetAbortConnectionFailure = 223,
        StartupErrorsDetectedButNotFetched = 224,
        ExceptionProcessingEndOfTransfer = 225,
        InvalidComPortName=226,
        InvalidBaudRate = 227,

        /// <summary>
        /// Firmware update and version conditions, 500–504, before the deployment block starting at
        /// 510.
        /// </summary>
        FirmwareNeedsToBeUpdated = 500,
        FirmwareDataNeedsToBeUpdated = 501,
        FirmwareVersionNotSupported = 502,
        SystemBusyFirmwareOrConfigUpdatePending = 503,
        FirmwareFPGANeedsToBeUpdated = 504,
        CreateConfigBackupDirectory = 510,
        /// <summary>
        /// From here the values are implicit and follow position. TimeoutDeletingDataFiles is 511,
        /// and each next entry adds one, up to TimeoutDownloadingBinaryFile at 519.
        /// </summary>
        TimeoutDeletingDataFiles,
        ProductVersionNotInitialized,
        DeployModulesNotInitialized,
        UnknownExceptionDuringManualDeploy,
        TimeoutWaitingForLinkOnline,
        DeploymentNotSupported,
        FirmwareDowngradeNoSupported,
        TimeoutDeletingBinaries,
        TimeoutDownloadingBinaryFile,
        /// <summary>
        /// The explicit 521 leaves 520 unused and pins the entries after it, through
        /// SomeoneChangedTheFirmwareVersion at 534. Inserting two entries above this line would
        /// push TimeoutDownloadingBinaryFile to 521, a duplicate the compiler accepts silently.
        /// </summary>
        InstrumentIsNotReadyForDeployment = 521,
        InstrumentDeployerIsBusy,
        UnexpectedExceptionInDeployer,
        TimeoutFetchingConfigFileVersion,
        FailedToGenerateTempFileName,
        InvalidDeploymentSettings,
        BadVariableInSettings,
        FailedToParseStartupExitCode,
        ConnectionStateFailure,
        FPGABitFileCorrupted,
        FPGAVersionNotInitialized,
        DifferentFirmwareVersionsRequiredByClients,
        FPGAVersionNumberNotUpdated,
        SomeoneChangedTheFirmwareVersion,

        /// <summary>
        /// Firmware package checks, counted on from 550: 41 entries ending at
        /// FirmwarePackageMissingSignatureFile = 590.
        /// </summary>
        FirmwarePackageInvalidCRC = 550,
        FirmwarePackageMissingCRC,
        FirmwarePackageUndefinedCRC,
        FirmwarePackageUnknownCRCError,
        FirmwarePackageMissingRequiredFile,
        FirmwarePackageProductVersionMismatch,
        FirmwarePackageSimulatorFilesMixup,
        FirmwarePackageSimulatorHeaderMixup,
        FirmwarePackageNonSimulatorHeaderMixup,
        FirmwarePackageProductVersionInHeader,
        FirmwarePackageProductNameInHeader,
        FirmwarePackageMissingVersionResource,
        FirmwarePackageNotValidForAnyInstrument,
        FirmwarePackageProductNameMismatch,
        FirmwarePackageInvalidPathName,
        FirmwarePackageIncludesConfigFile,
        FirmwarePackageHeaderFileMismatch,
        FirmwarePackageFailedToOpen,
        FirmwarePackageMissingHeader,
        FirmwarePackageFailedToLoadHeader,
        FirmwarePackageSimulatorMismatch,
        FirmwarePackageInstrumentTypeMismatch,
        FirmwarePackageIsIncompatible,
        FirmwarePackageProductNameMismatchOnDeploy,
        TimeoutClaimingSystemDeploymentAccess,
        NoFirmwarePackageForProduct,
        NoFirmwarePackageForInstrumentType,
        NoFirmwarePackageForSimulator,
        NoFirmwarePackageForRealInstrument,
        FirmwarePackageMoreThanOneFPGABitFile,
        FirmwarePackageFailedToLoadFPGABitFile,
        FirmwarePackageInvalidNumberOfFPGABitFiles,
        FirmwarePackageFWPFileNotFound,
        FirmwarePackageMissingCRTManifestInSimulator,
        FirmwarePackageFirmwareTypeFilesMixup,
        FirmwarePackageFirmwareTypeHeaderMixup,
        FirmwarePackageFirmwareTypeMismatch,
        NoFirmwarePackageForInstrumentFirmwareType,
        FirmwarePackageProtected,
        FirmwarePackagesVersionConflict,
        FirmwarePackageMissingSignatureFile,

        /// <summary>
        /// Counted on from 600: 29 entries ending at FailedToCreateFirmwarePackagePart = 628.
        /// </summary>
        NotASimulatorPackage=600,
        SimulatorDoesNotSupportProduct,
        NoMatchingSimulatorPackage,
        CannotStopSimulatorThatIsNotStarted,
        SimulatorNotFoundInDirectory,
        CannotFindASimulatorPackage,
        InstrumentSimulatorIsNotRunning,
        ExceptionFromSimulatorBootstrap,
        SimulatorFileInUse,
        SimulatorFileAccessDenied,
        SimulatorConnectionStateFailure,
        ExceptionInSimulatorBootstrap,
        OverflowWhenPaddingPacket,
        CannotClearSafeBootStartupError,
        AsyncMethodBusy,
        BackgroundCommandAlreadyRunning,
        InstrumentCommunicationSettingsFileCorrupted,
        FailedToOpenAsLinuxElfFile,
        FailedToReadAsLinuxElfFile,
        NotAndElfFile,
        OnlyLittleEndianElfSupported,
        InvalidElfVersion,
        OnlyElf32_64Supported,
        ElfFileTooBig,
        ElfFileNotOpen,
        FileNotFoundOpenAsLinuxElfFile,
        IOExceptionWhileOpenAsLinuxElfFile,
        InstrumentSimulatorBootstrapIsNull,
        FailedToCreateFirmwarePackagePart,

        /// <summary>
        /// Operating system errors, kept apart at 1000 and above.
        /// </summary>
        WinNTApiError = 1000,
        WinSocketError = 1001
    }
}
