using Solrato.InstrumentCommunication.Deployment;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Names of the fixed top-level directories of a firmware package.
    /// </summary>
    static class TerminalConstants
    {
        public const string BIN_DIR = FirmwarePackage.DirectoryNameBin;
        public const string DATA_DIR = FirmwarePackage.DirectoryNameData;
    }
}
