using System;

namespace Solrato.Platform20.Control.GriffinServices
{
    /// <summary>
    /// Stand-in for the legacy support tool's cipher of the shared service mode data. The
    /// cipher is not part of this code base, so legacy requests cannot be read: decrypting
    /// fails, and ServiceModeStarter logs that and stays out of service mode.
    /// </summary>
    internal static class GriffinCipher
    {
        public static string DecryptPassword(byte[] encrypted)
        {
            throw new NotSupportedException("The legacy service mode cipher is not available.");
        }
    }
}
